using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson;

/// <summary>
/// Texts of the language in use: one JSON table, key to text, under ConfigItemClass.resourceDir.
/// The table is loaded the first time Language is used, and again by InitForSystem.
/// </summary>
public static class Language
{
    /// <summary>
    /// The texts that the pages read in their field initialisers, filled from the same table.
    /// </summary>
    public class UsingLanguage
    {
        public string strAutoConfig;
        public string strBack;
        public string strBackSpace;
        public string strButton;
        public string strButtonConfig;
        public string strButtonTest;
        public string strCleanTotalCoinError;
        public string strCleanedTotalCoin;
        public string strCoinMgr;
        public string strDedicatedButtonScheme;
        public string strGameConfig;
        public string strInitButton;
        public string strOK;
        public string strPlayer;
        public string strRestoreAndExit;
        public string strRestoredAllConfig;
        public string strRestoredAllConfigError;
        public string strRestoring;
        public string strSaveAndExit;
        public string strSaving;
        public string strShipThisButton;
        public string strStopButtonTest;
        public string strStopConfig;
        public string strSystemConfig;
        public string strSystemSettingMenu;
        public string strTotalCoin;
        public string strUserTips;
        public string strWifiConfig;
        public string strkeyBoardScheme;
        public string strkeyBoard_default_NoChange;
    }

    public static UsingLanguage usinglan = new UsingLanguage();
    private static Dictionary<string, string> textTable = new Dictionary<string, string>();

    static Language()
    {
        InitForSystem();
    }

    /// <summary>
    /// 读取语言表
    /// </summary>
    public static void InitForSystem()
    {
        string path = ConfigItemClass.resourceDir + "language/English.json";
        if (File.Exists(path))
        {
            textTable = JsonMapper.ToObject<Dictionary<string, string>>(File.ReadAllText(path));
        }
        else
        {
            HhhLogger.Error("语言文件不存在:" + path);
            textTable = new Dictionary<string, string>();
        }
        foreach (FieldInfo field in typeof(UsingLanguage).GetFields())
        {
            field.SetValue(usinglan, GetText(field.Name));
        }
    }

    /// <summary>
    /// The table's text for key, or the key itself where the table has none.
    /// </summary>
    public static string GetText(string key)
    {
        string text;
        if (textTable.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }
}
