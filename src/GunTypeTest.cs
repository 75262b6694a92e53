using UnityEngine;

/// <summary>
/// Sits on the IO test page; gun_type picks the Keymap.GunKeymap row that the IO test reads.
/// </summary>
public class GunTypeTest : MonoBehaviour
{
    public static GunTypeTest Instance;
    public LightGun.GunType gun_type = LightGun.GunType.Rs1;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        gun_type = SystemConfigMain.gun_type;
    }
}
