/*
 * Draws one page of a scrolling settings list. On enable it waits one fixed-update step, reloads
 * its localized strings, then redraws the rows at the current selection. UpdateSettingList moves
 * the static selection_Index and clamps it to the static SettingItemList. It then works out which
 * slice of items fits the MaxPerPage rows in SettingList and hands each row to its
 * SettingChangeData component. Navigation sounds go through SettingMenuUimgr.Instance, and the
 * selection is kept when the page is disabled and enabled again because it is static.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// 通用设定页面
/// </summary>
public class Page_Config : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that woke most recently, giving static access to this page.
    /// </summary>
    public static Page_Config Instance;

    /// <summary>
    /// One row object per visible line. It needs at least AppPar.MaxPerPage entries, each with a
    /// SettingChangeData component, because UpdateSettingList indexes every row up to that count.
    /// </summary>
    public GameObject[] SettingList;
    public GameObject ButtonTips;

    /// <summary>
    /// Position of the highlighted item in SettingItemList. It is static, so all instances share it
    /// and it survives disable and re-enable.
    /// </summary>
    public static int selection_Index = 0;

    //语言通用字段     
    string strBack = Language.usinglan.strBack;
    string strBackSpace = Language.usinglan.strBackSpace;
    string strOK = Language.usinglan.strOK;
    string strSystemSettingMenu = Language.usinglan.strSystemSettingMenu;
    string strTotalCoin = Language.usinglan.strTotalCoin;
    string strWifiConfig = Language.usinglan.strWifiConfig;
    string strButtonConfig = Language.usinglan.strButtonConfig;
    string strSystemConfig = Language.usinglan.strSystemConfig;
    string strGameConfig = Language.usinglan.strGameConfig;
    string strCoinMgr = Language.usinglan.strCoinMgr;
    string strRestoredAllConfig = Language.usinglan.strRestoredAllConfig;
    string strRestoredAllConfigError = Language.usinglan.strRestoredAllConfigError;

    /// <summary>
    /// Items the list shows, in display order. This class only reads it, so the list must be filled
    /// before the page draws for any row to show an item.
    /// </summary>
    public static List<ConfigItemClass.SettingItem> SettingItemList = new List<ConfigItemClass.SettingItem>();

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        // Delays the first draw until the next fixed-update point instead of running it inside
        // OnEnable.
        yield return new WaitForFixedUpdate();
        ChangeLanguageString();        
        // A step of 0 redraws at the kept selection without moving it or playing a sound.
        UpdateSettingList(0, false);
        ChangeButtonTips(SettingMenuUimgr.curPage);
    }

    public void ChangeButtonTips(SettingMenuUimgr.State state)
    {

    }

    /// <summary>
    /// Re-reads the labels through Language.GetText each time the page opens. strWifiConfig and
    /// strCoinMgr keep the values from their field initializers.
    /// </summary>
    private void ChangeLanguageString()
    {
        strBack = Language.GetText("strBack");
        strBackSpace = Language.GetText("strBackSpace");
        strOK = Language.GetText("strOK");
        strSystemSettingMenu = Language.GetText("strSystemSettingMenu");
        strTotalCoin = Language.GetText("strTotalCoin");
        strRestoredAllConfig = Language.GetText("strRestoredAllConfig");
        strRestoredAllConfigError = Language.GetText("strRestoredAllConfigError");
        strButtonConfig = Language.GetText("strButtonConfig");
        strSystemConfig = Language.GetText("strSystemConfig");
        strGameConfig = Language.GetText("strGameConfig");
    }

    #region 更新并显示选项列表

    /// <summary>
    /// 初始化待显示的配置项
    /// </summary>
    /// <param name="nextOrPrevious">选项移动量,为0时不移动</param>
    public void UpdateSettingList(int nextOrPrevious, bool haveSound)
    {
        TorvovanLogger.Log($"aaa,bbb:{SettingMenuUimgr.curPage}");
        // A nonzero step moves the selection. A result outside the list is clamped to the first or
        // last item and silences the sound, so pressing past either end is quiet. Example with 10
        // items at index 9: a step of +1 gives 10, which is clamped back to 9 with no sound.
        if (nextOrPrevious != 0)
        {
            selection_Index += nextOrPrevious;
            if (selection_Index < 0)
            {
                selection_Index = 0;
                haveSound = false;
            }
            else if (selection_Index >= SettingItemList.Count)
            {
                selection_Index = SettingItemList.Count - 1;
                haveSound = false;
            }
            if (haveSound)
            {
                SettingMenuUimgr.Instance.SendMessage_AudioMgr(AudioMgr.AudioType.AcDown);
            }
        }
        // SelectItemIndex is the row that gets the highlight. Within the first page the highlight
        // sits on the row matching the selection. From MaxPerPage onward it stays on the last row
        // while the list scrolls under it. Example with MaxPerPage 5: selection 3 highlights row
        // 3, selection 7 highlights row 4.
        int SelectItemIndex;
        if (selection_Index == 0)
        {
            SelectItemIndex = selection_Index;
        }
        else if (selection_Index < AppPar.MaxPerPage)
        {
            SelectItemIndex = selection_Index % AppPar.MaxPerPage;
        }
        else
        {
            SelectItemIndex = AppPar.MaxPerPage - 1;
        }


        // Number of rows that actually hold an item: all MaxPerPage rows, or fewer when the list
        // is shorter than one page.
        int countPerPage;
        if (SettingItemList.Count < AppPar.MaxPerPage)
        {
            countPerPage = SettingItemList.Count;
        }
        else
        {
            countPerPage = AppPar.MaxPerPage;
        }

        //循环每页可显示的配置项.
        for (int i = 0; i < AppPar.MaxPerPage; i++)
        {
            bool isChangeColour = false;
            int index;
            // Once the selection passes the first page, the window of items ends on the selected
            // one. Example with MaxPerPage 5 and selection 7: index = i + 3, so rows 0 to 4 show
            // items 3 to 7.
            if (selection_Index >= AppPar.MaxPerPage)
            {
                index = i + selection_Index - AppPar.MaxPerPage + 1;
            }
            else
            {
                index = i;
            }

            // An empty list highlights no row.
            if (i == SelectItemIndex&& SettingItemList.Count > 0)
            {
                isChangeColour = true;
            }
            // Filled rows receive the item name and its 1-based position. Rows past the end of a
            // short list are passed isShow false, which hides them.
            if (i < countPerPage)
            {
                SettingList[i].GetComponent<SettingChangeData>().ChangeData(true, isChangeColour, index + 1, SettingItemList[index].name);
            }
            else
            {
                SettingList[i].GetComponent<SettingChangeData>().ChangeData(false, isChangeColour, index, "");
            }
        }
    }
    #endregion

}
