/*
 * Holds a named UI slider; any change reruns the main camera's settings recalculation.
 */
using UnityEngine;
using UnityEngine.UI;

public class a_Slider : MonoBehaviour
{
    public Text name;
    public Slider slider;

    public float defaultVariable = 1f;

    public void ValueChanged()
    {
        Camera.main.GetComponent<a_ConfBasicFunction>().RecalculateAll();
    }
    
}
