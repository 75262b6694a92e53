/*
 * Holds the data model for the settings menu: SettingItem rows, the ConfigItem enum that tags
 * them, and ConfigtionClass, which groups rows under a top-level entry. Init first calls
 * ChangeLanguageString to fill buttonConfig_txtList through Language.GetText. It then rebuilds
 * ButtonConfig_List from entries 3 and 4 of that list. The text list is therefore refreshed before
 * any row is named, and calling Init again picks up a changed language.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ConfigItemClass
{
    /// <summary>
    /// Static, so one directory value is shared by every instance of the class.
    /// </summary>
    public static string resourceDir = "D:/resource/config/"; //配置文件目录
    /// <summary>
    /// 设置子项
    /// </summary>
    public class SettingItem
    {
        public int index { get; set; }

        public int type { get; set; }

        public string name { get; set; }

        public ConfigItem item { get; set; }
        public string[] range { get; set; }
        public string[] rangeValue { get; set; }
        public int lastselect { get; set; }
        public int select { get; set; }
        public bool lockState { get; set; }
    }

    public enum ConfigItem
    {
        WifiConfig,//网络配置
        ButtonConfig,//游戏配置
        SystemConfig,
        GameConfig,
        CoinConfig,
        Language,//语言选项
        ExitMode,//退出模式
        PauseMenu,
        AutoExit,
        SelectMode,
        QualityMode,
        ScanLine,
        TimeMode,////选币时间模式
        TimeCount,//选币时间
        JoypadMode,
        BuildinSpeaker,
        BootMV,
        save,
        reset,//重置
        GameMode,//自由模式
        DifficultyLife,//难度
        EditCollectList,//编辑游戏收藏列表
        EditGametList,//剔除游戏
        PauseButton,//新增返回标题
        Lightgun_Calibration,//光枪校准
    }

    public string[] buttonConfig_txtList = new string[] { };
    public void ChangeLanguageString()
    {
        // Five entries in a fixed order. Init reads indexes 3 and 4, so reordering or shortening
        // this array renames the rows or makes Init throw IndexOutOfRangeException.
        buttonConfig_txtList = new string[] { Language.GetText("strIOTest"), Language.GetText("strConsoleConfig"), Language.GetText("strJoypadConfig"), Language.GetText("strLightgunIOTest"), Language.GetText("strLightgunCrosshairSetting") };
    }
    /// <summary>
    /// 配置列表
    /// </summary>
    public List<SettingItem> ButtonConfig_List = new List<SettingItem>();

    public void Init()
    {
        ChangeLanguageString();
        // Cleared first so that a repeated Init replaces the two rows instead of appending
        // duplicates.
        ButtonConfig_List.Clear();
        // Both rows get index 0 and type 0 and differ only in name, so list position is what tells
        // them apart.
        SettingItem GunIO_Test = new SettingItem
        {
            index = 0,
            type = 0,
            name = buttonConfig_txtList[3] + " >",
        };
        SettingItem Gun_Calibration = new SettingItem//光枪准星校准
        {
            index = 0,
            type = 0,
            name = buttonConfig_txtList[4] + " >",
        };


        ButtonConfig_List.Add(GunIO_Test);
        ButtonConfig_List.Add(Gun_Calibration);

    }


    /// <summary>
    /// 一级菜单
    /// </summary>
    public class ConfigtionClass
    {
        public int index { get; set; }
        public string name { get; set; }
        public List<SettingItem> itemList = new List<SettingItem>();
    }
}
