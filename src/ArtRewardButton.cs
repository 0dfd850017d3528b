/*
 * A reward-locked button that destroys itself once its PlayerPrefs flag is 1. Otherwise, clicking
 * it opens the reward panel and registers itself as the banner's current button.
 */
using UnityEngine;


public class ArtRewardButton : MonoBehaviour {
    public GameObject rewardPanel;
    // Use this for initialization
    void Start () {     
        if (PlayerPrefs.GetInt(gameObject.transform.name, 0) == 1)
        { Destroy(gameObject); }
    }
	
    public void CreateTheRewardPanel()
    {
        // Spawns the panel under the same parent, then zeroes its local position to centre it.
        var panel = Instantiate(rewardPanel,Vector3.zero,Quaternion.identity,transform.parent);       
        panel.GetComponent<RectTransform>().localPosition = Vector3.zero;
        panel.SetActive(true);
        ArtRewardBanner.currentRewardButton = gameObject;
    }
}
