/*
 * Runs the light-gun setup pages of a settings menu. Each frame, Update reads
 * SettingMenuUimgr.curPage and calls the matching page handler, which polls four guns through
 * GameInput and moves between pages with SettingMenuUimgr.Instance.SetPage. Awake measures the
 * screen's aspect ratio once and stores in is_ws whether it counts as widescreen. SetMode later
 * uses that flag to scale the background, calibration frame and four targets for the chosen mode
 * before a calibration starts. OnEnable loads the system language and the shared mainConfig, then
 * restarts Page_Config at its first item.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SystemConfigMain : MonoBehaviour
{
	/// <summary>
	/// Shared by every instance; OnEnable initialises it and passes its ButtonConfig_List to
	/// Page_Config.
	/// </summary>
	public static ConfigItemClass mainConfig = new ConfigItemClass();
	private string strCleanedTotalCoin = Language.usinglan.strCleanedTotalCoin;
	private string strCleanTotalCoinError = Language.usinglan.strCleanTotalCoinError;
	private string strSaveAndExit = Language.usinglan.strSaveAndExit;
	private string strRestoreAndExit = Language.usinglan.strRestoreAndExit;
	private string strSaving = Language.usinglan.strSaving;
	private string strRestoring = Language.usinglan.strRestoring;
	private bool show_tips = true;
	/// <summary>
	/// Set in Awake and returned by GetSystemConfigMain, so it refers to whichever instance ran
	/// Awake last.
	/// </summary>
	private static SystemConfigMain Instance;
	private AsyncOperation async;
	public GameObject objTips;
	public GameObject objBG;
	public GameObject objBGTV;
	public GameObject objBGCalibration;
	public GameObject objTarget1;
	public GameObject objTarget2;
	public GameObject objTarget3;
	public GameObject objTarget4;
	private float longPress = 0f;
	private bool startPressd;
	/// <summary>
	/// Written by Awake and read by SetMode; true means the integer ratio test in Awake gave 16 or
	/// 17.
	/// </summary>
	public static bool is_ws = true;
	/// <summary>
	/// is_43 and is_show43 are written only by SetMode; the comment there lists which mode and
	/// screen combination sets each.
	/// </summary>
	public static bool is_43 = false;
	public static bool is_show43 = false;
	/// <summary>
	/// Only Rs3 changes behaviour here: with it, a Coin press in LightgunCalibration does not start
	/// the second mode.
	/// </summary>
	public static LightGun.GunType gun_type = LightGun.GunType.Rs1;
	public static SystemConfigMain GetSystemConfigMain()
	{
		return SystemConfigMain.Instance;
	}

	private void Awake()
	{
		SystemConfigMain.Instance = this;
		Cursor.visible = false;
		TorvovanLogger.Log("系统分辨率:" + Screen.currentResolution.width.ToString() + " x " + Screen.currentResolution.height.ToString());
		TorvovanLogger.Log("缩放比例:" + ((float)Screen.currentResolution.width / (float)Screen.currentResolution.height / 1.77777779f).ToString());
		// Integer tenths of the aspect ratio, truncated: 1920x1080 gives 17, 1920x1200 gives 16
		// and 1024x768 gives 13, so only ratios from 1.6 up to just under 1.8 count as widescreen.
		int num = Screen.currentResolution.width * 10 / Screen.currentResolution.height;
		if (num > 17 || num < 16)
		{
			// Scales the background horizontally by the screen ratio over 16:9; for 1024x768 that
			// is 1.333 / 1.778 = 0.75.
			this.objBG.transform.localScale = new Vector3((float)Screen.currentResolution.width / (float)Screen.currentResolution.height / 1.77777779f, 1f, 1f);
			SystemConfigMain.is_ws = false;
		}
		else
		{
			this.objBG.transform.localScale = new Vector3(1f, 1f, 1f);
			SystemConfigMain.is_ws = true;
		}
	}

	private void Start()
	{
	}

	private void OnEnable()
	{
		// Strings are fetched after the system language is initialised, replacing the values the
		// fields took from Language.usinglan when the component was created.
		Language.InitForSystem();
		this.ChangeLanguageString();
		SystemConfigMain.mainConfig.Init();
		// Each enable restarts the config page at its first item, using the list from the freshly
		// initialised mainConfig.
		Page_Config.selection_Index = 0;
		Page_Config.SettingItemList = SystemConfigMain.mainConfig.ButtonConfig_List;
	}

	public void ChangeLanguageString()
	{
		this.strCleanedTotalCoin = Language.GetText("strCleanedTotalCoin");
		this.strCleanTotalCoinError = Language.GetText("strCleanTotalCoinError");
		this.strSaveAndExit = Language.GetText("strSaveAndExit");
		this.strRestoreAndExit = Language.GetText("strRestoreAndExit");
		this.strSaving = Language.GetText("strSaving");
		this.strRestoring = Language.GetText("strRestoring");
	}

	private void Update()
	{
		// An exception thrown by a page handler is logged, and the handler runs again on the next
		// frame.
		try
		{
			// Pages not listed here get no per-frame handling from this component.
			switch (SettingMenuUimgr.curPage)
			{
			case SettingMenuUimgr.State.IRTips:
				this.IRTipsProcess();
				break;
			case SettingMenuUimgr.State.LightGunSelect:
				this.LightgunSelectProcess();
				break;
			case SettingMenuUimgr.State.LightGunIOTest:
				this.LightgunIOtestProcess();
				break;
			case SettingMenuUimgr.State.Lightgun_Calibration:
				this.LightgunCalibration();
				break;
			}
		}
		catch (Exception e)
		{
			HhhLogger.Error(e.ToString());
		}
	}

	private void IRTipsProcess()
	{
		// Any key on any of the four guns leaves the tips page; of the handlers here, only this
		// one checks that GameInput exists.
		if (GameInput.Instance != null)
		{
			for (int i = 0; i < 4; i++)
			{
				if (GameInput.Instance.guns[i].isAnyKeyDown())
				{
					SettingMenuUimgr.Instance.SetPage(SettingMenuUimgr.State.LightGunSelect);
					break;
				}
			}
		}
	}

	private void LightgunSelectProcess()
	{
	}

	private void LightgunIOtestProcess()
	{
		for (int i = 0; i < 4; i++)
		{
			// Both checks must be true for the same gun in the same frame; the first such gun
			// opens calibration and the remaining guns are not checked.
			if (GameInput.Instance.guns[i].GetKeyDown(Keymap.Gun_Start, false) && GameInput.Instance.guns[i].GetKeyDown(Keymap.Gun_Tigger, true))
			{
				SettingMenuUimgr.Instance.SetPage(SettingMenuUimgr.State.Lightgun_Calibration);
				return;
			}
		}
	}
	/// <summary>
	/// keyMode 0 (Start) and any other value (Coin) are resolved against is_ws: 0 on a widescreen
	/// keeps every scale at 1; 0 on a narrow screen narrows the background to 0.75 and sets
	/// is_show43; non-zero on a widescreen keeps the background, shows objBGTV, narrows the
	/// calibration frame to 0.75 and flattens each target to 0.75 height, setting both is_43 and
	/// is_show43; non-zero on a narrow screen matches mode 0 there but leaves is_show43 false.
	/// </summary>
	private void SetMode(int keyMode)
	{
		// Cleared first, so it stays true only when one of the branches below sets it.
		SystemConfigMain.is_show43 = false;
		if (keyMode == 0)
		{
			SystemConfigMain.is_43 = false;
			if (SystemConfigMain.is_ws)
			{
				// Each branch overwrites the ratio-based background scale that Awake set.
				this.objBG.transform.localScale = new Vector3(1f, 1f, 1f);
				this.objBGTV.SetActive(false);
				this.objBGCalibration.transform.localScale = new Vector3(1f, 1f, 1f);
				this.objTarget1.transform.localScale = new Vector3(1f, 1f, 1f);
				this.objTarget2.transform.localScale = new Vector3(1f, 1f, 1f);
				this.objTarget3.transform.localScale = new Vector3(1f, 1f, 1f);
				this.objTarget4.transform.localScale = new Vector3(1f, 1f, 1f);
				TorvovanLogger.Log($"1P光枪启动校准------16:9");
			}
			else
			{
				SystemConfigMain.is_show43 = true;
				this.objBG.transform.localScale = new Vector3(0.75f, 1f, 1f);
				this.objBGTV.SetActive(false);
				this.objBGCalibration.transform.localScale = new Vector3(1f, 1f, 1f);
				this.objTarget1.transform.localScale = new Vector3(1f, 1f, 1f);
				this.objTarget2.transform.localScale = new Vector3(1f, 1f, 1f);
				this.objTarget3.transform.localScale = new Vector3(1f, 1f, 1f);
				this.objTarget4.transform.localScale = new Vector3(1f, 1f, 1f);
				TorvovanLogger.Log($"1P光枪启动校准------非宽屏");
			}
		}
		else if (SystemConfigMain.is_ws)
		{
			SystemConfigMain.is_show43 = true;
			this.objBG.transform.localScale = new Vector3(1f, 1f, 1f);
			this.objBGTV.SetActive(true);
			this.objBGCalibration.transform.localScale = new Vector3(0.75f, 1f, 1f);
			this.objTarget1.transform.localScale = new Vector3(1f, 0.75f, 1f);
			this.objTarget2.transform.localScale = new Vector3(1f, 0.75f, 1f);
			this.objTarget3.transform.localScale = new Vector3(1f, 0.75f, 1f);
			this.objTarget4.transform.localScale = new Vector3(1f, 0.75f, 1f);
			SystemConfigMain.is_43 = true;
			TorvovanLogger.Log($"1P光枪启动校准------4:3");
		}
		else
		{
			this.objBG.transform.localScale = new Vector3(0.75f, 1f, 1f);
			this.objBGTV.SetActive(false);
			this.objBGCalibration.transform.localScale = new Vector3(1f, 1f, 1f);
			this.objTarget1.transform.localScale = new Vector3(1f, 1f, 1f);
			this.objTarget2.transform.localScale = new Vector3(1f, 1f, 1f);
			this.objTarget3.transform.localScale = new Vector3(1f, 1f, 1f);
			this.objTarget4.transform.localScale = new Vector3(1f, 1f, 1f);
			TorvovanLogger.Log($"1P光枪启动校准------非宽屏");
			SystemConfigMain.is_43 = false;
		}
	}

	private void LightgunCalibration()
	{
		// Buttons are ignored while a calibration is running. Guns are checked in order, and each
		// gun is checked for Reload, Start, Coin and Mid in that order. A match on Reload, Start,
		// Mid, or on Coin when the type is not Rs3, ends this frame's handling.
		if (GunCalibration.GetIns().state == GunCalibration.State.normal)
		{
			for (int i = 0; i < 4; i++)
			{
				if (GameInput.Instance.guns[i].GetKeyDown(Keymap.Gun_Reload, true))
				{
					SettingMenuUimgr.lastButtonConfigIndex = Page_Config.selection_Index;
					SettingMenuUimgr.Instance.SetPage(SettingMenuUimgr.State.LightGunIOTest);
					return;
				}
				if (GameInput.Instance.guns[i].GetKeyDown(Keymap.Gun_Start, true))
				{
					this.SetMode(0);
					// SetMode scales the scene first; the gun that pressed the button is then
					// stored in ReadWriteConfig.GunIndex, and only then does calibration start.
					ReadWriteConfig.GunIndex = i;
					GunCalibration.GetIns().StartGunCalibration(KeyState.GetKeyDev(KeyBoard.JOY_B2, 0));
					return;
				}
				if (GameInput.Instance.guns[i].GetKeyDown(Keymap.Gun_Coin, true))
				{
					// With an Rs3 gun a Coin press does nothing, and because the Mid check sits in
					// the else branch, that gun's Mid press is not checked in the same frame; the
					// loop moves on to the next gun.
					if (SystemConfigMain.gun_type != LightGun.GunType.Rs3)
					{
						this.SetMode(1);
						ReadWriteConfig.GunIndex = i;
						GunCalibration.GetIns().StartGunCalibration(KeyState.GetKeyDev(KeyBoard.JOY_B2, 0));
						return;
					}
				}
				else if (GameInput.Instance.guns[i].GetKeyDown(Keymap.Gun_Mid, true))
				{
					SettingMenuUimgr.lastButtonConfigIndex = Page_Config.selection_Index;
					SettingMenuUimgr.Instance.SetPage(SettingMenuUimgr.State.LightGunSelect);
					return;
				}
			}
		}
	}
}
