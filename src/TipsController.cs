/*
 * Shows a tip label for the current weapon and pulses its alpha until the player dismisses it.
 * Dismissal is stored in PlayerPrefs under the instance ID of AWeaponController.CurrentWeapon.
 * OnEnable and ShowTips both check that key, so a dismissed tip deactivates itself the next time
 * it is enabled. Flashing runs while the tip is enabled and is stopped in OnDisable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TipsController : MonoBehaviour
{
    /// <summary>
    /// Starts false, so the pulse begins by fading out.
    /// </summary>
    bool direction;
    public float frame = 0.05f;
    /// <summary>
    /// Alpha change per tick. With 0.01 every 0.05 seconds, a full swing from 1 to 0 takes about
    /// 100 ticks, around five seconds.
    /// </summary>
    public float step = 0.01f;

    public void GotIt()
    {
        gameObject.SetActive(false);
        // The key is the weapon's instance ID as a string, the same key that OnEnable and ShowTips
        // read.
        PlayerPrefs.SetInt(AWeaponController.CurrentWeapon.GetInstanceID().ToString(), 1);
    }

    public void ShowTips(string str)
    {
        // The text changes only while the tip has not been dismissed; a dismissed tip keeps its
        // old text.
        if (PlayerPrefs.GetInt(AWeaponController.CurrentWeapon.GetInstanceID().ToString() , 0) == 0)
        {
            GetComponent<Text>().text = str;
        }
    }

    public void OnEnable()
    {
        if (PlayerPrefs.GetInt(AWeaponController.CurrentWeapon.GetInstanceID().ToString(), 0) == 0)
        {
            StartCoroutine("Flashing");
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    public void OnDisable()
    {
        StopCoroutine("Flashing");
    }

    IEnumerator Flashing()
    {
        while (true)
        {
            if (direction == true)
            {
                GetComponent<Text>().color = new Color(GetComponent<Text>().color.r, GetComponent<Text>().color.g, GetComponent<Text>().color.b, GetComponent<Text>().color.a + step);
                // The outline follows at half the text alpha plus step; for example, a text alpha
                // of 0.6 gives an outline alpha of 0.31.
                GetComponent<Outline>().effectColor = new Color(GetComponent<Outline>().effectColor.r, GetComponent<Outline>().effectColor.g, GetComponent<Outline>().effectColor.b, GetComponent<Text>().color.a/2 + step);
                if (GetComponent<Text>().color.a >= 1f)
                {
                    direction = false;
                }
            }
            else
            {
                GetComponent<Text>().color = new Color(GetComponent<Text>().color.r, GetComponent<Text>().color.g, GetComponent<Text>().color.b, GetComponent<Text>().color.a - step);
                GetComponent<Outline>().effectColor = new Color(GetComponent<Outline>().effectColor.r, GetComponent<Outline>().effectColor.g, GetComponent<Outline>().effectColor.b, GetComponent<Text>().color.a/2 - step);
                // Direction flips once alpha reaches or passes 0, so alpha can sit just below 0
                // for one tick before it rises again.
                if (GetComponent<Text>().color.a <= 0f)
                {
                    direction = true;
                }
            }
            yield return new WaitForSeconds(frame);
        }
    }
}
