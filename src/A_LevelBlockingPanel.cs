/*
 * Removes this panel when it is enabled if the static player level meets its required level;
 * otherwise it shows the required level.
 */
using UnityEngine;
using UnityEngine.UI;

public class A_LevelBlockingPanel : MonoBehaviour
{
    public int requaredLevel;
    public Text txt;

	void OnEnable () {

        if (requaredLevel <= A_Experience.playerLevel)
        {
            Destroy(gameObject);
        }
	}

    private void Start()
    {
        txt.text = "required level " + requaredLevel.ToString();
    }
}
