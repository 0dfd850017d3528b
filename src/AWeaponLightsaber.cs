/*
 * Runs a single-blade saber. WeaponButton toggles the blade images between empty and full fill
 * using stepped coroutines. While the sibling AWeaponController is active, Update reads the
 * accelerometer each frame and plays a swing sound from one of three strength tiers. After each
 * swing, AfterHitSilenceMaker raises that tier's threshold, and a delayed AfterHitSilenceRemover
 * puts all thresholds back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

public class AWeaponLightsaber : MonoBehaviour
{
	public GameObject colorizeLeft;
	private bool coroutineIsWorking;
	private AudioSource a_Source;
	private AudioSource a_LoopSource;
	/// <summary>
	/// These are the live thresholds compared with squared acceleration. Start copies them from the
	/// three configured sensitivities, and AfterHitSilenceMaker raises them to 20 for a while.
	/// </summary>
	public float lSens, mSens, hSens;
	public float startSilence;
	public float speedOnOff = 0.1f;
	public float stepOnOff = 0.1f;
	public float lowSensetivity = 2.5f;
	public float mediumSensetivity = 5f;
	public float hardSensetivity = 7f;
	/// <summary>
	/// Only used to turn a tier sensitivity into a silence length, e.g. hard 7 / 10 = 0.7 s. The
	/// thresholds in Update add the static a_ConfBasicFunction.sensetivityFactor instead.
	/// </summary>
	public float sensetivityFactor = 10f;
	public Image Blade;
	public Image[] Blades;
	public AudioClip sndOn;
	public AudioClip sndOff;
	public AudioClip[] lowSwings;
	public AudioClip[] mediumSwings;
	public AudioClip[] hardSwings;
	public AudioClip sndIdle;

	/// <summary>
	/// Empties every blade and clears IsActive, so the next WeaponButton press takes the power-on
	/// path, which needs fill at or below 0.
	/// </summary>
	public void LightSaberInitialize ()
	{
		Blade.fillAmount = 0f;
		foreach (Image current in Blades) {
			current.fillAmount = 0f;	
		}
		GetComponent<AWeaponController> ().IsActive = false;
	}

	public void OnEnable ()
	{
		AWeaponController.CurrentWeapon = gameObject;
		LightSaberInitialize ();
		Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().ShowTips ("Choose the Color");
		if (colorizeLeft != null && colorizeLeft.GetComponent<ArtColorizeController> ()) {
			colorizeLeft.GetComponent<ArtColorizeController> ().SetTheTargetSprite (Blade);
			colorizeLeft.GetComponent<ArtColorizeController> ().SetTheTargetWeapon (gameObject);
			colorizeLeft.GetComponent<ArtColorizeController> ().btnShowColorizeMenu ();
		}
	}
	public void Start ()
	{
		lSens = lowSensetivity;
		mSens = mediumSensetivity;
		hSens = hardSensetivity;
		a_Source = GetComponent<AudioSource> ();
		a_Source.playOnAwake = false;
		// The idle hum loops on the Blade object's AudioSource. This object's own source plays the
		// one-shot on, off and swing sounds.
		a_LoopSource = Blade.GetComponent<AudioSource> ();
		a_LoopSource.clip = sndIdle;
		a_LoopSource.loop = true;
		a_LoopSource.playOnAwake = false;
	
	}

	private void Update ()
	{
		
		if (GetComponent<AWeaponController> ().IsActive) {
			// Tiers are checked strongest first, so a big shake plays only one sound. While a tier
			// is silenced at 20, a strong shake falls through to a weaker tier still at its normal
			// value.
			if (Input.acceleration.sqrMagnitude > hSens + a_ConfBasicFunction.sensetivityFactor) {
				AfterHitSilenceMaker (3, hardSensetivity / sensetivityFactor);
				a_Source.PlayOneShot (hardSwings [Random.Range (0, hardSwings.Length)]);
				Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().GotIt ();
				Camera.main.GetComponent<a_ConfBasicFunction> ().FlashlightDisable ();
				Camera.main.GetComponent<a_ConfBasicFunction> ().FlashlightEnable (0.1f);
				Camera.main.GetComponent<a_ConfBasicFunction> ().DoVibrate (100L);
			} else if (Input.acceleration.sqrMagnitude > mSens + a_ConfBasicFunction.sensetivityFactor) {
				AfterHitSilenceMaker (2, mediumSensetivity / sensetivityFactor);
				a_Source.PlayOneShot (mediumSwings [Random.Range (0, mediumSwings.Length)]);
				Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().ShowTips ("try stronger");
			} else if (Input.acceleration.sqrMagnitude > lSens + a_ConfBasicFunction.sensetivityFactor) {
				AfterHitSilenceMaker (1, lowSensetivity / sensetivityFactor);
				a_Source.PlayOneShot (lowSwings [Random.Range (0, lowSwings.Length)]);
				Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().ShowTips ("try stronger");
				// Only the weakest tier grants experience.
				A_Experience.IncreaseXp (1);
			}
		}
	}

	public IEnumerator SaberOn (Image Blade)
	{
		// Adds stepOnOff every speedOnOff seconds until full; with both at 0.1 that is about ten
		// steps over one second. Image clamps fillAmount to 0..1, so the fill ends at exactly 1,
		// as WeaponButton's check expects.
		while (Blade.GetComponent<Image> ().fillAmount < 1f) {
			Blade.GetComponent<Image> ().fillAmount += stepOnOff;
			yield return new WaitForSeconds (speedOnOff);
		}
	}

	public IEnumerator SaberOff (Image Blade)
	{
		while (Blade.GetComponent<Image> ().fillAmount > 0f) {
			Blade.GetComponent<Image> ().fillAmount -= stepOnOff;
			yield return new WaitForSeconds (speedOnOff);
		}
	}

	/// <summary>
	/// Mode 1, 2 or 3 silences only that tier; any other mode silences all three. Every call queues
	/// its own reset, and each reset restores all three thresholds.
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
		Invoke ("AfterHitSilenceRemover", time);
	}

	public void AfterHitSilenceRemover ()
	{
		lSens = lowSensetivity;
		mSens = mediumSensetivity;
		hSens = hardSensetivity;
	}

	public void WeaponButton ()
	{
		
		// A press does nothing mid-animation: power-on needs the main blade fully empty and
		// power-off needs it fully full.
		if (!coroutineIsWorking) {
			if (!GetComponent<AWeaponController> ().IsActive) {
				if (Blade.GetComponent<Image> ().fillAmount <= 0f) {
					StopAllCoroutines ();
					StartCoroutine (SaberOn (Blade));
					foreach (Image current in Blades) {
						StartCoroutine (SaberOn (current));
					}
					a_Source.PlayOneShot (sndOn);
					// Mode 0 silences all tiers, so no swing registers during the first
					// startSilence seconds.
					AfterHitSilenceMaker (0, startSilence);
					GetComponent<AWeaponController> ().IsActive = true;
					a_LoopSource.Play ();
					Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().ShowTips ("Do swing");

					Camera.main.GetComponent<a_ConfBasicFunction> ().FlashlightEnable (0.05f);
				}
			} else {if (Blade.GetComponent<Image> ().fillAmount >= 1f) {
					StopAllCoroutines ();
					StartCoroutine (SaberOff (Blade));
					foreach (Image current in Blades) {
						
						StartCoroutine (SaberOff (current));
					}
					a_LoopSource.Stop ();
					a_Source.PlayOneShot (sndOff);
					GetComponent<AWeaponController> ().IsActive = false;
					Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().ShowTips ("Click on the screen");

					Camera.main.GetComponent<a_ConfBasicFunction> ().FlashlightDisable (0.25f);
				}
			}
		}
	}
}
