/*
 * Confirmation panel for a rewarded ad. ArtRewardButton creates it and stores itself in the static
 * currentRewardButton. Accepting plays the ad; on success the panel hides, a PlayerPrefs flag is
 * saved under the button's name, and the button is destroyed. When offline, the message changes
 * and only the decline button remains.
 */
using UnityEngine.UI;
using UnityEngine;

public class ArtRewardBanner : MonoBehaviour
{
    public static GameObject currentRewardButton;
    public GameObject btnDecline;
    public GameObject btnAccept;
    public GameObject txt;
    // Use this for initialization
    void Start()
    { 
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            txt.GetComponent<Text>().text = "Please turn your internet on, and restart the game";           
            // The decline button takes the accept button's sprite because it is the only one left.
            btnDecline.GetComponent<Image>().sprite = btnAccept.GetComponent<Image>().sprite;
            btnAccept.SetActive(false);
        }
    }

    public void AcceptRewardAd()
    {
        // OnSuccess runs only if the provider calls it back.
        FindObjectOfType<MADProvider>().ShowRewardedAD(OnSuccess);     
    }

    void OnSuccess()
    {
        gameObject.SetActive(false); 
        // ArtRewardButton reads this key at Start to stay removed.
        PlayerPrefs.SetInt(currentRewardButton.transform.name, 1);
        Destroy(currentRewardButton);
    }

    public void DeclineRewardAd()
    {
        gameObject.SetActive(false);
    }

  
}
