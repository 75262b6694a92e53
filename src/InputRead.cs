/*
 * Turns Unity keyboard and mouse events into JSON press and release messages for two ports and
 * passes each one, with a JSON device description, to KeeperInput.onInputKey. Each frame Update
 * polls 14 keys per port. Index i in keys or keys2 selects keyValue[i] and keyMap[i], so all four
 * arrays must keep the same order and length. Mouse buttons send the same event on both ports.
 * Start first replaces up to eight keyMap names with names from the keyboard configuration, so
 * configured names apply from the first event.
 */
using UnityEngine;
using UnityEngine.UI;

using LitJson;


public class InputRead : MonoBehaviour
{
    //按键表
    int[] keyValue = {30, 48, 46,
        32, 18, 33,
        34, 35, 2,
		6, 103, 108, 105, 106};
    string[] keyMap = new string[] { "A", "B", "C",
        "D", "E", "F",
        "G", "H", "P",
        "S", "u", "d", "l", "r" };

    /// <summary>
    /// Port 0 keys. Index i is reported as keyValue[i] and keyMap[i], so for example Alpha5 at
    /// index 1 goes out with code 48 and name "B".
    /// </summary>
    private KeyCode[] keys = new KeyCode[]{
        KeyCode.A, KeyCode.Alpha5, KeyCode.C, KeyCode.D, KeyCode.E, KeyCode.F, KeyCode.G, KeyCode.H, KeyCode.Alpha7,
		KeyCode.Alpha1,KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow
    };
    /// <summary>
    /// Port 1 keys, built from KeyBoard's static P2 fields when this component is created, so later
    /// changes to those fields do not reach this array.
    /// </summary>
    private KeyCode[] keys2 = new KeyCode[]{
        KeyBoard.P2_A, KeyCode.Alpha6, KeyBoard.P2_C, KeyBoard.P2_D, KeyBoard.P2_E, KeyBoard.P2_F, KeyBoard.P2_G, KeyBoard.P2_H, KeyCode.Alpha8,
		KeyBoard.P2_START,KeyBoard.P2_UP,KeyBoard.P2_DOWN, KeyBoard.P2_LEFT, KeyBoard.P2_RIGHT
    };

    /// <summary>
    /// Event payload serialized by LitJson; value is never set, so it stays 0, and type keeps
    /// "KEY".
    /// </summary>
    private class INPUT_KEY
    {
        public int key { get; set; }
        public int value { get; set; }
        public string map { get; set; } = "";
        public string state { get; set; } = "";
        public string type { get; set; } = "KEY";
    }

    /// <summary>
    /// Sends a PRESS event for key slot index on port. The device always reports special
    /// "LIGHTGUN", index 2 and vendor 1155. Product is 22352 for port 0 and 22353 for any other
    /// port, the same as LightGun.GetPID for gun index 0 and 1.
    /// </summary>
    void BuildNewKey(int index,int port)
    {
        INPUT_KEY info = new INPUT_KEY()
        {
            key = keyValue[index],
            state = "PRESS",
            map = keyMap[index],
        };
        var data_i = JsonMapper.ToJson(info);
        InputDevirsClass idc = new InputDevirsClass();
        idc.special = "LIGHTGUN";
        idc.index = 2;
        idc.vendor = 1155;
        idc.port = port;
        if (port == 0)
        {
            idc.product = 22352;
        }
        else
        {
            idc.product = 22353;
        }

        string data_dev = JsonMapper.ToJson(idc);
        KeeperInput.onInputKey(data_i, data_dev);

    }

    /// <summary>
    /// RELEASE counterpart of BuildNewKey; the JSON differs only in state, so receivers can pair
    /// the two by key and device.
    /// </summary>
    void BuildNewKeyRelease(int index,int port)
    {
        INPUT_KEY info = new INPUT_KEY()
        {
            key = keyValue[index],
            state = "RELEASE",
            map = keyMap[index],
        };
        var data_i = JsonMapper.ToJson(info);
        InputDevirsClass idc = new InputDevirsClass();
        idc.special = "LIGHTGUN";
        idc.index = 2;
        idc.vendor = 1155;
        idc.port = port;
        if (port == 0)
        {
            idc.product = 22352;
        }
        else
        {
            idc.product = 22353;
        }

        string data_dev = JsonMapper.ToJson(idc);
        KeeperInput.onInputKey(data_i, data_dev);

    }

    void Start()
    {
        GetKeyMap();
    }

    // Update is called once per frame
    void Update()
    {
        KeyInputRead();

    }


    void KeyInputRead()
    {
        // Down and up are checked separately, so a key pressed and released in the same frame
        // sends a press and then a release.
        for (int i = 0; i < 14; i++)
        {

            if (Input.GetKeyDown(keys[i]))
            {
                BuildNewKey(i, 0);
            }
            if (Input.GetKeyUp(keys[i]))
            {
                BuildNewKeyRelease(i, 0);
                // Each release restores the repeat delay that KeyState.GetKey shortens while a key
                // auto-repeats.
                KeyState.longPressTime_temp = KeyState.longPressTime;
            }
        }
        for (int i = 0; i < 14; i++)
        {
            if (Input.GetKeyDown(keys2[i]))
            {
                BuildNewKey(i, 1);
            }
            if (Input.GetKeyUp(keys2[i]))
            {
                BuildNewKeyRelease(i, 1);
                KeyState.longPressTime_temp = KeyState.longPressTime;
            }
        }

        //项目增加,鼠标操作上传
        if (Input.GetMouseButtonDown(0))
        {
            // Left mouse acts as slot 0 (code 30, "A" unless reconfigured) on both ports; right
            // mouse uses slot 6 and middle uses slot 2 below.
            BuildNewKey(0, 0);
            BuildNewKey(0, 1);
        }
        if (Input.GetMouseButtonUp(0))
        {
            BuildNewKeyRelease(0, 0);
            BuildNewKeyRelease(0, 1);
        }
        if (Input.GetMouseButtonDown(1))
        {
            BuildNewKey(6, 0);
            BuildNewKey(6, 1);
        }
        if (Input.GetMouseButtonUp(1))
        {
            BuildNewKeyRelease(6, 0);
            BuildNewKeyRelease(6, 1);
        }
        if (Input.GetMouseButtonDown(2))
        {
            BuildNewKey(2, 0);
            BuildNewKey(2, 1);
        }
        if (Input.GetMouseButtonUp(2))
        {
            BuildNewKeyRelease(2, 0);
            BuildNewKeyRelease(2, 1);
        }
    }
    /// <summary>
    /// 读取创建时配置文件里的按键和名称配置
    /// </summary>
    void GetKeyMap()
    {
        // Loads the keyboard configuration and uses only the first entry of the list, so an empty
        // list throws at index 0.
        InputConfig.ReadInputConfig_KEYBOARD("");

        var KB = InputConfig.ALL_InputConfig_KEYBOARD_list[0];

        // For each of the first eight slots, looks up the entry whose index equals nextIndex. If
        // one index is missing, nextIndex stops advancing: with entries 1, 2 and 4, slots 0 and 1
        // are set and slots 2 to 7 keep their defaults.
        int nextIndex = 1;
        for (int j = 0; j < 8; j++)
        {
            foreach (InputConfig.Class_KeyMap_KEYBOARD keymap in KB.keymap_0)
            {
                if (keymap.index == nextIndex)
                {
                    keyMap[j] = keymap.map;
                    nextIndex++;
                    break;
                }
            }
        }

        

    }
}
