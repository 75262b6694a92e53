using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a light-gun screen with two modes. In normal mode it moves up to four crosshairs to
/// GameInput gun positions each frame and plays a shot sound on mouse clicks. In calibration mode,
/// started by StartGunCalibration, it hides the crosshairs and background and shows the first
/// target. The GunCalibrationRun coroutine then waits for trigger presses, sends each point to
/// ReadWriteConfig.CalibrateLightgun and advances the targets. Its success, error and timeout
/// endings all call Init, which restores normal mode.
/// </summary>
public class GunCalibration : MonoBehaviour
{
    //=======================================================================================
    // 对外参数
    private static GunCalibration Instance;
    
    //=======================================================================================

    //可让外部修改的参数
    public enum State
    {
        normal,
        Calibration,
    }
    public State state;
    public Image[] TargetArray;
    public Text[] TextArray;
    public Image GunBG;
    public Image GunBG43;
    public Sprite[] BGArray;

    public GameObject goLoading;
    public GameObject[] objCrosshair;
    public Image imgCrosshair;
    public Sprite[] spriteCrosshair;
    public Text txtCalibrationTips ;
    public Text txtCountdownTime;
    public Text txtCountdownTimeout;

    InputDevirsClass                     CalibrationDevice       = null;

    //内部参数
    string strTime       = "Time";
    string strTimeout    = "Timeout";
    string strTarget     = "Target";
    string strCrosshairSettingFinish = "Crosshair Setting Saving";
    string strCrosshairSettingError  = "Crosshair Setting Error";

    //=======================================================================================
    private void Awake()
    {
        Instance = this;
    }
    public static GunCalibration GetIns() { return Instance; }


    private bool allow_crosshair;

    /// <summary>
    /// Each enable translates the label keys, resets the view through Init and shows the
    /// crosshairs.
    /// </summary>
    private void OnEnable()
    {
        ChangeLanguageString();
        Init();
        allow_crosshair = true;
    }

    /// <summary>
    /// Clears KeyState and hides all four crosshairs; OnEnable shows them again through Init.
    /// </summary>
    private void OnDisable()
    {
        KeyState.ClearState();
        DisableLightgunCrosshair();
    }

    #region----<<<<>>>>

    private void Update()
    {
        #region ---SetCrosshair
        // Fixed at four players: objCrosshair and GameInput.Instance.guns must each hold at least
        // four entries, and only active crosshairs are moved.
        for (int i = 0; i < 4; i++)
        {
            if (objCrosshair[i].activeSelf)
            {
                if (SystemConfigMain.is_43 && SystemConfigMain.is_ws)
                {
                    float screen_width = Screen.currentResolution.width;
                    // With both 4:3 flags set, the gun's X is squeezed into the centred
                    // three-quarter band of the display resolution. For a 1920-wide resolution,
                    // PosX 0 to 1920 maps to 240 to 1680 (240 + 1920 × 0.75).
                    float x = screen_width * 0.125f + GameInput.Instance.guns[i].PosX * 3.0f / 4.0f;
                    // A zero X or Y reading puts the crosshair at x = -500, left of the visible
                    // screen.
                    if (GameInput.Instance.guns[i].PosX == 0 || GameInput.Instance.guns[i].PosY == 0)
                    {
                        objCrosshair[i].transform.position = new Vector3(-500, GameInput.Instance.guns[i].PosY, Input.mousePosition.z);
                    }
                    else
                    {
                        objCrosshair[i].transform.position = new Vector3(x, GameInput.Instance.guns[i].PosY, Input.mousePosition.z);
                    }
                }
                else
                {
                    if (GameInput.Instance.guns[i].PosX == 0 || GameInput.Instance.guns[i].PosY == 0)
                    {
                        objCrosshair[i].transform.position = new Vector3(-500, GameInput.Instance.guns[i].PosY, Input.mousePosition.z);
                    }
                    else
                    {
                        objCrosshair[i].transform.position = new Vector3(GameInput.Instance.guns[i].PosX, GameInput.Instance.guns[i].PosY, Input.mousePosition.z);
                    }
                }
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            PlayShootSound();
        }
        

        #endregion
    }
    /// <summary>
    /// Picks the background by gun type, hides loading, tips, countdown and every target, and shows
    /// the crosshairs. In 4:3 mode only Rs1 and Mx24 (BGArray[3], [4]) change the sprite; other
    /// types keep the old one. In wide mode Rs1, Mx24 and Rs3 use entries 0 to 2, so BGArray needs
    /// at least five sprites.
    /// </summary>
    private void Init()
    {
        state = State.normal;

        if (SystemConfigMain.is_show43)
        {
            if (SystemConfigMain.gun_type == LightGun.GunType.Rs1)
            {
                GunBG43.sprite = BGArray[3];
            }
            else if (SystemConfigMain.gun_type == LightGun.GunType.Mx24)
            {
                GunBG43.sprite = BGArray[4];
            }
            GunBG43.gameObject.SetActive(true);
            GunBG.gameObject.SetActive(false);
        }
        else
        {
            if (SystemConfigMain.gun_type == LightGun.GunType.Rs1)
            {
                GunBG.sprite = BGArray[0];
            }
            else if (SystemConfigMain.gun_type == LightGun.GunType.Mx24)
            {
                GunBG.sprite = BGArray[1];
            }
            else if (SystemConfigMain.gun_type == LightGun.GunType.Rs3)
            {
                GunBG.sprite = BGArray[2];
            }
            GunBG43.gameObject.SetActive(false);
            GunBG.gameObject.SetActive(true);
        }
        

        goLoading.gameObject.SetActive(false);
        txtCalibrationTips.gameObject.SetActive(false);
        txtCountdownTime.gameObject.SetActive(false);
        txtCountdownTimeout.gameObject.SetActive(true);

        state = State.normal;
        for (int i = 0; i < TargetArray.Length; i++)
        {
            TargetArray[i].gameObject.SetActive(false);
        }
        EnableLightgunCrosshair();
        txtCountdownTimeout.text = "";
    }
    /// <summary>
    /// Replaces each label key with its Language.GetText result, so afterwards the fields hold
    /// display text rather than keys.
    /// </summary>
    void ChangeLanguageString()
    {
       strTarget    = Language.GetText(strTarget);
       strTime      = Language.GetText(strTime);
       strTimeout   = Language.GetText(strTimeout);

       strCrosshairSettingError = Language.GetText(strCrosshairSettingError);

       strCrosshairSettingFinish = Language.GetText(strCrosshairSettingFinish);
       

    }
    public void PlayShootSound()
    {
        SettingMenuUimgr.Instance.SendMessage_AudioMgr(AudioMgr.AudioType.AcShot);
    }
    #endregion

    #region --------<<<Gun Calibration>>>
    /// <summary>
    /// The coroutine gets null and reads the gun from ReadWriteConfig.GunIndex; CalibrationDevice
    /// is taken from KeyState, not from dev.
    /// </summary>
    public void StartGunCalibration(InputDevirsClass dev)
    {
        this.state = State.Calibration;
        DisableLightgunCrosshair();
        for (int i = 0; i < this.TargetArray.Length; i++)
        {
            this.TargetArray[i].gameObject.SetActive( false );
        }
        this.TargetArray[0].gameObject.SetActive( true );
        this.GunBG.gameObject.SetActive(false);
        this.GunBG43.gameObject.SetActive(false);

        this.CalibrationDevice = KeyState.OnConsolingInputDevice;
        this.txtCalibrationTips.gameObject.SetActive(true);
        this.txtCountdownTime.gameObject.SetActive(true);
        this.txtCountdownTimeout.gameObject.SetActive(false);
        StartCoroutine(GunCalibrationRun( null));
    }


    /// <summary>
    /// CalibrateLightgun receives 1 before polling, index + 2 for each target hit (2 to 5 for four
    /// targets), 6 after the last target, and 0 when an error, timeout or Escape ends the run.
    /// </summary>
    private IEnumerator GunCalibrationRun( InputDevirsClass dev)
    {
        int VendPid = ReadWriteConfig.Gun_Vid[ReadWriteConfig.GunIndex];
        int pid     = ReadWriteConfig.Gun_Pid[ReadWriteConfig.GunIndex];
        HhhLogger.Log(string.Format("开始校准P{0},vendor:{1},product:{2},正在校准第1个点", ReadWriteConfig.GunIndex, VendPid, pid));
        int index = 0;
        int tk = System.Environment.TickCount;
        // CountTime drops once per 1000 ms of TickCount. The label shows 30 at start and after the
        // first tick, then 29 down to 1; once CountTime is 0, the next pass sets isTimeOut, so the
        // limit is about 30 s.
        int CountTime = 30;
        bool isTimeOut = false;

        txtCountdownTime.text = strTime+": " +  CountTime;

        KeyState.ClearState();
        ReadWriteConfig.CalibrateLightgun(pid, VendPid, 1);
        while (index < TargetArray.Length)
        {
            if (CountTime <= 0)
            {
                isTimeOut = true;
                break;
            }
            if (System.Environment.TickCount - tk > 1000)
            {
                txtCountdownTime.text = strTime+": " + (CountTime--);
                tk = System.Environment.TickCount;
            }

            // The total shown is the literal 4, while the loop length comes from
            // TargetArray.Length.
            txtCalibrationTips.text = strTarget + ": " + (index + 1) + "/4";
            if (GameInput.Instance.guns[ReadWriteConfig.GunIndex].GetKeyDown(Keymap.Gun_Tigger, true))
            {
                int point = index + 2;
                int result = ReadWriteConfig.CalibrateLightgun(pid, VendPid, point);
                // This switch only picks the log text; unlisted codes are logged as success.
                switch (result)
                {
                    case -15:
                        HhhLogger.Log(string.Format("校准第{0}个点失败,point:{1},COMM_SEND_FAILED 发送数据失败", (index + 1), point));
                        break;
                    case -2:
                        HhhLogger.Log(string.Format("校准第{0}个点失败,point:{1}无效的配置目标 或 没有输入参数名", (index + 1), point));
                        break;
                    case -1:
                        HhhLogger.Log(string.Format("校准第{0}个点失败,point:{1},程序内部错误", (index + 1), point));
                        break;
                    default:
                        HhhLogger.Log(string.Format("校准第{0}个点成功,point:{1},result:{2}", (index + 1), point, result));
                        break;
                }
                // Only 0 lets calibration go on. Any other result sends 0, shows the error text
                // for 4 s and resets. yield break skips the ClearState and Init at the end, so
                // both are called here.
                if (result != 0)
                {
                    HhhLogger.Log(string.Format("校准第{0}个点失败,point:{1},result:{2}", (index + 1), point, result));
                    txtCalibrationTips.text = strCrosshairSettingError;
                    ReadWriteConfig.CalibrateLightgun(pid, VendPid, 0);
                    yield return new WaitForSeconds(4f);
                    Init();
                    KeyState.ClearState();
                    yield break;
                }

                TargetArray[index].gameObject.SetActive(false);
                if (index + 1 < TargetArray.Length)
                {
                    TargetArray[index + 1].gameObject.SetActive(true);
                }
                index++;

                
                KeyState.ClearState();
                HhhLogger.Log(string.Format("正在校准第{0}个点", (index + 1)));

                // These yields make polling resume on a later frame than this press.
                yield return new WaitForEndOfFrame();
                yield return new WaitForSeconds(0.2f);
            }

            // Escape sends 0 and asks the settings menu to exit; the loop itself keeps running.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                HhhLogger.Log(string.Format("校准时退出程序"));
                ReadWriteConfig.CalibrateLightgun(pid, VendPid, 0);
                SettingMenuUimgr.Instance.ExitApp();
            }
            yield return new WaitForSeconds(0.005f);
        }

        // Success waits 0.3 s, sends 6 and shows the saving text and loading object for 3 s.
        // Timeout sends 0 and shows the timeout and error texts for 2 s. Both then reach the
        // ClearState and Init below.
        if (!isTimeOut)
        {
            yield return new WaitForSeconds(0.3f);
            HhhLogger.Log(string.Format("校准完成"));
            ReadWriteConfig.CalibrateLightgun(pid, VendPid, 6);

            txtCalibrationTips.text = strCrosshairSettingFinish;
            goLoading.gameObject.SetActive(true);
            yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(3);
            Init();
        }
        else
        {
            HhhLogger.Log(string.Format("30秒超时,自动结束校准"));
            ReadWriteConfig.CalibrateLightgun(pid, VendPid, 0);
            txtCountdownTime.text = strTimeout;

            txtCalibrationTips.text = strCrosshairSettingError;

            yield return new WaitForSeconds(2f);
        }
        KeyState.ClearState();
        Init();
    }
    #endregion

//=======================================================================================
    private void EnableLightgunCrosshair()
    {
        this.objCrosshair[0].SetActive(true);
        this.objCrosshair[1].SetActive(true);
        this.objCrosshair[2].SetActive(true);
        this.objCrosshair[3].SetActive(true);
    }

    private void DisableLightgunCrosshair()
    {
        this.objCrosshair[0].SetActive(false);
        this.objCrosshair[1].SetActive(false);
        this.objCrosshair[2].SetActive(false);
        this.objCrosshair[3].SetActive(false);
    }

   
    #region change crosshair
    #endregion

}
