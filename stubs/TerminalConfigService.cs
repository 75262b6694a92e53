// Stand-in for the terminal's config service, a host program that keeps the terminal's settings.
// It stores values in memory by type, scope1, scope2 and parameter name, and answers with the
// service's codes.
using System.Collections.Generic;
using LitJson;

public static class TerminalConfigService
{
    public const int INVALID_PARAM = -2;
    public const string DATA_NOT_EXIST = "-12";

    private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

    /// <summary>
    /// para is the JSON request {type, scope1, scope2}. Answers 0, or -2 where type or paramName
    /// is empty.
    /// </summary>
    public static int WriteConfig(string para, string paramName, string paramValue, bool save)
    {
        string key = Key(para, paramName);
        if (key == null)
        {
            return INVALID_PARAM;
        }
        values[key] = paramValue;
        return 0;
    }

    /// <summary>
    /// Answers the stored value as JSON {paramName: value}, "-12" where nothing is stored, "-2" for
    /// an empty type or name.
    /// </summary>
    public static string ReadConfig(string para, string paramName)
    {
        string key = Key(para, paramName);
        if (key == null)
        {
            return INVALID_PARAM.ToString();
        }
        string value;
        return values.TryGetValue(key, out value) ? JsonMapper.ToJson(new Dictionary<string, string> { { paramName, value } }) : DATA_NOT_EXIST;
    }

    public static void Clear()
    {
        values.Clear();
    }

    private static string Key(string para, string paramName)
    {
        JsonData request = JsonMapper.ToObject(para.Replace("\\\\", "\\"));
        string type = (string)request["type"];
        if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(paramName))
        {
            return null;
        }
        return type + "\n" + (string)request["scope1"] + "\n" + (string)request["scope2"] + "\n" + paramName;
    }
}
