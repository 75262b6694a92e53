using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

/// <summary>
/// Keyboard layouts, one JSON file each in the keyboard folder under ConfigItemClass.resourceDir.
/// </summary>
public class InputConfig
{
    /// <summary>
    /// index is the button slot (1-8 for A-H, 10 for Start), map its letter, key the key code that
    /// InputRead sends.
    /// </summary>
    public class Class_KeyMap_KEYBOARD
    {
        public int index { get; set; }
        public string map { get; set; } = "";
        public int key { get; set; }
    }

    public class InputConfig_KEYBOARD
    {
        public string name { get; set; } = "";
        public string fileName { get; set; } = "";
        public List<Class_KeyMap_KEYBOARD> keymap_0 { get; set; } = new List<Class_KeyMap_KEYBOARD>();
    }

    public class Class_KeyMap_JOYPAD_ABS
    {
    }

    public class Class_KeyMap_JOYPAD_Button
    {
    }

    public static List<InputConfig_KEYBOARD> ALL_InputConfig_KEYBOARD_list = new List<InputConfig_KEYBOARD>();

    private static string KeyboardDir
    {
        get { return ConfigItemClass.resourceDir + "keyboard/"; }
    }

    /// <summary>
    /// "" reads every layout file, in name order, into the list; a file name reads that file again
    /// and replaces its entry.
    /// </summary>
    public static void ReadInputConfig_KEYBOARD(string fileName)
    {
        if (fileName == "")
        {
            ALL_InputConfig_KEYBOARD_list.Clear();
            string[] files = Directory.GetFiles(KeyboardDir, "*.json");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                ALL_InputConfig_KEYBOARD_list.Add(ReadLayout(Path.GetFileName(file)));
            }
        }
        else
        {
            int i = ALL_InputConfig_KEYBOARD_list.FindIndex(e => e.fileName == fileName);
            ALL_InputConfig_KEYBOARD_list[i] = ReadLayout(fileName);
        }
    }

    /// <summary>
    /// A file that can't be parsed, or holds no layout, gives an entry named "error".
    /// </summary>
    private static InputConfig_KEYBOARD ReadLayout(string fileName)
    {
        InputConfig_KEYBOARD layout = null;
        try
        {
            layout = JsonMapper.ToObject<InputConfig_KEYBOARD>(File.ReadAllText(KeyboardDir + fileName));
        }
        catch (JsonException)
        {
        }
        if (layout == null)
        {
            HhhLogger.Error("按键配置文件解析失败:" + fileName);
            layout = new InputConfig_KEYBOARD { name = "error" };
        }
        layout.fileName = fileName;
        return layout;
    }

    /// <summary>
    /// In the layout's keymap named keymapName, the entry whose key is value.key takes value.map;
    /// with save the layout is written back to its file.
    /// </summary>
    public static void Write_KEYBOARD_InputConfig(string fileName, string keymapName, Class_KeyMap_KEYBOARD value, bool save)
    {
        InputConfig_KEYBOARD layout = ALL_InputConfig_KEYBOARD_list.Find(e => e.fileName == fileName);
        var keymaps = (List<Class_KeyMap_KEYBOARD>)typeof(InputConfig_KEYBOARD).GetProperty(keymapName).GetValue(layout);
        foreach (Class_KeyMap_KEYBOARD keymap in keymaps)
        {
            if (keymap.key == value.key)
            {
                keymap.map = value.map;
            }
        }
        if (save)
        {
            File.WriteAllText(KeyboardDir + fileName, JsonMapper.ToJson(layout));
            HhhLogger.Log("按键配置已保存:" + fileName);
        }
    }
}
