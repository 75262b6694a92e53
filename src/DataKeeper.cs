/*
 * Keeps one persistent component that counts frames while canFtame is true and, on every 30th
 * frame, passes the count to a static Heartbeat method of an Android Java class. Awake publishes
 * the instance for Get, which creates one on demand. Start keeps it alive across scene loads and
 * creates the Java class handle that Heartbeat needs.
 */
using UnityEngine;

public class DataKeeper : MonoBehaviour
{
    #region 全局变量
    bool HadIntoSettingMenu = false;
    private static DataKeeper dataKeeper;
    #endregion
    #region 初始化
    AndroidJavaClass jc;  
    private void Awake()
    {
        dataKeeper = this;
    }
    private void Start()
    {
        HhhLogger.Log("DataKeeper启动");
        GameObject.DontDestroyOnLoad(this.gameObject);
        jc = new AndroidJavaClass("com.arcadehome.terminal.MainActivity");
    }
    #endregion


    #region-----<<<<           >>>>--- 计算运行帧数
    public static bool canFtame = true;
    public static long TotalFrame = 0;
    static readonly long FrameRateMAX = 9223372036854775000L;
    void Update()
    {
        FramteCount();
    }

    private void FramteCount()
    {
        if (!canFtame) return;
        TotalFrame++;
        if (TotalFrame >= FrameRateMAX)
        {
            // After this wrap the check below sees 0 % 30 == 0, so a heartbeat with pulse 0 is
            // also sent.
            TotalFrame = 0;
        }
        if (TotalFrame % 30 == 0)
        {
            Heartbeat(TotalFrame);
        }
    }

    #endregion


    #region OutPrivateFunction

    public static DataKeeper Get()
    {
        if (dataKeeper == null)
        {
            dataKeeper = new GameObject("DataKeeper").AddComponent<DataKeeper>();
        }
        return dataKeeper;
    }

    #endregion

    #region  通信
    public void Heartbeat(long pulse)
    {
        jc.CallStatic("Heartbeat", pulse);
    }

    #endregion
}
