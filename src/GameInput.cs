/*
 * Drives four LightGun objects from pointer devices and keyboard keys, polled once per frame.
 * OnEnable fills any empty gun slot. Update then finds each ManyMouse device whose name equals an
 * entry in a fixed list, and the index of that entry picks the gun slot. It copies the device's
 * three buttons and its scaled position into that gun. Afterwards it walks the Keymap key table
 * for every player and forwards key presses and releases through InputKeyEvent. Awake publishes
 * the component through the static Instance.
 */
using System.Linq;
using ManyMouseUnity;
using UnityEngine;

public class GameInput : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened component.
    /// </summary>
    public static GameInput Instance;
    public LightGun[] guns = new LightGun[MAX_GUN];
    public const int MAX_GUN = 4;

    /// <summary>
    /// Entry j is matched by exact string equality against device names; a matching device controls
    /// guns[j].
    /// </summary>
    private string[] LightGunID = { "VID_0483&PID_5750", "VID_0483&PID_5751", "VID_0483&PID_5752", "VID_0483&PID_5753" };

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
    }

    private void OnEnable()
    {
        // Only null slots are created, so guns already assigned keep their objects; each new gun
        // receives its slot index.
        for (int i = 0; i < this.guns.Count(); i++)
        {
            if (this.guns[i] == null)
                this.guns[i] = new LightGun(i);
        }        

        var numMice = ManyMouseWrapper.MouseCount;
        this.InitializeMouse();
        // Removed again in OnDisable, so repeated enabling does not register the handler more than
        // once.
        ManyMouseWrapper.OnInitialized += InitializeMouse;
    }

    private void OnDisable()
    {
        ManyMouseWrapper.OnInitialized -= InitializeMouse;
    }

    public void Update()
    {
        for (var i = 0; i < ManyMouseWrapper.MouseCount; i++)
        {
            for (var j = 0; j < MAX_GUN; j++)
            {
                // A device matching no entry is ignored; if two devices share one name, both write
                // the same gun and the later index wins.
                if (ManyMouseWrapper.MouseDeviceName(i).Equals(LightGunID[j])) 
                {
                    ManyMouse theMouse = ManyMouseWrapper.GetMouseByID(i);
                    guns[j].SetKeyState(Keymap.Gun_Tigger, theMouse.Button1);
                    guns[j].SetKeyState(Keymap.Gun_Reload, theMouse.Button2);
                    guns[j].SetKeyState(Keymap.Gun_Mid, theMouse.Button3);

                    bool isInputDown = theMouse.Button1;
                    guns[j].PosX = theMouse.Position.x * Screen.currentResolution.width;
                    // X is scaled directly, while y is shifted by 1 first, e.g. y = -0.5 on a
                    // 1080-high screen gives 540.
                    guns[j].PosY = (theMouse.Position.y + 1) * Screen.currentResolution.height;

                }                
            }
        }

        for (int player = 0; player < MAX_GUN; player++)
        {
            for (int keyType = 0; keyType < (int)KEY_TYPE.MAX; keyType++)
            {
                // A key reported as pressed this frame takes precedence over a release; keys with
                // no change send nothing.
                if (Input.GetKeyDown(Keymap.keys[player, keyType]))
                {
                    InputKeyEvent(player, keyType, true);
                }
                else if (Input.GetKeyUp(Keymap.keys[player, keyType]))
                {
                    InputKeyEvent(player, keyType, false);
                }
            }
        }
    }

    // 실제 입력값과 인자 비교해서 게임내 입력 처리
    public void InputKeyEvent(int player, int keyType, bool press)
    {
        guns[player].SetKeyState(keyType, press);
    }

    private void InitializeMouse()
    {
    }
}
