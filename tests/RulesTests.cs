/*
 * Pins down the rules beneath the menu pages, one unit at a time, in four fixtures that share
 * HostTest's config directory and log. The fixtures cover KeyState polling; KeeperInput's native
 * events and LightGun flags; keyboard layouts on disk with the two scrolling lists; and
 * calibration, terminal config, HID commands and the text table. The key tests set Key states and
 * read the static KeyState directly. They wait with Thread.Sleep because the filter windows and
 * repeats run on real milliseconds. Order inside a test matters, such as calling ClearState before
 * timing a window or reading a device before the release clears it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The polling rules of KeyState: one report per press, the filter windows, hold repeat and the
/// device filters.
/// </summary>
public class KeyPollingRulesTests : HostTest
{
    /// <summary>
    /// Press and release with no read in between; later reads still see the press, so GetKey
    /// reports presses that happened, not only keys held at the moment of reading.
    /// </summary>
    private static void Tap(Key key)
    {
        key.SetKeyState(true);
        key.SetKeyState(false);
    }

    [Fact]
    public void GetKey_ReportsAPressOnce()
    {
        // Keys 11 and up have no window, so they are taken right after ClearState.
        KeyState.ClearState();
        // Two taps before one read give a single report.
        Tap(KeyState.keyStates1p[11]);
        Tap(KeyState.keyStates1p[11]);
        Assert.True(KeyState.GetKey(11));
        Assert.False(KeyState.GetKey(11));

        // A tap in the player-2 array is reported only to player index 1.
        Tap(KeyState.keyStates2p[11]);
        Assert.False(KeyState.GetKey(11, player: 0));
        Assert.True(KeyState.GetKey(11, player: 1));

        // While configuring, the window is skipped.
        Tap(KeyState.keyStates1p[3]);
        Assert.True(KeyState.GetKey(3, isConfiging: true));
    }

    /// <summary>
    /// Each row gives a key, a wait before the first tap that still falls inside the key's window,
    /// and a further wait that ends past it. Key 10's window is over within about 60 ms, while key
    /// 9 still drops a tap at about 100 ms and takes one at about 350 ms.
    /// </summary>
    [Theory]
    [InlineData(10, 0, 60)]
    [InlineData(9, 100, 250)]
    public void GetKey_DropsAPressWithinTheWindow(int key, int inside, int outside)
    {
        Key state = KeyState.keyStates1p[key];
        // The waits are measured from ClearState, so the first tap lands inside the window.
        KeyState.ClearState();
        Thread.Sleep(inside);
        Tap(state);
        Assert.False(KeyState.GetKey(key));
        Thread.Sleep(outside);
        // The dropped press was consumed and did not restart the window.
        Assert.False(KeyState.GetKey(key));
        Tap(state);
        Assert.True(KeyState.GetKey(key));
        // A reported press opens the window again, so a tap the same short wait later is dropped.
        Thread.Sleep(inside);
        Tap(state);
        Assert.False(KeyState.GetKey(key));
    }

    [Fact]
    public void GetKey_RepeatsAHeldKeyFrom11Up_FasterWithSpeedUp()
    {
        // Key 11 stays held until the release near the end of the test.
        Key state = KeyState.keyStates1p[11];
        state.SetKeyState(true);
        Assert.True(KeyState.GetKey(11));
        Assert.False(KeyState.GetKey(11));
        // 170 ms is past the repeat interval of 150, so the held key reports once more.
        Thread.Sleep(170);
        Assert.True(KeyState.GetKey(11));
        Assert.False(KeyState.GetKey(11));
        Assert.Equal(150, KeyState.longPressTime_temp);

        Thread.Sleep(170);
        // With speed-up, each repeat takes 10 off the interval: 150 becomes 140, and from 70 it
        // becomes 60 and then stays at 60, the lowest value seen.
        Assert.True(KeyState.GetKey(11, true));
        Assert.Equal(140, KeyState.longPressTime_temp);
        // Setting the interval to 70 reaches the lowest value without waiting through every step
        // down.
        KeyState.longPressTime_temp = 70;
        Thread.Sleep(80);
        Assert.True(KeyState.GetKey(11, true));
        Assert.Equal(60, KeyState.longPressTime_temp);
        // 75 ms is past the 60 ms interval, so the key repeats again.
        Thread.Sleep(75);
        Assert.True(KeyState.GetKey(11, true));
        Assert.Equal(60, KeyState.longPressTime_temp);

        // Once the key is released, no repeat comes however long the wait.
        state.SetKeyState(false);
        Thread.Sleep(170);
        Assert.False(KeyState.GetKey(11));
    }

    [Fact]
    public void GetKey_ReportsAHoldBelowKey11OnlyWithAllHold()
    {
        Key state = KeyState.keyStates1p[10];
        // Waits out key 10's window, which the window test shows is over by 60 ms, so this press
        // is not dropped.
        Thread.Sleep(60);
        state.SetKeyState(true);
        Assert.True(KeyState.GetKey(10));
        Thread.Sleep(170);
        // Below key 11 a held key does not repeat; only allHold reads report it, and they do on
        // every read while the key stays down.
        Assert.False(KeyState.GetKey(10));
        Assert.True(KeyState.GetKey(10, allHold: true));
        Assert.True(KeyState.GetKey(10, allHold: true));
        state.SetKeyState(false);
        Assert.False(KeyState.GetKey(10, allHold: true));

        // After about 24.9 days of uptime the tick count, and so a hold's start, is negative.
        state.SetKeyState(true);
        Assert.True(KeyState.GetKey(10));
        state.SetStartTime(-5000);
        Assert.True(KeyState.GetKey(10, allHold: true));
    }

    [Fact]
    public void GetKeyWithDev_FiltersByVendorProductAndSpecial()
    {
        Key state = KeyState.keyStates2p[12];
        // Player 2's key 12 is pressed with a device: vendor 1155, product 22353, special
        // LIGHTGUN.
        state.SetKeyState(true, new InputDevirsClass { vendor = 1155, product = 22353, special = "LIGHTGUN" });
        Assert.True(KeyState.GetKeyWithDev(12, 1, "LIGHTGUN", 1155, 22353));
        // Every filter given must match, and the player must match too; a filter left out accepts
        // any value.
        Assert.False(KeyState.GetKeyWithDev(12, 1, vendor: 1154));
        Assert.False(KeyState.GetKeyWithDev(12, 1, product: 22352));
        Assert.False(KeyState.GetKeyWithDev(12, 1, "KEYBOARD"));
        Assert.True(KeyState.GetKeyWithDev(12, 1));
        Assert.False(KeyState.GetKeyWithDev(12, 0));

        // Release clears the device check together with the press.
        state.SetKeyState(false);
        Assert.False(KeyState.GetKeyWithDev(12, 1));
        // A press without a device passes GetKey but not the device check.
        state.SetKeyState(true);
        Assert.False(KeyState.GetKeyWithDev(12, 1));
    }

    [Fact]
    public void GetKeyDev_KeepsTheDeviceUntilRelease()
    {
        InputDevirsClass device = new InputDevirsClass { port = 1 };
        Key state = KeyState.keyStates1p[12];
        state.SetKeyState(true, device);
        Assert.True(KeyState.GetKey(12));
        // Reading the device does not take it away: two reads return the same object.
        Assert.Same(device, KeyState.GetKeyDev(12));
        Assert.Same(device, KeyState.GetKeyDev(12));
        // A second press without a device keeps the first press's device; only the release drops
        // it.
        state.SetKeyState(true);
        Assert.Same(device, KeyState.GetKeyDev(12));
        state.SetKeyState(false);
        Assert.Null(KeyState.GetKeyDev(12));

        // Light-gun reload keys are read at index KEYNUMBER per player. This one is player 1's;
        // player 0 has none pressed, and player index 2 has none at all.
        KeyState.keyStates2p_lightgunReload.SetKeyState(true, device);
        Assert.Same(device, KeyState.GetKeyDev(KeyState.KEYNUMBER, 1));
        Assert.Null(KeyState.GetKeyDev(KeyState.KEYNUMBER, 0));
        Assert.Null(KeyState.GetKeyDev(KeyState.KEYNUMBER, 2));
    }
}

/// <summary>
/// KeeperInput's native events (key routing, release paths, error paths, hot-plug lists) and
/// the latched flags of LightGun.
/// </summary>
public class NativeInputRulesTests : HostTest
{
    /// <summary>
    /// Builds the key JSON of a native event; the key code defaults to 30, the code these tests
    /// pair with letter A.
    /// </summary>
    private static void Send(string map, string state, string device, int key = 30)
    {
        KeeperInput.onInputKey("{\"key\":" + key + ",\"map\":\"" + map + "\",\"state\":\"" + state + "\",\"type\":\"KEY\"}", device);
    }

    /// <summary>
    /// Builds the device JSON of a hot-plug event, with the name dev.
    /// </summary>
    private static void Plug(bool plug, int index, string type, string special = "", int vendor = 0, int product = 0)
    {
        KeeperInput.onHotPlugInputDevice(plug, "{\"index\":" + index + ",\"name\":\"dev\",\"vendor\":" + vendor + ",\"product\":" + product
            + ",\"type\":\"" + type + "\",\"special\":\"" + special + "\"}");
    }

    /// <summary>
    /// After a release, the console fields go back to -1 and an empty map, and the repeat interval
    /// returns to longPressTime, undoing values such as the 90 the tests set before releasing.
    /// </summary>
    private static void AssertReleased()
    {
        Assert.Equal(-1, KeyState.OnConsoling_KEYBOARD_Key);
        Assert.Equal(-1, KeyState.OnConsoling_KEYBOARD);
        Assert.Equal(-1, KeyState.OnConsolingInputDevice_KEYBOARD_KeyPort);
        Assert.Equal("", KeyState.OnConsoling_KEYBOARD_Map);
        Assert.Equal(KeyState.longPressTime, KeyState.longPressTime_temp);
    }

    [Theory]
    [InlineData(1, "LARGE")]
    [InlineData(2, "SMALL")]
    public void OnInputKey_PicksThePlayerByPort_AndReleaseResets(int port, string pressState)
    {
        // Only port 1 belongs to player 2; port 2, like port 0, goes to player 1. LARGE and SMALL
        // both count as presses.
        bool player2 = port == 1;
        Key[] mine = player2 ? KeyState.keyStates2p : KeyState.keyStates1p;
        Key[] other = player2 ? KeyState.keyStates1p : KeyState.keyStates2p;
        string device = "{\"port\":" + port + ",\"type\":\"KEYBOARD\"}";

        // Key 48 with letter B lands on index 1 of the player's array, and the console fields
        // record the code, the letter, the port and the value 1.
        Send("B", pressState, device, 48);
        Assert.Equal(1, mine[1].PopKeyCount());
        Assert.Equal(0, other[1].PopKeyCount());
        Assert.Equal(port, KeyState.GetKeyDev(1, player2 ? 1 : 0).port);
        Assert.Equal(48, KeyState.OnConsoling_KEYBOARD_Key);
        Assert.Equal(1, KeyState.OnConsoling_KEYBOARD);
        Assert.Equal("B", KeyState.OnConsoling_KEYBOARD_Map);
        Assert.Equal(port, KeyState.OnConsolingInputDevice_KEYBOARD_KeyPort);

        KeyState.longPressTime_temp = 90;
        Send("B", "RELEASE", device, 48);
        // Release zeroes the key's start time and forgets its device.
        Assert.Equal(0, mine[1].GetStartTime());
        Assert.Null(KeyState.GetKeyDev(1, player2 ? 1 : 0));
        AssertReleased();
    }

    [Theory]
    [InlineData(1155, 22353, 0, true)]
    [InlineData(1155, 22352, 1, false)]
    public void OnInputKey_RoutesLightGunTriggerAndReloadByGun(int vendor, int product, int port, bool player2)
    {
        Key[] mine = player2 ? KeyState.keyStates2p : KeyState.keyStates1p;
        Key[] other = player2 ? KeyState.keyStates1p : KeyState.keyStates2p;
        Key reload = player2 ? KeyState.keyStates2p_lightgunReload : KeyState.keyStates1p_lightgunReload;
        string device = "{\"special\":\"LIGHTGUN\",\"vendor\":" + vendor + ",\"product\":" + product + ",\"port\":" + port + "}";

        Send("A", "PRESS", device);
        Send("I", "PRESS", device, 23);
        Assert.Equal(1, mine[0].PopKeyCount());
        Assert.Equal(0, other[0].PopKeyCount());
        Assert.True(KeyState.GetKey(KeyState.KEYNUMBER, player: player2 ? 1 : 0));
        Assert.False(KeyState.GetKey(KeyState.KEYNUMBER, player: player2 ? 0 : 1));

        KeyState.longPressTime_temp = 90;
        // Releasing the trigger leaves reload held but still resets the console fields.
        Send("A", "RELEASE", device);
        Assert.Equal(0, mine[0].GetStartTime());
        Assert.NotEqual(0, reload.GetStartTime());
        AssertReleased();
        Send("I", "RELEASE", device, 23);
        Assert.Equal(0, reload.GetStartTime());

        // The gun's other keys go by port.
        Send("B", "PRESS", device, 48);
        // Letter B from the same gun follows the port: with product 22352 on port 1, the trigger
        // went to player 1 but B goes to player 2.
        Assert.Equal(1, (port == 1 ? KeyState.keyStates2p : KeyState.keyStates1p)[1].PopKeyCount());
    }

    [Fact]
    public void OnInputKey_PassesUnmappedKeysOnlyWhileConfiguring()
    {
        string device = "{\"port\":0}";
        // A press with no letter reaches nothing unless ButtonConfiging is set. Then the code and
        // port are recorded for the remap, but still no player key is pressed.
        Send("", "PRESS", device);
        Assert.Equal(-1, KeyState.OnConsoling_KEYBOARD_Key);
        Assert.Equal(-1, KeyState.OnConsolingInputDevice_KEYBOARD_KeyPort);

        KeeperInput.ButtonConfiging = true;
        Send("", "PRESS", device);
        Assert.Equal(30, KeyState.OnConsoling_KEYBOARD_Key);
        Assert.Equal(0, KeyState.OnConsolingInputDevice_KEYBOARD_KeyPort);
        Assert.All(KeyState.keyStates1p, key => Assert.Equal(0, key.PopKeyCount()));
    }

    [Fact]
    public void NativeCalls_DropMalformedJsonWithoutThrowing()
    {
        InputDevirsClass before = KeyState.OnConsolingInputDevice;
        // Each input fails to parse at a different place: a cut-off key JSON, a device that isn't
        // JSON, a null key and a cut-off hot-plug JSON. None may throw or change state, and both
        // parse messages must appear in the log.
        KeeperInput.onInputKey("{\"key\":30,\"map\":", "{\"port\":0}");
        KeeperInput.onInputKey("{\"key\":30,\"map\":\"A\",\"state\":\"PRESS\"}", "not json");
        KeeperInput.onInputKey(null, "{\"port\":0}");
        KeeperInput.onHotPlugInputDevice(true, "{\"index\":");

        Assert.Same(before, KeyState.OnConsolingInputDevice);
        Assert.Equal(0, KeyState.keyStates1p[0].PopKeyCount());
        Assert.Empty(KeyState.InputDeviceList_JOYPAD);
        Assert.Empty(KeyState.InputDeviceList_KEYBOARD);
        Assert.Contains("Json反序列化异常", log.ToString());
        Assert.Contains("Json解析异常", log.ToString());
    }

    [Fact]
    public void FilterTouchPad_IgnoresBothPs4Touchpads()
    {
        const string first = "Sony Computer Entertainment Wireless Controller Touchpad";
        const string second = "Sony Interactive Entertainment Wireless Controller Touchpad";
        // The second argument, 0x054c, is 1356, the vendor the events below carry. Each touchpad
        // name is filtered with its own product: the second name with 0x09cc, the first with 1476
        // (0x05c4). The first name is not filtered with 0x09cc.
        Assert.True(KeeperInput.FilterTouchPad(0x09cc, 0x054c, second));
        Assert.False(KeeperInput.FilterTouchPad(0x09cc, 0x054c, first));

        Send("A", "PRESS", "{\"vendor\":1356,\"product\":1476,\"name\":\"" + first + "\"}");
        Assert.Equal(0, KeyState.keyStates1p[0].PopKeyCount());
        // The same ids with another name pass, so the name is part of the match.
        Send("A", "PRESS", "{\"vendor\":1356,\"product\":1476,\"name\":\"Wireless Controller\"}");
        Assert.Equal(1, KeyState.keyStates1p[0].PopKeyCount());

        // A touchpad plug is kept out of the joypad list.
        KeeperInput.onHotPlugInputDevice(true, "{\"index\":1,\"vendor\":1356,\"product\":1476,\"name\":\"" + first + "\",\"type\":\"JOYPAD\",\"special\":\"\"}");
        Assert.Empty(KeyState.InputDeviceList_JOYPAD);
    }

    [Fact]
    public void HotPlug_KeepsJoypadsKeyboardsAndLightGunsApart()
    {
        // Plugging the same joypad twice keeps one entry, which also becomes newInputJoypad; both
        // of its file names are built from vendor and product.
        Plug(true, 3, "JOYPAD", vendor: 1118, product: 654);
        Plug(true, 3, "JOYPAD", vendor: 1118, product: 654);
        InputDevice_JOYPAD pad = Assert.Single(KeyState.InputDeviceList_JOYPAD);
        Assert.Same(pad, KeyState.newInputJoypad);
        Assert.Equal("keymap_1118_654", pad.keymap_vendor_product);
        Assert.Equal("absRange_1118_654", pad.absRange_vendor_product);

        KeyState.LightGunPulg = false;
        // A LIGHTGUN device of type MOUSE does not set LightGunPulg. The JOYPAD light gun below
        // does, and it goes to the light-gun list instead of the joypad list.
        Plug(true, 5, "MOUSE", "LIGHTGUN");
        Assert.False(KeyState.LightGunPulg);

        Plug(true, 2, "JOYPAD", "LIGHTGUN", 1155, 22352);
        Plug(true, 2, "JOYPAD", "LIGHTGUN", 1155, 22352);
        Assert.Equal(22352, Assert.Single(KeyState.InputDeviceList_Lightgun).product);
        Assert.Single(KeyState.InputDeviceList_JOYPAD);
        Assert.True(KeyState.LightGunPulg);

        // An unplugged keyboard leaves a null in its slot, so the list keeps its length of 2;
        // joypads and light guns are removed outright, leaving empty lists.
        Plug(true, 7, "KEYBOARD");
        Plug(true, 8, "KEYBOARD");
        Plug(false, 7, "KEYBOARD");
        Assert.Equal(2, KeyState.InputDeviceList_KEYBOARD.Count);
        Assert.Null(KeyState.InputDeviceList_KEYBOARD[0]);
        Assert.Equal(8, KeyState.InputDeviceList_KEYBOARD[1].index);
        Plug(false, 8, "KEYBOARD");
        Assert.Null(KeyState.InputDeviceList_KEYBOARD[1]);

        Plug(false, 3, "JOYPAD", vendor: 1118, product: 654);
        Plug(false, 2, "JOYPAD", "LIGHTGUN", 1155, 22352);
        Assert.Empty(KeyState.InputDeviceList_JOYPAD);
        Assert.Empty(KeyState.InputDeviceList_Lightgun);
    }

    [Fact]
    public void LightGun_FlagsLatchUntilRead()
    {
        // Gun flags latch: GetKeyDown with false only peeks, the plain call reads and clears, and
        // an unknown key number such as 42 is ignored.
        LightGun gun = new LightGun(0);
        Assert.False(gun.isAnyKeyDown());
        gun.SetKeyState(Keymap.Gun_Reload, true);
        Assert.True(gun.isAnyKeyDown());
        Assert.True(gun.GetKeyDown(Keymap.Gun_Reload, false));
        Assert.True(gun.GetKeyDown(Keymap.Gun_Reload));
        Assert.False(gun.GetKeyDown(Keymap.Gun_Reload));
        Assert.False(gun.isAnyKeyDown());

        gun.SetKeyState(42, true);
        Assert.False(gun.GetKeyDown(42));
        Assert.False(gun.isAnyKeyDown());
    }
}

/// <summary>
/// Keyboard layouts on disk and the two lists' rows.
/// </summary>
public class LayoutAndListRulesTests : HostTest
{
    private string LayoutFile(int n)
    {
        return Path.Combine(configDir, "keyboard", "keyboard_" + n + ".json");
    }

    private static List<InputConfig.InputConfig_KEYBOARD> Layouts
    {
        get { return InputConfig.ALL_InputConfig_KEYBOARD_list; }
    }

    private static SettingChangeData Row(GameObject[] rows, int i)
    {
        return rows[i].GetComponent<SettingChangeData>();
    }

    /// <summary>
    /// Exactly the selected row shows its highlight.
    /// </summary>
    private static void AssertHighlight(GameObject[] rows, int selected)
    {
        for (int i = 0; i < rows.Length; i++)
        {
            Assert.Equal(i == selected, Row(rows, i).imgSelect.gameObject.activeSelf);
        }
    }

    /// <summary>
    /// Each row must show Item n counting up from firstItem, so the check also fixes how many rows
    /// there are.
    /// </summary>
    private static void AssertPage(GameObject[] rows, int selected, int firstItem)
    {
        AssertHighlight(rows, selected);
        for (int i = 0; i < rows.Length; i++)
        {
            Assert.Equal("Item " + (firstItem + i), Row(rows, i).txtSettingName.text);
        }
    }

    [Fact]
    public void ReadInputConfig_ReadsTheFourLayoutsInNameOrder()
    {
        // Only layout 2's name changes in the file, and reading twice must not add entries: the
        // list still holds four, one per file, in name order.
        File.WriteAllText(LayoutFile(2), File.ReadAllText(LayoutFile(2)).Replace("scheme 2", "from the copy"));
        InputConfig.ReadInputConfig_KEYBOARD("");
        InputConfig.ReadInputConfig_KEYBOARD("");

        Assert.Equal(new[] { "keyboard_0.json", "keyboard_1.json", "keyboard_2.json", "keyboard_3.json" }, Layouts.Select(e => e.fileName));
        Assert.Equal(new[] { "default", "scheme 1", "from the copy", "scheme 3" }, Layouts.Select(e => e.name));
        Assert.Equal(9, Layouts[0].keymap_0.Count);
    }

    [Fact]
    public void WriteKeyboardConfig_ChangesTheKeysMap_AndSavesOnlyWhenAsked()
    {
        InputConfig.ReadInputConfig_KEYBOARD("");
        string before = File.ReadAllText(LayoutFile(1));
        string other = File.ReadAllText(LayoutFile(2));
        // Saving with false changes only the in-memory layout; the file and the other layouts keep
        // their letters.
        InputConfig.Write_KEYBOARD_InputConfig("keyboard_1.json", "keymap_0", new InputConfig.Class_KeyMap_KEYBOARD { key = 48, map = "H" }, false);
        Assert.Equal("H", Layouts[1].keymap_0.Find(e => e.key == 48).map);
        Assert.Equal("A", Layouts[1].keymap_0.Find(e => e.key == 30).map);
        Assert.Equal("B", Layouts[2].keymap_0.Find(e => e.key == 48).map);
        Assert.Equal(before, File.ReadAllText(LayoutFile(1)));

        InputConfig.Write_KEYBOARD_InputConfig("keyboard_1.json", "keymap_0", new InputConfig.Class_KeyMap_KEYBOARD { key = 30, map = "G" }, true);
        // Rereading file 1 alone shows the true save wrote the whole layout: key 48 keeps the H
        // that was never saved on its own.
        InputConfig.ReadInputConfig_KEYBOARD("keyboard_1.json");
        Assert.Equal("G", Layouts[1].keymap_0.Find(e => e.key == 30).map);
        Assert.Equal("H", Layouts[1].keymap_0.Find(e => e.key == 48).map);
        // Writing a key keeps the entry's index and the layout's name.
        Assert.Equal(1, Layouts[1].keymap_0.Find(e => e.key == 30).index);
        Assert.Equal("scheme 1", Layouts[1].name);
        Assert.Equal(other, File.ReadAllText(LayoutFile(2)));
    }

    [Fact]
    public void BrokenLayout_IsListedAsError_AndTheRemapRefusesIt()
    {
        // A cut-off JSON and an empty file both load as entries named error that keep their file
        // names; the remap then starts only on a readable layout.
        File.WriteAllText(LayoutFile(2), "{ \"name\": \"scheme 2\", \"keymap_0\": [");
        File.WriteAllText(LayoutFile(3), "");
        BuildScene();
        Run(0.3f);
        Assert.Equal(new[] { "default", "scheme 1", "error", "error" }, Layouts.Select(e => e.name));
        Assert.Equal("keyboard_2.json", Layouts[2].fileName);

        UI_InputConfig ui = UI_InputConfig.Instance;
        ui.selection_Index = 2;
        ui.ConfigButton(0);
        Assert.Equal(UI_InputConfig.State.normal, UI_InputConfig.state);
        ui.selection_Index = 1;
        ui.ConfigButton(0);
        Assert.Equal(UI_InputConfig.State.Configing, UI_InputConfig.state);
    }

    [Fact]
    public void PageConfig_ScrollsPastAPage_AndClampsAtBothEnds()
    {
        BuildScene();
        Run(0.3f);
        GameObject[] rows = Page_Config.Instance.SettingList;
        Assert.Equal(0f, rows[2].GetComponent<CanvasGroup>().alpha);

        // Thirteen items over ten rows: selecting 9 stays on page one, and each further step
        // scrolls by one item. At index 12 (Item 13) the rows show Items 4 to 13, with the
        // selection on the last row.
        Page_Config.SettingItemList = Enumerable.Range(1, 13).Select(n => new ConfigItemClass.SettingItem { name = "Item " + n }).ToList();
        AudioSource.Played.Clear();
        Page_Config.Instance.UpdateSettingList(9, true);
        AssertPage(rows, 9, 1);
        Assert.Equal(new[] { "down" }, AudioSource.Played);
        Page_Config.Instance.UpdateSettingList(1, true);
        AssertPage(rows, 9, 2);
        Page_Config.Instance.UpdateSettingList(2, false);
        AssertPage(rows, 9, 4);

        AudioSource.Played.Clear();
        // Steps past either end clamp, at 12 and at 0, and the Played check shows that neither
        // adds a sound.
        Page_Config.Instance.UpdateSettingList(1, true);
        Assert.Equal(12, Page_Config.selection_Index);
        AssertPage(rows, 9, 4);
        Page_Config.Instance.UpdateSettingList(-20, true);
        Assert.Equal(0, Page_Config.selection_Index);
        AssertPage(rows, 0, 1);
        Assert.Empty(AudioSource.Played);
    }

    [Fact]
    public void InputConfigList_WrapsBetweenTheFirstLayoutAndTheLeaveSlot()
    {
        // Layout 3's first letter becomes H, so its preview can be told from the others.
        File.WriteAllText(LayoutFile(3), File.ReadAllText(LayoutFile(3)).Replace("\"map\": \"A\"", "\"map\": \"H\""));
        BuildScene();
        Run(0.3f);
        UI_InputConfig ui = UI_InputConfig.Instance;
        // The list holds five entries, four layouts and Back, and it wraps: -1 from the first
        // entry goes to Back, and +1 from Back goes to the default; the sixth row is hidden.
        ui.UpdateSettingList(-1, false);
        Assert.Equal(4, ui.selection_Index);
        AssertHighlight(ui.SettingList, 4);
        Assert.Equal("Back", Row(ui.SettingList, 4).txtSettingName.text);
        Assert.Equal("Keyboard Scheme 3", Row(ui.SettingList, 3).txtSettingName.text);
        Assert.Equal(0f, ui.SettingList[5].GetComponent<CanvasGroup>().alpha);

        ui.UpdateSettingList(1, false);
        Assert.Equal(0, ui.selection_Index);
        AssertHighlight(ui.SettingList, 0);
        Assert.Equal("Default Layout (fixed)", Row(ui.SettingList, 0).txtSettingName.text);

        // Three rows a page: the bottom row shows the selected entry and its preview.
        AppPar.MaxPerPage = 3;
        ui.UpdateSettingList(3, false);
        AssertHighlight(ui.SettingList, 2);
        Assert.Equal("Keyboard Scheme 3", Row(ui.SettingList, 2).txtSettingName.text);
        Assert.Equal("btn_H", ui.ButtonConfiging_Preview_1P[0].sprite.name);
        ui.UpdateSettingList(1, false);
        Assert.Equal("Keyboard Scheme 3", Row(ui.SettingList, 1).txtSettingName.text);
        Assert.Equal("Back", Row(ui.SettingList, 2).txtSettingName.text);
    }
}

/// <summary>
/// Calibration's error and timeout paths, the terminal config codes, the HID commands and the
/// text table.
/// </summary>
public class DeviceAndConfigRulesTests : HostTest
{
    /// <summary>
    /// Starts calibration for gun 0 on an Rs1, whose device the commands name as 0483 5750.
    /// </summary>
    private GunCalibration StartCalibration()
    {
        SystemConfigMain.gun_type = LightGun.GunType.Rs1;
        BuildScene();
        Run(0.2f);
        SettingMenuUimgr.Instance.SetPage(SettingMenuUimgr.State.Lightgun_Calibration);
        Run(0.2f);
        Press(KeyCode.Alpha1);
        GunCalibration calibration = GunCalibration.GetIns();
        Assert.Equal(GunCalibration.State.Calibration, calibration.state);
        return calibration;
    }

    [Fact]
    public void Calibration_WithTheGunDetached_ShowsTheErrorAndAbandons()
    {
        GunCalibration calibration = StartCalibration();
        Gun(0, 0.2f, -0.8f, trigger: true);
        Run(0.2f);
        Assert.Equal("Crosshair Setting Error", calibration.txtCalibrationTips.text);
        // Read by the command map in CalibrateLightgun_SendsTheCommandsOfTheState: clean is state
        // 1, write B0 is state 2 on the trigger, and write BA with clean is state 0, which here
        // ends with the error.
        Assert.Equal(new[] { "clean 0483 5750", "write 0483 5750 B0", "write 0483 5750 BA", "clean 0483 5750" }, HidapiLib.Commands);

        Gun(0, 0.2f, -0.8f);
        // After about 4 s the error clears and the background returns, and no further command is
        // sent.
        Run(4.1f);
        Assert.Equal(GunCalibration.State.normal, calibration.state);
        Assert.False(calibration.txtCalibrationTips.gameObject.activeSelf);
        Assert.True(calibration.GunBG.gameObject.activeSelf);
        Assert.Equal(4, HidapiLib.Commands.Count);
    }

    [Fact]
    public void Calibration_WithoutATrigger_TimesOutAfter30Seconds()
    {
        HidapiLib.Attach(0x0483, 0x5750, true);
        GunCalibration calibration = StartCalibration();
        // The countdown starts at 30. After 28 s it has not reached Timeout, and it must reach it
        // within the next 6 s, checked in 0.25 s steps.
        Run(28f);
        Assert.NotEqual("Timeout", calibration.txtCountdownTime.text);
        for (int i = 0; i < 24 && calibration.txtCountdownTime.text != "Timeout"; i++)
        {
            Run(0.25f);
        }
        Assert.Equal("Timeout", calibration.txtCountdownTime.text);
        // Without a trigger there is no write B0: only state 1 at the start and state 0 at the
        // timeout.
        Assert.Equal(new[] { "clean 0483 5750", "write 0483 5750 BA", "clean 0483 5750" }, HidapiLib.Commands);
    }

    [Fact]
    public void WriteAndReadConfig_MapTheServiceCodes()
    {
        // Write answers -2 when the first name or the key is empty; a read of a value never
        // written, or with an empty key, answers error.
        Assert.Equal(-2, ReadWriteConfig.WriteConfig("", "s1", "s2", "volume", "3", true));
        Assert.Equal(-2, ReadWriteConfig.WriteConfig("game", "s1", "s2", "", "3", true));
        Assert.Equal("error", ReadWriteConfig.ReadConfig("game", "s1", "s2", "volume"));
        Assert.Equal(0, ReadWriteConfig.WriteConfig("game", "s1", "s2", "volume", "3", true));
        Assert.Contains("3", ReadWriteConfig.ReadConfig("game", "s1", "s2", "volume"));
        Assert.Equal("error", ReadWriteConfig.ReadConfig("game", "s1", "s2", ""));
    }

    [Fact]
    public void CalibrateLightgun_AnswersForTheGunOfGunIndex()
    {
        // The device comes from GunIndex, not from the product passed: with index 2 the call
        // answers -15 while 0x5752 is missing, even with 0x5750 present, and 0 once it is
        // attached, with every write going to 0x5752.
        ReadWriteConfig.GunIndex = 2;
        Assert.Equal(-15, ReadWriteConfig.CalibrateLightgun(0x0483, 0x5752, 2));
        HidapiLib.Attach(0x0483, 0x5750, true);
        Assert.Equal(-15, ReadWriteConfig.CalibrateLightgun(0x0483, 0x5750, 2));
        HidapiLib.Attach(0x0483, 0x5752, true);
        Assert.Equal(0, ReadWriteConfig.CalibrateLightgun(0x0483, 0x5750, 2));
        Assert.All(HidapiLib.Commands, c => Assert.Equal("write 0483 5752 B0", c));
    }

    [Theory]
    [InlineData(0, "write 0483 5751 BA|clean 0483 5751")]
    [InlineData(1, "clean 0483 5751")]
    [InlineData(2, "write 0483 5751 B0")]
    [InlineData(7, "")]
    public void CalibrateLightgun_SendsTheCommandsOfTheState(int state, string commands)
    {
        ReadWriteConfig.GunIndex = 1;
        HidapiLib.Attach(0x0483, 0x5751, true);
        Assert.Equal(0, ReadWriteConfig.CalibrateLightgun(0x0483, 0x5751, state));
        Assert.Equal(commands.Split('|', StringSplitOptions.RemoveEmptyEntries), HidapiLib.Commands);
    }

    [Fact]
    public void Language_FallsBackToTheKey_AndLogsAMissingFile()
    {
        Assert.Equal("OK", Language.GetText("strOK"));
        Assert.Equal("no such text", Language.GetText("no such text"));
        Assert.Equal("Back", Language.usinglan.strBack);

        // A fresh empty directory has no language file.
        string empty = Path.Combine(Path.GetTempPath(), "lightgun-empty-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(empty);
        try
        {
            ConfigItemClass.resourceDir = empty + "/";
            Language.InitForSystem();
            // Without a table, GetText and the usinglan fields fall back to their own names.
            Assert.Contains("语言文件不存在:" + empty + "/language/English.json", log.ToString());
            Assert.Equal("strOK", Language.GetText("strOK"));
            Assert.Equal("strBack", Language.usinglan.strBack);
        }
        finally
        {
            // resourceDir and the loaded table are static, so they are restored and reloaded even
            // when an assertion fails; the last check confirms the reload.
            ConfigItemClass.resourceDir = configDir + "/";
            Language.InitForSystem();
            Directory.Delete(empty, true);
        }
        Assert.Equal("OK", Language.GetText("strOK"));
    }
}
