using UnityEngine;

/// <summary>
/// Marks a weapon. CurrentWeapon is the weapon enabled last; IsActive tells whether it is switched on.
/// </summary>
public class AWeaponController : MonoBehaviour
{
    public static GameObject CurrentWeapon;

    public bool IsActive;
}
