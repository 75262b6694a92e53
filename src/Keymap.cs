/*
 * Static key tables for up to four players and for light guns. keys and keysString are both 4 by 8
 * arrays, where keysString holds the display label for the KeyCode at the same row and column.
 * GunKeymap lists the Gun_* key types available in each of three rows. Gun_* values 0 to 10,
 * ExitGame and Setting are the keys LightGun registers in its keyState.
 */
using UnityEngine;

public static class Keymap
{

    public static KeyCode SET = KeyCode.Alpha0;	
    public static KeyCode ESC = KeyCode.Escape;
    public static KeyCode Show_Crosshair = KeyCode.Alpha9;

    /// <summary>
    /// Row is the player and column is the function slot; keep the order the same as in keysString.
    /// </summary>
    public static KeyCode[,] keys = new KeyCode[,] {
        {KeyCode.Alpha1,KeyCode.Alpha5,KeyCode.UpArrow,KeyCode.DownArrow,KeyCode.LeftArrow,KeyCode.RightArrow,KeyCode.Q,KeyCode.M}
        ,{KeyCode.Alpha2,KeyCode.Alpha6,KeyCode.U,KeyCode.V,KeyCode.W,KeyCode.X,KeyCode.S,KeyCode.N}
        ,{KeyCode.Alpha3,KeyCode.Alpha7,KeyCode.R,KeyCode.F,KeyCode.D,KeyCode.G,KeyCode.T,KeyCode.O}
        ,{KeyCode.Alpha4,KeyCode.Alpha8,KeyCode.I,KeyCode.K,KeyCode.J,KeyCode.L,KeyCode.Y,KeyCode.P}
    };
    public static string[,] keysString = new string[,]{
        {"1","5","↑","↓","←","→","Q","M"}
        ,{"2","6","U","V","W","X","S","N"}
        ,{"3","7","R","F","D","G","T","O"}
        ,{"4","8","I","K","J","L","Y","P"}
    };

    public static KeyCode Tigger = KeyCode.Mouse0;  // gun_pedal1
    public static KeyCode Reload = KeyCode.Mouse1;  // gun_bomb
    public static KeyCode Middle = KeyCode.Mouse2;  // gun_pedal2

    // key type
    public static int Gun_Start = 0; // id: 101
    public static int Gun_Coin = 1; // 102
    public static int Gun_Up = 2; // 104
    public static int Gun_Down = 3; // 105
    public static int Gun_Left = 4; // 106
    public static int Gun_Right = 5; // 107
    public static int Gun_Bomb = 6; // 117
    public static int Gun_Pedal2 = 7; // 120
    public static int Gun_Tigger = 8; //119
    public static int Gun_Reload = 9; // 118
    public static int Gun_Mid = 10; // 121
    public static int ExitGame = 9001; // 201
    public static int Setting = 9002; // 301

    /// <summary>
    /// Every row has 11 columns. Row 0 has no Gun_Bomb, so it ends with -1 to keep the array
    /// rectangular.
    /// </summary>
    public static int[,] GunKeymap = new int[,] {
        {Gun_Start,Gun_Coin,Gun_Up,Gun_Down,Gun_Left,Gun_Right,Gun_Pedal2,Gun_Tigger,Gun_Reload,Gun_Mid,-1}
        ,{Gun_Start,Gun_Coin,Gun_Up,Gun_Down,Gun_Left,Gun_Right,Gun_Bomb,Gun_Pedal2,Gun_Tigger,Gun_Reload,Gun_Mid}
        ,{Gun_Start,Gun_Coin,Gun_Up,Gun_Down,Gun_Left,Gun_Right,Gun_Bomb,Gun_Pedal2,Gun_Tigger,Gun_Reload,Gun_Mid}
    };
}
