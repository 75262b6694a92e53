using System.Collections;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Scrolls the Text in objName leftward under the objMask mask when the text is wider than the
/// mask, restarting from the mask's right side once it has moved its full width. Update compares
/// the text with strName; a change starts TextReset, which lays things out and sets onabale, and
/// the next Update starts Init to re-measure. IEScrollMask calls ScrollMask each frame while
/// onScrollMask is set, and hadTag picks the minimum or maximum mask width.
/// </summary>
public class TestScroll : MonoBehaviour
{
    public GameObject objMask;
    public GameObject objName;
    public enum RectEdge
    {
        Left = 0,
        Top = 1,
        Right = 2,
        Bottom = 3,
        Center = 4
    }
    public RectEdge rectEdgeState;//屏幕边距设置

    ScrollRect rect;
    public float maskPosition_x;
    public float maskPosition_y;
    public float sizeDelta_x_min = 169;
    public float sizeDelta_x_max = 169;
    public float sizeDelta_y = 15;
    public float text_x;
    public float text_y;
    float nameWidth;
    float maskWidth;
    float difference;
    float originNameLocalX;
    #region 开启闭合遮罩
    private void OnEnable()
    {
        // Init and the first layout run on this enable, and with AutoStart StartScrollMask turns
        // scrolling on without a call from outside.
        onabale = false;
        StartCoroutine(Init());
        StartCoroutine(IEScrollMask());
        SetInsetAndSizeFromParentEdge();

        if (AutoStart)
        {
            StartScrollMask(false); //非常规开启使用方法，勿随意修改
        }

        timeCount = 0f;
        timeNow = Time.realtimeSinceStartup;
    }
    /// <summary>
    /// Disabling the component alone leaves its coroutines running, so they are stopped here and
    /// OnEnable starts them again.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
    }
    #endregion
    #region 每帧刷新
    private void Update()
    {
        // Until Init copies the new text into strName, a new TextReset is started on every frame.
        if (!objName.GetComponent<Text>().text.Equals(strName))//重设遮罩和text
        {
            StartCoroutine(TextReset());
        }

        if (onabale)
        {
            StartCoroutine(Init());
            onabale = false;
        }

        
       
    }
    #endregion
    #region 初始化前等待一帧刷新然后初始化
    //初始化前等待一帧刷新然后初始化
    IEnumerator TextReset()
    {
        yield return new WaitForEndOfFrame();
        SetInsetAndSizeFromParentEdge(hadTag); //设置modle组件左下距离 字体显示区域过大超过模版
        onabale = true;
    }
    /// <summary>
    /// Waiting for the end of the frame lets the new layout take effect before widths are read.
    /// </summary>
    IEnumerator Init()
    {
        yield return new WaitForEndOfFrame();
        strName = objName.GetComponent<Text>().text;
        SetRectTransform(hadTag); //初始化model大小
        GetDifference(); //初始化字体距离
    }
    #endregion
    #region IEcoroutine
    //开启遮罩
    IEnumerator IEScrollMask()
    {
        yield return new WaitForEndOfFrame();
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (onScrollMask)
            {
                ScrollMask();
            }
        }
    }
    #endregion
    #region 开启滚动字体
    /// <summary>
    /// Lays out with the current hadTag first, then stores the new value, which Init applies when
    /// it re-measures.
    /// </summary>
    public void StartScrollMask(bool temphadTag = false)
    {
        SetInsetAndSizeFromParentEdge(hadTag);
        hadTag = temphadTag;
        onabale = true;
        onScrollMask = true;
    }
    #endregion
    #region 关闭滚动字体
    //关闭滚动字体
    public void StopScrollMask(bool temphadTag = false)
    {
        hadTag = temphadTag;
        onScrollMask = false;
        SetInsetAndSizeFromParentEdge(hadTag);
    }
    #endregion
    #region 设置离屏幕距离
    //设置离屏幕距离
    public void SetInsetAndSizeFromParentEdge(bool hadTag = false)
    {
        objMask.transform.localPosition = new Vector3(maskPosition_x, maskPosition_y, 0);
        switch (rectEdgeState)
        {
            case RectEdge.Left:
                objName.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, text_x, text_y);
                objMask.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, maskPosition_x, 0);
                break;
            case RectEdge.Top:
                objName.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, text_x, text_y);
                break;
            case RectEdge.Right:
                objName.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, text_x, text_y);
                objMask.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, maskPosition_x, 0);
                break;
            case RectEdge.Bottom:
                objName.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, text_x, text_y);
                break;
            case RectEdge.Center:
                objName.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                objName.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                objName.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                break;
            default:
                break;
        }

        objName.transform.localPosition = new Vector3(text_x, text_y, 0);
        SetRectTransform(hadTag);
    }
    #endregion
    #region 设置长宽
    //设置model的长宽
    public void SetRectTransform(bool hadTag = false)
    {
        if (hadTag == true)
        {
            objMask.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDelta_x_min, sizeDelta_y);
        }
        else
        {
            objMask.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDelta_x_max, sizeDelta_y);
        }

    }
    #endregion
    #region 得到字体与遮罩差距
    //得到字体与遮罩差距
    public void GetDifference()
    {
        // These widths and the starting X are what ScrollMask uses to decide whether to scroll and
        // when to wrap.
        nameWidth = objName.GetComponent<RectTransform>().rect.width;
        maskWidth = objMask.GetComponent<RectTransform>().rect.width;
        originNameLocalX = objName.transform.localPosition.x;
        difference = nameWidth - maskWidth;
    }

    //滚动字体
    private void ScrollMask()
    {
        // Text narrower than the mask by 5 or more stays still.
        if (Mathf.Abs(maskWidth) - Mathf.Abs(nameWidth) >= 5)
        {
            return;
        }
        // A 384-pixel-wide screen scrolls at 35 units per second; others at 150.
        if (Screen.width == 384)
        {
            objName.transform.localPosition = new Vector3(objName.transform.localPosition.x - 35 * Time.deltaTime, text_y, 0);
        }
        else
        {
            objName.transform.localPosition = new Vector3(objName.transform.localPosition.x - 150 * Time.deltaTime, text_y, 0);
        }
        float temp = originNameLocalX - objName.transform.localPosition.x;
        if (temp > 0)
        {
            // temp is how far the text has moved left of its start. With start 0 and width 300 at
            // 150 per second, after just over 2 s it jumps to x = maskWidth and comes in again
            // from the right.
            if (temp > nameWidth)//已经清除屏幕从头重新滚动
            {
                objName.transform.localPosition = new Vector3(maskWidth, text_y, 0);
            }
        }

    }
    #endregion

    #region 参数
    /// <summary>
    /// Starts as "", so any non-empty text triggers a TextReset on the first Update.
    /// </summary>
    private string strName = "";
    private bool onabale = false;
    private bool onScrollMask = false;
    private bool hadTag = false;//当字合计小于mask的长度时是否不合并
    public bool AutoStart = false;

    //计时函数

    private float timeCount = 0f;
    private float timeNow = 0;
    #endregion
}
