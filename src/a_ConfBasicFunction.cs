/*
 * Drives a settings screen of cycling options: vibration, flashlight, sensitivity and background.
 * Each option is an a_Switcher whose index is restored from PlayerPrefs under the text of its name
 * label, then wrapped into range, shown and saved again. RecalculateAll runs at Start and on every
 * switcher or slider change. It applies the chosen background sprite and sets the shared
 * sensitivity factor. If the flashlight is switched on without permission or hardware, it forces
 * the option off and requests the permissions. The Flashlight and DoVibrate methods act only when
 * the matching option and the device allow.
 */
using UnityEngine;
using UnityEngine.UI;
using BravoMex.AndroidGoodies;

public class a_ConfBasicFunction : MonoBehaviour
{
    public GameObject vibrate;
    public GameObject flashlight;
    public GameObject sensetivity;
    public GameObject backgrounds;
    /// <summary>
    /// Labels for the background option; each index also picks from backgroundsSprites, so that
    /// array needs an entry for every label.
    /// </summary>
    public string[] backgroundVariables;

    public string[] vibrateVariables = { "Off", "On" };
    public string[] flashlightVariables = { "Off", "On" };
    /// <summary>
    /// Order matters here: RecalculateAll maps indexes 0 to 4 onto sensitivity factors 3 down to
    /// -1.
    /// </summary>
    public string[] sensetivityVariables = { "Lowest", "Low", "Normal", "High", "Highest" };

    public Image background;
    public Sprite[] backgroundsSprites;

	// Use this for initialization
	public void Start ()
    {
        
		// Init restores each index from its saved label or from the default. RecalculateSwitcher
		// then wraps the index into range and saves its label.
		InitSwitcher(vibrate, vibrateVariables);
        InitSwitcher(flashlight, flashlightVariables);
        InitSwitcher(sensetivity, sensetivityVariables);
        InitSwitcher(backgrounds, backgroundVariables);
		RecalculateSwitcher(flashlight, flashlightVariables);
		RecalculateSwitcher(vibrate, vibrateVariables);
		RecalculateSwitcher(sensetivity, sensetivityVariables);
		RecalculateSwitcher(backgrounds, backgroundVariables);

        // Without both permissions or a flashlight, a saved On turns into Off at start. Since the
        // index is then 0, RecalculateAll makes no permission request.
        if (CheckFlashlightPermissions() == false || AGFlashLight.HasFlashlight() == false)
        {
            flashlight.GetComponent<a_Switcher>().variable = 0;
            RecalculateSwitcher(flashlight, flashlightVariables);
        }
        // The background sprite and the sensitivity factor follow the options from the first frame.
        RecalculateAll();
	}
	
    public void RecalculateAll()
    {
        // Switchers
        RecalculateSwitcher(flashlight, flashlightVariables);
        RecalculateSwitcher(vibrate, vibrateVariables);
        RecalculateSwitcher(sensetivity, sensetivityVariables);
        RecalculateSwitcher(backgrounds, backgroundVariables);

        // Если нет разрешения на вспышку или она отключена - ее нельзя включить
        if (CheckFlashlightPermissions() == false || AGFlashLight.HasFlashlight() == false)
        {
            // The permission request is only made when the player tries to turn the flashlight on.
            // Its callback sets the switcher to 1 if nothing was denied and there is a flashlight.
            if (flashlight.GetComponent<a_Switcher>().variable != 0)
            {
                flashlight.GetComponent<a_Switcher>().variable = 0;
                RecalculateSwitcher(flashlight, flashlightVariables);
                // Запрашиваем разрешения
                var requestPerms = new[]
                {
                    "android.permission.FLASHLIGHT",
                    "android.permission.CAMERA"
                };
                // The callback runs later, so the switcher stays Off until the results arrive.
                AGPermissions.RequestPermissions(requestPerms, FlashlightPermissionCallBack);
            }
        }
        // The index was wrapped just above, so it stays within the label count.
        background.sprite = backgroundsSprites[backgrounds.GetComponent<a_Switcher>().variable];

        // Higher sensitivity choices give lower factors: Lowest 3, Low 2, Normal 1, High 0,
        // Highest -1. Any other index leaves the factor unchanged.
        if (sensetivity.GetComponent<a_Switcher>().variable == 0)
        {
            sensetivityFactor = 3f;
        }
        else if (sensetivity.GetComponent<a_Switcher>().variable == 1)
        {
            sensetivityFactor = 2f;
        }
        else if (sensetivity.GetComponent<a_Switcher>().variable == 2)
        {
            sensetivityFactor = 1f;
        }
        else if (sensetivity.GetComponent<a_Switcher>().variable == 3)
        {
            sensetivityFactor = 0f;
        }
        else if (sensetivity.GetComponent<a_Switcher>().variable == 4)
        {
            sensetivityFactor = -1f;
        }
    }

    /// <summary>
    /// Turns the torch on only when both permissions are granted, the hardware exists and the
    /// option is On.
    /// </summary>
    public void FlashlightEnable()
    {
        if (CheckFlashlightPermissions() == true && AGFlashLight.HasFlashlight() == true)
        {
            if (flashlight.GetComponent<a_Switcher>().variable == 1)
            {
                AGFlashLight.Enable();
            }
        }
    }
    /// <summary>
    /// Calls FlashlightEnable by name after time seconds through MonoBehaviour.Invoke.
    /// </summary>
    public void FlashlightEnable(float time)
    {
        Invoke("FlashlightEnable", time);
    }
    /// <summary>
    /// Turning off ignores the option value, so the torch can still be switched off after the
    /// option went to Off.
    /// </summary>
    public void FlashlightDisable()
    {
        if (CheckFlashlightPermissions() == true && AGFlashLight.HasFlashlight() == true)
        {
            AGFlashLight.Disable();
        }
    }
    public void FlashlightDisable(float time)
    {
        Invoke("FlashlightDisable", time);
    }

    public bool CheckFlashlightPermissions()
    {
        if (AGPermissions.IsPermissionGranted("android.permission.CAMERA") && AGPermissions.IsPermissionGranted("android.permission.FLASHLIGHT"))
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// Any single denial turns the flashlight off. It is set on only when every requested
    /// permission came back not denied and the device has a flashlight.
    /// </summary>
    void FlashlightPermissionCallBack(AGPermissions.PermissionRequestResult[] data)
    {
        foreach (var result in data)
        {
            if (result.Status == AGPermissions.PermissionStatus.Denied)
            {
                flashlight.GetComponent<a_Switcher>().variable = 0;
                RecalculateSwitcher(flashlight, flashlightVariables);
                return;
            }
        }

        // A request only starts from an attempt to switch On, so granted permissions restore On if
        // there is hardware.
        flashlight.GetComponent<a_Switcher>().variable = AGFlashLight.HasFlashlight() ? 1 : 0;
        RecalculateSwitcher(flashlight, flashlightVariables);
    }

    /// <summary>
    /// Both overloads vibrate only when the vibrate option is at index 1, On; the long form passes
    /// time to AGVibrator.
    /// </summary>
    public void DoVibrate()
    {
        if (vibrate.GetComponent<a_Switcher>().variable == 1)
        {
            Handheld.Vibrate();
        }
    }
    public void DoVibrate(long time)
    {
        if (vibrate.GetComponent<a_Switcher>().variable == 1)
        {
            AGVibrator.Vibrate(time);
        }
    }

    /// <summary>
    /// Reads the label saved under the text of the switcher's name label and takes the first array
    /// entry equal to it. If no entry matches, it saves, shows and selects the label at
    /// defaultVariable.
    /// </summary>
    void InitSwitcher(GameObject obj, string[] variables)
    {
        Text txt;
        Text varTxt;

        txt = obj.GetComponent<a_Switcher>().name;
        varTxt = obj.GetComponent<a_Switcher>().varText;
        if (obj.GetComponent<a_Switcher>() != null)
        {
            for (int j = 0; j < variables.Length; j++)
            {
                // Labels are compared as text, so renaming an entry makes older saves fall back to
                // the default.
                if (variables[j] == PlayerPrefs.GetString(txt.text, "null"))
                {
                    varTxt.text = variables[j];
                    obj.GetComponent<a_Switcher>().variable = j;
                    return;
                }
            }
            int variable = obj.GetComponent<a_Switcher>().defaultVariable;
            PlayerPrefs.SetString(txt.text, variables[variable]);
            varTxt.text = variables[variable];
            obj.GetComponent<a_Switcher>().variable = variable;
        }
        else
        {
            Debug.Log("There is no Switcher");
        }
    }

    /// <summary>
    /// Any index at or past the end becomes 0 and any negative one becomes the last. With five
    /// sensitivity labels, 5 becomes 0 and -1 becomes 4.
    /// </summary>
    void RecalculateSwitcher(GameObject obj, string[] variables)
    {
        if (obj.GetComponent<a_Switcher>().variable >= variables.Length)
        {
            obj.GetComponent<a_Switcher>().variable = 0;
        }
        else if (obj.GetComponent<a_Switcher>().variable < 0)
        {
            obj.GetComponent<a_Switcher>().variable = (variables.Length - 1);
        }
        obj.GetComponent<a_Switcher>().varText.text = variables[obj.GetComponent<a_Switcher>().variable];
        PlayerPrefs.SetString(obj.GetComponent<a_Switcher>().name.text, obj.GetComponent<a_Switcher>().varText.text);
    }

    /// <summary>
    /// Puts the value saved under the name label's text on the slider, or defaultVariable if none
    /// is saved, and returns it; the incoming target is overwritten.
    /// </summary>
    float InitSlider(GameObject obj, float target)
    {
        Text txt;

        txt = obj.GetComponent<a_Slider>().name;

        if (obj.GetComponent<a_Slider>() != null)
        {
            obj.GetComponent<a_Slider>().slider.value = PlayerPrefs.GetFloat(txt.text, obj.GetComponent<a_Slider>().defaultVariable);
            target = obj.GetComponent<a_Slider>().slider.value;
            return target;
        }
        else
        {
            Debug.Log("There is no Slider");
            return 0;
        }
    }
    
    /// <summary>
    /// Returns the slider's current value after saving it under the name label's text.
    /// </summary>
    float RecalculateSlider(GameObject obj, float target)
    {
        target = obj.GetComponent<a_Slider>().slider.value;
        PlayerPrefs.SetFloat(obj.GetComponent<a_Slider>().name.text, obj.GetComponent<a_Slider>().slider.value);
        return target;
    }


    /// <summary>
    /// Shared by all instances and set in RecalculateAll, at start and on every step.
    /// </summary>
    public static float sensetivityFactor;

}
