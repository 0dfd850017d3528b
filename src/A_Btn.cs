/*
 * Generic button handler that hides one set of objects, shows another, and can also switch off the
 * current weapon and show an interstitial ad.
 */
using UnityEngine;

public class A_Btn : MonoBehaviour {

    public GameObject[] needToOffObjs;
    public GameObject[] needToOnObjs;
    public bool offCurrentWeapon;
    public bool showAd;

	public void Btn () {

        // turn off objs
        foreach(GameObject obj in needToOffObjs) {
            obj.SetActive(false);
        }

        //turn on objs
        foreach (GameObject obj in needToOnObjs) {
            obj.SetActive(true);
        }

        // turnoff last weapon
        if (offCurrentWeapon) {
            // Each weapon's OnEnable sets CurrentWeapon, so this hides whichever weapon was
            // enabled last.
            AWeaponController.CurrentWeapon.SetActive(false);
        }

        // show an ad
        if (showAd) {
            FindObjectOfType<MAdController>().ShowInterstitial(true);
        }
	}

}
