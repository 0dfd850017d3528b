/*
 * Runs a double-bladed saber whose left and right blades switch on and off separately through two
 * button handlers. Each handler animates its blade's fill with coroutines started by name. The
 * weapon counts as active on AWeaponController while either blade is on, and only then does Update
 * turn accelerometer readings into tiered swing sounds, flashes, vibration, tips and experience.
 * The shared idle hum starts when the first blade lights and stops when the last one goes dark.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

public class AWeaponLightsaberStaff : MonoBehaviour
{
	public GameObject colorizeLeft;
	public GameObject colorizeRight;
	/// <summary>
	/// The button handlers set these per-blade flags when a transition starts, not when the fill
	/// finishes. The flags decide the toggle direction and whether the hum and the shared IsActive
	/// change.
	/// </summary>
	public bool LeftBladeIsActive;
	public bool RightBladeIsActive;
	public Image RightBlade;
	public Image LeftBlade;
	private AudioSource a_Source;
	/// <summary>
	/// One looping hum source, on the LeftBlade object, serves both blades.
	/// </summary>
	private AudioSource a_LoopSource;

	public AudioClip leftOn;
	public AudioClip leftOff;
	public AudioClip rightOn;
	public AudioClip rightOff;
	public AudioClip[] lowSwings;
	public AudioClip[] mediumSwings;
	public AudioClip[] hardSwings;
	public AudioClip sndIdle;
	/// <summary>
	/// Live thresholds: Start copies the configured sensitivities into these, and
	/// AfterHitSilenceMaker lifts them to 20 for a while.
	/// </summary>
	private float lSens;
	private float mSens;
	private float hSens;
	public float lowSensetivity = 2.5f;
	public float mediumSensetivity = 5f;
	public float hardSensetivity = 7f;
	public float sensetivityFactor = 10f;
	/// <summary>
	/// Seconds during which every tier stays silenced after the first blade lights.
	/// </summary>
	public float startSilence = 1f;

	public void Start ()
	{
		lSens = lowSensetivity;
		mSens = mediumSensetivity;
		hSens = hardSensetivity;
		a_Source = GetComponent<AudioSource> ();
		a_Source.playOnAwake = false;
		a_LoopSource = LeftBlade.GetComponent<AudioSource> ();
		a_LoopSource.clip = sndIdle;
		a_LoopSource.loop = true;
		a_LoopSource.playOnAwake = false;
	
	}

	/// <summary>
	/// Resets both fills, both flags and IsActive; OnEnable calls it so each activation starts with
	/// the staff dark.
	/// </summary>
	public void LightSaberInitialize ()
	{
		LeftBlade.fillAmount = 0f;
		RightBlade.fillAmount = 0f;
		GetComponent<AWeaponController> ().IsActive = false;
		LeftBladeIsActive = false;
		RightBladeIsActive = false;
	}

	public void OnEnable ()
	{
		AWeaponController.CurrentWeapon = gameObject;
		LightSaberInitialize ();
		if (colorizeLeft != null && colorizeLeft.GetComponent<ArtColorizeController> ()) {
			colorizeLeft.GetComponent<ArtColorizeController> ().SetTheTargetSprite (LeftBlade);
			colorizeLeft.GetComponent<ArtColorizeController> ().SetTheTargetWeapon (gameObject);
			colorizeLeft.GetComponent<ArtColorizeController> ().btnShowColorizeMenu ();
		}
		// Each colorize menu opens only if its object exists and has an ArtColorizeController, and
		// each menu targets its own blade.
		if (colorizeRight != null && colorizeRight.GetComponent<ArtColorizeController> ()) {
			colorizeRight.GetComponent<ArtColorizeController> ().SetTheTargetSprite (RightBlade);
			colorizeRight.GetComponent<ArtColorizeController> ().SetTheTargetWeapon (gameObject);
			colorizeRight.GetComponent<ArtColorizeController> ().btnShowColorizeMenu ();
		}
		Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().ShowTips ("Choose the Color");
	}


	private void Update ()
	{
		
		if (GetComponent<AWeaponController> ().IsActive) {
			// Strongest tier first: a shake past several thresholds triggers only the highest tier
			// not silenced.
			if (Input.acceleration.sqrMagnitude > hSens + a_ConfBasicFunction.sensetivityFactor) {
				// Silence length is the tier sensitivity divided by sensetivityFactor, e.g. 7 / 10
				// = 0.7 s for a hard swing.
				AfterHitSilenceMaker (3, hardSensetivity / sensetivityFactor);
				a_Source.PlayOneShot (hardSwings [Random.Range (0, hardSwings.Length)]);
				Camera.main.GetComponent<a_ConfBasicFunction> ().FlashlightDisable ();
				Camera.main.GetComponent<a_ConfBasicFunction> ().FlashlightEnable (0.1f);
				Camera.main.GetComponent<a_ConfBasicFunction> ().DoVibrate (100L);
				Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().ShowTips ("very good, click to off");
			} else if (Input.acceleration.sqrMagnitude > mSens + a_ConfBasicFunction.sensetivityFactor) {
				AfterHitSilenceMaker (2, mediumSensetivity / sensetivityFactor);
				a_Source.PlayOneShot (mediumSwings [Random.Range (0, mediumSwings.Length)]);
				Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().ShowTips ("good, try stronger");
			} else if (Input.acceleration.sqrMagnitude > lSens + a_ConfBasicFunction.sensetivityFactor) {
				AfterHitSilenceMaker (1, lowSensetivity / sensetivityFactor);
				a_Source.PlayOneShot (lowSwings [Random.Range (0, lowSwings.Length)]);
				// Only the weakest tier adds experience.
				A_Experience.IncreaseXp (1);
				Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().ShowTips ("try stronger");
			}
		}
	}

	public IEnumerator LeftSaberOn ()
	{
		
		// Each step adds 0.1 and waits 0.1 * Time.deltaTime seconds. At 60 frames per second that
		// is about 0.0017 s, under one frame, so the fill advances about once per frame and
		// completes in roughly ten frames.
		while (LeftBlade.GetComponent<Image> ().fillAmount < 1f) {
			LeftBlade.GetComponent<Image> ().fillAmount += 0.1f;
			yield return new WaitForSeconds (0.1f * Time.deltaTime);
		}
	}

	public IEnumerator LeftSaberOff ()
	{
		
		while (LeftBlade.GetComponent<Image> ().fillAmount > 0f) {
			LeftBlade.GetComponent<Image> ().fillAmount -= 0.1f;
			yield return new WaitForSeconds (0.1f * Time.deltaTime);
		}
	}

	public IEnumerator RightSaberOn ()
	{
		
		while (RightBlade.GetComponent<Image> ().fillAmount < 1f) {
			RightBlade.GetComponent<Image> ().fillAmount += 0.1f;
			yield return new WaitForSeconds (0.1f * Time.deltaTime);
		}
	}

	public IEnumerator RightSaberOff ()
	{
		
		while (RightBlade.GetComponent<Image> ().fillAmount > 0f) {
			RightBlade.GetComponent<Image> ().fillAmount -= 0.1f;
			yield return new WaitForSeconds (0.1f * Time.deltaTime);
		}
	}

	/// <summary>
	/// Mode 1, 2 or 3 silences that tier alone; any other value, such as the 0 used at power-on,
	/// silences all three.
	/// </summary>
	public void AfterHitSilenceMaker (int mode, float time)
	{
		if (mode == 1) {
			lSens = 20f;
		} else if (mode == 2) {
			mSens = 20f;
		} else if (mode == 3) {
			hSens = 20f;
		} else {
			lSens = 20f;
			mSens = 20f;
			hSens = 20f;
		}
		// Every call queues its own reset, and each reset restores all three thresholds.
		Invoke ("AfterHitSilenceRemover", time);
	}

	public void AfterHitSilenceRemover ()
	{
		lSens = lowSensetivity;
		mSens = mediumSensetivity;
		hSens = hardSensetivity;
	}

	/// <summary>
	/// Acts only when the left fill is at a limit: fully empty to light the blade, fully full to
	/// put it out. A press during the animation does nothing.
	/// </summary>
	public void WeaponButtonLeft ()
	{
		
		if (!LeftBladeIsActive) {
			if (LeftBlade.GetComponent<Image> ().fillAmount <= 0f) {
				// Starting and stopping by name lets StopCoroutine with a string cancel this
				// blade's fill still in progress without touching the right blade's.
				StopCoroutine ("LeftSaberOn");
				StopCoroutine ("LeftSaberOff");
				StartCoroutine ("LeftSaberOn");
				// This runs before the left flag is set, so it is true only when both blades were
				// off. The hum and start silence therefore begin once, with the first blade.
				if (!LeftBladeIsActive && !RightBladeIsActive) {
					AfterHitSilenceMaker (0, startSilence);
					a_LoopSource.Play ();
				}
				LeftBladeIsActive = true;
				GetComponent<AWeaponController> ().IsActive = true;
				a_Source.PlayOneShot (leftOn);
				Camera.main.GetComponent<a_ConfBasicFunction> ().FlashlightEnable (0.05f);
				if (!RightBladeIsActive) {
					Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().ShowTips ("Choose another Color");
				} else {
					Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().ShowTips ("Make a swing");
				}
			}
		} else {if (LeftBlade.GetComponent<Image> ().fillAmount >= 1f) {
				StopCoroutine ("LeftSaberOn");
				StopCoroutine ("LeftSaberOff");
				StartCoroutine ("LeftSaberOff");
				LeftBladeIsActive = false;
				// This runs after the left flag is cleared, so the hum stops only if the right
				// blade is already off.
				if (!LeftBladeIsActive && !RightBladeIsActive) {
					a_LoopSource.Stop ();
				}
				// While the right blade is still lit, the weapon stays active and swings keep
				// registering.
				if (!RightBladeIsActive) {
					GetComponent<AWeaponController> ().IsActive = false;
					Camera.main.GetComponent<a_ConfBasicFunction> ().FlashlightDisable (0.25f);
				}
				a_Source.PlayOneShot (leftOff);
				Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().GotIt ();
			}
		}
	}

	/// <summary>
	/// Mirror of WeaponButtonLeft for the right blade, with the same fill-limit checks and the same
	/// shared hum and IsActive rules.
	/// </summary>
	public void WeaponButtonRight ()
	{
		
		if (!RightBladeIsActive) {
			if (RightBlade.GetComponent<Image> ().fillAmount <= 0f) {
				StopCoroutine ("RightSaberOff");
				StopCoroutine ("RightSaberOn");
				StartCoroutine ("RightSaberOn");
				if (!LeftBladeIsActive && !RightBladeIsActive) {
					AfterHitSilenceMaker (0, startSilence);
					a_LoopSource.Play ();
				}
				RightBladeIsActive = true;
				a_Source.PlayOneShot (rightOn);
				Camera.main.GetComponent<a_ConfBasicFunction> ().FlashlightEnable (0.05f);
				GetComponent<AWeaponController> ().IsActive = true;
				if (!LeftBladeIsActive) {
					Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().ShowTips ("Choose another Color");
				} else {
					Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().ShowTips ("Make a swing");
				}
			}
		} else {if (RightBlade.GetComponent<Image> ().fillAmount >= 1f) {
				StopCoroutine ("RightSaberOff");
				StopCoroutine ("RightSaberOn");
				StartCoroutine ("RightSaberOff");
				RightBladeIsActive = false;
				if (!LeftBladeIsActive && !RightBladeIsActive) {
					a_LoopSource.Stop ();
				}
				a_Source.PlayOneShot (rightOff);
				if (!LeftBladeIsActive) {
					GetComponent<AWeaponController> ().IsActive = false;
					Camera.main.GetComponent<a_ConfBasicFunction> ().FlashlightDisable (0.25f);
				}
				Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().GotIt ();
			}
		}
	}
}
