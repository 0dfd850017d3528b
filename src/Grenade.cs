/*
 * Runs a hold-and-release grenade. Pressing starts a looping clock sound and frame cycle.
 * Releasing switches to an alarm cycle and schedules Bang after countdown seconds, and Bang shows
 * the effect objects, flashes and vibrates. A press while running calls Stop instead, which
 * cancels the pending Bang and returns to the off frame. clockIsRunning gates every step.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

public class Grenade : MonoBehaviour
{
	public float clockStep = 1f;
	public float countdown;
	public float countdownStep = 1f;
	public GameObject[] fxs;
	public bool clockIsRunning;
	public AudioSource aSource;
	public GameObject offFrame;
	public GameObject[] alarmFrames;
	public GameObject[] clockFrames;
	public AudioClip bandSound;
	public AudioClip clockLoop;
	public AudioClip alarmSound;
	public AudioClip startSound;
	 private GameObject currentFrame;
	public void Start ()
	{
		aSource = GetComponent<AudioSource> ();
		// Looping applies to the clock and alarm clips that Tick sets; PlayOneShot sounds are
		// unaffected.
		aSource.loop = true;
		Initialize ();
	}

	void OnEnable ()
	{
		AWeaponController.CurrentWeapon = gameObject;
		Initialize ();
		// Turns back on the input that Bang disables.
		GetComponent<EventTrigger> ().enabled = true;
	}

	public void Initialize ()
	{
		if (currentFrame != null) {
			currentFrame.SetActive (false);
		}
		currentFrame = offFrame;
		currentFrame.SetActive (true);
		Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().ShowTips ("Touch and hold the screen");
	}

	/// <summary>
	/// Shows one frame every step seconds and wraps round: with three frames the order is 0, 1, 2,
	/// 0. It needs currentFrame to already hold a frame, which Initialize provides.
	/// </summary>
	IEnumerator Tick (AudioClip clp, GameObject[] frames, float step)
	{
		aSource.clip = clp;
		aSource.Play ();
		var pointer = 0;
		while (true) {

			currentFrame.SetActive (false);
			if (pointer > frames.Length - 1) {
				pointer = 0;
			}
			currentFrame = frames [pointer];
			currentFrame.SetActive (true);
			pointer++;
			yield return new WaitForSeconds (step);
		}
	}

	public void ButtonDown ()
	{
		if (!clockIsRunning) {
			if (startSound != null) {
				aSource.PlayOneShot (startSound);
			}
			clockIsRunning = true;
			StartCoroutine (Tick (clockLoop, clockFrames, clockStep));
			Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().ShowTips ("Release if you are ready");
		} else {
			// A second press aborts; the ButtonUp that follows then finds clockIsRunning false and
			// does nothing.
			Stop ();
		}
	}

	public void ButtonUp ()
	{
		if (clockIsRunning) {
			StopAllCoroutines ();
			aSource.Stop ();
			StartCoroutine (Tick (alarmSound, alarmFrames, countdownStep));
			// Bang checks clockIsRunning, so it does nothing if the grenade was reset before the
			// delay ran out.
			Invoke ("Bang", countdown);
			Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().ShowTips ("click to off");
		}
	}

	public void Bang ()
	{
		if (clockIsRunning) {
			StopAllCoroutines ();
			currentFrame.SetActive (false);
			aSource.Stop ();
			aSource.PlayOneShot (bandSound);
			foreach (GameObject fx in fxs)
				fx.SetActive (true);
			Camera.main.GetComponent<a_ConfBasicFunction> ().DoVibrate ();
			Camera.main.GetComponent<a_ConfBasicFunction> ().FlashlightEnable (0.1f);
			Camera.main.GetComponent<a_ConfBasicFunction> ().FlashlightDisable (0.4f);
			clockIsRunning = false;
			Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().ShowTips ("go back to menu");
			// Input stays off until the next OnEnable, so the grenade cannot restart after
			// exploding.
			GetComponent<EventTrigger> ().enabled = false;
		}
	}

	public void Stop ()
	{
		StopAllCoroutines ();
		CancelInvoke ("Bang");
		aSource.Stop ();
		if (startSound != null) {
			aSource.PlayOneShot (startSound);
		}
		clockIsRunning = false;
		Initialize ();
	}

	void OnDisable ()
	{
		Camera.main.GetComponent<GameController> ().tipsOfWeapons.GetComponent<TipsController> ().GotIt ();
		foreach (GameObject fx in fxs)
			fx.SetActive (false);
		Initialize ();
		clockIsRunning = false;
	}
}
