/*
 * Shrinks the object to scaleDown while a pointer presses it, then sets it to scaleUp on release,
 * which gives press feedback.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AnimClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public Vector3 scaleDown = new Vector3(0.8f, 0.8f, 1f);
    public Vector3 scaleUp = new Vector3(1, 1, 1);

    public void OnPointerDown(PointerEventData ped)
    {
		transform.localScale = scaleDown;
	}
    public void OnPointerUp(PointerEventData ped)
    {
		transform.localScale = scaleUp;
	}
}
