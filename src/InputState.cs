/*
 * Holds static input state for two players. Producers record presses and releases into per-key Key
 * objects, and game code polls them through KeyState.GetKey. GetKey consumes pending press counts,
 * drops presses that follow the last accepted one too closely, and makes held keys repeat after a
 * delay. Key number 15 (KEYNUMBER) selects a separate per-player lightgun reload Key instead of
 * the arrays. The remaining static fields hold device lists and the state of the input being
 * configured, which ClearState and Clear_OnConsoling_JOYPAD reset.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class KeyState
{
    public const int KEYNUMBER = 15;
    /// <summary>
    /// Read when key == KEYNUMBER in GetKey and GetKeyDev; it has no initializer here, so it stays
    /// null until assigned.
    /// </summary>
    public static Key keyStates1p_lightgunReload;
    public static Key keyStates2p_lightgunReload;

    public static InputConfig.Class_KeyMap_JOYPAD_ABS keyPress_JOYPAD_ABS_Info = new InputConfig.Class_KeyMap_JOYPAD_ABS();
    public static InputConfig.Class_KeyMap_JOYPAD_Button keyPressInfo = new InputConfig.Class_KeyMap_JOYPAD_Button();

    /// <summary>
    /// Slot i holds key number i (0 to 14). The number passed to the constructor is used only in
    /// log messages.
    /// </summary>
    public static Key[] keyStates1p = new Key[KEYNUMBER] { new Key(0), new Key(1), new Key(2), new Key(3), new Key(4), new Key(5), new Key(6), new Key(7), new Key(8), new Key(9), new Key(10), new Key(11), new Key(12), new Key(13), new Key(14) };
    public static Key[] keyStates2p = new Key[KEYNUMBER] { new Key(0), new Key(1), new Key(2), new Key(3), new Key(4), new Key(5), new Key(6), new Key(7), new Key(8), new Key(9), new Key(10), new Key(11), new Key(12), new Key(13), new Key(14) };

    static int keyInterval;//按键之前的最小间隔时间

    /// <summary>
    /// Tick time of the last accepted press for each key. GetKey uses it to drop rapid repeats.
    /// </summary>
    private static int[] LastKeyPressed = new int[KEYNUMBER];

    // 存储一些 keyboard 或者 手柄的设备信息

    public static List<InputDevice_JOYPAD> InputDeviceList_JOYPAD = new List<InputDevice_JOYPAD>();
    public static List<InputDevice_KEYBOARD> InputDeviceList_KEYBOARD = new List<InputDevice_KEYBOARD>();

    public static bool LightGunPulg_1P = false;
    public static bool LightGunPulg_2P = false;
    public static List<InputDevice_JOYPAD> InputDeviceList_Lightgun = new List<InputDevice_JOYPAD>();

    public static bool LightGunPulg = false;


    //某些配置全局变量

    // 最近一次按键配置信息

    public static InputDevice_JOYPAD newInputJoypad;
    public static bool isJoypadChange = false;
    public static bool isJoypadPlug = false;
    public static bool needAdvConfigJoypad = false;
    public static string newInputJoypadInfo = "";

    //OnConsoling
    public static OnConsoling_JOYPAD OnConsoling_JOYPAD = new OnConsoling_JOYPAD();
    /// <summary>
    /// Sentinel holding the same -1 and empty values that Clear_OnConsoling_JOYPAD writes into the
    /// live instance.
    /// </summary>
    public static OnConsoling_JOYPAD OnConsoling_JOYPAD_NUll = new OnConsoling_JOYPAD()
    {
        key = -1,
        Map = "",
        State = "",
        KeyType = "",
        Value = -1,
        index = -1,
        name = "",
        product = -1,
        vendor = -1,
        DeviceType = "",
    };
    public static OnConsoling_JOYPAD LastOnConsol_JOYPAD = new OnConsoling_JOYPAD();

    //----------------------------------------------

    //KEYBOARD

    public static int OnConsoling_KEYBOARD = -1;
    public static int OnConsoling_KEYBOARD_Key = -1;
    public static string OnConsoling_KEYBOARD_Map = "";

    public static int OnConsolingInputDevice_KEYBOARD_KeyPort = -1;
    public static string OnConsolingInputDevice_KEYBOARD_keymap_vendor_product = "";

    public static InputDevirsClass LastConsolingInputDevice = new InputDevirsClass();
    public static InputDevirsClass OnConsolingInputDevice = new InputDevirsClass();

    public static InputKeyClass Last_inputKey = new InputKeyClass();
    public static InputKeyClass OnConsoling_inputKey = new InputKeyClass();

    /// <summary>
    /// Milliseconds a key must be held before it repeats. longPressTime_temp is the working copy
    /// that GetKey lowers when speeding up and InputRead restores on key release.
    /// </summary>
    public static int longPressTime = 150;
    public static int longPressTime_temp = 150;

    /// <summary>
    /// Resets both players' 15 keys. Stamping LastKeyPressed with the current time means presses
    /// within the next 50 ms (300 ms for key 9) are dropped. The lightgun reload keys are not reset
    /// here.
    /// </summary>
    public static void ClearState()
    {
        for (int i = 0; i < KEYNUMBER; i++)
        {
            keyStates1p[i].ClearKeyState();
            keyStates2p[i].ClearKeyState();
            LastKeyPressed[i] = System.Environment.TickCount;
        }

        Clear_OnConsoling_JOYPAD();

        OnConsoling_KEYBOARD_Key = -1;
        OnConsoling_KEYBOARD = -1;

        OnConsolingInputDevice_KEYBOARD_KeyPort = -1;
    }

    /// <summary>
    /// Resets the shared instance in place, so code holding a reference sees the cleared values.
    /// special is left unchanged.
    /// </summary>
    public static void Clear_OnConsoling_JOYPAD()
    {


        OnConsoling_JOYPAD.key = -1;
        OnConsoling_JOYPAD.Map = "";
        OnConsoling_JOYPAD.KeyType = "";
        OnConsoling_JOYPAD.State = "";
        OnConsoling_JOYPAD.Value = -1;
        OnConsoling_JOYPAD.name = "";
        OnConsoling_JOYPAD.index = -1;
        OnConsoling_JOYPAD.product = -1;
        OnConsoling_JOYPAD.DeviceType = "";
        OnConsoling_JOYPAD.vendor = -1;

    }

    /// <summary>
    /// Reports a press or hold only if the key's current device matches every filter given. A
    /// vendor or product of -1 and an empty special each mean "any". GetKey runs first, with
    /// allHold and without isConfiging, so it consumes the pending press count and applies the
    /// press interval even when a device filter then fails.
    /// </summary>
    public static bool GetKeyWithDev(int key, int player = 0, string special = "", int vendor = -1, int product = -1)
    {
        if (!GetKey(key, false, true, player, false))
        {
            return false;
        }

        var dev = GetKeyDev(key, player);

        if (dev == null)
        {
            return false;
        }

        if (vendor != -1 && dev.vendor != vendor)
        {
            return false;
        }

        if (product != -1 && dev.product != product)
        {
            return false;
        }

        if (!string.IsNullOrEmpty(special) && !dev.special.Equals(special))
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Returns the device of the latest press, or null after a release. PopDev does not clear it,
    /// so repeated calls return the same device. For key KEYNUMBER, a player other than 0 or 1
    /// gives null; for other keys any non-zero player reads the 2P array.
    /// </summary>
    public static InputDevirsClass GetKeyDev(int key, int player = 0)
    {
        InputDevirsClass key_dev = null;

        Key[] keyS = player == 0 ? keyStates1p : keyStates2p;

        if (key == KEYNUMBER)
        {
            if (player == 0)
            {
                key_dev = keyStates1p_lightgunReload.PopDev();
            }
            else if (player == 1)
            {
                key_dev = keyStates2p_lightgunReload.PopDev();
            }

        }
        else
        {
            key_dev = keyS[key].PopDev();
        }

        return key_dev;
    }

    /// <summary>
    /// 取某个按键是否按下
    /// </summary>
    /// <param name="key">按键</param>
    /// <param name="player">玩家</param>
    /// <returns></returns>
    public static bool GetKey(int key, bool isSpeedUP = false, bool allHold = false, int player = 0, bool isConfiging = false)
    {
        // Player 0 selects the 1P array; every other value selects 2P.
        Key[] keyS = player == 0 ? keyStates1p : keyStates2p;


        // Number of presses since the last poll. Reading it resets it to zero, so only the first
        // caller after a press sees it.
        int keyCount = 0;
        if (key == KEYNUMBER)
        {
            if (player == 0)
            {
                keyCount = keyStates1p_lightgunReload.PopKeyCount();
            }
            else if (player == 1)
            {
                keyCount = keyStates2p_lightgunReload.PopKeyCount();
            }

        }
        else
        {
            keyCount = keyS[key].PopKeyCount();
        }


        if (keyCount > 0)
        {
            if (!isConfiging)
            {
                // Key 9 must be 300 ms after its last accepted press, and keys 0 to 10 other than
                // 9 must be 50 ms after; keys 11 and up are not limited. Example: key 3 accepted
                // at t=1000 is refused at t=1040 and accepted at t=1060. A refused press is lost,
                // because its count was already cleared.
                if (key == 9)
                {
                    if (System.Environment.TickCount - LastKeyPressed[key] <= 300)
                    {
                        HhhLogger.Warning(string.Format("key:{0}.按键过多,间隔:{1}", key, System.Environment.TickCount - LastKeyPressed[key]));
                        return false;
                    }
                    LastKeyPressed[key] = System.Environment.TickCount;

                }
                else
                if (key < 11 && key != 9)
                {
                    if (System.Environment.TickCount - LastKeyPressed[key] <= 50)
                    {
                        HhhLogger.Warning(string.Format("key:{0}.按键过多,间隔:{1}", key, System.Environment.TickCount - LastKeyPressed[key]));
                        return false;
                    }
                    LastKeyPressed[key] = System.Environment.TickCount;
                }



            }


            // Several presses queued since the last poll still give one true result; the extra
            // ones are only logged.
            if (keyCount > 1)
            {
                HhhLogger.Warning(string.Format("按键过多,key:{0},keyCount:{1}", key, keyCount));
            }


            return true;
        }
        // No new press, so fall back to the held state; a start time of 0 means the key is not
        // held.
        int keydownStartTime = 0;
        if (key == KEYNUMBER)
        {
            if (player == 0)
            {
                keydownStartTime = keyStates1p_lightgunReload.GetStartTime();

            }
            else if (player == 1)
            {
                keydownStartTime = keyStates2p_lightgunReload.GetStartTime();
            }

        }
        else
        {
            keydownStartTime = keyS[key].GetStartTime();
        }

        if (keydownStartTime == 0)
        {
            return false;
        }
        // Keys below 11 never repeat unless allHold is set; keys 11 to 15 repeat while held.
        if ((key) < 11 && !allHold)
        {
            return false;
        }
        else
        {
            // allHold reports true on every poll while the key is down, with no repeat timing.
            if (allHold)
            {
                return true;
            }

            // Repeats once the key has been held for longPressTime_temp ms, then restarts the
            // timer. Example: pressed at t=0 with 150, it fires at t=150, then t=300, and so on.
            if ((System.Environment.TickCount - keydownStartTime) < longPressTime_temp)
            {
                return false;
            }

            if (key == KEYNUMBER)
            {
                if (player == 0)
                {
                    keyStates1p_lightgunReload.SetStartTime(System.Environment.TickCount);

                }
                else if (player == 1)
                {
                    keyStates2p_lightgunReload.SetStartTime(System.Environment.TickCount);
                }

            }
            else
            {
                keyS[key].SetStartTime(System.Environment.TickCount);
            }

            // Each repeat with isSpeedUP cuts the shared delay by 10 ms. The check is made before
            // subtracting, so it goes 150, 140, … 70, 60 and stops at 60. The delay is shared by
            // every key and both players.
            if (isSpeedUP && longPressTime_temp >= 70)
            {
                longPressTime_temp -= 10;
            }

            return true;
        }
    }

}


/// <summary>
/// State of one button. Input code writes it through SetKeyState and pollers read it through
/// PopKeyCount, PopDev and the start-time methods. Each method locks the instance, so writes from
/// another thread are seen consistently.
/// </summary>
public class Key
{

    int keydownStartTime = 0;
    bool keyPress;
    int keyPressCount = 0;
    int key;

    public Key(int key)
    {
        ClearKeyState();
        this.key = key;
    }


    public void ClearKeyState()
    {
        lock (this)
        {
            keydownStartTime = 0;
            keyPressCount = 0;
            keyPress = false;
        }
    }

    /// <summary>
    /// A press adds to the count and restarts the hold timer, and a second press without a release
    /// is counted and logged. A release clears the timer and device but not the count, so a press
    /// and release between two polls is still reported once.
    /// </summary>
    public void SetKeyState(bool press, InputDevirsClass id = null)
    {
        lock (this)
        {
            if (press)
            {


                if (keyPress)
                {
                    HhhLogger.Log(string.Format("按键,key:{0},并没有弹起按键,剩余按键数量:{1}", key, keyPressCount));
                }
                keyPress = true;
                keydownStartTime = System.Environment.TickCount;
                keyPressCount++;
                // A press without a device keeps the previous device.
                if (id != null)
                {
                    dev = id;
                }

            }
            else
            {
                keydownStartTime = 0;
                keyPress = false;
                dev = null;
            }
        }
    }


    public int PopKeyCount()
    {

        int ret = 0;
        lock (this)
        {
            ret = keyPressCount;
            keyPressCount = 0;
        }
        return ret;
    }
    InputDevirsClass dev = null;
    public InputDevirsClass PopDev()
    {

        InputDevirsClass ret = null;
        lock (this)
        {
            ret = dev;
        }
        return ret;
    }
    /// <summary>
    /// Returns 0 when the key is up, which GetKey treats as "not held".
    /// </summary>
    public int GetStartTime()
    {
        int ret = 0;
        lock (this)
        {
            if (keyPress)
            {
                ret = keydownStartTime;
            }

        }
        return ret;
    }
    /// <summary>
    /// Ignored while the key is up, so a repeat cannot bring back a released key's timer.
    /// </summary>
    public void SetStartTime(int startTime)
    {
        lock (this)
        {
            if (keyPress)
            {
                keydownStartTime = startTime;
            }
        }
    }


}

/// <summary>
/// Plain data for the joypad input being configured. special defaults to empty, while the other
/// strings default to null.
/// </summary>
public class OnConsoling_JOYPAD
{

    public int key { get; set; }
    public string Map { get; set; }
    public string State { get; set; }
    public string KeyType { get; set; }
    public int Value { get; set; }
    public int index { get; set; }
    public string name { get; set; }
    public int product { get; set; }
    public int vendor { get; set; }
    public string DeviceType { get; set; }

    public string special { get; set; } = "";

}

public class InputKeyClass
{
    public int key { get; set; }
    public int value { get; set; }
    public int port { get; set; }
    public string map { get; set; } = "";
    public string state { get; set; } = "";
    public string type { get; set; } = "";
}

/// <summary>
/// Device description that LitJson serializes in InputRead and that GetKeyWithDev compares by
/// vendor, product and special.
/// </summary>
public class InputDevirsClass
{
    public int index { get; set; }
    public int product { get; set; }
    public int vendor { get; set; }
    public string special { get; set; } = "";
    public int port { get; set; }
    public string name { get; set; } = "";
    public string type { get; set; } = "KEYBOARD";
}
