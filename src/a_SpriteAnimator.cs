/*
 * While IsAnimated is set at enable, cycles the Image through frames every speed seconds. count
 * persists, so playback resumes where it left off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class a_SpriteAnimator : MonoBehaviour
{
	public bool IsAnimated;
	public Sprite[] frames;
	public float speed = 0.05f;
	private Sprite lastFrame;
	private bool firstStep;
	private int count;

	public void OnEnable ()
	{
		if (IsAnimated) {
			StartCoroutine ("Animate");
		}
	}

	IEnumerator Animate ()
	{
		while (true) {
			if (count > frames.Length - 1) {
				count = 0;
			}
			gameObject.GetComponent<Image> ().sprite = frames [count];
			lastFrame = frames [count++];
			yield return new WaitForSeconds (speed);
		}
	}
}
