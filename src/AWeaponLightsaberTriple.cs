/*
 * Drives a three-blade lightsaber: one button press fills the main blade image, a second press
 * while it is lit fills the side blades, and a later press retracts them all. While the weapon's
 * AWeaponController is active, Update reads device acceleration every frame and plays a hard,
 * medium or low swing sound by comparing its squared magnitude against three thresholds. After
 * each swing the matching threshold is raised and an Invoke restores it, so one motion doesn't
 * retrigger that tier every frame. Start fetches the two audio sources that the button and swing
 * paths play through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AWeaponLightsaberTriple : MonoBehaviour {

    public GameObject colorizeLeft;

    private bool coroutineIsWorking = false;

    /// <summary>
    /// a_Source plays one-shot effects from this object's AudioSource, while a_LoopSource is the
    /// AudioSource on the Blade object and carries the looping idle hum.
    /// </summary>
    private AudioSource a_Source;

    private AudioSource a_LoopSource;

    public Image Blade;
    /// <summary>
    /// Needs at least two images, because OnEnable passes SideBlades[0] and [1] to the colour menu
    /// and WeaponButton tests SideBlades[0].
    /// </summary>
    public Image[] SideBlades;

    public AudioClip sndOn;
    public AudioClip sndOnSides;
    public AudioClip sndOff;

    public AudioClip[] lowSwings;
    public AudioClip[] mediumSwings;
    public AudioClip[] hardSwings;
    public AudioClip sndIdle;

    /// <summary>
    /// Base thresholds: each is added to the static a_ConfBasicFunction.sensetivityFactor before
    /// the comparison, and divided by the instance sensetivityFactor to give the silence time, e.g.
    /// 7 / 10 = 0.7 s after a hard swing.
    /// </summary>
    public float lowSensetivity = 2.5f;
    public float mediumSensetivity = 5;
    public float hardSensetivity = 7;
    public float sensetivityFactor = 10;

    /// <summary>
    /// Seconds during which all three swing tiers are held off right after ignition.
    /// </summary>
    public float startSilence = 1;



    /// <summary>
    /// Working thresholds read by Update; AfterHitSilenceMaker sets one or all of them to 20 and
    /// AfterHitSilenceRemover copies the base values back.
    /// </summary>
    private float lSens;
    private float mSens;
    private float hSens;

    /// <summary>
    /// Empties every blade and marks the weapon inactive, so the next WeaponButton call takes the
    /// ignition branch.
    /// </summary>
    public void LightSaberInitialize() {

        Blade.fillAmount = 0;

        foreach (var blade in SideBlades) {
            blade.fillAmount = 0;
        }
       
        GetComponent<AWeaponController>().IsActive = false;
    }
    public void OnEnable()
    {
        AWeaponController.CurrentWeapon = gameObject;
        LightSaberInitialize();

        Camera.main.GetComponent<GameController>().tipsOfWeapons.GetComponent<TipsController>().ShowTips("Choose the Color");

        // The inner if is this if's only statement, so the colour menu opens only when
        // colorizeLeft is set and carries an ArtColorizeController.
        if (colorizeLeft != null)

            if (colorizeLeft.GetComponent<ArtColorizeController>()) {

                // Only the main blade and the first two side blades are handed to the colour menu.
                Image[] arr = { Blade, SideBlades[0],  SideBlades[1] };

                colorizeLeft.GetComponent<ArtColorizeController>().SetTheTargetSprite(arr);
                
                // Set the Weapon to be changeable
                colorizeLeft.GetComponent<ArtColorizeController>().SetTheTargetWeapon(gameObject);
                
                // open the Color Menu to show us the options for changing
                colorizeLeft.GetComponent<ArtColorizeController>().btnShowColorizeMenu();
            }
                
    }


    // Use this for initialization
    public void Start () {
        lSens = lowSensetivity;
        mSens = mediumSensetivity;
        hSens = hardSensetivity;

        // Unity calls OnEnable before Start, so these audio fields are still unset during the
        // first OnEnable; LightSaberInitialize doesn't use them.
        a_Source = GetComponent<AudioSource>();
        a_Source.playOnAwake = false;
        a_LoopSource = Blade.GetComponent<AudioSource>();
        a_LoopSource.clip = sndIdle;
        a_LoopSource.loop = true;
        a_LoopSource.playOnAwake = false;
        a_LoopSource.volume = 0.5f;
	}


    #region SWINGS
    void Update() {
        if (GetComponent<AWeaponController>().IsActive) {

            // Tiers are tested hardest first, so one reading fires at most one tier; if the static
            // factor were 10, a hard swing would need sqrMagnitude above 7 + 10 = 17. Only the
            // tier that fired is raised, so a motion still above a lower threshold can fire that
            // tier on the next frame.
            if (Input.acceleration.sqrMagnitude > hSens + a_ConfBasicFunction.sensetivityFactor) {
                AfterHitSilenceMaker(3, hardSensetivity / sensetivityFactor);
                a_Source.PlayOneShot(hardSwings[Random.Range(0, hardSwings.Length)]);

                Camera.main.GetComponent<a_ConfBasicFunction>().FlashlightDisable();
                Camera.main.GetComponent<a_ConfBasicFunction>().FlashlightEnable(0.1f);
                Camera.main.GetComponent<a_ConfBasicFunction>().DoVibrate(100);

                // Only a hard swing closes the tip; medium and low swings ask for a stronger one.
                Camera.main.GetComponent<GameController>().tipsOfWeapons.GetComponent<TipsController>().GotIt();
            } else
		if (Input.acceleration.sqrMagnitude > mSens + a_ConfBasicFunction.sensetivityFactor) {
                AfterHitSilenceMaker(2, mediumSensetivity / sensetivityFactor);
                a_Source.PlayOneShot(mediumSwings[Random.Range(0, mediumSwings.Length)]);

                Camera.main.GetComponent<GameController>().tipsOfWeapons.GetComponent<TipsController>().ShowTips("try stronger");

            } else
		if (Input.acceleration.sqrMagnitude > lSens + a_ConfBasicFunction.sensetivityFactor) {
                AfterHitSilenceMaker(1, lowSensetivity / sensetivityFactor);
                // Here only the low swing grants experience, 1 point per swing.
                a_Source.PlayOneShot(lowSwings[Random.Range(0, lowSwings.Length)]);
                // increase the experience level
                A_Experience.IncreaseXp(1);
                // show hint
                Camera.main.GetComponent<GameController>().tipsOfWeapons.GetComponent<TipsController>().ShowTips("try stronger");

            }
        }
    }
    #endregion
    

    #region SABERCOROUTINES
    /// <summary>
    /// Adds 0.1 per step; the wait of 0.1 × deltaTime is shorter than a frame, so it advances about
    /// once per frame and fills in about ten steps. Image.fillAmount is clamped to 0–1, so the loop
    /// ends at exactly 1, which WeaponButton's &gt;= 1 test relies on.
    /// </summary>
    public IEnumerator SaberOn(Image Blade) {
        while (Blade.GetComponent<Image>().fillAmount < 1) {
            Blade.GetComponent<Image>().fillAmount += 0.1f;
            yield return new WaitForSeconds(0.1f * Time.deltaTime);
        }
    }

    /// <summary>
    /// Mirror of SaberOn; the clamp stops it at exactly 0, which WeaponButton's &lt;= 0 and == 0
    /// tests rely on.
    /// </summary>
    public IEnumerator SaberOff(Image Blade) {
        while (Blade.GetComponent<Image>().fillAmount > 0) {
            Blade.GetComponent<Image>().fillAmount -= 0.1f;
            yield return new WaitForSeconds(0.1f * Time.deltaTime);
        }
    }


    #endregion

    #region AFTERHITSILENCE
    /// <summary>
    /// Mode 1, 2 or 3 mutes only the low, medium or hard tier; any other mode, such as the 0 used
    /// at ignition, mutes all three. The restore resets every threshold, so the first pending
    /// Invoke ends all silences: a low swing at 0 s (0.25 s) lifts a hard silence set at 0.1 s (0.7
    /// s) at 0.25 s.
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
        // Invoke finds the method by its name string, so renaming AfterHitSilenceRemover breaks
        // the restore without a compile error.
        Invoke("AfterHitSilenceRemover", time);
    }
    public void AfterHitSilenceRemover() {
        lSens = lowSensetivity;
        mSens = mediumSensetivity;
        hSens = hardSensetivity;
    }
    #endregion

    #region BUTTONS

    /// <summary>
    /// From a dark saber, the first call lights the main blade and sets IsActive, so the call one
    /// second later takes the side-blade branch.
    /// </summary>
    public void BtnWeaponAutoOn() {
        WeaponButton();
        Invoke("WeaponButton", 1);
    }
    /// <summary>
    /// Retracts every blade whatever the current state, as WeaponButton's off branch does, but
    /// leaves the tip unchanged.
    /// </summary>
    public void OffSaber() {
        StopAllCoroutines();
        StartCoroutine(SaberOff(Blade));
        foreach (Image blade in SideBlades) {
            StartCoroutine(SaberOff(blade));
        }
        
        a_LoopSource.Stop();
        a_Source.PlayOneShot(sndOff);
        GetComponent<AWeaponController>().IsActive = false;
        Camera.main.GetComponent<a_ConfBasicFunction>().FlashlightDisable(0.25f);
    }

    /// <summary>
    /// Three-step cycle: inactive with an empty main blade ignites it, active with SideBlades[0]
    /// empty lights the sides, active with the main blade full retracts all. A press does nothing
    /// while an inactive blade is partly filled, or while the sides have started but the main blade
    /// isn't full.
    /// </summary>
    public void WeaponButton() {
        // if weapon is not active
        if (!GetComponent<AWeaponController>().IsActive) {

            // if saber is off
            if (Blade.GetComponent<Image>().fillAmount <= 0) {
                StopAllCoroutines();
                StartCoroutine(SaberOn(Blade));
                a_Source.PlayOneShot(sndOn);
                // Mutes all tiers, so no swing registers for startSilence seconds after ignition.
                AfterHitSilenceMaker(0, startSilence);
                GetComponent<AWeaponController>().IsActive = true;
                a_LoopSource.Play();
                // we want to increase flashlight
                Camera.main.GetComponent<a_ConfBasicFunction>().FlashlightEnable(0.05f);
                // we want to show the hint
                Camera.main.GetComponent<GameController>().tipsOfWeapons.GetComponent<TipsController>().ShowTips("make a swing");
            }

        } else
        if (GetComponent<AWeaponController>().IsActive && SideBlades[0].GetComponent<Image>().fillAmount == 0) {

            // Nothing is stopped here, so a main-blade fill that is still running continues
            // alongside the side blades.
            foreach (var blade in SideBlades) {
                StartCoroutine(SaberOn(blade));
            }
            a_Source.PlayOneShot(sndOnSides);
            
        } else 
            // if saber is on
            if (Blade.GetComponent<Image>().fillAmount >= 1) {
                // Cancels any side-blade fill still running so it can't work against the retract.
                StopAllCoroutines();
                StartCoroutine(SaberOff(Blade));
                foreach(var blade in SideBlades) {
                    StartCoroutine(SaberOff(blade));
                }
                a_LoopSource.Stop();
                a_Source.PlayOneShot(sndOff);
                GetComponent<AWeaponController>().IsActive = false;
                // we want to disable flashlight
                Camera.main.GetComponent<a_ConfBasicFunction>().FlashlightDisable(0.25f);
                // we want to show the hint
                Camera.main.GetComponent<GameController>().tipsOfWeapons.GetComponent<TipsController>().ShowTips("click to on");
            }
    }
    #endregion
}
