using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the start time, the clock, and a count of one-second steps.
/// </summary>
public class CheckTime : MonoBehaviour
{
    private Text showtext;
    private int pluscount;
    private float nowTime;
    private string startTime;

    // Use this for initialization
    void Start()
    {
        pluscount = 1;
        nowTime = Time.realtimeSinceStartup;
        showtext = GetComponent<Text>();
        startTime = System.DateTime.Now.ToLocalTime().ToString("HH:mm:ss");

        showtext.text = string.Format("启动时间:{0},当前时间:{1},\n每秒应计数:{2},实际计数:{3}",
            startTime,
            System.DateTime.Now.ToLocalTime().ToString("HH:mm:ss"),
            this.nowTime,
            this.pluscount);
    }
    // Update is called once per frame
    void Update()
    {
        // A gap of 2 s or more moves nowTime on without counting, so the count falls behind.
        if (Time.realtimeSinceStartup - nowTime > 1)
        {
            if (Time.realtimeSinceStartup - nowTime < 2)
            {
                pluscount++;
            }
            nowTime = Time.realtimeSinceStartup;
        }
        showtext.text = string.Format("启动时间:{0},当前时间:{1},\n每秒应计数:{2},实际计数:{3}",
            startTime,
            System.DateTime.Now.ToLocalTime().ToString("HH:mm:ss"),
            (int)this.nowTime,
            this.pluscount);
    }
}
