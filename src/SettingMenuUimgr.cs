/*
 * Switches between menu pages and routes UI sounds to an AudioMgr. Each State value is used as an
 * index into AllPageList, so the array order must match the enum order. SetPage clears key state
 * and, for a different page, runs a coroutine that records prePage and curPage, deactivates the
 * old page object and activates the new one. The static flags isChangingPage and SetPageFinsh
 * report a switch in progress, and Escape quits the application.
 */
using System;
using System.Collections;
using UnityEngine;

public class SettingMenuUimgr : MonoBehaviour
{
	public static SettingMenuUimgr Instance;

	public GameObject[] AllPageList;
	public GameObject AudioMgrObj;

	/// <summary>
	/// Starts at IRTips, so the SetPage(IRTips) in the first OnEnable sees no change and returns,
	/// leaving the IRTips page as the scene set it.
	/// </summary>
	public static State curPage = State.IRTips;
	public static State prePage = State.IRTips;

	public static bool SetPageFinsh = true;

	public static int lastMianIndex = 0; //游戏设置,帅键设置,按键绑定,系统设置,WIFI 当前焦点.

	public static int lastButtonConfigIndex = 0;//保存按键绑定(配置菜单)选项在哪个index上.

	public static int lastGameConfig_SelectIndex = 0; //保存游戏设置(配置菜单)选项在哪个index上.

	public static int lastGameListConfig_SelectIndex = 0;//保存游戏列表(配置菜单)选项在哪个index上.

	/// <summary>
	/// Stays true from the SetPage call until the new page is shown. OnEnable resets it, because a
	/// coroutine stopped by disabling would leave it set.
	/// </summary>
	public static bool isChangingPage = false;

   
	public enum State
	{
		IRTips,
		LightGunSelect, //一级界面
		LightGunIOTest,
		Lightgun_Calibration,
	}

	private void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	private void Start()
	{
		Application.targetFrameRate = 60;
	}

	// Update is called once per frame
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{  
			ExitApp();
		}
	}
    public void ExitApp()
	{
        Application.Quit();
	}
	private void OnEnable()
	{
		isChangingPage = false;
		SetPage(State.IRTips);
	}
	#region 页面跳转
	public void SetPage(State page)
	{
		isChangingPage = true;
		// Runs even when the requested page is already current.
		KeyState.ClearState();

		if (page == curPage)
		{
			isChangingPage = false;
			return;
		}
		else
		{
			int iState = 0;
			bool bChangeChatacterBg = false;
			bool bRespon = true;

			if ((iState & (bChangeChatacterBg ? 1 : 0)) != 0)
			{
				bRespon = false;
			}

			StartCoroutine(SetPageIEnumerator(page, bRespon));
		}


	}
	#endregion
	#region 切换菜单协同程序
	private IEnumerator SetPageIEnumerator(State page, bool SetActive)
	{
		SetPageFinsh = false;

		// Resumes on a later frame rather than inside the SetPage call.
		yield return new WaitForSeconds(0.001f);

		prePage = curPage;
		curPage = page;
		
		TorvovanLogger.Log("SetPage------prePage: " + prePage.ToString());
		TorvovanLogger.Log("SetPage------curPage: " + curPage.ToString());

		// Hides first, then shows, and both finish before isChangingPage clears.
		yield return StartCoroutine(FadeObject(prePage, SetActive));
		yield return StartCoroutine(ShowObject(curPage, SetActive));
		isChangingPage = false;
	}
	#endregion
	#region 隐藏指定菜单项
	private IEnumerator FadeObject(State prepage, bool SetActive)
	{ 
		Vector3 bigest = new Vector3(1f, 1f, 1f);
		Vector3 smallest = new Vector3(0.7f, 0.7f, 0.7f);

		int cpage = 0; 
		// With SetActive false the object chosen is the new page, since curPage was already
		// updated, and only its scale is reset.
		if (SetActive)
		{ 
			cpage = (int)(prepage);
		}
		else
		{
			cpage = (int)(curPage);
		}
		AllPageList[cpage].GetComponent<Transform>().localScale = new Vector3(1f, 1f, 1f);
		if (SetActive)
		{
			AllPageList[cpage].SetActive(false);
		} 

		yield return null;
	}

	#endregion
	#region 显示指定菜单项
	private IEnumerator ShowObject(State curpage, bool SetActive)
	{
		Vector3 bigest = new Vector3(1.1f, 1.1f, 1.1f);
		Vector3 smallest = new Vector3(1f, 1f, 1f);

		// Reads the static curPage rather than the curpage argument; they are equal when called
		// from SetPageIEnumerator.
		int cpage = (int)(curPage);
		if (SetActive)
		{
			AllPageList[cpage].SetActive(true);
		}
		AllPageList[cpage].GetComponent<Transform>().localScale = new Vector3(1f, 1f, 1f);
		SetPageFinsh = true;
		yield return true;
	}
	#endregion
	#region UI菜单界面方法触发音效

	/// <summary>
	/// Plays the sound for audioType on the AudioMgr component of AudioMgrObj. Nothing happens when
	/// AudioMgrObj is null or the type has no case. Any exception is caught and dropped, so a sound
	/// failure never reaches the caller.
	/// </summary>
	public void SendMessage_AudioMgr(AudioMgr.AudioType audioType)
	{
		try
		{
			if (AudioMgrObj != null)
			{  
				switch (audioType)
				{
					case AudioMgr.AudioType.AcCoin:
						AudioMgrObj.GetComponent<AudioMgr>().PlayAudioCoin();
						break;
					case AudioMgr.AudioType.AcDown:
						AudioMgrObj.GetComponent<AudioMgr>().PlayAudioDown();
						break;
					case AudioMgr.AudioType.AcPage:
						AudioMgrObj.GetComponent<AudioMgr>().PlayAudioPage();
						break;
					case AudioMgr.AudioType.AcInput:
						AudioMgrObj.GetComponent<AudioMgr>().PlayAudioInput();
						break;
					case AudioMgr.AudioType.AcIOtest:
						AudioMgrObj.GetComponent<AudioMgr>().PlayAudioIOTest();
						break;
					case AudioMgr.AudioType.PlayAudioBg:
						AudioMgrObj.GetComponent<AudioMgr>().PlayAudioBg();
						break;
					case AudioMgr.AudioType.StopAudioBg:
						AudioMgrObj.GetComponent<AudioMgr>().StopAudioBg();
						break;
					case AudioMgr.AudioType.AcShot:
						AudioMgrObj.GetComponent<AudioMgr>().PlayAudioGunShot();
						break;
				}
			}
		}
		catch (Exception)
		{ 

		}
	}
	#endregion

}
