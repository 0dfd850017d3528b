/*
 * Lets the player pick a colour from a palette of buttons and copies that button's hue shift,
 * saturation, brightness and alpha onto the target images and onto the colorize button's own
 * "Image" child. Opening the menu switches the target weapon's blade off and shows the palette's
 * parent. Picking a colour switches the blade back on, hides the palette and shows the colorize
 * button again. The left or right blade of a staff weapon is chosen by the name of the palette's
 * grandparent object. The target images and weapon must be set through the setters before either
 * path runs.
 */
using UnityEngine.UI;
using UnityEngine;

public class ArtColorizeController : MonoBehaviour {

    public GameObject[] colorizeButtons;
    public GameObject btnColorize;
    Image[] targetSprites;
    GameObject targetWeapon;
    string txt;

    /// <summary>
    /// The number indexes colorizeButtons, and each value comes from the first _2dxFX_HSV found on
    /// that button or its children; for example, 2 copies from colorizeButtons[2].
    /// </summary>
    public void btnChooseTheColor(int number)
    {       
        foreach (Image spr in targetSprites)
        {
            spr.GetComponent<_2dxFX_HSV>()._HueShift = colorizeButtons[number].GetComponentInChildren<_2dxFX_HSV>()._HueShift;
            spr.GetComponent<_2dxFX_HSV>()._Saturation = colorizeButtons[number].GetComponentInChildren<_2dxFX_HSV>()._Saturation;
            spr.GetComponent<_2dxFX_HSV>()._ValueBrightness = colorizeButtons[number].GetComponentInChildren<_2dxFX_HSV>()._ValueBrightness;
            spr.GetComponent<_2dxFX_HSV>()._Alpha = colorizeButtons[number].GetComponentInChildren<_2dxFX_HSV>()._Alpha;
        }
        
        btnColorize.transform.Find("Image").GetComponent<_2dxFX_HSV>()._HueShift = colorizeButtons[number].GetComponentInChildren<_2dxFX_HSV>()._HueShift;
        btnColorize.transform.Find("Image").GetComponent<_2dxFX_HSV>()._Saturation = colorizeButtons[number].GetComponentInChildren<_2dxFX_HSV>()._Saturation;
        btnColorize.transform.Find("Image").GetComponent<_2dxFX_HSV>()._ValueBrightness = colorizeButtons[number].GetComponentInChildren<_2dxFX_HSV>()._ValueBrightness;
        btnColorize.transform.Find("Image").GetComponent<_2dxFX_HSV>()._Alpha = colorizeButtons[number].GetComponentInChildren<_2dxFX_HSV>()._Alpha;
        btnColorize.GetComponent<Button>().enabled = true;
        // The weapon is switched back on before the palette hides.
        OnCurrentWeapon();
        // Deactivating the parent also disables this object, so OnDisable hides btnColorize; the
        // next line must come after this one to show it again.
        transform.parent.gameObject.SetActive(false);
        btnColorize.SetActive(true);
    }
   
    void OnEnable()
    {
        // Keeps the palette visible and the colorize button non-interactive while this menu is
        // enabled.
        transform.parent.gameObject.SetActive(true);
        btnColorize.GetComponent<Button>().enabled = false;
    }
    void OnDisable()
    {
        btnColorize.SetActive(false);
    }

    /// <summary>
    /// Copies the references into a new array, so later changes to the caller's array do not change
    /// the targets; an empty array leaves only the colorize button to be recoloured.
    /// </summary>
    public void SetTheTargetSprite(Image[] sprs)
    {
        int i = 0;
        targetSprites = new Image[sprs.Length];
        foreach (Image spr in sprs)
        {
            targetSprites[i++] = spr;
        }
    }
    public void SetTheTargetSprite(Image spr)
    {
        targetSprites = new Image[1];
        targetSprites[0] = spr;
    }
    public void SetTheTargetWeapon(GameObject obj)
    {
        targetWeapon = obj;
    }

    /// <summary>
    /// The blade is switched off first, then the palette is shown; the button stays hidden until a
    /// colour is picked.
    /// </summary>
    public void btnShowColorizeMenu()
    {
        OffCurrentWeapon();
        transform.parent.gameObject.SetActive(true);
        btnColorize.GetComponent<Button>().enabled = false;
        btnColorize.SetActive(false);
    }
    public void OnCurrentWeapon()
    {
        // Acts only on an active and enabled AWeaponController, and only turns a blade on if it is
        // currently off. Any grandparent name other than "ArtColorizeLeft" is treated as the right
        // side here.
        if (targetWeapon.GetComponent<AWeaponController>() && targetWeapon.GetComponent<AWeaponController>().isActiveAndEnabled)
        {
            if (targetWeapon.GetComponent<AWeaponLightsaberStaff>())
            {
                if (transform.parent.parent.name == "ArtColorizeLeft")
                {
                    if (!targetWeapon.GetComponent<AWeaponLightsaberStaff>().LeftBladeIsActive)
                        targetWeapon.transform.Find("LeftButton").GetComponent<Button>().onClick.Invoke();
                    
                }
                else
                if (!targetWeapon.GetComponent<AWeaponLightsaberStaff>().RightBladeIsActive)                  
                    targetWeapon.transform.Find("RightButton").GetComponent<Button>().onClick.Invoke();
            }
            else
            if (targetWeapon.GetComponent<AWeaponLightsaberTriple>() && !targetWeapon.GetComponent<AWeaponController>().IsActive)
                    targetWeapon.GetComponent<AWeaponLightsaberTriple>().BtnWeaponAutoOn();
            else
            if (!targetWeapon.GetComponent<AWeaponController>().IsActive && targetWeapon.GetComponent<AWeaponLightsaber>())
                targetWeapon.GetComponent<AWeaponLightsaber>().WeaponButton();
        }       
    }
    /// <summary>
    /// Mirrors OnCurrentWeapon but turns blades off. For a staff, the grandparent name must be
    /// exactly "ArtColorizeLeft" or "ArtColorizeRight", or no blade changes.
    /// </summary>
    public void OffCurrentWeapon()
    {
        if (targetWeapon.GetComponent<AWeaponController>() && targetWeapon.GetComponent<AWeaponController>().isActiveAndEnabled)
        {
            if (targetWeapon.GetComponent<AWeaponLightsaberStaff>())
            {
                if (transform.parent.parent.name == "ArtColorizeLeft" &&
                    targetWeapon.GetComponent<AWeaponLightsaberStaff>().LeftBladeIsActive)
                        targetWeapon.transform.Find("LeftButton").GetComponent<Button>().onClick.Invoke();
                if (transform.parent.parent.name == "ArtColorizeRight" &&
                    targetWeapon.GetComponent<AWeaponLightsaberStaff>().RightBladeIsActive)
                        targetWeapon.transform.Find("RightButton").GetComponent<Button>().onClick.Invoke();
            }
            else
            if (targetWeapon.GetComponent<AWeaponLightsaberTriple>() &&
                    targetWeapon.GetComponent<AWeaponController>().IsActive)              
                    targetWeapon.GetComponent<AWeaponLightsaberTriple>().OffSaber();
            else
            if (targetWeapon.GetComponent<AWeaponController>().IsActive && targetWeapon.GetComponent<AWeaponLightsaber>())
                targetWeapon.GetComponent<AWeaponLightsaber>().WeaponButton();
            // The tip is shown whenever the outer check passes, even if no blade was switched off.
            Camera.main.GetComponent<GameController>().tipsOfWeapons.GetComponent<TipsController>().ShowTips("Choose the Color");
        }
    }
   
}
