/*
 * Lets the player pick a keyboard key-mapping scheme from a scrolling list and rebind its eight
 * buttons, A to H. OnEnable reloads the schemes into InputConfig.ALL_InputConfig_KEYBOARD_list,
 * and the Init coroutine draws the list; UpdateSettingList moves the selection and previews the
 * selected scheme's buttons. PressdStart receives a pressed or released flag and turns a Start
 * hold of more than three seconds into a call to ConfigButton. ConfigButton sets the static state
 * to Configing and runs the ConfigButton_Keyboard coroutine, which reads presses from KeyState,
 * writes each assignment through InputConfig and sets the state back to normal when done.
 * KeeperInput.ButtonConfiging is set true only while that coroutine is scanning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class UI_InputConfig : MonoBehaviour
{
    /// <summary>
    /// normal allows list navigation and a new rebind; Configing is set during a rebind and by
    /// ChangeTips(1), and while it holds, PressdStart and ConfigButton ignore their calls.
    /// </summary>
    public enum State
    {
        normal,
        Configing,
        Testing
    }

    /// <summary>
    /// Prompt labels for the eight buttons; Start prefixes each with the localised button word once
    /// per component lifetime, so A becomes strButton followed by A.
    /// </summary>
    private string[] strConfigButton_Tpis = new string[]
    {
        "A",
        "B",
        "C",
        "D",
        "E",
        "F",
        "G",
        "H"
    };
    private string strPleaseSetButtonInGame = "Set Button In Game:";
    private string strShipThisButton = Language.usinglan.strShipThisButton;
    private string strButton = Language.usinglan.strButton;
    private string strAutoConfig = Language.usinglan.strAutoConfig;
    private string strStopConfig = Language.usinglan.strStopConfig;
    private string strStopButtonTest = Language.usinglan.strStopButtonTest;
    private string strOK = Language.usinglan.strOK;
    private string strBack = Language.usinglan.strBack;
    private string strButtonConfig = Language.usinglan.strButtonConfig;
    private string strButtonTest = Language.usinglan.strButtonTest;
    private string strInitButton = Language.usinglan.strInitButton;
    private string strkeyBoard_default_NoChange = Language.usinglan.strkeyBoard_default_NoChange;
    private string strUserTips = Language.usinglan.strUserTips;
    private string strkeyBoardScheme = Language.usinglan.strkeyBoardScheme;
    private string strDedicatedButtonScheme = Language.usinglan.strDedicatedButtonScheme;
    private string strPlayer = Language.usinglan.strPlayer;
    private List<string> selectionName = new List<string>();
    private string keyBoard_default_Name = "默认按键配置（不可修改）";
    /// <summary>
    /// Display names indexed by a scheme's position in the config list; ChangeLanguageString
    /// rebuilds it as the default scheme plus three numbered schemes.
    /// </summary>
    private string[] KeymapName = new string[]
    {
        "默认按键配置（不可修改）",
        "自定义方案A",
        "自定义方案B",
        "自定义方案C"
    };
    private string strUseThis = "Use in This Game";
    private string strIOTesting = "IO Testing";
    private string strRecommendedUseThis = "This game default button has been optimized and recommended";

    private string strChangedKeyBoardScheme = "Changed Console Scheme!";

    /// <summary>
    /// Debounce for the Start release: each pressed call resets interruptError_temp to this value
    /// and each released call counts it down by one. The long-press timer therefore survives 9
    /// released calls and is cleared on the 10th.
    /// </summary>
    private int interruptError = 10;
    private int interruptError_temp = 10;

    /// <summary>
    /// One image per button slot, 0 to 7, indexed by slot in UpdateSettingList, ChangeTips and the
    /// rebinding coroutine.
    /// </summary>
    public UnityEngine.UI.Image[] ButtonConfiging_Preview_1P;

    public GameObject Buttons_1P;

    public GameObject ButtonConfiging_1P_Tips;

    public Text UseTips;

    public Text CountDown_1P;

    public Text txtTittle;

    public Image ButtonPreviewBG;

    public Sprite[] ButtonPreviewBGImage;

    public Sprite[] ButtonTips_Images;

    public static UI_InputConfig Instance;

    /// <summary>
    /// Row objects of the list; UpdateSettingList drives the first 10 through their
    /// SettingChangeData component.
    /// </summary>
    public GameObject[] SettingList;

    /// <summary>
    /// Static, so every instance and the running coroutine share one state.
    /// </summary>
    public static UI_InputConfig.State state;

    public GameObject ButtonTips;

    /// <summary>
    /// Ranges from 0 to the scheme count inclusive; the value equal to the count is the Back row
    /// that follows the last scheme.
    /// </summary>
    public int selection_Index;

    /// <summary>
    /// Environment.TickCount, in milliseconds, when the current Start hold began, or 0 when no hold
    /// is being timed.
    /// </summary>
    private int startPressCount;

    private bool isButtonConfig;

    public void ChangeLanguageString()
    {
        this.strShipThisButton = Language.GetText("strShipThisButton");
        this.strButton = Language.GetText("strButton");
        this.strAutoConfig = Language.GetText("strAutoConfig");
        this.strStopConfig = Language.GetText("strStopConfig");
        this.strStopButtonTest = Language.GetText("strStopButtonTest");
        this.strOK = Language.GetText("strOK");
        this.strBack = Language.GetText("strBack");
        this.strButtonConfig = Language.GetText("strButtonConfig");
        this.strButtonTest = Language.GetText("strButtonTest");
        this.strInitButton = Language.GetText("strInitButton");
        this.strkeyBoard_default_NoChange = Language.GetText("strkeyBoard_default_NoChange");
        this.strkeyBoardScheme = Language.GetText("strkeyBoardScheme");
        this.strPleaseSetButtonInGame = Language.GetText("strPleaseSetButtonInGame");
        this.strDedicatedButtonScheme = Language.GetText("strDedicatedButtonScheme");
        this.UseTips.text = this.strUserTips;
        // Rebuilt each time so the numbered scheme labels follow the current language.
        this.KeymapName = new string[]
        {
            this.strkeyBoard_default_NoChange,
            this.strkeyBoardScheme + " 1",
            this.strkeyBoardScheme + " 2",
            this.strkeyBoardScheme + " 3"
        };
        this.UseTips.text = this.strUserTips;
        this.strUseThis = Language.GetText("strUseThis");
        this.strIOTesting = Language.GetText("strIOTesting");
        this.strRecommendedUseThis = Language.GetText("strRecommendedUseThis");
    }

    private void Awake()
    {
        UI_InputConfig.Instance = this;
    }

    /// <summary>
    /// Runs after the first OnEnable, so the prefix uses the word ChangeLanguageString fetched
    /// there; later language changes do not re-prefix the labels.
    /// </summary>
    private void Start()
    {
        for (int i = 0; i < this.strConfigButton_Tpis.Length; i++)
        {
            this.strConfigButton_Tpis[i] = this.strButton + this.strConfigButton_Tpis[i];
        }
    }

    /// <summary>
    /// Each enable resets the state and the selection and reloads the schemes. The reload passes an
    /// empty file name here, unlike the single-file reload after a rebind. The list itself is drawn
    /// later by Init.
    /// </summary>
    private void OnEnable()
    {
        TorvovanLogger.Log("按键设置----------OnEnable ");
        UI_InputConfig.state = UI_InputConfig.State.normal;
        this.ChangeLanguageString();
        this.selection_Index = 0;
        InputConfig.ReadInputConfig_KEYBOARD("");
        base.StartCoroutine(this.Init());
        KeeperInput.ButtonConfiging = false;
    }

    private void OnDisable()
    {
        // Clears the flag so it is not left set if the page is disabled while a rebind has it set.
        KeeperInput.ButtonConfiging = false;
    }

    /// <summary>
    /// Waits for the end of the enabling frame and then 0.1 s more. It then makes every preview
    /// fully opaque, restores the normal tips and draws the list at the current selection.
    /// </summary>
    private IEnumerator Init()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < this.ButtonConfiging_Preview_1P.Length; i++)
        {
            this.ButtonConfiging_Preview_1P[i].GetComponent<CanvasGroup>().alpha = 1f;
        }
        this.ChangeTips(4);
        this.ChangeButtonTips(4);
        this.UpdateSettingList(0, false);
        this.FlashLoadingBG(false);
        yield break;
    }

    private void FlashLoadingBG(bool isshow)
    {
    }

    /// <summary>
    /// Returns without drawing when no scheme is loaded. nextOrPrevious shifts the selection and
    /// wraps it across the Back row: stepping back from 0 lands on the count, and stepping past the
    /// count lands on 0.
    /// </summary>
    public void UpdateSettingList(int nextOrPrevious, bool haveSound)
    {
        if (InputConfig.ALL_InputConfig_KEYBOARD_list.Count == 0)
        {
            return;
        }
        if (nextOrPrevious != 0)
        {
            this.selection_Index += nextOrPrevious;
            if (this.selection_Index < 0)
            {
                this.selection_Index = InputConfig.ALL_InputConfig_KEYBOARD_list.Count;
            }
            else if (this.selection_Index > InputConfig.ALL_InputConfig_KEYBOARD_list.Count)
            {
                this.selection_Index = 0;
            }
        }
        // Row to highlight: the selection itself while it fits on the first page, otherwise the
        // bottom row, MaxPerPage - 1, so the list scrolls under a fixed cursor. For example, with
        // MaxPerPage 5 and selection 7, row 4 is highlighted.
        int num;
        if (this.selection_Index == 0)
        {
            num = this.selection_Index;
        }
        else if (this.selection_Index < AppPar.MaxPerPage)
        {
            num = this.selection_Index % AppPar.MaxPerPage;
        }
        else
        {
            num = AppPar.MaxPerPage - 1;
        }
        // Visible rows: the schemes plus the Back row, capped at MaxPerPage; rows from this index
        // on are drawn hidden.
        int num2;
        if (InputConfig.ALL_InputConfig_KEYBOARD_list.Count + 1 < AppPar.MaxPerPage)
        {
            num2 = InputConfig.ALL_InputConfig_KEYBOARD_list.Count + 1;
        }
        else
        {
            num2 = AppPar.MaxPerPage;
        }
        for (int i = 0; i < 10; i++)
        {
            bool IsNowSelected = false;
            int num3;
            // Once the list scrolls, row i shows entry i + selection - MaxPerPage + 1.
            if (this.selection_Index >= AppPar.MaxPerPage)
            {
                num3 = i + this.selection_Index - AppPar.MaxPerPage + 1;
            }
            else
            {
                num3 = i;
            }
            // Continuing the example, row i shows entry i + 3, so rows 0 to 4 show entries 3 to 7
            // and the highlighted row 4 is entry 7.
            if (i == num)
            {
                IsNowSelected = true;
                // Only a scheme row updates the preview; the Back row leaves the previous sprites
                // in place. Each keymap_0 entry whose index is j + 1 sets preview slot j from its
                // map letter, so indexes 1 to 8 fill slots 0 to 7 and any other index is skipped.
                if (num3 < InputConfig.ALL_InputConfig_KEYBOARD_list.Count)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        foreach (InputConfig.Class_KeyMap_KEYBOARD class_KeyMap_KEYBOARD in InputConfig.ALL_InputConfig_KEYBOARD_list[num3].keymap_0)
                        {
                            if (class_KeyMap_KEYBOARD.index - 1 == j)
                            {
                                int num4 = this.changeCharToInt(class_KeyMap_KEYBOARD.map);
                                this.ButtonConfiging_Preview_1P[j].GetComponent<Image>().sprite = this.ButtonTips_Images[num4];
                            }
                        }
                    }
                }
            }
            if (i >= num2)
            {
                this.SettingList[i].GetComponent<SettingChangeData>().ChangeData(false, IsNowSelected, "", 0);
            }
            else
            {
                // The one visible row beyond the schemes is labelled with strBack.
                this.SettingList[i].GetComponent<SettingChangeData>().ChangeData(true, IsNowSelected, num3 < InputConfig.ALL_InputConfig_KEYBOARD_list.Count ? this.KeymapName[num3] : this.strBack, 0);
            }
        }
    }

    /// <summary>
    /// Timing starts on the first pressed call. When a pressed call finds more than 3000 ms
    /// elapsed, it clears key state, resets the timer and starts rebinding the selected scheme for
    /// player 0. Pressed calls are ignored outside the normal state.
    /// </summary>
    public void PressdStart(bool press)
    {
        if (press)
        {
            if (UI_InputConfig.state != UI_InputConfig.State.normal)
            {
                return;
            }
            this.interruptError_temp = this.interruptError;
            if (this.startPressCount == 0)
            {
                this.startPressCount = Environment.TickCount;
            }
            if (Environment.TickCount - this.startPressCount > 3000)
            {
                KeyState.ClearState();
                TorvovanLogger.Log($"start键长按,触发定义");
                this.startPressCount = 0;
                this.ConfigButton(0);
            }
        }
        else
        {
            // Only the first released call after a press passes this check, because the count-down
            // below makes interruptError_temp differ afterwards. A short press released on the
            // Back row calls ReturnLastPage; after a long press startPressCount is already 0, so
            // its release never does.
            if (this.startPressCount != 0 && this.interruptError_temp == this.interruptError)
            {
                if (UI_InputConfig.state != UI_InputConfig.State.normal)
                {
                    return;
                }
                if (this.selection_Index == InputConfig.ALL_InputConfig_KEYBOARD_list.Count)
                {
                    this.ReturnLastPage();
                }
            }
            if (this.interruptError_temp > 0)
            {
                this.interruptError_temp--;
            }
            // Once the countdown reaches 0, the next press starts a fresh three-second hold.
            if (this.interruptError_temp <= 0)
            {
                this.startPressCount = 0;
            }
        }
    }

    private void ReturnLastPage()
    {
    }

    /// <summary>
    /// Maps a keymap letter to an index into ButtonTips_Images: A to H give 0 to 7, S gives 9, and
    /// P, null or any other text give 8, since the string == operator treats null as unequal rather
    /// than throwing.
    /// </summary>
    private int changeCharToInt(string map)
    {
        if (!(map == "A"))
        {
            if (!(map == "B"))
            {
                if (!(map == "C"))
                {
                    if (!(map == "D"))
                    {
                        if (!(map == "E"))
                        {
                            if (!(map == "F"))
                            {
                                if (!(map == "G"))
                                {
                                    if (!(map == "H"))
                                    {
                                        if (map == "P")
                                        {
                                            return 8;
                                        }
                                        if (!(map == "S"))
                                        {
                                            return 8;
                                        }
                                        return 9;
                                    }
                                    else
                                    {
                                        return 7;
                                    }
                                }
                                else
                                {
                                    return 6;
                                }
                            }
                            else
                            {
                                return 5;
                            }
                        }
                        else
                        {
                            return 4;
                        }
                    }
                    else
                    {
                        return 3;
                    }
                }
                else
                {
                    return 2;
                }
            }
            else
            {
                return 1;
            }
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Rebinds the scheme at selection_Index. A scheme named "error" is only logged, and a call
    /// made while already Configing returns. Only playerIndex 0 starts the coroutine, after
    /// ChangeTips(0) has switched the panel to the prompts.
    /// </summary>
    public void ConfigButton(int playerIndex)
    {
        InputConfig.InputConfig_KEYBOARD inputConfig_KEYBOARD = InputConfig.ALL_InputConfig_KEYBOARD_list[this.selection_Index];
        if (inputConfig_KEYBOARD.name.Equals("error"))
        {
            TorvovanLogger.Log("修改的按键配置异常,Filename:" + inputConfig_KEYBOARD.fileName);
        }
        else
        {
            if (InputConfig.ALL_InputConfig_KEYBOARD_list.Count < 0)
            {
                TorvovanLogger.Log("无法读取到按键配置");
                return;
            }
            TorvovanLogger.Log(string.Format("准备设置按键要修改的配置为:{0}", inputConfig_KEYBOARD.fileName));
            if (UI_InputConfig.state == UI_InputConfig.State.Configing)
            {
                return;
            }
            if (InputConfig.ALL_InputConfig_KEYBOARD_list.Count < 0)
            {
                TorvovanLogger.Log("无法读取到按键配置");
                return;
            }
            if (playerIndex == 0)
            {
                UI_InputConfig.state = UI_InputConfig.State.Configing;
                this.ChangeTips(0);
                base.StartCoroutine(this.ConfigButton_Keyboard(0));
                this.isButtonConfig = true;
            }
        }
    }

    /// <summary>
    /// type 0 picks the second background sprite and any other value picks the first; nothing
    /// happens when no Image is assigned, which Unity's object truth test reports as false.
    /// </summary>
    private void ChangeButtonPreviewBG(int type)
    {
        if (!this.ButtonPreviewBG)
        {
            return;
        }
        if (type == 0)
        {
            this.ButtonPreviewBG.sprite = this.ButtonPreviewBGImage[1];
        }
        else
        {
            this.ButtonPreviewBG.sprite = this.ButtonPreviewBGImage[0];
        }
    }

    /// <summary>
    /// type 0 gives black hint text, any other value white.
    /// </summary>
    private void ChangeButtonPreviewTextColour(int type)
    {
        if (type == 0)
        {
            this.UseTips.color = Color.black;
        }
        else
        {
            this.UseTips.color = Color.white;
        }
    }

    /// <summary>
    /// TypeIndex 0 is the rebinding view, 1 and 3 show IO-testing text, and every other value, 4
    /// included, restores the normal list view.
    /// </summary>
    private void ChangeTips(int TypeIndex)
    {
        if (TypeIndex == 0)
        {
            if (this.UseTips.gameObject.activeSelf)
            {
                this.UseTips.gameObject.SetActive(false);
            }
            if (!this.ButtonConfiging_1P_Tips.activeSelf)
            {
                this.ButtonConfiging_1P_Tips.SetActive(true);
            }
            // All eight previews start from ButtonTips_Images[8], the sprite changeCharToInt also
            // gives for P and unknown letters; the coroutine replaces them as buttons are
            // assigned.
            for (int i = 0; i < 8; i++)
            {
                this.ButtonConfiging_Preview_1P[i].sprite = this.ButtonTips_Images[8];
            }
            this.ChangeButtonTips(1);
            return;
        }
        if (TypeIndex == 1)
        {
            // This branch also puts the page into Configing, which blocks PressdStart and
            // ConfigButton until the state is set back to normal.
            UI_InputConfig.state = UI_InputConfig.State.Configing;
            if (this.Buttons_1P.activeSelf)
            {
                this.Buttons_1P.SetActive(false);
            }
            if (!this.UseTips.gameObject.activeSelf)
            {
                this.UseTips.gameObject.SetActive(true);
            }
            this.UseTips.text = "IO Testing";
            return;
        }
        else if (TypeIndex == 3)
        {
            this.ChangeButtonTips(2);
            this.UseTips.text = this.strIOTesting;
            return;
        }
        else
        {
            if (this.ButtonConfiging_1P_Tips.activeSelf)
            {
                this.ButtonConfiging_1P_Tips.SetActive(false);
            }
            if (!this.Buttons_1P.activeSelf)
            {
                this.Buttons_1P.SetActive(true);
            }
            if (!this.UseTips.gameObject.activeSelf)
            {
                this.UseTips.gameObject.SetActive(true);
            }
            this.UseTips.text = this.strUserTips;
            this.ChangeButtonTips(4);
            return;
        }
    }

    /// <summary>
    /// Each case passes ButtonTips parallel arrays of one or two entries, with the string array
    /// holding the captions. Values 1 to 5 each pick a caption and any other value shows strOK;
    /// cases 1 and 4 also replace the UseTips text.
    /// </summary>
    private void ChangeButtonTips(int TypeIndex)
    {
        if (TypeIndex == 1)
        {
            this.UseTips.text = this.strIOTesting;
            this.ButtonTips.GetComponent<ButtonTips>().showButtonTips(new int[]
            {
                4
            }, new int[]
            {
                4
            }, new string[]
            {
                this.strAutoConfig
            });
            return;
        }
        if (TypeIndex == 2)
        {
            this.ButtonTips.GetComponent<ButtonTips>().showButtonTips(new int[]
            {
                4
            }, new int[]
            {
                4
            }, new string[]
            {
                this.strStopButtonTest
            });
            return;
        }
        if (TypeIndex == 3)
        {
            this.ButtonTips.GetComponent<ButtonTips>().showButtonTips(new int[]
            {
                3,
                4
            }, new int[]
            {
                4,
                4
            }, new string[]
            {
                this.strUseThis,
                Language.GetText("strHold1s_StartButtonConfig")
            });
            return;
        }
        if (TypeIndex == 4)
        {
            this.ButtonTips.GetComponent<ButtonTips>().showButtonTips(new int[]
            {
                4
            }, new int[]
            {
                4
            }, new string[]
            {
                Language.GetText("strHold1s_StartButtonConfig")
            });
            this.UseTips.text = this.strUserTips;
            return;
        }
        if (TypeIndex == 5)
        {
            this.ButtonTips.GetComponent<ButtonTips>().showButtonTips(new int[]
            {
                4
            }, new int[]
            {
                4
            }, new string[]
            {
                this.strUseThis
            });
            return;
        }
        this.ButtonTips.GetComponent<ButtonTips>().showButtonTips(new int[]
        {
            4
        }, new int[]
        {
            4
        }, new string[]
        {
            this.strOK
        });
    }

    /// <summary>
    /// Rebinds the eight buttons of the selected scheme by reordering the keys the scheme already
    /// holds. A press is accepted only if its key is one of the eight slot keys and not yet used,
    /// and the nth accepted key is written with the nth letter. Buttons still open when the
    /// countdown runs out or Start is pressed get the remaining keys in slot order. Only port 0
    /// fills the slot keys and the prompts.
    /// </summary>
    private IEnumerator ConfigButton_Keyboard(int KeyBoardPort)
    {
        KeyState.ClearState();
        TorvovanLogger.Log(string.Format("进入设置按键流程,配置的方案名称为:{0}", InputConfig.ALL_InputConfig_KEYBOARD_list[this.selection_Index].name));
        string[] configButton_Info = new string[]
        {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H"
        };
        // Slot indexes: slot j reads the keymap_0 entry whose index is j + 1.
        int[] array = new int[]
        {
            1,
            2,
            3,
            4,
            5,
            6,
            7,
            8
        };
        // A slot whose index has no entry keeps key 0, so two such slots share the same key value.
        int[] config_Button_KeyValue_Info = new int[8];
        InputConfig.InputConfig_KEYBOARD inputConfig_KEYBOARD = InputConfig.ALL_InputConfig_KEYBOARD_list[this.selection_Index];
        string keymapName = "";
        int ConfigButton_StartButton_KeyValue = -1;
        bool PressdStartButton = false;
        if (KeyBoardPort == 0)
        {
            TorvovanLogger.Log(string.Format("读取1P按键index对应的key值", new object[0]));
            for (int j = 0; j < array.Length; j++)
            {
                for (int i = 0; i < inputConfig_KEYBOARD.keymap_0.Count; i++)
                {
                    if (array[j] == inputConfig_KEYBOARD.keymap_0[i].index)
                    {
                        config_Button_KeyValue_Info[j] = inputConfig_KEYBOARD.keymap_0[i].key;
                        TorvovanLogger.Log(string.Format("正在读取1P:index_{0}的键值,键值为{1}", inputConfig_KEYBOARD.keymap_0[i].index, inputConfig_KEYBOARD.keymap_0[i].key));
                    }
                    // The Start key is taken from an entry mapped to S or with index 10, and is
                    // never offered as one of the eight slot keys.
                    if (inputConfig_KEYBOARD.keymap_0[i].map.Equals("S") || inputConfig_KEYBOARD.keymap_0[i].index == 10)
                    {
                        ConfigButton_StartButton_KeyValue = inputConfig_KEYBOARD.keymap_0[i].key;
                        TorvovanLogger.Log(string.Format("正在读取1P:start的键值,键值为{0}", ConfigButton_StartButton_KeyValue));
                    }
                }
            }
            keymapName = "keymap_0";
        }
        // Keys already written in this run. OnConsoling_KEYBOARD_Key is not reset after a match,
        // so this list is what stops one held key from being assigned to several buttons.
        List<int> hadConfig = new List<int>();
        hadConfig.Clear();
        int configing_button_index = 0;
        // Per-button countdown: the display shows half the remaining value, so 11 starts near 5 on
        // screen, and each loop pass subtracts one frame's deltaTime.
        float checkTime = 11f;
        float tempCheckTime = 11f;
        KeyState.OnConsoling_KEYBOARD_Key = 0;
        TorvovanLogger.Log(string.Format("开始扫描键盘输入", new object[0]));
        if (KeyBoardPort == 0)
        {
            this.CountDown_1P.text = 5.02f.ToString("f0");
            this.ButtonConfiging_1P_Tips.GetComponent<ConfigingchangeData>().ChangeData(this.strPleaseSetButtonInGame, this.ButtonTips_Images[configing_button_index], this.strConfigButton_Tpis[configing_button_index]);
        }
        // Clearing key state on both sides of the one-second pause discards input recorded before
        // and during it, including the Start hold that began the rebind, before scanning is
        // switched on.
        KeyState.ClearState();
        yield return new WaitForSeconds(1f);
        KeyState.ClearState();
        KeeperInput.ButtonConfiging = true;
        while (configing_button_index < 8)
        {
            // Once Start is seen, PressdStartButton stays true for the rest of the run, so every
            // remaining button goes to the auto-assign branch.
            if (KeyState.OnConsoling_KEYBOARD_Map.Equals("S"))
            {
                TorvovanLogger.Log("检测到start键按下,自动分配未完成的按键");
                PressdStartButton = true;
                tempCheckTime -= Time.deltaTime;
            }
            if (tempCheckTime > 0f && !PressdStartButton)
            {
                // Only presses from the port being configured are matched against the slot keys.
                if (KeyState.OnConsolingInputDevice_KEYBOARD_KeyPort == KeyBoardPort)
                {
                    for (int j = 0; j < config_Button_KeyValue_Info.Length; j++)
                    {
                        if (config_Button_KeyValue_Info[j] == KeyState.OnConsoling_KEYBOARD_Key && !hadConfig.Contains(KeyState.OnConsoling_KEYBOARD_Key))
                        {
                            InputConfig.Class_KeyMap_KEYBOARD value = new InputConfig.Class_KeyMap_KEYBOARD
                            {
                                key = KeyState.OnConsoling_KEYBOARD_Key,
                                map = configButton_Info[configing_button_index]
                            };
                            // The write for the last letter, H, passes true instead of false.
                            if (configing_button_index == 7)
                            {
                                InputConfig.Write_KEYBOARD_InputConfig(InputConfig.ALL_InputConfig_KEYBOARD_list[this.selection_Index].fileName, keymapName, value, true);
                            }
                            else
                            {
                                InputConfig.Write_KEYBOARD_InputConfig(InputConfig.ALL_InputConfig_KEYBOARD_list[this.selection_Index].fileName, keymapName, value, false);
                            }
                            hadConfig.Add(value.key);
                            yield return new WaitForSeconds(0.01f);
                            TorvovanLogger.Log("配置写入完成,更新按键提示");
                            if (KeyBoardPort == 0)
                            {
                                // The preview slot is the pressed key's slot j, not the letter's
                                // position, so it shows which letter that physical button now
                                // carries.
                                this.ButtonConfiging_Preview_1P[j].sprite = this.ButtonTips_Images[configing_button_index];
                                if (configing_button_index < 7)
                                {
                                    this.ButtonConfiging_1P_Tips.GetComponent<ConfigingchangeData>().ChangeData(this.strPleaseSetButtonInGame, this.ButtonTips_Images[configing_button_index + 1], this.strConfigButton_Tpis[configing_button_index + 1]);
                                }
                            }
                            int num = configing_button_index;
                            configing_button_index = num + 1;
                            // A match restarts the countdown for the next button.
                            tempCheckTime = checkTime;
                            break;
                        }
                    }
                }
                this.CountDown_1P.text = (tempCheckTime / 2f).ToString("f0");
                tempCheckTime -= Time.deltaTime;
                yield return new WaitForSeconds(Time.deltaTime);
            }
            else
            {
                TorvovanLogger.Log(string.Format("按键超时或start按下,自动分配剩余按键,tempCheckTime:{0},PressdStartButton:{1}", tempCheckTime, PressdStartButton));
                if (KeyBoardPort == 0)
                {
                    this.CountDown_1P.text = "--";
                }
                // On a timeout or after Start, the first unused slot key, in slot order, gets the
                // current letter. For example, if A and B were pressed on the keys of slots 3 and
                // 0, a timeout gives C to slot 1's key.
                bool assigned = false;
                for (int j = 0; j < config_Button_KeyValue_Info.Length; j++)
                {
                    if (!hadConfig.Contains(config_Button_KeyValue_Info[j]))
                    {
                        InputConfig.Class_KeyMap_KEYBOARD value2 = new InputConfig.Class_KeyMap_KEYBOARD
                        {
                            key = config_Button_KeyValue_Info[j],
                            map = configButton_Info[configing_button_index]
                        };
                        if (configing_button_index == 7)
                        {
                            InputConfig.Write_KEYBOARD_InputConfig(InputConfig.ALL_InputConfig_KEYBOARD_list[this.selection_Index].fileName, keymapName, value2, true);
                        }
                        else
                        {
                            InputConfig.Write_KEYBOARD_InputConfig(InputConfig.ALL_InputConfig_KEYBOARD_list[this.selection_Index].fileName, keymapName, value2, false);
                        }
                        hadConfig.Add(value2.key);
                        if (KeyBoardPort == 0)
                        {
                            this.ButtonConfiging_Preview_1P[j].sprite = this.ButtonTips_Images[configing_button_index];
                            if (configing_button_index < 7)
                            {
                                this.ButtonConfiging_1P_Tips.GetComponent<ConfigingchangeData>().ChangeData(this.strPleaseSetButtonInGame, this.ButtonTips_Images[configing_button_index + 1], this.strConfigButton_Tpis[configing_button_index + 1]);
                            }
                            // After Start, the prompt switches to the skip text and one frame
                            // passes per button, so the remaining buttons fill one frame at a
                            // time.
                            if (PressdStartButton)
                            {
                                this.ButtonConfiging_Preview_1P[j].sprite = this.ButtonTips_Images[configing_button_index];
                                this.ButtonConfiging_1P_Tips.GetComponent<ConfigingchangeData>().ChangeData(this.strPleaseSetButtonInGame, this.ButtonTips_Images[8], this.strShipThisButton);
                                yield return new WaitForEndOfFrame();
                            }
                        }
                        int num = configing_button_index;
                        configing_button_index = num + 1;
                        assigned = true;
                        // After Start the countdown is not reset, which keeps later passes in this
                        // branch; after a timeout it is reset, so the next button gets a full
                        // countdown.
                        if (PressdStartButton)
                        {
                            break;
                        }
                        tempCheckTime = checkTime;
                        break;
                    }
                }
                // No unused key is left, which happens when slots share a key value, so the run
                // ends with the remaining letters unwritten.
                if (!assigned)
                {
                    break;
                }
            }
        }
        TorvovanLogger.Log("全部键已经定义完成");
        // Reloads the edited scheme from its file, then returns the page to the normal view and
        // state and makes every preview fully opaque.
        InputConfig.ReadInputConfig_KEYBOARD(InputConfig.ALL_InputConfig_KEYBOARD_list[this.selection_Index].fileName);
        this.ChangeTips(4);
        UI_InputConfig.state = UI_InputConfig.State.normal;
        this.isButtonConfig = false;
        for (int j = 0; j < this.ButtonConfiging_Preview_1P.Length; j++)
        {
            this.ButtonConfiging_Preview_1P[j].GetComponent<CanvasGroup>().alpha = 1f;
        }
        // Cleared last, after the state is normal again, so scanning is switched off together with
        // the end of the rebind.
        KeeperInput.ButtonConfiging = false;
        yield break;
    }
}
