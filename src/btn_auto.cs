/*
 * Toggles the target's AWeaponPlasmaRifle between automatic and single fire and keeps two
 * indicator pairs, an object and a label, matching that flag.
 */
using UnityEngine;

public class btn_auto : MonoBehaviour {

    public GameObject on;
    public GameObject off;

    public GameObject onText;
    public GameObject offText;
    public GameObject target;

    public void Start () {
        Initialize();
    }

	public void SwitchTheTargetFireMode () {
        // The flag is flipped first, then Initialize redraws the indicators from the new value.
        target.GetComponent<AWeaponPlasmaRifle>().auto = !target.GetComponent<AWeaponPlasmaRifle>().auto;
        Initialize();
	}

    public void Initialize () {
        if (target.GetComponent<AWeaponPlasmaRifle>().auto) {
            on.SetActive(true);
            off.SetActive(false);
            onText.SetActive(true);
            offText.SetActive(false);
        } else {
            off.SetActive(true);
            on.SetActive(false);
            onText.SetActive(false);
            offText.SetActive(true);
        }
    }

}
