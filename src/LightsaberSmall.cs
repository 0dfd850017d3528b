/*
 * Turns a lightsaber blade on and off by stepping the Image fillAmount of Blade by 0.1 per tick.
 * It also plays the on or off sound and sets IsActive on the AWeaponController of the same object.
 * ChangeLsHue stores a new hue, turns the blade off and calls On two seconds later; On copies the
 * stored hue into the blade's _2dxFX_HSV before the blade grows again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LightsaberSmall : MonoBehaviour
{
    bool coroutineIsWorking = false;
    public AudioSource a_Source;
    public Image Blade;
    public AudioClip sndOn, sndOff;
    _2dxFX_HSV currentHue;
    public void ChangeLsHue(float hue)
    {
        currentHue = new _2dxFX_HSV();
        currentHue._HueShift = hue;
        Off();
        Invoke("On", 2f);
    }

    public void Awake()
    {
        a_Source = GetComponent<AudioSource>();
        a_Source.playOnAwake = false;
        // At first currentHue is the blade's own component, so On keeps the existing hue until
        // ChangeLsHue replaces it.
        currentHue = Blade.GetComponent<_2dxFX_HSV>();
    }

    public IEnumerator SaberOn()
    {
        while (Blade.GetComponent<Image>().fillAmount < 1f)
        {
            // Ten steps of 0.1 take the blade from empty to full; Image keeps fillAmount within 0
            // to 1.
            Blade.GetComponent<Image>().fillAmount += 0.1f;
            yield return new WaitForSeconds(0.1f * Time.deltaTime);
        }
    }

    public IEnumerator SaberOff()
    {
        while (Blade.GetComponent<Image>().fillAmount > 0f)
        {
            Blade.GetComponent<Image>().fillAmount -= 0.1f;
            yield return new WaitForSeconds(0.1f * Time.deltaTime);
        }
    }

    public void Off()
    {
        // Only a fully drawn blade on an active object is turned off; a blade in the middle of an
        // animation is left alone.
        if (Blade.GetComponent<Image>().fillAmount >= 1f && gameObject.activeSelf == true)
        {
            StopAllCoroutines();
            StartCoroutine(SaberOff());
            // Stops the source's own clip, which was started in On, then plays the off sound as a
            // one-shot.
            GetComponent<AudioSource>().Stop();
            a_Source.PlayOneShot(sndOff);
            GetComponent<AWeaponController>().IsActive = false;
        }
    }

    public void On()
    {
        // Needs an empty blade and IsActive false, so the delayed On from ChangeLsHue applies the
        // new hue only if both conditions hold after two seconds.
        if (GetComponent<AWeaponController>().IsActive == false && gameObject.activeSelf == true && Blade.GetComponent<Image>().fillAmount <= 0f)
        {
            Blade.GetComponent<_2dxFX_HSV>()._HueShift = currentHue._HueShift;
            StopAllCoroutines();
            StartCoroutine(SaberOn());
            a_Source.PlayOneShot(sndOn);
            GetComponent<AWeaponController>().IsActive = true;
            GetComponent<AudioSource>().Play();
        }
    }
}
