using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a typical run time per FunName in a static table and logs an error when a reported time
/// exceeds twice that value.
/// </summary>
public class DebugCheckFunTime : MonoBehaviour
{

    public enum FunName
    {
        
        //方法执行时间
        OnceTime_TerminalInfo,
        OnceTime_PlayerInfo,
        OnceTime_GetGamelListPageInfo,
        OnceTime_GetCredit,
        OnceTime_MVplayInfo,
        OnceTime_ShowJoypadIcon,
        OnceTime_CheckPlayCoinAudio,
    }


    //记录方法执行时间
    private static Dictionary<FunName, float> kv = new Dictionary<FunName, float>();
    private void Awake()
    {
        HhhLogger.Log("DebugCheckFunTime:Awake");
        // kv is static, so a second Awake resets the entries instead of adding them again.
        foreach (FunName item in System.Enum.GetValues(typeof(FunName)))
        {
            kv[item] = 0f;
        }

    }
    //记录时间，并返回
    public static void MarkFunRunTime(FunName funName, float runTime)
    {
        float v = 0f;

        kv.TryGetValue(funName, out v);

        // A missing key also reads as 0, so the first report becomes the baseline. With baseline
        // 10, a report of 25 logs an error and keeps 10, 12 replaces it, and 18 does neither.
        if (v == 0)
        {
            kv[funName] = runTime;
        }
        else
        {
            if (runTime > v * 2)
            {
                HhhLogger.Error(string.Format("方法执行超时,一般运行时间为:{0},本次运行时间为:{1}", v, runTime));
            }
            else if (runTime < v * 1.5f)
            {
                kv[funName] = runTime;
            }
        }


    }

}
