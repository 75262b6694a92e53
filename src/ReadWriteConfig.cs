/*
 * Wraps the terminal config service and the light-gun HID calls. WriteConfig and ReadConfig both
 * build a JSON target with BuildRequest, time the service call with Environment.TickCount and warn
 * when it takes more than 1000 ms. WriteConfig logs the known result codes and returns the code
 * unchanged. ReadConfig turns known failure codes and empty or null replies into the string
 * "error". CalibrateLightgun sends one calibration step to the gun selected by the static
 * GunIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ReadWriteConfig : MonoBehaviour
{
    public static InputDevirsClass dev;
    /// <summary>
    /// Builds the JSON request from type and the scopes, hands it with paramName and paramValue to
    /// the terminal's config service and logs the mapped result code.
    /// </summary>
    public static int WriteConfig(string Type, string scope1, string scope2, string paramName, string paramValue, bool save)
    {
        HhhLogger.Log(string.Format("写入配置WriteConfig:TypeName:{0}; scope1:{1};scope2:{2},paramName:{3},paramValue:{4}", Type, scope1, scope2, paramName, paramValue));

        string strPara = BuildRequest(Type, scope1, scope2);

        int ts = Environment.TickCount;
        int result = TerminalConfigService.WriteConfig(strPara, paramName, paramValue, save);
        // TickCount is in milliseconds; int subtraction wraps, so the difference still gives the
        // elapsed time across a TickCount rollover.
        if (Environment.TickCount - ts > 1000)
        {
            HhhLogger.Warning(string.Format("WriteConfig接口时间异常,耗时:{0}", Environment.TickCount - ts));
        }


        // Results other than -2, -12, -8 and 0 are returned without a log line.
        switch (result)
        {
            case -2:
                HhhLogger.Log("写入配置失败:INVALID_PARAM 无效的配置目标 或 没有输入参数名");
                break;
            case -12:
                HhhLogger.Log("写入配置失败: DATA_NOT_EXIST 没有对应的配置目标");
                break;
            case -8:
                HhhLogger.Log("写入配置失败:DATA_PUT_FAILED 修改失败");
                break;
            case 0:
                HhhLogger.Log("写入配置成功WriteConfig:TypeName:" + Type + ";scope1:" + scope1 + ";scope2:" + scope2 + ";result:" + result);
                break;
        }
        return result;
    }
    /// <summary>
    /// The JSON request {type, scope1, scope2} that the config service takes.
    /// </summary>
    private static string BuildRequest(string Type, string scope1, string scope2)
    {
        Dictionary<string, string> typeData;
        //输入参数
        typeData = new Dictionary<string, string>();
        typeData.Clear();
        typeData.Add("type", Type);
        typeData.Add("scope1", scope1);
        typeData.Add("scope2", scope2);
        // 将输入的参数装换成json字符串
        return JsonMapper.ToJson(typeData).Replace("\\", "\\\\");
    }
    public static string ReadConfig(string Type, string scope1, string scope2, string paramName)
    {
        string strPara = BuildRequest(Type, scope1, scope2);
        int ts = Environment.TickCount;
        string resultJSON = TerminalConfigService.ReadConfig(strPara, paramName);
        if (Environment.TickCount - ts > 1000)
        {
            HhhLogger.Warning(string.Format("ReadConfig接口时间异常,耗时:{0}", Environment.TickCount - ts));
        }


        // Callers must check for the literal "error". Any other reply, including unlisted negative
        // codes, is returned unchanged.
        switch (resultJSON)
        {
            // Failures covered here are -1, -2, -10, -12, an empty array "[]", an empty string and
            // null.
            case "-1":
                HhhLogger.Log("通信异常:-1");
                resultJSON = "error";
                break;
            case "-2":
                HhhLogger.Log("无效的配置目标 或 没有输入参数名:-1");
                resultJSON = "error";
                break;
            case "-10":

                resultJSON = "error";
                break;
            case "-12":
                HhhLogger.Log("没有对应的配置目标或参数值 :-1");
                resultJSON = "error";
                break;
            case "[]":

                resultJSON = "error";
                break;
            case "":

                resultJSON = "error";
                break;
            case null:

                resultJSON = "error";
                break;
            default:
                break;
        }
        return resultJSON;
    }


    #region 光枪校准

    /// <summary>
    /// Indexes Gun_Vid and Gun_Pid to choose which of the four guns CalibrateLightgun talks to, so
    /// it must stay within 0..3.
    /// </summary>
    public static int GunIndex = 0;

    public static int[] Gun_Vid = { 0x00000483, 0x00000483, 0x00000483, 0x00000483 };
    public static int[] Gun_Pid = { 0x00005750, 0x00005751, 0x00005752, 0x00005753 };

    /// <summary>
    /// State 0 sends commSoft[0], and states 2..6 send commSoft[state-1]; for example, state 2
    /// sends commSoft[1] and state 6 sends commSoft[5].
    /// </summary>
    private static byte[] commSoft = { 0xBA, 0xB0, 0xB2, 0xB4, 0xB6, 0xB8 }; //校准指令集
    /// <summary>
    /// state特征值设定：
    /// 0 --结束，发送0xba指令后清零
    /// 1 --清零
    /// 2~6 --依次发送0xb0、0xb2、0xb4、0xb6、0xb8指令
    /// </summary>
    /// <param name="vendor"></param>
    /// <param name="product"></param>
    /// <param name="state"></param>
    /// <returns></returns>
    public static int CalibrateLightgun(int vendor, int product, int state)
    {
        int result = 0;
        HhhLogger.Log("CalibrateLightgun: " + state);
        // Any state of 0 or below takes the finishing branch, and states above 6 send nothing and
        // return 0.
        if (state > 0)
        {
            if(state==1)
            {
                Debug.Log("清零数据");
                result = HidapiLib.hhh_hid_clean(Gun_Vid[GunIndex],Gun_Pid[GunIndex]);
            }
            else if (state < 7)
            {
                byte[] buf = new byte[1] { commSoft[state-1] };
                Debug.Log("发送指令: "+ buf[0].ToString("X"));
                result = HidapiLib.hhh_hid_write(Gun_Vid[GunIndex], Gun_Pid[GunIndex], buf, 1);
            }
        }
        else
        {
            //清零数据
            byte[] buf_ = new byte[1] { commSoft[0] };
            Debug.Log("发送指令: " + buf_[0].ToString("X"));
            result = HidapiLib.hhh_hid_write(Gun_Vid[GunIndex], Gun_Pid[GunIndex], buf_, 1);
            // The clean runs even when the write above failed.
            int cleanResult = HidapiLib.hhh_hid_clean(Gun_Vid[GunIndex], Gun_Pid[GunIndex]);
            // The first command that fails gives the result.
            if (result == 0)
            {
                result = cleanResult;
            }
        }


        // Other nonzero codes are returned without a log line.
        switch (result)
        {
            case -1:
                HhhLogger.Log("程序内部错误");
                break;
            case -2:
                HhhLogger.Log("无效的配置目标 或 没有输入参数名:-1");
                break;
            case -15:
                HhhLogger.Log(" COMM_SEND_FAILED 发送数据失败");
                break;
        }
        return result;
    }
    #endregion
}
