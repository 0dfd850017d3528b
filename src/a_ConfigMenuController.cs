/*
 * Slides a menu panel in and out of view with legacy Animation clips. At Start the panel's anchors
 * place it one parent width to the right or left, depending on rightPosition, so it begins off
 * screen. Each move method sets its clip and plays it only when nothing is playing, so calls made
 * during a slide are ignored.
 */
using UnityEngine;

public class a_ConfigMenuController : MonoBehaviour
{
    public AnimationClip animLeftToCenter;
    public AnimationClip animCenterToLeft;
    public AnimationClip animCenterToRight;
    public AnimationClip animRightToCenter;

    public bool rightPosition;
    public bool active;

	// Use this for initialization
	void Start ()
    {
		if (rightPosition)
        {
            // Anchor x from 1 to 2 puts the panel wholly past the right edge; -1 to 0 puts it past
            // the left.
            gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(1, 0);
            gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(2, 1);
        }
        else
        {
            gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(-1, 0);
            gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);
        }
    }

    public void CenterToLeft()
    {
        if (gameObject.GetComponent<Animation>().isPlaying == false)
        {
            gameObject.GetComponent<Animation>().clip = animCenterToLeft;
            gameObject.GetComponent<Animation>().Play();
        }
    }
    public void LeftToCenter()
    {
        if (gameObject.GetComponent<Animation>().isPlaying == false)
        {
            gameObject.GetComponent<Animation>().clip = animLeftToCenter;
            gameObject.GetComponent<Animation>().Play();
        }
    }
    public void CenterToRight()
    {
        if (gameObject.GetComponent<Animation>().isPlaying == false)
        {
            gameObject.GetComponent<Animation>().clip = animCenterToRight;
            gameObject.GetComponent<Animation>().Play();
        }
    }
    public void RightToCenter()
    {
        if (gameObject.GetComponent<Animation>().isPlaying == false)
        {
            gameObject.GetComponent<Animation>().clip = animRightToCenter;
            gameObject.GetComponent<Animation>().Play();
        }
    }
}
