/*
 * Two-state toggle: Switch flips switcher, and Refresh shows either the on or the off image and
 * label to match. It also shows clip only in the on state. Start applies the inspector value once.
 */
using UnityEngine;

public class A_Switcher : MonoBehaviour
{
    public GameObject on;
    public GameObject off;
    public GameObject onText;
    public GameObject offText;
    public GameObject clip;
    public bool switcher = true;
    public void Start()
    {
        Refresh();
    }

    public void Switch()
    {
        switcher = !switcher;
        Refresh();
    }

    public void Refresh()
    {
        if (switcher == true)
        {
            on.SetActive(true);
            off.SetActive(false);
            onText.SetActive(true);
            offText.SetActive(false);
            clip.SetActive(true);
        }
        else
        {
            off.SetActive(true);
            on.SetActive(false);
            onText.SetActive(false);
            offText.SetActive(true);
            clip.SetActive(false);
        }
    }
}
