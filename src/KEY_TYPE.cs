/// <summary>
/// One member per column of Keymap.keys, in the order of the Gun_ key types.
/// </summary>
public enum KEY_TYPE
{
    Start,
    Coin,
    Up,
    Down,
    Left,
    Right,
    Bomb,
    Pedal2,
    MAX
}
