/*
 * Steps an option index right or left; the main camera's settings component then wraps it, shows
 * it and saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class a_Switcher : MonoBehaviour
{
    public int variable;
    public int defaultVariable;
    public Text name;
    public Text varText;

    public void SwitchRigth()
    {
        variable += 1;
        Camera.main.GetComponent<a_ConfBasicFunction>().RecalculateAll();
    }

    public void SwitchLeft()
    {
        variable -= 1;
        Camera.main.GetComponent<a_ConfBasicFunction>().RecalculateAll();
    }
}
