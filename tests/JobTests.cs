/*
 * Drives the settings program end to end: each test builds the scene, passes time with Run, and
 * feeds input through gun positions and buttons (Gun, Click), keys (Engine.SetKey, Press), mice
 * and native event lines. It then reads back UI objects, static state, the HID command list,
 * played sounds and the log. Open and StartRemap put the menu on a page or into a remap before the
 * test's own steps, and Click turns one button into a press, a 0.1 s hold and a release. Gun
 * positions map to screen pixels as x × 1920 and (1 + y) × 1080, so (0.5, -0.5) lands at (960,
 * 540). Timing matters because the select page drops triggers for 0.5 s after it opens, so the
 * steps are spaced with Run.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, through the scene that the start builds, its frames and the host's input.
/// </summary>
public class JobTests : HostTest
{
    /// <summary>
    /// Builds the scene and opens the page for the gun type.
    /// </summary>
    private void Open(SettingMenuUimgr.State page, LightGun.GunType gunType = LightGun.GunType.Rs1)
    {
        BuildScene();
        Run(0.1f);
        // The gun type is set after the scene's first 0.1 s and before SetPage, so the page opens
        // with this type already in place; calibration, for example, then shows bg_mx24 for an
        // Mx24.
        SystemConfigMain.gun_type = gunType;
        SettingMenuUimgr.Instance.SetPage(page);
        Run(0.2f);
    }

    /// <summary>
    /// Selects the layout, holds Start over 3 s and waits until the remap reads keys.
    /// </summary>
    private static UI_InputConfig StartRemap(int layout)
    {
        UI_InputConfig layouts = Engine.Find<UI_InputConfig>();
        // UpdateSettingList moves the selection by the given amount (in the wrap test, -1 from row
        // 0 lands on row 4), so this selects row 'layout' only because a freshly opened list
        // starts on row 0; row 1 is Keyboard Scheme 1.
        layouts.UpdateSettingList(layout, true);
        // Two PressdStart calls 3.1 s apart count as a hold of more than 3 s; the remap tests
        // expect state Configing 1.2 s later, once the remap reads keys.
        layouts.PressdStart(true);
        Run(3.1f);
        layouts.PressdStart(true);
        Run(1.2f);
        return layouts;
    }

    /// <summary>
    /// Button 1 (trigger), 2 (reload) or 3 (mid) of the gun, pressed for 0.1 s.
    /// </summary>
    private static void Click(int gun, float x, float y, int button = 1)
    {
        // Each flag is true only for its own number, so a button value outside 1 to 3 moves the
        // crosshair without pressing anything.
        Gun(gun, x, y, button == 1, button == 2, button == 3);
        Run(0.1f);
        // The same call with no button flags is the release; the 0.3 s after it gives the page
        // time to act on the click before the next step.
        Gun(gun, x, y);
        Run(0.3f);
    }

    [Fact]
    public void PageFlow_WalksEveryPageAndEscapeQuits()
    {
        BuildScene();
        Run(0.2f);
        // pages holds four page objects, and at start only the first is active.
        GameObject[] pages = SettingMenuUimgr.Instance.AllPageList;
        Assert.True(pages[0].activeSelf);

        // Each Click fires one gun-0 button at a fixed aim: the trigger leads from the first page
        // to gun select and from there to calibration; reload leads from calibration to the IO
        // test; the trigger with Alpha1 held leads back to calibration; and the third button leads
        // to gun select.
        Click(0, 0.5f, -0.5f);
        Assert.Equal(SettingMenuUimgr.State.LightGunSelect, SettingMenuUimgr.curPage);
        // The select page opened during the last click and drops triggers for 0.5 s after opening,
        // so this wait keeps the next trigger out of that span.
        Run(0.3f);
        Click(0, 0.25f, -0.5f);
        Assert.Equal(SettingMenuUimgr.State.Lightgun_Calibration, SettingMenuUimgr.curPage);

        Click(0, 0.25f, -0.5f, 2);
        Assert.Equal(SettingMenuUimgr.State.LightGunIOTest, SettingMenuUimgr.curPage);

        Engine.SetKey(KeyCode.Alpha1, true);
        Click(0, 0.25f, -0.5f);
        Engine.SetKey(KeyCode.Alpha1, false);
        Assert.Equal(SettingMenuUimgr.State.Lightgun_Calibration, SettingMenuUimgr.curPage);

        Click(0, 0.25f, -0.5f, 3);
        Assert.Equal(SettingMenuUimgr.State.LightGunSelect, SettingMenuUimgr.curPage);
        // After the round trip, only the second of the four page objects is active: the one shown
        // for LightGunSelect.
        Assert.Equal(new[] { false, true, false, false }, pages.Select(p => p.activeSelf));

        Press(KeyCode.Escape);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void GunSelect_WrapsPicksByAimAndConfirmsAfterHalfASecond()
    {
        Open(SettingMenuUimgr.State.LightGunSelect);
        LightgunSelect select = Engine.Find<LightgunSelect>();

        // Triggers within 0.5 s of the page opening, one of them latched, are not kept for later.
        GameInput.Instance.InputKeyEvent(0, Keymap.Gun_Tigger, true);
        Gun(1, 0.5f, -0.5f, trigger: true);
        Run(0.1f);
        // Gun 1 aims at x 0.5, the middle of the three cards, so the second card (mx24) is
        // highlighted. Its crosshair sits at 0.5 × 1920 = 960 and (1 − 0.5) × 1080 = 540. Gun 0
        // has a latched trigger but no position, so its crosshair stays at x −500, off screen.
        Assert.Equal("card_mx24_select", select.imgGunBg[1].sprite.name);
        Assert.Equal(960f, select.objCrosshair[1].transform.position.x);
        Assert.Equal(540f, select.objCrosshair[1].transform.position.y);
        Assert.Equal(-500f, select.objCrosshair[0].transform.position.x);
        // Neither trigger opened calibration, because both came within 0.5 s of the page opening.
        Assert.Equal(SettingMenuUimgr.State.LightGunSelect, SettingMenuUimgr.curPage);

        // A position of (0, 0) puts the crosshair back at −500. The highlight stays on mx24, and
        // the Right press then moves it to rs3.
        Gun(1, 0f, 0f);
        Run(0.1f);
        Assert.Equal(-500f, select.objCrosshair[1].transform.position.x);
        Press(KeyCode.RightArrow);
        Assert.Equal("card_rs3_select", select.imgGunBg[2].sprite.name);
        Assert.Equal(SettingMenuUimgr.State.LightGunSelect, SettingMenuUimgr.curPage);
        // The card list wraps both ways: Right from rs3 goes to rs1, and Left from rs1 goes back
        // to rs3.
        Press(KeyCode.RightArrow);
        Assert.Equal(new[] { "card_rs1_select", "card_mx24", "card_rs3" }, select.imgGunBg.Select(i => i.sprite.name));
        Press(KeyCode.LeftArrow);
        Assert.Equal(new[] { "card_rs1", "card_mx24", "card_rs3_select" }, select.imgGunBg.Select(i => i.sprite.name));

        // Aim decides over the arrow choice: the highlight was on rs3, but a click at x 0.5 picks
        // mx24. Well past the page's first 0.5 s, the click also confirms the choice and opens
        // calibration.
        Click(1, 0.5f, -0.5f);
        Assert.Equal(LightGun.GunType.Mx24, SystemConfigMain.gun_type);
        Assert.Equal(SettingMenuUimgr.State.Lightgun_Calibration, SettingMenuUimgr.curPage);
    }

    [Fact]
    public void Calibration_FourHitsSendTheCommandsAndSave()
    {
        // Attach makes the device 0x0483/0x5751 present; this is the one calibration of gun index
        // 1 writes to, so the command list below can be checked.
        HidapiLib.Attach(0x0483, 0x5751, true);
        Open(SettingMenuUimgr.State.Lightgun_Calibration, LightGun.GunType.Mx24);
        GunCalibration calibration = Engine.Find<GunCalibration>();
        Assert.Equal("bg_mx24", calibration.GunBG.sprite.name);
        Gun(1, 0.3f, -0.3f);
        Run(0.1f);
        // 0.3 × 1920 = 576 and (1 − 0.3) × 1080 = 756.
        Assert.Equal(576f, calibration.objCrosshair[1].transform.position.x);
        Assert.Equal(756f, calibration.objCrosshair[1].transform.position.y);

        // Alpha2 starts calibration for gun index 1 (the other tests use Alpha1 for gun 0). The
        // calibrated gun's crosshair is hidden and a 30-second countdown appears.
        Press(KeyCode.Alpha2);
        Assert.Equal(GunCalibration.State.Calibration, calibration.state);
        Assert.Equal(1, ReadWriteConfig.GunIndex);
        Assert.False(calibration.objCrosshair[1].activeSelf);
        Assert.Equal("Time: 30", calibration.txtCountdownTime.text);
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal("Target: " + (i + 1) + "/4", calibration.txtCalibrationTips.text);
            // Only the i-th of the four targets is visible, and each hit moves on to the next.
            Assert.Equal(new[] { 0, 1, 2, 3 }.Select(t => t == i), calibration.TargetArray.Select(t => t.gameObject.activeSelf));
            Click(1, 0.3f, -0.3f);
        }
        Run(0.3f);
        Assert.Equal("Crosshair Setting Saving", calibration.txtCalibrationTips.text);
        Assert.True(calibration.goLoading.activeSelf);
        // A clean, then write B0, then B2 to B8 in steps of two;
        // CalibrateLightgun_SendsTheCommandsOfTheState pins clean to state 1 and write B0 to state
        // 2.
        Assert.Equal(new[] { "clean 0483 5751", "write 0483 5751 B0", "write 0483 5751 B2", "write 0483 5751 B4", "write 0483 5751 B6", "write 0483 5751 B8" }, HidapiLib.Commands);
        // After about 3 s of saving, the page returns to normal and the gun's crosshair shows
        // again.
        Run(3.2f);
        Assert.Equal(GunCalibration.State.normal, calibration.state);
        Assert.False(calibration.goLoading.activeSelf);
        Assert.True(calibration.objCrosshair[1].activeSelf);
    }

    [Fact]
    public void IOTest_PressedButtonDimsShowsItsLabelAndSounds()
    {
        Open(SettingMenuUimgr.State.LightGunIOTest, LightGun.GunType.Mx24);
        LightgunIOTest ioTest = Engine.Find<LightgunIOTest>();

        Engine.SetKey(KeyCode.U, true);
        Run(0.1f);
        // On an Mx24, key U dims the third preview to alpha 0.4 and writes the key's name into its
        // label; release restores alpha 1 and an empty label.
        Assert.Equal(0.4f, ioTest.ButtonPreview_1P[2].GetComponent<CanvasGroup>().alpha);
        Assert.Equal("U", ioTest.ButtonText[2].text);
        // AudioSource.Played keeps every sound since the test began, so the later check still
        // starts with this iotest.
        Assert.Equal(new[] { "iotest" }, AudioSource.Played);
        Engine.SetKey(KeyCode.U, false);
        Run(0.1f);
        Assert.Equal(1f, ioTest.ButtonPreview_1P[2].GetComponent<CanvasGroup>().alpha);
        Assert.Equal("", ioTest.ButtonText[2].text);

        Engine.SetKey(KeyCode.Q, true);
        Engine.SetKey(KeyCode.M, true);
        // Three inputs at once: the previews at 6 and 8 dim while 7 stays at full alpha, and two
        // sounds are added, one iotest and one shot.
        Gun(0, 0.5f, -0.5f, trigger: true);
        Run(0.1f);
        Assert.Equal(0.4f, ioTest.ButtonPreview_1P[6].GetComponent<CanvasGroup>().alpha);
        Assert.Equal(1f, ioTest.ButtonPreview_1P[7].GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0.4f, ioTest.ButtonPreview_1P[8].GetComponent<CanvasGroup>().alpha);
        Assert.Equal(new[] { "iotest", "iotest", "shot" }, AudioSource.Played);
    }

    [Fact]
    public void GunInput_DevicesDriveTheirGunAndKeysDrivePlayers()
    {
        BuildScene();
        Run(0.1f);
        // The mouse named with VID_0483&PID_5752 drives guns[2], the same index 2 the calibration
        // tests pair with product 0x5752. Its position (0.25, −0.75) lands at 0.25 × 1920 = 480
        // and (1 − 0.75) × 1080 = 270, and its Button2 becomes reload.
        ManyMouseUnity.ManyMouse mouse = ManyMouseUnity.ManyMouseWrapper.Attach(0, "VID_0483&PID_5752");
        mouse.Position = new Vector2(0.25f, -0.75f);
        mouse.Button2 = true;
        // A mouse with a plain name is pressed too, but the trigger check and the checks on guns
        // 0, 1 and 3 show its button reaches no gun.
        ManyMouseUnity.ManyMouseWrapper.Attach(1, "USB Mouse").Button1 = true;
        // Key T gives gun 2 its bomb key; Alpha8, further down, gives gun 3 its coin key.
        Engine.SetKey(KeyCode.T, true);
        Run(0.1f);
        LightGun[] guns = GameInput.Instance.guns;
        Assert.Equal(480f, guns[2].PosX);
        Assert.Equal(270f, guns[2].PosY);
        // Passing false reads a latched flag without clearing it, as LightGun_FlagsLatchUntilRead
        // shows.
        Assert.True(guns[2].GetKeyDown(Keymap.Gun_Reload, false));
        Assert.False(guns[2].GetKeyDown(Keymap.Gun_Tigger, false));
        Assert.True(guns[2].GetKeyDown(Keymap.Gun_Bomb, false));
        Assert.False(guns[0].isAnyKeyDown() || guns[1].isAnyKeyDown() || guns[3].isAnyKeyDown());

        mouse.Button2 = false;
        Engine.SetKey(KeyCode.T, false);
        Engine.SetKey(KeyCode.Alpha8, true);
        Run(0.1f);
        Assert.False(guns[2].isAnyKeyDown());
        Assert.True(guns[3].GetKeyDown(Keymap.Gun_Coin, false));
    }

    [Fact]
    public void NativeEvents_FoldIntoKeyStateAndDeviceLists()
    {
        BuildScene();
        Run(0.1f);
        // Each line is a command word followed by its JSON arguments; input takes the key and then
        // the device. Port 1 sends the key to player 1 only, and the device is stored with the
        // key.
        Program.Apply("input {\"key\":48,\"map\":\"B\",\"state\":\"PRESS\"} {\"port\":1,\"index\":3,\"vendor\":7,\"special\":\"\"}");
        Assert.True(KeyState.GetKey(KeyBoard.JOY_B2, player: 1));
        Assert.Equal(7, KeyState.GetKeyDev(KeyBoard.JOY_B2, 1).vendor);
        Assert.False(KeyState.GetKey(KeyBoard.JOY_B2, player: 0));

        // Of the four plugs, only the first stays in the joypad list. The LIGHTGUN joypad goes to
        // the light-gun list, the KEYBOARD to the keyboard list, and the touchpad name with vendor
        // 1356 and product 1476 is filtered out. The joypad's keymap name is built from vendor and
        // product: keymap_1_2.
        Program.Apply("plug {\"index\":1,\"name\":\"Pad\",\"vendor\":1,\"product\":2,\"type\":\"JOYPAD\",\"special\":\"\"}");
        Program.Apply("plug {\"index\":2,\"name\":\"Gun\",\"vendor\":1155,\"product\":22352,\"type\":\"JOYPAD\",\"special\":\"LIGHTGUN\"}");
        Program.Apply("plug {\"index\":3,\"name\":\"Keys\",\"type\":\"KEYBOARD\",\"special\":\"\"}");
        Program.Apply("plug {\"index\":4,\"name\":\"Sony Computer Entertainment Wireless Controller Touchpad\",\"vendor\":1356,\"product\":1476,\"type\":\"JOYPAD\",\"special\":\"\"}");
        // A shoot event is written to the log together with its JSON.
        Program.Apply("shoot {\"port\":0,\"screenX\":5}");
        Assert.Equal("keymap_1_2", KeyState.InputDeviceList_JOYPAD.Single().keymap_vendor_product);
        Assert.Equal("Gun", KeyState.InputDeviceList_Lightgun.Single().name);
        Assert.Equal("Keys", KeyState.InputDeviceList_KEYBOARD.Single().name);
        Assert.Contains("----接收到扳机事件:{\"port\":0,\"screenX\":5}", log.ToString());
    }

    [Fact]
    public void KeyboardBridge_SendsPressesForBothPortsWithTheFirstLayoutsLetters()
    {
        string layout = Path.Combine(configDir, "keyboard", "keyboard_0.json");
        // Changing key A's letter in layout 0 from A to C shows that the bridge takes its letters
        // from this file. Key A then arrives as C with code 30 and lands on JOY_B3, where letter C
        // lands in the other tests too.
        File.WriteAllText(layout, File.ReadAllText(layout).Replace("\"map\": \"A\"", "\"map\": \"C\""));
        BuildScene();
        Run(0.1f);

        Engine.SetKey(KeyCode.A, true);
        Run(0.1f);
        Assert.Equal("C", KeyState.OnConsoling_inputKey.map);
        Assert.Equal(30, KeyState.OnConsoling_inputKey.key);
        // Ports 0 and 1 come from separate device entries: K arrives on port 1 from product 22353
        // (0x5751).
        Assert.Equal(0, KeyState.OnConsolingInputDevice.port);
        Assert.True(KeyState.GetKey(KeyBoard.JOY_B3, player: 0));
        Engine.SetKey(KeyCode.A, false);
        Engine.SetKey(KeyCode.K, true);
        Run(0.1f);
        Assert.Equal(1, KeyState.OnConsolingInputDevice.port);
        Assert.Equal(22353, KeyState.OnConsolingInputDevice.product);
        Engine.SetKey(KeyCode.K, false);
        Engine.SetKey(KeyCode.Mouse1, true);
        Run(0.1f);
        // Mouse1 presses JOY_B7 for both players at once, each with its own port's device.
        Assert.True(KeyState.GetKey(KeyBoard.JOY_B7, player: 0));
        Assert.Equal(0, KeyState.GetKeyDev(KeyBoard.JOY_B7, 0).port);
        Assert.Equal(1, KeyState.GetKeyDev(KeyBoard.JOY_B7, 1).port);
        Engine.SetKey(KeyCode.Alpha7, true);
        Run(0.1f);
        Assert.True(KeyState.GetKey(KeyBoard.JOY_PAUSE, player: 0));
    }

    [Fact]
    public void KeyPolling_APressIsReadOnceWithItsDeviceUntilCleared()
    {
        BuildScene();
        Run(0.1f);
        Engine.SetKey(KeyCode.C, true);
        Run(0.1f);
        // Key C arrives as coming from vendor 1155 (0x0483); GetKeyWithDev fails here because it
        // asks for vendor 1.
        Assert.Equal(1155, KeyState.GetKeyDev(KeyBoard.JOY_B3, 0).vendor);
        Assert.False(KeyState.GetKeyWithDev(KeyBoard.JOY_B3, 0, "LIGHTGUN", 1, -1));
        Engine.SetKey(KeyCode.C, false);
        Engine.SetKey(KeyCode.E, true);
        Run(0.1f);
        // Key E passes the LIGHTGUN filter with vendor 1155 and product 22352 (0x5750), so
        // player-0 keyboard presses pass as coming from that light gun.
        Assert.True(KeyState.GetKeyWithDev(KeyBoard.JOY_B5, 0, "LIGHTGUN", 1155, 22352));
        Assert.True(KeyState.GetKey(KeyBoard.JOY_B5, false, true));
        Assert.False(KeyState.GetKey(KeyBoard.JOY_B5));
        Engine.SetKey(KeyCode.E, false);
        Engine.SetKey(KeyCode.H, true);
        Run(0.1f);
        // ClearState is called while H is still held and discards the pending press, so even a
        // configuring read finds nothing; after release, JOY_B8's device is gone too.
        KeyState.ClearState();
        Assert.False(KeyState.GetKey(KeyBoard.JOY_B8, false, true));
        Engine.SetKey(KeyCode.H, false);
        Run(0.1f);
        Assert.Null(KeyState.GetKeyDev(KeyBoard.JOY_B8, 0));
    }

    [Fact]
    public void KeyboardLayouts_HoldStartThenKeysRemapTheSelectedLayout()
    {
        Open(SettingMenuUimgr.State.LightGunSelect);
        UI_InputConfig layouts = Engine.Find<UI_InputConfig>();
        Text[] names = layouts.SettingList.Select(r => r.GetComponent<SettingChangeData>().txtSettingName).ToArray();
        // The list shows the fixed default, three schemes and Back.
        Assert.Equal(new[] { "Default Layout (fixed)", "Keyboard Scheme 1", "Keyboard Scheme 2", "Keyboard Scheme 3", "Back" }, names.Take(5).Select(t => t.text));
        Assert.Equal("Choose a keyboard layout", layouts.UseTips.text);
        Assert.Equal("btn_A", layouts.ButtonConfiging_Preview_1P[0].sprite.name);

        StartRemap(1);
        Assert.Equal(UI_InputConfig.State.Configing, UI_InputConfig.state);
        // Eight presses fill the first eight slots of layout 1 in order, and the ninth entry, S,
        // stays as it was; as the saved HGFEDCBAS shows, Alpha5 sets letter B.
        foreach (KeyCode key in new[] { KeyCode.H, KeyCode.G, KeyCode.F, KeyCode.E, KeyCode.D, KeyCode.C, KeyCode.Alpha5, KeyCode.A })
        {
            Press(key);
        }
        Run(0.2f);
        Assert.Equal(UI_InputConfig.State.normal, UI_InputConfig.state);
        // The file is read back with LitJson to prove the change reached disk, not only the
        // in-memory list.
        InputConfig.InputConfig_KEYBOARD saved = LitJson.JsonMapper.ToObject<InputConfig.InputConfig_KEYBOARD>(File.ReadAllText(Path.Combine(configDir, "keyboard", "keyboard_1.json")));
        Assert.Equal("HGFEDCBAS", string.Concat(saved.keymap_0.Select(k => k.map)));
        Assert.Equal("HGFEDCBAS", string.Concat(InputConfig.ALL_InputConfig_KEYBOARD_list[1].keymap_0.Select(k => k.map)));
        // Layout 0, the fixed default, keeps ABCDEFGHS.
        Assert.Equal("ABCDEFGHS", string.Concat(InputConfig.ALL_InputConfig_KEYBOARD_list[0].keymap_0.Select(k => k.map)));
        Assert.Equal(new[] { "btn_H", "btn_G", "btn_F", "btn_E", "btn_D", "btn_C", "btn_B", "btn_A" }, layouts.ButtonConfiging_Preview_1P.Select(p => p.sprite.name));
    }

    [Fact]
    public void SettingsList_RowsHighlightTheSelectionAndLongNamesScroll()
    {
        BuildScene();
        Run(0.3f);
        SettingChangeData[] rows = Engine.Find<Page_Config>().SettingList.Select(r => r.GetComponent<SettingChangeData>()).ToArray();
        Assert.Equal("Light Gun IO Test >", rows[0].txtSettingName.text);
        Assert.Equal("Light Gun Crosshair Setting >", rows[1].txtSettingName.text);
        // Only two settings exist, so the third row is hidden by a CanvasGroup alpha of 0.
        Assert.Equal(0f, rows[2].GetComponent<CanvasGroup>().alpha);
        Assert.True(rows[0].imgSelect.gameObject.activeSelf);

        Page_Config.Instance.UpdateSettingList(1, true);
        Run(0.2f);
        float x = rows[1].txtSettingName.transform.localPosition.x;
        Run(0.2f);
        Assert.False(rows[0].imgSelect.gameObject.activeSelf);
        Assert.True(rows[1].imgSelect.gameObject.activeSelf);
        Assert.Equal(Color.yellow, rows[1].txtSettingName.color);
        // The selected row's long name scrolls left; by the second check it sits more than 10
        // units left of where it was.
        Assert.True(rows[1].txtSettingName.transform.localPosition.x < x - 10);
        Assert.Equal(new[] { "down" }, AudioSource.Played);
        // Off and on again, the name scrolls at 150 a second, not twice that.
        TestScroll scroll = rows[1].goMask.GetComponent<TestScroll>();
        scroll.enabled = false;
        scroll.enabled = true;
        Run(0.1f);
        x = rows[1].txtSettingName.transform.localPosition.x;
        Run(0.2f);
        // At 150 units a second, 0.2 s moves the name about 30 units; the range 20 to 45 allows
        // for frame timing but excludes the 60 that a doubled speed would give.
        Assert.InRange(x - rows[1].txtSettingName.transform.localPosition.x, 20f, 45f);

        Page_Config.Instance.UpdateSettingList(-1, true);
        Run(0.3f);
        // Moving back resets both names to x 0: the one that scrolled and the one now selected.
        Assert.Equal(0f, rows[0].txtSettingName.transform.localPosition.x);
        Assert.Equal(0f, rows[1].txtSettingName.transform.localPosition.x);
    }

    [Fact]
    public void Texts_TheTableGivesTheTextsOrTheKeyItself()
    {
        string table = Path.Combine(configDir, "language", "English.json");
        // Only text values in the English table change, so the row label, GetText and the
        // countdown prefix must all read them from this file when the scene is built.
        File.WriteAllText(table, File.ReadAllText(table).Replace("\"Light Gun IO Test\"", "\"光枪IO测试\"").Replace("\"Time\": \"Time\"", "\"Time\": \"时间\""));
        BuildScene();
        Run(0.3f);
        // Rows add " >" after the table's text.
        Assert.Equal("光枪IO测试 >", Page_Config.Instance.SettingList[0].GetComponent<SettingChangeData>().txtSettingName.text);
        Assert.Equal("光枪IO测试", Language.GetText("strLightgunIOTest"));
        Assert.Equal("Choose a keyboard layout", Language.usinglan.strUserTips);
        // An unknown key comes back unchanged.
        Assert.Equal("strNoSuchText", Language.GetText("strNoSuchText"));

        SettingMenuUimgr.Instance.SetPage(SettingMenuUimgr.State.Lightgun_Calibration);
        Run(0.2f);
        Press(KeyCode.Alpha1);
        // The countdown joins the table's Time text with ": 30".
        Assert.Equal("时间: 30", Engine.Find<GunCalibration>().txtCountdownTime.text);
    }

    [Fact]
    public void TerminalConfig_WrittenValuesReadBack()
    {
        // Write answers 0 on success. A read answers with the value as a one-field JSON object, or
        // with "error" plus a log line for P2, which was never written. An empty key makes the
        // write answer -2.
        Assert.Equal(0, ReadWriteConfig.WriteConfig("LIGHTGUN", "P1", "", "offset", "12", true));
        Assert.Equal("{\"offset\":\"12\"}", ReadWriteConfig.ReadConfig("LIGHTGUN", "P1", "", "offset"));
        Assert.Equal("error", ReadWriteConfig.ReadConfig("LIGHTGUN", "P2", "", "offset"));
        Assert.Contains("没有对应的配置目标或参数值", log.ToString());
        Assert.Equal(-2, ReadWriteConfig.WriteConfig("LIGHTGUN", "P1", "", "", "12", true));
    }

    [Fact]
    public void Heartbeat_EveryThirtiethFrameGoesToTheTerminal()
    {
        BuildScene();
        Run(1.2f);
        long frames = DataKeeper.TotalFrame;
        // 1.2 s gives at least 60 frames, enough for two heartbeats.
        Assert.True(frames >= 60);
        // One call per 30 frames, numbered by frame count: with 72 frames, 72 / 30 = 2, so the
        // expected calls are Heartbeat(30) and Heartbeat(60).
        Assert.Equal(Enumerable.Range(1, (int)(frames / 30)).Select(n => "com.arcadehome.terminal.MainActivity.Heartbeat(" + n * 30 + ")"), AndroidJavaClass.Calls);
    }

    [Fact]
    public void SmallTools_CountTimePulseAndWarnOfSlowRuns()
    {
        BuildScene();
        Run(0.1f);
        Text checkTime = Engine.Find<CheckTime>().GetComponent<Text>();
        Image image = Engine.Find<ImageColor>().GetComponent<Image>();
        // Between this check and the next, 1.1 s apart, the counter advances by exactly one.
        Assert.EndsWith("实际计数:1", checkTime.text);
        float alpha = image.color.a;
        Run(1.1f);
        Assert.EndsWith("实际计数:2", checkTime.text);
        Assert.NotEqual(alpha, image.color.a);
        // The image's alpha pulses: it changes over 1.1 s and stays between 0.26 and 1.04.
        Assert.InRange(image.color.a, 0.26f, 1.04f);

        // The first mark sets the usual time, 40, and a run of 90 then logs a timeout naming both;
        // the next pair logs 50, not 40, as the usual time.
        DebugCheckFunTime.MarkFunRunTime(DebugCheckFunTime.FunName.OnceTime_GetCredit, 40f);
        DebugCheckFunTime.MarkFunRunTime(DebugCheckFunTime.FunName.OnceTime_GetCredit, 90f);
        Assert.Contains("方法执行超时,一般运行时间为:40,本次运行时间为:90", log.ToString());
        DebugCheckFunTime.MarkFunRunTime(DebugCheckFunTime.FunName.OnceTime_GetCredit, 50f);
        DebugCheckFunTime.MarkFunRunTime(DebugCheckFunTime.FunName.OnceTime_GetCredit, 101f);
        Assert.Contains("一般运行时间为:50,本次运行时间为:101", log.ToString());

        // A fresh name keeps the first CheckFunTime call on the path that logs a missing name.
        string name = "job14-" + System.Guid.NewGuid();
        Tools.CheckFunTime(name, false);
        Assert.Contains("[ " + name + " ]方法不存在于字典中！", log.ToString());
        Tools.CheckFunTime(name, true);
        Tools.CheckFunTime(name, false);
        Tools.MarkFunRunTime(name, 80f);
        // Against a usual time of 80, a run of 110 is not reported but 130 is.
        Tools.MarkFunRunTime(name, 110f);
        Assert.DoesNotContain("---[ " + name + " ],执行超时", log.ToString());
        Tools.MarkFunRunTime(name, 130f);
        Assert.Contains("---[ " + name + " ],执行超时,一般运行时间为:80,本次运行时间为:130", log.ToString());
    }

    [Fact]
    public void KeyboardLayouts_StartDuringTheRemapAssignsTheRest()
    {
        Open(SettingMenuUimgr.State.LightGunSelect);
        StartRemap(2);
        Press(KeyCode.H);
        Press(KeyCode.Alpha1);
        Run(0.3f);
        Assert.Equal(UI_InputConfig.State.normal, UI_InputConfig.state);
        Assert.Equal("BCDEFGHAS", string.Concat(InputConfig.ALL_InputConfig_KEYBOARD_list[2].keymap_0.Select(k => k.map)));
        Assert.Contains("\"map\":\"B\",\"key\":30", File.ReadAllText(Path.Combine(configDir, "keyboard", "keyboard_2.json")));
    }

    [Fact]
    public void Calibration_CoinFramesFourByThreeExceptOnRs3()
    {
        Open(SettingMenuUimgr.State.Lightgun_Calibration, LightGun.GunType.Rs3);
        GunCalibration calibration = Engine.Find<GunCalibration>();
        // On an Rs3 the coin key does not start calibration and leaves the 4:3 flag off.
        Press(KeyCode.Alpha5);
        Assert.Equal(GunCalibration.State.normal, calibration.state);
        Assert.False(SystemConfigMain.is_43);

        SystemConfigMain.gun_type = LightGun.GunType.Rs1;
        // With Rs1 the same key starts calibration in 4:3: the TV background shows, and the
        // calibration background and target are scaled by 0.75.
        Press(KeyCode.Alpha5);
        Assert.Equal(GunCalibration.State.Calibration, calibration.state);
        Assert.True(SystemConfigMain.is_43);
        SystemConfigMain main = Engine.Find<SystemConfigMain>();
        Assert.True(main.objBGTV.activeSelf);
        Assert.Equal(0.75f, main.objBGCalibration.transform.localScale.x);
        Assert.Equal(0.75f, main.objTarget1.transform.localScale.y);
    }
}
