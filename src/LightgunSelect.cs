/*
 * Lets players pick one of three gun types on screen. Each Update, Left or Right on any gun cycles
 * lastGunType through 0..2 with wraparound, and a gun aimed inside one of the three imgGunBg
 * sprites selects that type directly. A trigger pull more than shootDelay after enable stores the
 * choice in SystemConfigMain.gun_type and opens the calibration page. Highlight sprites are
 * swapped only on frames where the selection may have changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LightgunSelect : MonoBehaviour
{
    public static LightgunSelect Instance;
    float shootDelay = 0.5f;
    /// <summary>
    /// -1 means nothing has been chosen yet, and the trigger is ignored until a choice exists.
    /// OnEnable does not reset it, so returning to this screen keeps the previous choice.
    /// </summary>
    int lastGunType = -1;
    public Image[] imgGunBg;
    public Sprite[] sprSelect, sprUnSelect;
    public GameObject[] objCrosshair;
    /// <summary>
    /// 开始前倒计时
    /// </summary>
    float startTime;
    private void OnEnable()
    {
        // Each enable restarts the window, shootDelay seconds long, during which trigger pulls are
        // not taken as confirmation.
        startTime = Time.time;
    }
    void Update()
    {
        if(GameInput.Instance != null)
        {
            bool changed = false;
            bool[] hovered;
            // Each gun pressing Left or Right in the same frame moves the selection once, so two
            // guns pressing Right advance it by two.
            for (int player = 0; player < 4; player++)
            {
                if (GameInput.Instance.guns[player].GetKeyDown(Keymap.Gun_Left, true))
                {
                    // Left from 0 or from -1 wraps to 2; for example 0 goes to 2 and 2 goes to 1.
                    if (lastGunType > 0)
                    {
                        lastGunType--;
                    }
                    else
                    {
                        lastGunType = 2;
                    }
                    changed = true;
                }
                else if (GameInput.Instance.guns[player].GetKeyDown(Keymap.Gun_Right, true))
                {
                    // Right from 2 wraps to 0, and from -1 it goes to 0.
                    if (lastGunType < 2)
                    {
                        lastGunType++;
                    }
                    else
                    {
                        lastGunType = 0;
                    }
                    changed = true;
                }
            }

            hovered = new bool[3];
            for (int player = 0; player < 4; player++)
            {
                bool confirmed = false;
                // A zero X or Y is treated as no aim, and the crosshair is parked at x = -500, off
                // the left edge.
                if (GameInput.Instance.guns[player].PosX == 0f || GameInput.Instance.guns[player].PosY == 0f)
                {
                    objCrosshair[player].transform.position = new Vector3(-500, GameInput.Instance.guns[player].PosY, Input.mousePosition.z);
                }
                else
                {
                    objCrosshair[player].transform.position = new Vector3(GameInput.Instance.guns[player].PosX, GameInput.Instance.guns[player].PosY, Input.mousePosition.z);
                }
                for (int i = 0; i < 3; i++)
                {
                    Vector3 center = imgGunBg[i].gameObject.transform.position;
                    // The hit box is the sprite's pixel size centered on the image position,
                    // ignoring any UI scaling. For example, a 200x100 sprite at (400,300) covers x
                    // 300..500 and y 250..350, edges excluded. A later gun or box that also hits
                    // overrides the selection.
                    Rect rect = imgGunBg[i].sprite.rect;
                    if (GameInput.Instance.guns[player].PosX > center.x - rect.width / 2f
                        && GameInput.Instance.guns[player].PosX < center.x + rect.width / 2f
                        && GameInput.Instance.guns[player].PosY > center.y - rect.height / 2f
                        && GameInput.Instance.guns[player].PosY < center.y + rect.height / 2f)
                    {
                        changed = true;
                        hovered[i] = true;
                        lastGunType = i;
                    }
                }
                // Confirmation needs a trigger pull, an existing choice and more than shootDelay
                // seconds since enable. The first confirming gun ends the loop, so crosshairs of
                // later guns are not moved in that frame.
                if (GameInput.Instance.guns[player].GetKeyDown(Keymap.Gun_Tigger, true) && lastGunType != -1 && Time.time - startTime > shootDelay)
                {
                    SystemConfigMain.gun_type = ((LightGun.GunType)lastGunType);
                    HhhLogger.Log("SystemConfigMain.gun_type:" + SystemConfigMain.gun_type);
                    confirmed = true;
                }
                if (confirmed)
                {
                    SettingMenuUimgr.Instance.SetPage(SettingMenuUimgr.State.Lightgun_Calibration);
                    break;
                }
            }
            // Only the selected index gets its sprSelect sprite; all others get sprUnSelect. The
            // swapped sprite's size becomes the hit box on the next frame.
            if (changed)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (lastGunType == i)
                    {
                        imgGunBg[i].sprite = sprSelect[i];
                    }
                    else
                    {
                        imgGunBg[i].sprite = sprUnSelect[i];
                    }
                }
            }
        }
    }
    void OnGUI()
    {

    }
}
