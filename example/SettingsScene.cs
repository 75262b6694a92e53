/*
 * Builds the settings screen as a tree of GameObjects, adds its components and wires their fields
 * to the child objects, images, texts and blank sprites they need. The whole tree is built under a
 * root that stays inactive until the end, so the components start only after every field is set.
 * Each page is a child of the root. Only the first of the four pages in the menu's page list stays
 * active. The small helpers put each child at a local position, and Rows builds the same set of
 * row children for both list pages.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the settings screen's scene in code, as the scene would hold it, with
/// blank placeholder sprites and clips, and starts it.
/// </summary>
public static class SettingsScene
{
    /// <summary>
    /// Points ConfigItemClass.resourceDir at configDir (by default the config folder copied beside
    /// the program), builds the scene under an inactive root and activates it.
    /// </summary>
    public static GameObject Build(string configDir = null)
    {
        // The trailing "/" matters because readers append sub-paths such as "keyboard/" or
        // "language/English.json" directly to resourceDir.
        ConfigItemClass.resourceDir = (configDir ?? Path.Combine(System.AppContext.BaseDirectory, "config")) + "/";
        GameObject root = new GameObject("SettingMenu");
        // While the root is inactive, its components do not start, so the field wiring below is
        // complete before they run.
        root.SetActive(false);
        root.AddComponent<KeeperInput>();
        root.AddComponent<GameInput>();
        root.AddComponent<InputRead>();
        SettingMenuUimgr menu = root.AddComponent<SettingMenuUimgr>();
        SystemConfigMain main = root.AddComponent<SystemConfigMain>();
        root.AddComponent<DataKeeper>();
        root.AddComponent<DebugCheckFunTime>();

        GameObject audio = Make("AudioMgr", root);
        // The AudioSource goes on first because AudioMgr fetches it from the same object in Awake.
        audio.AddComponent<AudioSource>();
        AudioMgr audioMgr = audio.AddComponent<AudioMgr>();
        audioMgr.acCoin = new AudioClip("coin");
        audioMgr.acDown = new AudioClip("down");
        audioMgr.acPage = new AudioClip("page");
        audioMgr.acInput = new AudioClip("input");
        audioMgr.acIOtest = new AudioClip("iotest");
        audioMgr.acBg = new AudioClip("bgm");
        audioMgr.acShot = new AudioClip("shot");
        menu.AudioMgrObj = audio;

        main.objBG = Make("BG", root);
        main.objBGTV = Make("BG_TV", root);
        // The TV background starts hidden, and the plain BG shows.
        main.objBGTV.SetActive(false);

        GameObject irTips = Make("IRTips", root);
        Add<Text>("CheckTime", irTips, 960, 100).gameObject.AddComponent<CheckTime>();
        ImageOf("IRTipsImage", irTips, 960, 540, "ir_tips").gameObject.AddComponent<ImageColor>();

        GameObject select = Make("LightgunSelect", root);
        LightgunSelect lightgunSelect = select.AddComponent<LightgunSelect>();
        // Index i ties each gun's two card sprites to its card image; the cards sit at x 480, 960
        // and 1440.
        string[] guns = { "rs1", "mx24", "rs3" };
        lightgunSelect.imgGunBg = new Image[3];
        lightgunSelect.sprSelect = new Sprite[3];
        lightgunSelect.sprUnSelect = new Sprite[3];
        for (int i = 0; i < 3; i++)
        {
            lightgunSelect.sprSelect[i] = new Sprite("card_" + guns[i] + "_select", 360, 480);
            lightgunSelect.sprUnSelect[i] = new Sprite("card_" + guns[i], 360, 480);
            lightgunSelect.imgGunBg[i] = Add<Image>("Card_" + guns[i], select, 480 + 480 * i, 540);
            // Every card starts with its unselected sprite.
            lightgunSelect.imgGunBg[i].sprite = lightgunSelect.sprUnSelect[i];
        }
        lightgunSelect.objCrosshair = Crosshairs(select);

        GameObject ioTest = Make("LightgunIOTest", root);
        LightgunIOTest lightgunIOTest = ioTest.AddComponent<LightgunIOTest>();
        ioTest.AddComponent<GunTypeTest>();
        // Eleven button previews sit at x 160 to 1760 in steps of 160, each with a CanvasGroup.
        // The eight labels below reuse the x of the first eight.
        lightgunIOTest.ButtonPreview_1P = new Image[11];
        for (int i = 0; i < 11; i++)
        {
            lightgunIOTest.ButtonPreview_1P[i] = ImageOf("Button" + (i + 1), ioTest, 160 + 160 * i, 600, "io_button" + (i + 1));
            lightgunIOTest.ButtonPreview_1P[i].gameObject.AddComponent<CanvasGroup>();
        }
        lightgunIOTest.ButtonText = new Text[8];
        for (int i = 0; i < 8; i++)
        {
            lightgunIOTest.ButtonText[i] = Add<Text>("Label" + (i + 1), ioTest, 160 + 160 * i, 500);
        }
        lightgunIOTest.txtIOtest = Add<Text>("IOText", ioTest, 960, 900);

        GameObject calibration = Make("Calibration", root);
        GunCalibration gunCalibration = calibration.AddComponent<GunCalibration>();
        // An empty sprite name gives an Image with no sprite.
        gunCalibration.GunBG = ImageOf("GunBG", calibration, 960, 540, "");
        gunCalibration.GunBG43 = ImageOf("GunBG43", calibration, 960, 540, "");
        // Five calibration backgrounds: three full-width and two "43" variants, matching the two
        // GunBG images.
        gunCalibration.BGArray = new[] { Blank("bg_rs1"), Blank("bg_mx24"), Blank("bg_rs3"), Blank("bg43_rs1"), Blank("bg43_mx24") };
        main.objBGCalibration = Make("CalibrationArea", calibration);
        // One x, y pair per calibration target, placed inside CalibrationArea.
        float[,] targets = { { 240, 945 }, { 1680, 945 }, { 1680, 135 }, { 240, 135 } };
        gunCalibration.TargetArray = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            gunCalibration.TargetArray[i] = ImageOf("Target" + (i + 1), main.objBGCalibration, targets[i, 0], targets[i, 1], "target");
        }
        // The system config's four target objects are the same objects as GunCalibration's
        // TargetArray, in the same order.
        main.objTarget1 = gunCalibration.TargetArray[0].gameObject;
        main.objTarget2 = gunCalibration.TargetArray[1].gameObject;
        main.objTarget3 = gunCalibration.TargetArray[2].gameObject;
        main.objTarget4 = gunCalibration.TargetArray[3].gameObject;
        gunCalibration.goLoading = ImageOf("Loading", calibration, 960, 400, "loading").gameObject;
        gunCalibration.objCrosshair = Crosshairs(calibration);
        gunCalibration.txtCalibrationTips = Add<Text>("CalibrationTips", calibration, 960, 700);
        gunCalibration.txtCountdownTime = Add<Text>("CountdownTime", calibration, 960, 640);
        gunCalibration.txtCountdownTimeout = Add<Text>("CountdownTimeout", calibration, 960, 640);
        // Page order matters to the menu; every page except index 0 (IRTips) is switched off here.
        menu.AllPageList = new[] { irTips, select, ioTest, calibration };
        for (int i = 1; i < 4; i++)
        {
            menu.AllPageList[i].SetActive(false);
        }

        GameObject settings = Make("SettingsList", root, 1500, 1000);
        Page_Config pageConfig = settings.AddComponent<Page_Config>();
        // Each list page gets its own set of rows from Rows.
        pageConfig.SettingList = Rows(settings);

        GameObject layouts = Make("KeyboardLayouts", root, 200, 1000);
        UI_InputConfig inputConfig = layouts.AddComponent<UI_InputConfig>();
        inputConfig.SettingList = Rows(layouts);
        inputConfig.txtTittle = Add<Text>("Title", layouts, 0, 40);
        inputConfig.UseTips = Add<Text>("UseTips", layouts, 0, -500);
        inputConfig.CountDown_1P = Add<Text>("CountDown", layouts, 300, -500);
        inputConfig.ButtonPreviewBG = ImageOf("PreviewBG", layouts, 0, -600, "preview_bg");
        inputConfig.ButtonPreviewBGImage = new[] { Blank("preview_bg"), Blank("preview_bg_configing") };
        // Ten button sprites, indexed by the callers.
        inputConfig.ButtonTips_Images = new[] { Blank("btn_A"), Blank("btn_B"), Blank("btn_C"), Blank("btn_D"), Blank("btn_E"), Blank("btn_F"), Blank("btn_G"), Blank("btn_H"), Blank("btn_unset"), Blank("btn_S") };
        inputConfig.Buttons_1P = Make("Buttons_1P", layouts, 0, -600);
        inputConfig.ButtonConfiging_Preview_1P = new Image[8];
        for (int i = 0; i < 8; i++)
        {
            // The eight previews sit 60 apart inside Buttons_1P.
            inputConfig.ButtonConfiging_Preview_1P[i] = ImageOf("Preview" + (i + 1), inputConfig.Buttons_1P, 60 * i, 0, "");
            inputConfig.ButtonConfiging_Preview_1P[i].gameObject.AddComponent<CanvasGroup>();
        }
        inputConfig.ButtonConfiging_1P_Tips = Make("ConfigingTips", layouts, 0, -700);
        ConfigingchangeData configingTips = inputConfig.ButtonConfiging_1P_Tips.AddComponent<ConfigingchangeData>();
        configingTips.SetGameButton = Add<Text>("SetGameButton", inputConfig.ButtonConfiging_1P_Tips, 0, 0);
        configingTips.ButtonImage = ImageOf("ButtonImage", inputConfig.ButtonConfiging_1P_Tips, 200, 0, "");
        configingTips.buttonName = Add<Text>("ButtonName", inputConfig.ButtonConfiging_1P_Tips, 300, 0);
        configingTips.WaringTips = Add<Text>("WaringTips", inputConfig.ButtonConfiging_1P_Tips, 0, -40);
        inputConfig.ButtonTips = Make("ButtonTips", layouts, 0, -800);
        ButtonTips buttonTips = inputConfig.ButtonTips.AddComponent<ButtonTips>();
        // Five icons and five looks; ButtonTips.showButtonTips picks them by index.
        buttonTips.sprButton = new[] { Blank("icon_up"), Blank("icon_down"), Blank("icon_back"), Blank("icon_A"), Blank("icon_start") };
        buttonTips.sprStyle = new[] { Blank("style0"), Blank("style1"), Blank("style2"), Blank("style3"), Blank("style4") };
        buttonTips.objTips = new GameObject[2];
        buttonTips.imgButton = new Image[2];
        buttonTips.txtTips = new Text[2];
        // Each hint row is itself an Image, which showButtonTips restyles through GetComponent.
        // Its icon and label are separate children.
        for (int i = 0; i < 2; i++)
        {
            buttonTips.objTips[i] = ImageOf("Tip" + (i + 1), inputConfig.ButtonTips, 400 * i, 0, "").gameObject;
            buttonTips.imgButton[i] = ImageOf("Icon", buttonTips.objTips[i], 0, 0, "");
            buttonTips.txtTips[i] = Add<Text>("Label", buttonTips.objTips[i], 40, 0);
        }

        // Activating the root now starts every component with its fields already set.
        root.SetActive(true);
        return root;
    }

    /// <summary>
    /// Every child is placed by local position relative to its parent.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    private static T Add<T>(string name, GameObject parent, float x, float y) where T : Component, new()
    {
        return Make(name, parent, x, y).AddComponent<T>();
    }

    /// <summary>
    /// Placeholder sprites are all 64 by 64 and carry only a name.
    /// </summary>
    private static Sprite Blank(string name)
    {
        return new Sprite(name, 64, 64);
    }

    private static Image ImageOf(string name, GameObject parent, float x, float y, string sprite)
    {
        Image image = Add<Image>(name, parent, x, y);
        // An empty name gives no sprite rather than a blank one.
        image.sprite = sprite == "" ? null : Blank(sprite);
        return image;
    }

    private static GameObject[] Crosshairs(GameObject page)
    {
        GameObject[] crosshairs = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // All four crosshairs start at (-500, 0).
            crosshairs[i] = ImageOf("Crosshair" + (i + 1), page, -500, 0, "crosshair" + (i + 1)).gameObject;
        }
        return crosshairs;
    }

    /// <summary>
    /// Ten list rows, each with its select image, texts, joypad tips and a scrolling name mask.
    /// </summary>
    private static GameObject[] Rows(GameObject list)
    {
        // The row count comes from AppPar.MaxPerPage. Rows step down by 40, so with ten rows the
        // last sits at y -360.
        GameObject[] rows = new GameObject[AppPar.MaxPerPage];
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i] = Make("Row" + (i + 1), list, 0, -40 * i);
            rows[i].AddComponent<CanvasGroup>();
            SettingChangeData row = rows[i].AddComponent<SettingChangeData>();
            row.imgSelect = ImageOf("Select", rows[i], 0, 0, "row_select");
            // The select highlight starts hidden.
            row.imgSelect.gameObject.SetActive(false);
            row.txtIndex = Add<Text>("Index", rows[i], -100, 0);
            row.txtSelected = Add<Text>("Selected", rows[i], 200, 0);
            // The name text goes inside Mask, and TestScroll is given both the mask and the name
            // object.
            row.goMask = Make("Mask", rows[i], 0, 0);
            TestScroll scroll = row.goMask.AddComponent<TestScroll>();
            scroll.objMask = row.goMask;
            row.txtSettingName = Add<Text>("Name", row.goMask, 0, 0);
            row.txtSettingName.gameObject.AddComponent<ContentSizeFitter>();
            scroll.objName = row.txtSettingName.gameObject;
            row.JoypadTips = ImageOf("JoypadTips", rows[i], 180, 0, "joypad_tips");
            row.JoypadTipsGroup = new[] { Blank("joypad_tips") };
        }
        return rows;
    }
}
