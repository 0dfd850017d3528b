/*
 * Drives a melee weapon that toggles on and off with a button and, while on, turns device
 * acceleration into low, medium or hard swing sounds through three thresholds that are muted
 * briefly after each hit. Initialize returns everything to the off state: thresholds copied from
 * the base values, effects hidden, the optional idle loop stopped. WeaponButton flips the
 * AWeaponController's IsActive flag and shows or hides the fxs objects with it, and Update reacts
 * to motion only while that flag is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AWeaponMelee : MonoBehaviour {

    public AudioSource a_Source;

    /// <summary>
    /// Working thresholds; they are public, but Initialize and AfterHitSilenceRemover overwrite
    /// them from the three base values.
    /// </summary>
    public float lSens;
    public float mSens;
    public float hSens;
    public float startSilence;

    /// <summary>
    /// Optional; when set it becomes the looping clip on the same AudioSource that plays the
    /// one-shots.
    /// </summary>
    public AudioClip sndIdle;
    public AudioClip sndOn;
    public AudioClip sndOff;

    public AudioClip[] lowSwings;
    public AudioClip[] mediumSwings;
    public AudioClip[] hardSwings;

    public GameObject[] fxs;

    public float lowSensetivity = 2.5f;
    public float mediumSensetivity = 5;
    public float hardSensetivity = 7;
    public float sensetivityFactor = 10;

    // we want to initialize the object with zero settings
    public void Initialize() {
        a_Source = GetComponent<AudioSource>();
        a_Source.playOnAwake = false;

        lSens = lowSensetivity;
        mSens = mediumSensetivity;
        hSens = hardSensetivity;

        if (sndIdle != null) {
            a_Source.clip = sndIdle;
            a_Source.loop = true;
            a_Source.volume = 0.5f;
        }

        GetComponent<AWeaponController>().IsActive = false;

        // init Effects
        if (fxs.Length > 0) {
            foreach (GameObject fx in fxs) {
                fx.SetActive(false);
            }
        }

        if (sndIdle != null)
            a_Source.Stop();
    }
    /// <summary>
    /// Unity calls OnEnable before Start, so on first activation Initialize runs three times and
    /// the tip is set twice.
    /// </summary>
    public void Start() {

        // we want to define object with zero parameters
        Initialize();

        OnEnable();
    }

    #region SWINGS
    void Update () {
        if (GetComponent<AWeaponController>().IsActive) {
            // Hard is tested first and only the tier that fired is muted; here the hard swing is
            // the one that grants 1 XP, vibrates and closes the tip.
            if (Input.acceleration.sqrMagnitude > hSens + a_ConfBasicFunction.sensetivityFactor) {
                AfterHitSilenceMaker(3, hardSensetivity / sensetivityFactor);
                a_Source.PlayOneShot(hardSwings[Random.Range(0, hardSwings.Length)],1);

                // increase the Experience
                A_Experience.IncreaseXp(1);

                Camera.main.GetComponent<a_ConfBasicFunction>().DoVibrate(100);
                Camera.main.GetComponent<GameController>().tipsOfWeapons.GetComponent<TipsController>().GotIt();
            } else
                if (Input.acceleration.sqrMagnitude > mSens + a_ConfBasicFunction.sensetivityFactor) {
                AfterHitSilenceMaker(2, mediumSensetivity / sensetivityFactor);
                a_Source.PlayOneShot(mediumSwings[Random.Range(0, mediumSwings.Length)],1);
                Camera.main.GetComponent<GameController>().tipsOfWeapons.GetComponent<TipsController>().ShowTips("try stronger");
            } else
                if (Input.acceleration.sqrMagnitude > lSens + a_ConfBasicFunction.sensetivityFactor) {
                AfterHitSilenceMaker(1, lowSensetivity / sensetivityFactor);
                a_Source.PlayOneShot(lowSwings[Random.Range(0, lowSwings.Length)],1);
                Camera.main.GetComponent<GameController>().tipsOfWeapons.GetComponent<TipsController>().ShowTips("try stronger");
            }
        }
    }
    #endregion

    #region AFTERHITSILENCE
    /// <summary>
    /// Mode 1, 2 or 3 raises only that tier's threshold to 20; any other value, such as the 0 used
    /// when switching on, raises all three. The restore resets all three, so the first pending
    /// Invoke ends every silence.
    /// </summary>
    public void AfterHitSilenceMaker(int mode, float time) {

        if (mode == 1) lSens = 20;
		else
			if (mode == 2) mSens = 20;
		else
			if (mode == 3) hSens = 20;
		else {
            lSens = 20;
            mSens = 20;
            hSens = 20;
        }
        Invoke("AfterHitSilenceRemover", time);
    }
    public void AfterHitSilenceRemover() {
        lSens = lowSensetivity;
        mSens = mediumSensetivity;
        hSens = hardSensetivity;
    }
    #endregion

    /// <summary>
    /// Every enable resets the weapon to off and registers it as the current weapon; weapons with
    /// effects ask for a screen tap, those without ask for a swing.
    /// </summary>
    public void OnEnable() {
        AWeaponController.CurrentWeapon = gameObject;

        Initialize();

        if (fxs.Length == 0) {
            Camera.main.GetComponent<GameController>().tipsOfWeapons.GetComponent<TipsController>().ShowTips("Do swing");
        } else
        Camera.main.GetComponent<GameController>().tipsOfWeapons.GetComponent<TipsController>().ShowTips("click on the screen");
    }

    #region BUTTONS

    /// <summary>
    /// Toggles on and off; switching on mutes all tiers so no swing registers for startSilence
    /// seconds.
    /// </summary>
    public void WeaponButton() {
        // if weapon is not active
        if (!GetComponent<AWeaponController>().IsActive) {
                GetComponent<AWeaponController>().IsActive = true;

                if (fxs.Length > 0) {
                    foreach (GameObject fx in fxs) {
                        fx.SetActive(true);
                    }
                }

                if (sndIdle != null)
                    a_Source.Play();

            // PlayOneShot layers sndOn over the idle loop started just above.
            a_Source.PlayOneShot(sndOn,1);

                AfterHitSilenceMaker(0, startSilence);
            Camera.main.GetComponent<GameController>().tipsOfWeapons.GetComponent<TipsController>().ShowTips("Do swing");
        } else  {
                GetComponent<AWeaponController>().IsActive = false;

                if (fxs.Length > 0) {
                    foreach (GameObject fx in fxs) {
                        fx.SetActive(false);
                    }
                }

                if (sndIdle != null)
                    a_Source.Stop();

            a_Source.PlayOneShot(sndOff, 1);

            Camera.main.GetComponent<GameController>().tipsOfWeapons.GetComponent<TipsController>().ShowTips("click on the screen");
        }
    }
    #endregion

}
