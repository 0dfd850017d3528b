/*
 * Moves a UI text upward by height along curvUp, fades its alpha along curvHide after timeShown,
 * then destroys its object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class FlowingText : MonoBehaviour
{
    public Text txt;
    Color c;
    float timeUp;
    public float totalTime { get { return timeUp; } }

    public float timeShown = 2;
    public float timeHide = 3;
    public float height = 20;
    public AnimationCurve curvUp;
    public AnimationCurve curvHide;

    Vector2 startPos;
    Vector2 endPos;
    private void Awake()
    {
        txt = GetComponent<Text>();
        // Example: timeShown 2 and timeHide 3 give a total life of 5 seconds.
        timeUp = timeShown + timeHide;

        c = txt.color;
        startPos = txt.rectTransform.localPosition;
        endPos = startPos + Vector2.up * height;
    }

    /// <summary>
    /// Disabling the component removes the whole object rather than pausing the effect.
    /// </summary>
    void OnDisable()
    {
        Destroy(gameObject);
    }

    float t;
    void Update()
    {
        t += Time.deltaTime;

        txt.rectTransform.localPosition = Vector2.Lerp(startPos, endPos, curvUp.Evaluate(Mathf.Clamp01(t / timeUp)));

        if (t >= timeShown)
        {
            // The fade input runs 0→1 over timeHide, starting only once t reaches timeShown.
            c.a = curvHide.Evaluate(Mathf.Clamp01((t - timeShown) / timeHide));
            txt.color = c;
        }

        if (t > timeUp)
            Destroy(gameObject);
    }
}
