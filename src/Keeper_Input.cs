/*
 * Plain property bags describing a joypad and a keyboard device, stored in KeyState's device
 * lists.
 */
using LitJson;
using UnityEngine;
public class InputDevice_JOYPAD
{
    public string name { get; set; } = "";
    public int index { get; set; }
    public int product { get; set; }
    public int vendor { get; set; }
    /// <summary>
    /// special has no default, so it is null unless set, unlike the other strings.
    /// </summary>
    public string special { get; set; }
    public string type { get; set; } = "";
    public string keymap_vendor_product { get; set; } = "";
    public string absRange_vendor_product { get; set; } = "";
}

public class InputDevice_KEYBOARD
{
    public string name { get; set; } = "";
    public int index { get; set; }   
    public int product { get; set; }
    public int vendor { get; set; }
    public string type { get; set; } = "";
    public int port { get; set; }
}
