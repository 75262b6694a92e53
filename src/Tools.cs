using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Times named code sections with Stopwatches kept in static dictionaries and logs a warning when a
/// run is much slower than the first one recorded.
/// </summary>
public  class Tools : MonoBehaviour {

    private static Dictionary<string, Stopwatch> CheckFunTimeList = new Dictionary<string, Stopwatch>();
    private static Dictionary<string, float> NormalFunRunTime = new Dictionary<string, float>();

    private const bool openCheckfunctionTime = true;

    /// <summary>
    /// 测试方法耗时
    /// </summary>
    /// <param name="funName">方法名称</param>
    /// <param name="isStart">开始标志，false为结束标志</param>
    public static void CheckFunTime(string funName, bool isStart)
    {
        // A start call reuses the name's Stopwatch after a Reset, so only the latest start-to-end
        // span is timed.
        if (isStart)
        {
            if (!CheckFunTimeList.ContainsKey(funName))
            {
                Stopwatch swatch = new Stopwatch();
                CheckFunTimeList.Add(funName, swatch);
                swatch.Start();
            }
            else
            {
                CheckFunTimeList[funName].Reset();
                CheckFunTimeList[funName].Start();
            }
        }
        else
        {
            if (CheckFunTimeList.ContainsKey(funName))
            {
                CheckFunTimeList[funName].Stop();
                // ElapsedMilliseconds is a whole number of milliseconds.
                MarkFunRunTime( funName, CheckFunTimeList[funName].ElapsedMilliseconds);
            }
            else
            {
                HhhLogger.Log("[ " + funName + " ]方法不存在于字典中！");
            }
        }

    }
    /// <summary>
    /// 记录并检查方法执行时间
    /// </summary>
    /// <param name="funName"></param>
    /// <param name="runTime"></param>
    public static void MarkFunRunTime(string funName, float runTime)
    {
        if (!NormalFunRunTime.ContainsKey(funName))
        {
            NormalFunRunTime.Add(funName, runTime);
        }
        else
        {
            float old_runTime = 0f;

            NormalFunRunTime.TryGetValue(funName, out old_runTime);

            // The stored value changes only when it is 0; later runs never replace it.
            if (old_runTime == 0)
            {
                NormalFunRunTime[funName] = runTime;
            }
            else
            {
                // Warns only when both limits are passed. With a baseline of 80, 130 warns (above
                // 100 and above 120), but 110 does not.
                if (runTime > 100f && runTime > old_runTime*1.5)
                {
                    HhhLogger.Warning(string.Format("---[ {0} ],执行超时,一般运行时间为:{1},本次运行时间为:{2}", funName, old_runTime, runTime));
                }
            }
        }
    }


}
