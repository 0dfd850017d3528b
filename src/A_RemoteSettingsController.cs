/*
 * Every second while enabled, copies numbered remote-setting keys into PlayerPrefs, rebuilds
 * remoteButtons from them and marks the entries whose app is installed on Android. It then
 * promotes the first entry not yet marked, or restores the defaults captured in Awake when none is
 * left. Promoting slides the current banner out, swaps it for a sibling object by name, retitles
 * mgButton, points its link at the bundle's store page and changes the hue of ls. Refresh runs its
 * four steps in order because each one reads what the previous one wrote.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class A_RemoteSettingsController : MonoBehaviour
{
    /// <summary>
    /// Bundle of the entry being promoted. A_MoreGames writes 1 under this key when its link is
    /// opened.
    /// </summary>
    public static string currentBundle = "0";
    [System.Serializable]
    public struct remoteButton
    {
        public string title;
        public string bundle;
        public float lightsaberHue;
        public string objectName;
    }

    public MAdController mk;
    public RectTransform gameScreen;
    public GameObject[] needToOff;
    public A_MoreGames mgButton;
    public LightsaberSmall ls;
    public GameObject currentObject;
    public string[] remoteKeys;
    /// <summary>
    /// Number of numbered entries found by GetRemoteSettings; it bounds every loop over
    /// remoteButtons.
    /// </summary>
    int remoteBtnsCount;

    public remoteButton[] remoteButtons;
    string mgDefaultObject;
    string mgDefaultLink;
    string mgDefaultTitle;
    _2dxFX_HSV lsHueDefault;
    string nextObjectName;

    /// <summary>
    /// Keeps the banner from being scheduled more than once for the lifetime of this component.
    /// </summary>
    bool bannerWasShown;

    public void OnEnable()
    {
        StartCoroutine("Cycle");
    }

    IEnumerator Cycle()
    {
        // Refreshes once per second. The loop ends on its own when the object is deactivated,
        // because its coroutines stop then.
        while (gameObject.activeSelf)
        {
            Refresh();
            yield return new WaitForSeconds(1f);
        }
    }

    public void Awake()
    {
        // Captures the inspector values before any refresh changes them, so UseDefaults can
        // restore them. Only the hue shift is kept from the blade's HSV component.
        mgDefaultObject = currentObject.name;
        mgDefaultTitle = mgButton.btnTitle.text;
        mgDefaultLink = mgButton.link;
        lsHueDefault = new _2dxFX_HSV();
        lsHueDefault._HueShift = ls.Blade.GetComponent<_2dxFX_HSV>()._HueShift;
    }

    public void SwitchBanner()
    {
        ls.StopAllCoroutines();
        currentObject.SetActive(false);
        // Looks up the replacement by name among the siblings of the current object. If no sibling
        // has that name, Find returns null and this line throws.
        currentObject = currentObject.transform.parent.Find(nextObjectName).gameObject;
        currentObject.SetActive(true);
        currentObject.transform.parent.GetComponent<Animation>().Play("LeftToCenter");
    }

    public void UseDefaults()
    {
        // A title differing from the default means a promoted entry is showing. The slide-out
        // plays at once, and the banner swap is delayed by 1.5 seconds.
        if (mgDefaultTitle != mgButton.btnTitle.text)
        {
            currentObject.transform.parent.GetComponent<Animation>().Play("CenterToLeft");
            nextObjectName = mgDefaultObject;
            Invoke("SwitchBanner", 1.5f);
            mgButton.ChangeTitle(mgDefaultTitle);
            mgButton.link = mgDefaultLink;
            ls.ChangeLsHue(lsHueDefault._HueShift);
        }
        mgButton.tips.gameObject.SetActive(false);
    }

    public void Off()
    {
        // Hides the screen by scaling it to zero rather than deactivating it, so the Cycle
        // coroutine keeps running and a later On can restore the screen.
        gameObject.transform.localScale = Vector3.zero;
        foreach (GameObject gObj in needToOff)
        {
            gObj.SetActive(false);
        }

    }

    public void On()
    {
        gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        foreach (GameObject gObj in needToOff)
        {
            gObj.SetActive(true);
        }
        // Requests fresh remote values right away instead of waiting for the next scheduled fetch.
        RemoteSettings.ForceUpdate();
    }

    public void ShowBanner()
    {
        mk.ShowBanner();
    }

    // Remote-settings
    public void Refresh()
    {
        GetRemoteSettings();
        LoadRemoteSettings();
        CheckInstalledApp();
        ChooseTheCurrentRemoteSettings();
        
        // Checked on every refresh, so switching Off on remotely hides the screen within about a
        // second.
        if (RemoteSettings.GetBool("Off", false) == true)
        {
            Off();
        }    // Выключить игру (вообще убираем кнопотки, 
        if (RemoteSettings.GetBool("ShowAdmobBanner", false) == true && FindObjectOfType<MADProvider>() != null && FindObjectOfType<MADProvider>().adManager != null && bannerWasShown == false)
        {
            Invoke("ShowBanner",3f);
            bannerWasShown = true;
            // Shrinks gameScreen by a tenth on the side where mk places banners. For example,
            // anchorMax.y 0.9 leaves the top 10% free for a top banner.
            if (RemoteSettings.GetBool("PrepareScreenForAdmobBanner", false) == true)
            {
                if (mk.defaultBannerPosition == MAdController.AdPosition.Top)
                {
                    gameScreen.anchorMax = new Vector2(1f, 0.9f);
                }
                if (mk.defaultBannerPosition == MAdController.AdPosition.Bottom)
                {
                    gameScreen.anchorMin = new Vector2(0f, 0.1f);
                }
            }
        } // Добавление баннера из админ
    }

    public void UseTheRemoteSettings(remoteButton item)
    {
        // Only acts when the entry's title differs from the shown one, so the once-per-second
        // refresh does not replay the animation.
        if (item.title != mgButton.btnTitle.text)
        {
            currentObject.transform.parent.GetComponent<Animation>().Play("CenterToLeft");
            nextObjectName = item.objectName;
            Invoke("SwitchBanner", 1f);
            mgButton.tips.gameObject.SetActive(true);
            mgButton.ChangeTitle(item.title);
            // The store page address is built from the entry's bundle id.
            mgButton.link = "https://play.google.com/store/apps/details?id=" + item.bundle;
            currentBundle = item.bundle;
            ls.ChangeLsHue(item.lightsaberHue);
        }
    }

    public void CheckInstalledApp()
    {
        for (int i = 0; i < remoteBtnsCount; i++)
        {
            if (IsAppInstalled(remoteButtons[i].bundle))
            {
                PlayerPrefs.SetInt(remoteButtons[i].bundle, 1);
            }
        }
    }

    public void GetRemoteSettings()
    {
        // Reads entries 0, 1, 2 and so on until the first key in remoteKeys has no value for that
        // index. Because remoteBtnsCount is set before the check, it ends equal to the number of
        // entries found; for example, it is 3 when entries 0 to 2 exist.
        for (int c = 0; c >= 0; c++)
        {
            remoteBtnsCount = c;
            if (RemoteSettings.GetString(remoteKeys[0] + c.ToString(), string.Empty) == string.Empty)
            {
                break;
            }
            foreach (string str in remoteKeys)
            {
                // Any key other than the first that is missing is stored as "0".
                PlayerPrefs.SetString(str + c.ToString(), RemoteSettings.GetString(str + c.ToString(), "0"));
            }
        }
    }

    public void LoadRemoteSettings()
    {
        // Fills the array in reverse. With 3 entries, index 2 goes to slot 0 and index 0 goes to
        // slot 2, so the later scan tries the highest-numbered entry first.
        remoteButtons = new remoteButton[remoteBtnsCount];
        for (int i = 0; i < remoteBtnsCount; i++)
        {
            remoteButtons[remoteBtnsCount - i - 1].title = PlayerPrefs.GetString(remoteKeys[0] + i, string.Empty);
            remoteButtons[remoteBtnsCount - i - 1].bundle = PlayerPrefs.GetString(remoteKeys[1] + i, string.Empty);
            // The hue is parsed with the invariant culture, so a dot decimal reads the same on
            // every device locale. A stored value that is not a number throws here.
            remoteButtons[remoteBtnsCount - i - 1].lightsaberHue = float.Parse(PlayerPrefs.GetString(remoteKeys[2] + i, "1"), System.Globalization.CultureInfo.InvariantCulture);
            remoteButtons[remoteBtnsCount - i - 1].objectName = PlayerPrefs.GetString(remoteKeys[3] + i, string.Empty);
        }

    }

    public void ChooseTheCurrentRemoteSettings()
    {
        for (int i = 0; i < remoteBtnsCount; i++)
        {
            // Skips entries whose bundle is marked 1, whether the app is installed or its link was
            // opened.
            if (PlayerPrefs.GetInt(remoteButtons[i].bundle, 0)!=1)
            {
                UseTheRemoteSettings(remoteButtons[i]);
                return;
            }
        }
        UseDefaults();
    }

    /// <summary>
    /// Off Android this returns false, so no entry is marked installed there.
    /// </summary>
    public bool IsAppInstalled(string bundleID)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
            Debug.Log(" ********LaunchOtherApp ");
            AndroidJavaObject launchIntent = null;
            try
            {
                // getLaunchIntentForPackage yields null when the package is absent or has no
                // launchable activity, and a null intent is read as not installed.
                launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
            }
            catch (System.Exception ex)
            {
                Debug.Log("exception" + ex.Message);
            }

            if (launchIntent == null)
                return false;
            return true;
        }
        return false;
    }
}
