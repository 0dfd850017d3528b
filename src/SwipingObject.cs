/*
 * Moves a UI element through three timed legs: from pointFrom to pointShow0 eased by
 * speedDecrease, a linear drift to pointShow1, then out to pointAway eased by speedIncrease. The
 * object destroys itself once all three durations have passed, or as soon as it is disabled.
 */
using UnityEngine;

public class SwipingObject : MonoBehaviour {
    public float speedFast;
    public float speedSlow;
    public float timeCome;
    public float timeShow;
    public float timeOut;

    public Transform pointFrom;
    public Transform pointShow0;
    public Transform pointShow1;
    public Transform pointAway;

    public AnimationCurve speedDecrease;
    public AnimationCurve speedIncrease;

    private float time = 0;
    private RectTransform rect;

    void Awake() {
        rect = GetComponent<RectTransform>();
    }

	// Update is called once per frame
	void Update () {
        time += Time.deltaTime;

        // The leg is picked from elapsed time; e.g. timeCome 0.5 and timeShow 2 put the element
        // halfway along the drift at 1.5 s.
        if (time <= timeCome)
            rect.localPosition = Vector2.Lerp(pointFrom.localPosition, pointShow0.localPosition, speedDecrease.Evaluate(Mathf.Clamp01(time / timeCome)));
        else if (time <= timeCome + timeShow)
            rect.localPosition = Vector2.Lerp(pointShow0.localPosition, pointShow1.localPosition, (time - timeCome) / timeShow);
        else if (time <= timeCome + timeShow + timeOut)
            rect.localPosition = Vector2.Lerp(pointShow1.localPosition, pointAway.localPosition, speedIncrease.Evaluate(Mathf.Clamp01((time - timeCome - timeShow) / timeOut)));

        if (time > timeCome + timeShow + timeOut)
            Destroy(gameObject);
    }

    void OnDisable() {
        Destroy(gameObject);
    }
}
