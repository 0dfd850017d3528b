/*
 * Drives a more-games button. ChangeTitle swaps the label either at once or, when smoothChange is
 * set, by hiding it, waiting appearInTime seconds, setting the stored text and showing it again
 * through the label's A_Desintegration2dObj. MoreGames marks the current bundle in PlayerPrefs and
 * opens the link.
 */
using UnityEngine;
using UnityEngine.UI;

public class A_MoreGames : MonoBehaviour
{
    public string link;
    public Text btnTitle;
    public bool smoothChange;
    public float appearInTime = 1f;
    public Text tips;
    string nextTitle;

    public void ChangeTitle(string txt)
    {
        // An unchanged title is ignored, so repeated refreshes that pass the same title start no
        // animation.
        if (btnTitle.text != txt)
        {
            nextTitle = txt;
            if (smoothChange == false)
            {
                btnTitle.text = nextTitle;
            }
            else
            {
                DisappearTitle();
                Invoke("AppearTitle", appearInTime);
            }
        }
    }


    public void DisappearTitle()
    {
        btnTitle.GetComponent<A_Desintegration2dObj>().DefaultDisappear();
    }

    public void AppearTitle()
    {
        btnTitle.text = nextTitle;
        btnTitle.GetComponent<A_Desintegration2dObj>().DefaultAppear();
    }

    public void MoreGames()
    {
        // Marks the promoted bundle with 1, which makes ChooseTheCurrentRemoteSettings skip it and
        // move on to the next entry.
        PlayerPrefs.SetInt(A_RemoteSettingsController.currentBundle, 1);
        Application.OpenURL(link);
    }
}
