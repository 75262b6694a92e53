/*
 * Drives the light-gun button test screen. OnEnable sets every preview back to full opacity,
 * clears the labels and rearms the per-slot sounds. Each Update polls all four guns for each
 * preview's keymap slot. A pressed button is dimmed to 0.4 and shows that player's key label, and
 * it is restored once no gun presses it. A sound plays once per press, gated by keydown1PcanSound
 * until release, and Escape exits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class LightgunIOTest : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the last instance that woke.
    /// </summary>
    public static LightgunIOTest Instance;
    public Image[] ButtonPreview_1P;
    public Text[] ButtonText;

    public Text txtIOtest;//IO test
    /// <summary>
    /// Fifteen flags, one per preview slot, so ButtonPreview_1P must have no more than 15 entries.
    /// True means the next press of that slot may play a sound.
    /// </summary>
    bool[] keydown1PcanSound = new bool[15];
    void OnEnable()
    {
        txtIOtest.text = "";

        for (int i = 0; i < ButtonPreview_1P.Length; i++)
        {
            ButtonPreview_1P[i].GetComponent<CanvasGroup>().alpha = 1;
        }
        for (int i = 0; i < ButtonText.Length; i++)
        {
            ButtonText[i].text = "";
        }
        for (int i = 0; i < keydown1PcanSound.Length; i++)
        {
            keydown1PcanSound[i] = true;
        }
    }

    void OnDisable()
    {
    }

    private void Awake()
    {
        Instance = this;
    }


    // Update is called once per frame
    void Update()
    {
        IO_Test();
    }

    //检测手柄输入
    void IO_Test()
    {
        bool anyKeyDown = false;
        // Buttons that the current gun type lacks are skipped: slot 6 on Rs1 guns and slot 7 on
        // Mx24 guns.
        for (int i = 0; i < ButtonPreview_1P.Length; i++)
        {
            if (SystemConfigMain.gun_type == LightGun.GunType.Rs1 && i == 6)
            {
                continue;
            }
            else if(SystemConfigMain.gun_type == LightGun.GunType.Mx24 && i == 7)
            {
                continue;
            }
            bool keyDown = false;
            // Four guns are polled. The first gun pressing slot i sets the label and breaks the
            // loop, so later guns are not checked for that slot in that frame.
            for (int player = 0; player < 4; player++)
            {
                if (GameInput.Instance.guns[player].isAnyKeyDown())
                {
                    anyKeyDown = true;
                }
                // The slot is looked up in GunKeymap under GunTypeTest.Instance.gun_type, while
                // the skip rules above and the label and sound rules use
                // SystemConfigMain.gun_type.
                if (GameInput.Instance.guns[player].GetKeyDown(Keymap.GunKeymap[(int)GunTypeTest.Instance.gun_type, i], false))
                {
                    keyDown = true;
                    ButtonPreview_1P[i].GetComponent<CanvasGroup>().alpha = 0.4f;
                    if (SystemConfigMain.gun_type == LightGun.GunType.Rs1)
                    {
                        // For Rs1, slots 7 and up get no label text, though they are still dimmed
                        // and still count as pressed for the sound.
                        if (i >= 7)
                        {
                            break;
                        }
                        else if (i == 6)
                        {
                            // On Rs1 guns the label of slot 6 is taken from keysString column
                            // 7.
                            ButtonText[i].text = Keymap.keysString[player, i + 1];
                        }
                        else
                        {
                            ButtonText[i].text = Keymap.keysString[player, i];
                        }
                    }
                    else
                    {
                        // Other gun types label only the slots that have a matching Text.
                        if (i < ButtonText.Length)
                        {
                            ButtonText[i].text = Keymap.keysString[player, i];
                        }
                    }
                    break;
                }
                else
                {
                    // An alpha below 0.5 means the slot was dimmed by a press, so it is restored
                    // and its label cleared. This runs for each gun that is not pressing, so gun 0
                    // can restore a slot that gun 1 dims again later in the same frame.
                    if (ButtonPreview_1P[i].GetComponent<CanvasGroup>().alpha < 0.5f)
                    {
                        ButtonPreview_1P[i].GetComponent<CanvasGroup>().alpha = 1;
                        if (i < ButtonText.Length)
                        {
                            ButtonText[i].text = "";
                        }
                    }
                }
            }

            // The sound plays on the first frame of a press, and the flag rearms only on a frame
            // with no press, so holding a button plays it once.
            if (keyDown)
            {
                if (keydown1PcanSound[i])
                {
                    keydown1PcanSound[i] = false;
                    if (SystemConfigMain.gun_type == LightGun.GunType.Rs1)
                    {
                        // The shot sound goes to the trigger slot: 7 on Rs1 guns and 8 on other
                        // types; every other slot plays the IO test sound.
                        if (i == 7)
                        {
                            SettingMenuUimgr.Instance.SendMessage_AudioMgr(AudioMgr.AudioType.AcShot);
                        }
                        else
                        {
                            SettingMenuUimgr.Instance.SendMessage_AudioMgr(AudioMgr.AudioType.AcIOtest);
                        }
                    }
                    else
                    {
                        if (i == 8)
                        {
                            SettingMenuUimgr.Instance.SendMessage_AudioMgr(AudioMgr.AudioType.AcShot);
                        }
                        else
                        {
                            SettingMenuUimgr.Instance.SendMessage_AudioMgr(AudioMgr.AudioType.AcIOtest);
                        }
                    }
                }
            }
            else
            {
                keydown1PcanSound[i] = true;
            }
        }
        // Checks the keyboard's Escape key each frame, outside the gun polling.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HhhLogger.Log(string.Format("IO测试时退出程序"));
            SettingMenuUimgr.Instance.ExitApp();
        }
    }
    /// <summary>
    /// Ignores all its arguments and always returns false.
    /// </summary>
    bool GetKey(int key, bool isSpeedUP = false, bool allHold = false, int player = 0)
    {
        return false;
    }

}
