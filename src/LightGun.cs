/*
 * Keeps one gun's screen position, trigger flag and a latch per Keymap key type. SetKeyState sets
 * a latch. GetKeyDown reads it and by default clears it, so each press is seen once. The product
 * id is 22352 plus index, which gives 22353 for index 1, matching the value InputRead sends for
 * port 1.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LightGun
{
    public enum GunType
    {
        Rs1 = 0,
        Mx24 = 1,
        Rs3 = 2,
    }

    public const int DEV_VID = 1155;
    public const int DEV_PID = 22352;
    public int index;
    public float PosX;
    public float PosY;
    public bool isTriggerDown;
    public Dictionary<int, bool> keyState;
    public int MAX_KEY = 10;

    /// <summary>
    /// Registers 13 key types; SetKeyState and GetKeyDown ignore any type not added here.
    /// </summary>
    public LightGun(int idx)
    {
        index = idx;
        keyState = new Dictionary<int, bool>();
        keyState.Add(Keymap.Gun_Start, false);
        keyState.Add(Keymap.Gun_Coin, false);
        keyState.Add(Keymap.Gun_Up, false);
        keyState.Add(Keymap.Gun_Down, false);
        keyState.Add(Keymap.Gun_Left, false);
        keyState.Add(Keymap.Gun_Right, false);
        keyState.Add(Keymap.Gun_Bomb, false);
        keyState.Add(Keymap.Gun_Pedal2, false);
        keyState.Add(Keymap.Gun_Tigger, false);
        keyState.Add(Keymap.Gun_Reload, false);
        keyState.Add(Keymap.Gun_Mid, false);
        keyState.Add(Keymap.ExitGame, false);
        keyState.Add(Keymap.Setting, false);
    }
    public int GetVID()
    {
        return DEV_VID;
    }
    public int GetPID()
    {
        return DEV_PID + index;
    }
    /// <summary>
    /// Resets only the position; key latches and isTriggerDown are left as they are.
    /// </summary>
    public void Clear()
    {
        PosX = 0;
        PosY = 0;
    }
    public void SetKeyState(int keyType, bool press)
    {
        if (keyState.ContainsKey(keyType))
        {
            keyState[keyType] = press;
        }
    }

    /// <summary>
    /// Pass clearState false to read the latch without clearing it.
    /// </summary>
    public bool GetKeyDown(int keyType, bool clearState = true)
    {
        bool ret = false;
        if (keyState.ContainsKey(keyType))
        {
            ret = keyState[keyType];
            if (clearState)
            {
                keyState[keyType] = false;
            }
        }
        return ret;
    }
    /// <summary>
    /// Reads every latch without clearing any.
    /// </summary>
    public bool isAnyKeyDown()
    {
        foreach (var item in keyState)
        {
            if (item.Value)
            {
                return true;
            }
        }
        return false;
    }
};
