/*
 * Static key tables. keyMap lists 15 names whose positions match the JOY_* numbers 0 to 14, so
 * keyMap[JOY_COIN] is "c". Those numbers index KeyState's per-player Key arrays, so GetKey applies
 * its rules by position: JOY_START (9) gets the 300 ms press interval, and only the directions (11
 * to 14) auto-repeat. The KeyCode fields give the default keyboard keys for each player's buttons.
 */
using UnityEngine;

public class KeyBoard
{
    public static string[] keyMap = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "P", "S", "c", "u", "d", "l", "r" };

    /// <summary>
    /// 1P codes for the first eight names, A to H, in order; they equal the first eight entries of
    /// InputRead.keyValue.
    /// </summary>
    public static int[] keyMapCode1P = new int[] { 30, 48, 46, 32, 18, 33, 34, 35 };

    /// <summary>
    /// 2P codes for the same eight names, in the same order as keyMapCode1P.
    /// </summary>
    public static int[] keyMapCode2P = new int[] { 37, 38, 50, 49, 24, 25, 23, 19 };


    //-----按键设置----
    public static UnityEngine.KeyCode SET = UnityEngine.KeyCode.Alpha0;		//数字0    //--設定項
    ///1P設定
    public static UnityEngine.KeyCode PAUSE = UnityEngine.KeyCode.Alpha9;	//数字9
    public static UnityEngine.KeyCode COIN = UnityEngine.KeyCode.Alpha5;   //数字5
    public static UnityEngine.KeyCode P1_START = UnityEngine.KeyCode.Alpha1;	//数字1
    public static UnityEngine.KeyCode P1_A = UnityEngine.KeyCode.A;	//字母A
    public static UnityEngine.KeyCode P1_B = UnityEngine.KeyCode.B;	//字母B
    public static UnityEngine.KeyCode P1_C = UnityEngine.KeyCode.C;	//字母C
    public static UnityEngine.KeyCode P1_D = UnityEngine.KeyCode.D;	//字母D
    public static UnityEngine.KeyCode P1_E = UnityEngine.KeyCode.E;	//字母E
    public static UnityEngine.KeyCode P1_F = UnityEngine.KeyCode.F;	//字母F
    public static UnityEngine.KeyCode P1_G = UnityEngine.KeyCode.G;	//字母G
    public static UnityEngine.KeyCode P1_H = UnityEngine.KeyCode.H;	//字母H
    public static UnityEngine.KeyCode P1_LEFT = UnityEngine.KeyCode.LeftArrow;//左键
    public static UnityEngine.KeyCode P1_RIGHT = UnityEngine.KeyCode.RightArrow;//右键
    public static UnityEngine.KeyCode P1_UP = UnityEngine.KeyCode.UpArrow;//上键
    public static UnityEngine.KeyCode P1_DOWN = UnityEngine.KeyCode.DownArrow;//下键
 

    //2P设置
    public static UnityEngine.KeyCode P2_START = UnityEngine.KeyCode.Alpha2;	//数字2
    /// <summary>
    /// These fields are static and writable; InputRead copies them into its keys2 array when
    /// created, so later changes do not affect that array.
    /// </summary>
    public static UnityEngine.KeyCode P2_A = UnityEngine.KeyCode.K;	//字母K
    public static UnityEngine.KeyCode P2_B = UnityEngine.KeyCode.L;	//字母L
    public static UnityEngine.KeyCode P2_C = UnityEngine.KeyCode.M;	//字母M
    public static UnityEngine.KeyCode P2_D = UnityEngine.KeyCode.N;	//字母N
    public static UnityEngine.KeyCode P2_E = UnityEngine.KeyCode.O;	//字母O
    public static UnityEngine.KeyCode P2_F = UnityEngine.KeyCode.P;	//字母P
    public static UnityEngine.KeyCode P2_G = UnityEngine.KeyCode.I;	//字母I
    public static UnityEngine.KeyCode P2_H = UnityEngine.KeyCode.R;	//字母R
    public static UnityEngine.KeyCode P2_UP = UnityEngine.KeyCode.U;//字母U
    public static UnityEngine.KeyCode P2_DOWN = UnityEngine.KeyCode.V;//字母V
    public static UnityEngine.KeyCode P2_LEFT = UnityEngine.KeyCode.W;	//字母W
    public static UnityEngine.KeyCode P2_RIGHT = UnityEngine.KeyCode.X;	//字母X



    /// <summary>
    /// Positions in keyMap and in KeyState's Key arrays, not Unity key codes.
    /// </summary>
    public static int JOY_B1 = 0;			//按鈕1
    public static int JOY_B2 = 1;			//按鈕2
    public static int JOY_B3 = 2;			//按鈕3
    public static int JOY_B4 = 3;			//按鈕4
    public static int JOY_B5 = 4;			//按鈕5
    public static int JOY_B6 = 5;			//按鈕6
    public static int JOY_B7 = 6;			//按鈕7
    public static int JOY_B8 = 7;			//按鈕8
    public static int JOY_PAUSE = 8;		//暫停
    public static int JOY_START = 9;		//开始
    public static int JOY_COIN = 10; //投币
    public static int JOY_UP = 11;		//上
    public static int JOY_DOWN = 12;		//下
    public static int JOY_LEFT = 13;		//左
    public static int JOY_RIGHT = 14;		//右





}
