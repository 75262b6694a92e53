using System;
using System.IO;
using ManyMouseUnity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: resets what the scripts keep in statics, gives each test its own copy of the
/// config folder and captures the log; BuildScene builds the scene as the start does.
/// </summary>
public abstract class HostTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();
    protected readonly string configDir = Path.Combine(Path.GetTempPath(), "lightgun-test-" + Guid.NewGuid().ToString("N"));

    protected HostTest()
    {
        string source = Path.Combine(AppContext.BaseDirectory, "config");
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(configDir, Path.GetRelativePath(source, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        ConfigItemClass.resourceDir = configDir + "/";
        Engine.Reset();
        ManyMouseWrapper.Reset();
        HidapiLib.Reset();
        TerminalConfigService.Clear();
        SettingMenuUimgr.curPage = SettingMenuUimgr.State.IRTips;
        SettingMenuUimgr.prePage = SettingMenuUimgr.State.IRTips;
        SystemConfigMain.gun_type = LightGun.GunType.Rs1;
        SystemConfigMain.is_43 = false;
        SystemConfigMain.is_show43 = false;
        ReadWriteConfig.GunIndex = 0;
        KeeperInput.ButtonConfiging = false;
        DataKeeper.TotalFrame = 0;
        Page_Config.selection_Index = 0;
        AppPar.MaxPerPage = 10;
        KeyState.keyStates1p_lightgunReload = new Key(16);
        KeyState.keyStates2p_lightgunReload = new Key(16);
        KeyState.InputDeviceList_JOYPAD.Clear();
        KeyState.InputDeviceList_KEYBOARD.Clear();
        KeyState.InputDeviceList_Lightgun.Clear();
        KeyState.longPressTime_temp = KeyState.longPressTime;
        KeyState.ClearState();
        Language.InitForSystem();
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(configDir, true);
    }

    protected void BuildScene()
    {
        SettingsScene.Build(configDir);
    }

    protected static void Run(float seconds)
    {
        Engine.Run(seconds);
    }

    /// <summary>
    /// Gun 0-3 as its ManyMouse device: x 0..1, y -1..0, and its three buttons.
    /// </summary>
    protected static void Gun(int gun, float x, float y, bool trigger = false, bool reload = false, bool mid = false)
    {
        ManyMouse mouse = ManyMouseWrapper.Attach(gun, "VID_0483&PID_575" + gun);
        mouse.Position = new Vector2(x, y);
        mouse.Button1 = trigger;
        mouse.Button2 = reload;
        mouse.Button3 = mid;
    }

    /// <summary>
    /// Holds the key for 0.15 s, then lets it go for 0.1 s.
    /// </summary>
    protected static void Press(KeyCode key)
    {
        Engine.SetKey(key, true);
        Run(0.15f);
        Engine.SetKey(key, false);
        Run(0.1f);
    }
}
