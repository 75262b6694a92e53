using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using System.Linq;


public class KeeperInput : MonoBehaviour
{
    /// <summary>
    /// While true, key events with an empty map are still recorded, so unmapped buttons can be
    /// captured during configuration.
    /// </summary>
    public static bool ButtonConfiging = false;//是否正在按键配置

    /// <summary>
    /// Delegates built from the static handlers so that outside code can invoke them. Assigning a
    /// different delegate to one of these fields redirects that event.
    /// </summary>
    public static Action<string, string> Action_OnInputKey = new Action<string, string>(onInputKey);
    public static Action<bool, string> Action_OnHotPlugInputDevice = new Action<bool, string>(onHotPlugInputDevice);
    public static Action<string> Action_LightgunShoot = new Action<string>(onLightgunShoot);

    private void Awake()
    {
        HhhLogger.Log("----KeeperInput Awake");

        //初始化全局静态数据
        KeyState.InputDeviceList_JOYPAD = new List<InputDevice_JOYPAD>();
        KeyState.InputDeviceList_Lightgun.Clear();
        //初始化手柄键值
        KeyState.keyStates1p_lightgunReload = new Key(16);
        KeyState.keyStates2p_lightgunReload = new Key(16);
        // Cleared here and set true only by a light-gun plug event in InputDevice_Process.
        KeyState.LightGunPulg = false;
    }

    /// <summary>
    /// 方法名必须是onInputKey,ocx会直接调用
    /// </summary>
    /// <param name="inputKey"></param>
    public static void onInputKey(string inputKey, string inputDevice)
    {
        // Null or empty inputKey is ignored. The try also covers InputProcess, so a parse failure
        // in either string or any exception thrown while processing is only logged, and that event
        // is dropped.
        if (!string.IsNullOrEmpty(inputKey))
        {
            try
            {
                InputKeyClass inputKeyClass = JsonMapper.ToObject<InputKeyClass>(inputKey);
                InputDevirsClass InputDevirsClass = JsonMapper.ToObject<InputDevirsClass>(inputDevice);
                InputProcess(inputKeyClass, InputDevirsClass);
            }
            catch (Exception)
            {
                HhhLogger.Log("onInputKey,Json反序列化异常,可能是字符串错误");
            }
        }
    }

    /// <summary>
    /// 输入解析
    /// </summary>
    /// <param name="inputKey"></param>
    /// <param name="inputDevice"></param>
    private static void InputProcess(InputKeyClass inputKey, InputDevirsClass inputDevice)
    {
        // Current values are shifted into the Last fields before being overwritten, so the
        // previous event stays available next to this one. This shift happens even for events that
        // are filtered out just below.
        KeyState.LastConsolingInputDevice = KeyState.OnConsolingInputDevice; //将上一次数据存放
        KeyState.OnConsolingInputDevice = inputDevice;

        KeyState.Last_inputKey = KeyState.OnConsoling_inputKey;
        KeyState.OnConsoling_inputKey = inputKey;


        // Outside configuration mode, an event without a map stops here after the current and last
        // fields have already been updated.
        if (!ButtonConfiging) //不是游戏配置中,无映射的按键,跳过
        {
            if (string.IsNullOrEmpty(inputKey.map))
            {
                HhhLogger.Log("map为空,跳过不处理");
                return;
            }
        }

        // Touchpad events are dropped here, also after the current and last shift.
        if (FilterTouchPad(inputDevice.product, inputDevice.vendor, inputDevice.name))
            return;

        // For joypads, every field of the current snapshot is copied one by one into
        // LastOnConsol_JOYPAD, then the snapshot is filled from this key and device. Other device
        // types only update the keyboard fields and set OnConsoling_KEYBOARD to 1.
        if (inputDevice.type.Equals("JOYPAD"))
        {
            KeyState.LastOnConsol_JOYPAD.key = KeyState.OnConsoling_JOYPAD.key;
            KeyState.LastOnConsol_JOYPAD.Map = KeyState.OnConsoling_JOYPAD.Map;
            KeyState.LastOnConsol_JOYPAD.KeyType = KeyState.OnConsoling_JOYPAD.KeyType;
            KeyState.LastOnConsol_JOYPAD.State = KeyState.OnConsoling_JOYPAD.State;
            KeyState.LastOnConsol_JOYPAD.Value = KeyState.OnConsoling_JOYPAD.Value;
            KeyState.LastOnConsol_JOYPAD.name = KeyState.OnConsoling_JOYPAD.name;
            KeyState.LastOnConsol_JOYPAD.index = KeyState.OnConsoling_JOYPAD.index;
            KeyState.LastOnConsol_JOYPAD.product = KeyState.OnConsoling_JOYPAD.product;
            KeyState.LastOnConsol_JOYPAD.DeviceType = KeyState.OnConsoling_JOYPAD.DeviceType;
            KeyState.LastOnConsol_JOYPAD.vendor = KeyState.OnConsoling_JOYPAD.vendor;
            KeyState.LastOnConsol_JOYPAD.special = KeyState.OnConsoling_JOYPAD.special;
            KeyState.OnConsoling_JOYPAD.key = inputKey.key;
            KeyState.OnConsoling_JOYPAD.Map = inputKey.map;
            KeyState.OnConsoling_JOYPAD.KeyType = inputKey.type;
            KeyState.OnConsoling_JOYPAD.State = inputKey.state;
            KeyState.OnConsoling_JOYPAD.Value = inputKey.value;
            KeyState.OnConsoling_JOYPAD.name = inputDevice.name;
            KeyState.OnConsoling_JOYPAD.index = inputDevice.index;
            KeyState.OnConsoling_JOYPAD.product = inputDevice.product;
            KeyState.OnConsoling_JOYPAD.DeviceType = inputDevice.type;
            KeyState.OnConsoling_JOYPAD.vendor = inputDevice.vendor;
            KeyState.OnConsoling_JOYPAD.special = inputDevice.special;
            KeyState.OnConsoling_KEYBOARD_Map = inputKey.map;
        }
        else
        {
            KeyState.OnConsoling_KEYBOARD_Key = inputKey.key;
            KeyState.OnConsoling_KEYBOARD_Map = inputKey.map;
            KeyState.OnConsoling_KEYBOARD = 1;
            KeyState.OnConsolingInputDevice_KEYBOARD_KeyPort = inputDevice.port;
        }

        // Even in configuration mode, an empty map ends processing here, so such events only
        // change the recorded current and last state.
        if (!string.IsNullOrEmpty(inputKey.map)) //当map值不为空时才进行处理
        {
            if (inputDevice.special.Equals("LIGHTGUN"))
            {
                if (inputKey.map.Equals("I") || inputKey.map.Equals("A"))
                {
                    // PRESS, LARGE and SMALL all count as pressed; any other state releases the
                    // key.
                    if (inputKey.state.Equals("PRESS") || inputKey.state.Equals("LARGE") || inputKey.state.Equals("SMALL"))
                    {
                        // This one vendor/product pair is treated as player two's gun. Every other
                        // light gun drives player one, whatever its port.
                        if (inputDevice.product == 22353 && inputDevice.vendor == 1155)
                        {
                            if (inputKey.map.Equals("I"))
                            {
                                KeyState.keyStates2p_lightgunReload.SetKeyState(true, inputDevice);
                            }
                            else
                            {
                                KeyState.keyStates2p[0].SetKeyState(true, inputDevice);
                            }
                        }
                        else
                        {
                            if (inputKey.map.Equals("I"))
                            {
                                KeyState.keyStates1p_lightgunReload.SetKeyState(true, inputDevice);
                            }
                            else
                            {
                                KeyState.keyStates1p[0].SetKeyState(true, inputDevice);
                            }
                        }
                    }
                    else
                    {
                        if (inputDevice.product == 22353 && inputDevice.vendor == 1155)
                        {
                            if (inputKey.map.Equals("I"))
                            {
                                KeyState.keyStates2p_lightgunReload.SetKeyState(false, null);
                            }
                            else
                            {
                                KeyState.keyStates2p[0].SetKeyState(false, null);
                            }
                            // On release, the keyboard fields are reset to -1 or empty and the
                            // long-press countdown is reloaded from longPressTime. The player-one
                            // branch below also resets the joypad snapshot to
                            // OnConsoling_JOYPAD_NUll; this branch does not.
                            KeyState.OnConsoling_KEYBOARD_Key = -1;
                            KeyState.OnConsoling_KEYBOARD = -1;
                            KeyState.OnConsolingInputDevice_KEYBOARD_KeyPort = -1;
                            KeyState.OnConsoling_KEYBOARD_Map = "";
                            KeyState.longPressTime_temp = KeyState.longPressTime;
                        }
                        else
                        {
                            if (inputKey.map.Equals("I"))
                            {
                                KeyState.keyStates1p_lightgunReload.SetKeyState(false, null);
                            }
                            else
                            {
                                KeyState.keyStates1p[0].SetKeyState(false, null);
                            }

                            KeyState.OnConsoling_KEYBOARD_Key = -1;
                            KeyState.OnConsoling_KEYBOARD = -1;
                            KeyState.OnConsolingInputDevice_KEYBOARD_KeyPort = -1;
                            KeyState.OnConsoling_JOYPAD = KeyState.OnConsoling_JOYPAD_NUll;
                            KeyState.OnConsoling_KEYBOARD_Map = "";
                            KeyState.longPressTime_temp = KeyState.longPressTime;
                        }
                    }

                    return; //不执行后面的代码
                }
            }

            // A map's position in KeyBoard.keyMap is the slot index in keyStates1p/keyStates2p;
            // for example, a map equal to keyMap[3] from port 1 sets keyStates2p[3]. A map found
            // nowhere in keyMap changes no key state.
            for (int i = 0; i < KeyBoard.keyMap.Length; i++)
            {
                if (inputKey.map.Equals(KeyBoard.keyMap[i]))
                {
                    if (inputKey.state.Equals("PRESS") || inputKey.state.Equals("LARGE") || inputKey.state.Equals("SMALL"))
                    {

                        // Port 1 is player two; any other port value, including 0 or negative
                        // numbers, goes to player one.
                        if (inputDevice.port == 1)
                        {
                            KeyState.keyStates2p[i].SetKeyState(true, inputDevice);
                        }
                        else
                        {
                            KeyState.keyStates1p[i].SetKeyState(true, inputDevice);
                        }
                    }
                    else
                    {
                        if (inputDevice.port == 1) //2p
                        {
                            KeyState.keyStates2p[i].SetKeyState(false, null);
                            KeyState.OnConsoling_KEYBOARD_Key = -1;
                            KeyState.OnConsoling_KEYBOARD = -1;
                            KeyState.OnConsolingInputDevice_KEYBOARD_KeyPort = -1;
                            KeyState.OnConsoling_KEYBOARD_Map = "";
                            KeyState.longPressTime_temp = KeyState.longPressTime;
                        }
                        else
                        {
                            KeyState.keyStates1p[i].SetKeyState(false, null);
                            KeyState.OnConsoling_KEYBOARD_Key = -1;
                            KeyState.OnConsoling_KEYBOARD = -1;
                            KeyState.OnConsolingInputDevice_KEYBOARD_KeyPort = -1;
                            KeyState.OnConsoling_JOYPAD = KeyState.OnConsoling_JOYPAD_NUll;
                            KeyState.OnConsoling_KEYBOARD_Map = "";
                            KeyState.longPressTime_temp = KeyState.longPressTime;
                        }
                    }

                    // Only the first matching keyMap entry is used.
                    return; //不执行后面的代码
                }
            }

        }
    }

    /// <summary>
    /// 输入设备热插拔
    /// </summary>
    /// <param name="inputKey"></param>
    public static void onHotPlugInputDevice(bool plug,string inputDevice)
    {
        HhhLogger.Log("-----------检测到设备plug:  " + plug);
		HhhLogger.Log("-----------检测到设备inputDevice:  " + inputDevice);
        // Exceptions from parsing are handled inside InputDevice_Process, except those from the
        // second parse in the light-gun branch.
        InputDevice_Process(plug, inputDevice);
        
    }

    /// <summary>
    /// 输入设备热插拔解析
    /// </summary>
    /// <param name="plug"></param>
    /// <param name="inputDevice"></param>
    private static void InputDevice_Process(bool plug, string inputDevice)
    {
        InputDeviceCheck device = new InputDeviceCheck();
        try
        {
            // On a parse failure the method returns, so the default instance created above is
            // never used further.
            device = JsonMapper.ToObject<InputDeviceCheck>(inputDevice);
        }
        catch (Exception )
        {
            HhhLogger.Log("Json解析异常,可能是字符串异常: " + inputDevice);
            return;
        }

        // Mice are ignored before any list or flag is touched.
        if (device.type.Equals("MOUSE"))
        {
            HhhLogger.Warning("插入设备为鼠标,忽略");
            return;
        }


        // Config key names built from vendor and product; for example, vendor 10 and product 20
        // give absRange_10_20 and keymap_10_20. They are stored only on newly added joypad
        // entries.
        string keydir_vendor_product = "absRange_"  + device.vendor.ToString() + "_"  +device.product.ToString();
        string keymap_vendor_product = "keymap_" + device.vendor.ToString() + "_" + device.product.ToString();

        if (FilterTouchPad(device.product, device.vendor, device.name))
            return;

		// Light guns are handled before the joypad branch and then return, so they never enter
		// InputDeviceList_JOYPAD or change isJoypadChange. LightGunPulg becomes true on plug, and
		// an unplug does not clear it.
		if (device.special.Equals("LIGHTGUN"))
        {
            // Parsed a second time into InputDevice_JOYPAD, the type GetLightGun and the light-gun
            // list use.
            InputDevice_JOYPAD processDevice = JsonMapper.ToObject<InputDevice_JOYPAD>(inputDevice);
			GetLightGun(processDevice, plug);
			if (plug)
			{
				KeyState.LightGunPulg = true;
			}
			return;
        }
        if (device.type.Equals("JOYPAD"))
        {
            // isJoypadChange is set on every joypad plug and unplug. isJoypadPlug becomes true on
            // a joypad plug and false on any keyboard event.
            KeyState.isJoypadChange = true;
            if (plug)
            {
                try
                {
                    KeyState.isJoypadPlug = true;
                    InputDevice_JOYPAD joypad = JsonMapper.ToObject<InputDevice_JOYPAD>(inputDevice);
                    joypad.keymap_vendor_product = keymap_vendor_product;
                    joypad.absRange_vendor_product = keydir_vendor_product;
                    // A joypad counts as already present when index, product and vendor all match.
                    // A repeated plug adds nothing and leaves newInputJoypad unchanged.
                    if (KeyState.InputDeviceList_JOYPAD.Find((InputDevice_JOYPAD e) => (e.index == device.index && e.product == device.product && e.vendor == device.vendor)) == null)
                    {
                        KeyState.InputDeviceList_JOYPAD.Add(joypad);
                        // Always refers to the most recently added joypad, even after that joypad
                        // is unplugged.
                        KeyState.newInputJoypad = joypad;
                    }
                }
                catch (Exception )
                {
                }
                
            }
            else
            {
                try
                {
                    // Unplug removes the first entry matching index, product and vendor; if
                    // nothing matches, nothing is removed.
                    InputDevice_JOYPAD joypaddelete = KeyState.InputDeviceList_JOYPAD.Find((InputDevice_JOYPAD e) => (e.index == device.index && e.product == device.product && e.vendor == device.vendor));
                    if (joypaddelete!=null)
                    {
                        KeyState.InputDeviceList_JOYPAD.Remove(joypaddelete);
                    }
                }
                catch (Exception )
                {
                    HhhLogger.Log(string.Format("删除已经拔掉的手柄设备异常"));
                }
                
                
                
            }
        }
        else if (device.type.Equals("KEYBOARD"))
        {
            KeyState.isJoypadPlug = false;
            if (plug)
            {
                try
                {
                    InputDevice_KEYBOARD keyboard = JsonMapper.ToObject<InputDevice_KEYBOARD>(inputDevice);
                    // Keyboards are appended with no duplicate check, so a repeated plug event
                    // adds a second entry.
                    KeyState.InputDeviceList_KEYBOARD.Add(keyboard);
                    HhhLogger.Log(string.Format("输入设备已经插入,序号为:{0},名称为{1}", device.index, device.name));
                }
                catch (Exception )
                {

                }
                
            }
            else
            {
                try
                {
                    // Unplugged keyboards are set to null rather than removed, so the positions of
                    // the other entries stay the same and the list may hold nulls, which this loop
                    // skips. Matching is by index only, and every matching entry is nulled.
                    for (int i = 0; i < KeyState.InputDeviceList_KEYBOARD.Count; i++)
                    {
                        if (KeyState.InputDeviceList_KEYBOARD[i] != null && device.index == KeyState.InputDeviceList_KEYBOARD[i].index)
                        {
                            HhhLogger.Log(string.Format("输入设备已经插入,序号为:{0},名称为{1},成为设备中的第{2}号键盘", device.index, device.name, i + 1));
                            KeyState.InputDeviceList_KEYBOARD[i] = null;
                        }
                    }
                }
                catch (Exception )
                {
                    HhhLogger.Log(string.Format("删除已经拔掉的键盘设备异常"));
                }
                
                
            }
        }
        // Reached only by joypad and keyboard events and by events of other types; ignored mice,
        // touchpads, light guns and parse failures return earlier.
        HhhLogger.Log(string.Format("当前手柄数量:{0}", KeyState.InputDeviceList_JOYPAD.Count));
    }



    /// <summary>  
    /// 对ps4的touchpad进行过滤
    /// </summary>
    /// <param name="product"></param>
    /// <param name="vendor"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static bool FilterTouchPad(int product, int vendor, string name)
    {
        if (vendor == 0x054c && product == 0x05c4 && name.Equals("Sony Computer Entertainment Wireless Controller Touchpad"))
        {
            HhhLogger.Warning("ps4触控板,忽略");
            return true;
        }
        else if (vendor == 0x054c && product == 0x09cc && name.Equals("Sony Interactive Entertainment Wireless Controller Touchpad"))
        {
            HhhLogger.Warning("ps4触控板,忽略");
            return true;
        }
        return false;
    }

    //多光枪处理
    public static bool GetLightGun(InputDevice_JOYPAD dev, bool plug = false)
    {
        bool IsGun = false;

        if (dev.special.Equals("LIGHTGUN") && dev.type.Equals("JOYPAD"))
        {
            if (plug)
            {
                IsGun = true;
                if (KeyState.InputDeviceList_Lightgun.Find((InputDevice_JOYPAD e) => (e.vendor == dev.vendor && e.product == dev.product && e.index == dev.index)) == null)
                {
                    KeyState.InputDeviceList_Lightgun.Add(dev);
                }
                HhhLogger.Log("已插入通用光枪" + dev.keymap_vendor_product + "; index: " + dev.index);
            }
            else
            {
                IsGun = true;
                InputDevice_JOYPAD delteGun = KeyState.InputDeviceList_Lightgun.Find((InputDevice_JOYPAD e) => (e.vendor == dev.vendor && e.product == dev.product && e.index == dev.index));
                if (delteGun != null)
                {
                    KeyState.InputDeviceList_Lightgun.Remove(delteGun);
                }
                HhhLogger.Log("已拔出通用光枪" + dev.keymap_vendor_product + "; index: " + dev.index);

            }
            return IsGun;
        }
        return IsGun;
    }

    /// <summary>
    /// Only logs the received point string; it is not parsed into LightgunShoot.
    /// </summary>
    public static void onLightgunShoot(string point)
    {
        HhhLogger.Log(string.Format("----接收到扳机事件:{0}", point));
    }
}

/// <summary>
/// A light-gun shot: its port plus screen-space and raw coordinates.
/// </summary>
public class LightgunShoot
{
    public int port { get; set; }
    public int screenX { get; set; }
    public int screenY { get; set; }
    public int rawX { get; set; }
    public int rawY { get; set; }
}


/// <summary>
/// The minimal device fields InputDevice_Process reads to choose a branch before parsing into a
/// fuller type.
/// </summary>
public class InputDeviceCheck
{
    public int index { get; set; }

    public string name { get; set; }
    public int product { get; set; }
    public int vendor { get; set; }

    public int port { get; set; }

    public string type { get; set; }

    public string special { get; set; }
}
