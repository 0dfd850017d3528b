/*
 * Routes interstitial, rewarded and banner ad requests to AdMob or Unity Ads, and keeps one
 * instance alive across scene loads. String requests arriving through IADManager are mapped onto
 * the ADProvider overloads, which call the private _Show_ methods; default choices are bound as
 * delegates in SetupDefaultProviders during Awake. Setup runs two seconds after Start:
 * Initialization configures AdMob and subscribes to its events, then LaunchModule starts Unity
 * Ads. Every interstitial show restarts a countdown that Update uses to show a Unity interstitial
 * again, and reward callbacks wait in fields until the provider's close or finish event fires.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.Advertisements;
using admob;
using DockStation;

public class MAdController : Module, IADManager 
{
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }

    /// <summary>
    /// Maps the public banner positions to the AdMob plugin's position codes; ShowBanner indexes it
    /// directly, so each AdPosition value needs an entry here.
    /// </summary>
    private Dictionary<AdPosition, int> adPosition_AdMob = new Dictionary<AdPosition, int>()
    {
        {AdPosition.TopLeft, admob.AdPosition.TOP_LEFT },
        {AdPosition.Top, admob.AdPosition.TOP_CENTER },
        {AdPosition.TopRight, admob.AdPosition.TOP_RIGHT },
        {AdPosition.BottomLeft, admob.AdPosition.BOTTOM_LEFT },
        {AdPosition.Bottom, admob.AdPosition.BOTTOM_CENTER },
        {AdPosition.BottomRight, admob.AdPosition.BOTTOM_RIGHT }
    };

    /// <summary>
    /// Supported rewarded video network providers
    /// </summary>
    public enum ADProvider
    {
        AdMob,
        UnityAD
    }
    
    [SerializeField]
    private string[] adProviders = new string[] { "admob", "unity" };
    /// <summary>
    /// Provider strings accepted through IADManager; matching is exact and case-sensitive, and a
    /// string not found here falls through to the "default" and "random" checks.
    /// </summary>
    private Dictionary<string, ADProvider> dicStringToProvider = new Dictionary<string, ADProvider>()
    {
        { "admob", ADProvider.AdMob },
        { "unity", ADProvider.UnityAD },
    };

    [Header("General Settings")]

    [SerializeField]
    private bool isShowUnityAdInTimer = true;
    [SerializeField]
    private float showAdTime = 120;
    /// <summary>
    /// Seconds left before Update shows a Unity interstitial. The starting -1 keeps the timer idle
    /// until the first show call copies showAdTime into it.
    /// </summary>
    private float curTimeShowAd = -1;
    [SerializeField] 
    private ADProvider default_Banner_provider;
    [SerializeField]
    private ADProvider default_Interstitial_provider;
    [SerializeField]
    private ADProvider default_Reward_provider = ADProvider.UnityAD;

    private static MAdController inst;

    [Header("AdMob Settings")]
    [SerializeField]
    public AdPosition defaultBannerPosition = AdPosition.Bottom; 

    [SerializeField]
    private string idBaner;
    [SerializeField]
    private string idInterstitial;
    /// <summary>
    /// Set when an AdMob interstitial was requested before one was loaded, so the onAdLoaded event
    /// can show it as soon as it arrives.
    /// </summary>
    private bool showIntafterLoad = false;

    [Header("AD Priority")]

    [SerializeField]
    private uint priorityAdMob = 1;

    [SerializeField]
    private uint priorityUnityAD = 1;

    /// <summary>
    /// Set in the inspector or by a matching device ID in Initialization; it selects the test unit
    /// IDs and turns on the AdMob and Unity Ads test modes.
    /// </summary>
    public bool isTest = false;

    public string[] testDevicesIMEIs;

    protected override void Awake()
	{
        base.Awake();

        RegisterInterfaces(new System.Type[] { typeof(IADManager) });

        // Only the first instance becomes the persistent singleton and binds the default
        // delegates; a later copy destroys its whole GameObject, after it has already registered
        // its interface above.
        if (inst != null && inst != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            MAdController.inst = this;
            SetupDefaultProviders();
        }
    }

    #region IADManager

    string[] IADManager.GetADProviders()
    {
        return adProviders;
    }

    void IADManager.ShowInterstitial(string provider)
    {
        // Provider names in the lookup take precedence over the keywords; "default" uses the
        // delegate bound at Awake and "random" draws by priority. Any other string shows nothing.
        Debug.Log("Ad request. prov=" + provider, this);
        // if provider either given is a string
        if (dicStringToProvider.ContainsKey(provider))
        {
            ShowInterstitial(dicStringToProvider[provider]);
        }
        else if (provider == "default")    // direct call
        {
            _Show_Interstitial_Default();
        }
        else if(provider == "random")  // random call
        {
            ShowInterstitial(true);
        }
    }

    void IADManager.ShowRewardInterstitial(System.Action onSuccess, string provider)
    {
        if (dicStringToProvider.ContainsKey(provider))
        {
            ShowInterstitial(onSuccess, dicStringToProvider[provider]);
        }
        else if (provider == "default")
        {
            // "default" and "random" map onto the bool overload; an unrecognised name shows
            // nothing and onSuccess is never called.
            ShowInterstitial(onSuccess, false);
        }
        else if (provider == "random")
        {
            ShowInterstitial(onSuccess, true);
        }
    }

    string[] IADManager.GetBannerPositions()
    {
        // Returns the enum names in declaration order, which are exactly the position strings
        // ShowBanner accepts besides "default".
        return System.Enum.GetNames(typeof(AdPosition));
    }

    void IADManager.ShowBanner(string position, string provider)
    {
        AdPosition adPos = defaultBannerPosition;
        ADProvider adProvider = default_Banner_provider;
 
        // The position must match an AdPosition name exactly, so Enum.Parse throws for a name such
        // as "bottom"; an unknown provider instead falls back quietly to the default banner
        // provider.
        if(position != "default")
        {
            adPos = (AdPosition) System.Enum.Parse(typeof(AdPosition), position);
        }

        if(provider != "default" && dicStringToProvider.ContainsKey(provider))
        {
            adProvider = dicStringToProvider[provider];
        }

        ShowBanner(adPos, adProvider);
    }

    void IADManager.HideBanner(string provider)
    {
        ADProvider adProvider = default_Banner_provider;
        if (provider != "default" && dicStringToProvider.ContainsKey(provider))
        {
            adProvider = dicStringToProvider[provider];
        }

        HideBanner(adProvider);
    }

    void IADManager.ResetIDs()
    {
        ClearIDs();
    }

    #endregion

    private void Start()
    {
        // Setup is delayed two seconds and called by method name, so renaming the target method
        // stops initialization without any compile error.
        Invoke("ArtursInitialization", 2f);
    }

    public void ClearIDs()
    {
        // Has an effect on AdMob only when called before Initialization passes these IDs to
        // initAdmob.
        idBaner = idInterstitial = string.Empty;
    }

    #region Shortcut Interstitial Methods

    public void ShowInterstitial(bool random = true)
    {
        if (random)
        {
            _Show_Interstitial_Random();
        }
        else
        {
            _Show_Interstitial_Default();
        }
    }

    ///  <summary>
    ///  Show interstitial from specified provider 
    /// </summary>
    /// <param name="provider">Select ad provider</param>
    public void ShowInterstitial(ADProvider provider)
    {
        DebugMessage("ShowInterstitial. provider = {0}", provider);
        // Enum values other than AdMob and UnityAD fall through to the default delegate.
        switch (provider)
        {
            case ADProvider.AdMob:
                {
                    _Show_Interstitial_AdMob();
                    break;
                }
            case ADProvider.UnityAD:
                {
                    _Show_Interstitial_UnityAD();
                    break;
                }
            default:
            {
                _Show_Interstitial_Default();
                break;
            }
        }
    }

    #endregion

    #region Shortcut Interstitial Method With Callback

    /// <summary>
    /// Show rewarded video from one of the registered providers
    /// </summary>
    /// <param name="onSuccess">Call back if success on skip or reward</param>
    /// <param name="random"></param>
    public void ShowInterstitial(System.Action onSuccess, bool random = false)
    {
        if (random)
        {
            _Show_RewardedAd_Random(onSuccess);
        }
        else
        {
            _Show_RewardedAd_Default(onSuccess);
        }
    }

    /// <summary>
    /// Show rewarded video from specified provider
    /// </summary>
    /// <param name="onSuccess">Call back if success on skip or reward</param>
    /// <param name="provider"></param>
    public void ShowInterstitial(System.Action onSuccess, ADProvider provider)
    {
        switch (provider)
        {
            case ADProvider.AdMob:
                {
                    _Show_RewardedAd_AdMob(onSuccess);
                    break;
                }
            case ADProvider.UnityAD:
                {
                    _Show_RewardedAd_UnityAD(onSuccess);
                    break;
                }
            default:
                {
                    _Show_RewardedAd_Default(onSuccess);
                    break;
                }
        }
    }
    #endregion

    #region Show banner

    public void ShowBanner(AdPosition position, ADProvider provider)
    {
        // Only AdMob shows banners here: a smart-size banner at the mapped position, with zero
        // offset, under the fixed name "defaultBanner" that HideBanner removes by the same name.
        switch (provider)
        {
            case ADProvider.AdMob:
                {
                    Admob.Instance().showBannerRelative(AdSize.SmartBanner, adPosition_AdMob[position], 0, "defaultBanner");
                    break;
                }
            default:
                {
                    Debug.LogWarningFormat("There is no banner from {0}", provider);
                    break;
                }
        }
    }

    public void ShowBanner()
    {
        ShowBanner(defaultBannerPosition, default_Banner_provider);
    }

    public void ShowBanner(AdPosition position)
    {
        ShowBanner(position, default_Banner_provider);
    }

    public void ShowBanner(ADProvider provider)
    {
        ShowBanner(defaultBannerPosition, provider);
    }


    #endregion

    #region Hide banner

    public void HideBanner(ADProvider provider)
    {
        // Unity Ads has no banner here, so hiding one only logs a warning.
        switch (provider)
        {
            case ADProvider.AdMob:
                {
                    Admob.Instance().removeBanner("defaultBanner");
                    break;
                }
            default:
                {
                    Debug.LogWarningFormat("There is no banner from {0}", provider);
                    break;
                }
        }
    }

    #endregion

    /// <summary>
    /// Binds the default show delegates once from the inspector choices; values outside the enum
    /// fall back to AdMob for interstitials and Unity Ads for rewarded videos. Later changes to
    /// those fields do not rebind the delegates.
    /// </summary>
    private void SetupDefaultProviders()
    {
        switch (default_Interstitial_provider)
        {
            case ADProvider.AdMob:
                {
                    show_Interstitial_default = _Show_Interstitial_AdMob;
                    break;
                }
            case ADProvider.UnityAD:
                {
                    show_Interstitial_default = _Show_Interstitial_UnityAD;
                    break;
                }
            default:
                {
                    show_Interstitial_default = _Show_Interstitial_AdMob;
                    break;
                }
        }

        switch (default_Reward_provider)
        {
            case ADProvider.AdMob:
                {
                    show_rewarded_default = _Show_RewardedAd_AdMob;
                    break;
                }
            case ADProvider.UnityAD:
                {
                    show_rewarded_default = _Show_RewardedAd_UnityAD;
                    break;
                }
            default:
                {
                    show_rewarded_default = _Show_RewardedAd_UnityAD;
                    break;
                }

        }
    }

    public void ArtursInitialization()
	{
		Initialization();
		LaunchModule();
	}

	#region Initialization

	protected override bool Initialization()
	{
		bool result = base.Initialization();

		//  IMEI Numbers used for test
		AndroidJavaObject telephonyManager = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getSystemService", "phone");
		// The device ID comes from the Android telephony service fetched above, so this block
		// needs an Android player; a match with any listed ID switches on test mode.
		foreach (string testDevice_IMEI in testDevicesIMEIs)
		{
			if (testDevice_IMEI == telephonyManager.Call<string>("getDeviceId"))
			{
				isTest = true;
				break;
			}
		}

        // In test mode the configured unit IDs are replaced before initAdmob receives them, and
        // the same flag puts Unity Ads into test mode in LaunchModule.
        if (isTest)
        {
            idBaner = "TEST_BANNER_AD_UNIT_ID";
            idInterstitial = "TEST_INTERSTITIAL_AD_UNIT_ID";
        }

        Admob.Instance().initAdmob(idBaner, idInterstitial);
        Admob.Instance().setTesting(isTest);

        // Subscribes to AdMob interstitial events and starts the first load, so an ad can be ready
        // before the first request.
        InitInterstitial();

        return result;
	}

    public override void LaunchModule()
	{
		base.LaunchModule();

        // Unity Ads is initialized only once, with its configured game ID; a later launch skips
        // this.
        if(!Advertisement.isInitialized)
        {
            Advertisement.Initialize(Advertisement.gameId, this.isTest);
        }

        DebugMessage("GameID: {0} — isInitialized: {1}", Advertisement.gameId, Advertisement.isInitialized);
    }

    protected override void DoUpdateParameters()
    {
        base.DoUpdateParameters();

        // Collects config values for the base module, grouped by value type and keyed by this
        // class's field names and array-element paths; nothing here assigns those fields directly.
        Dictionary<string, object> param_string = new Dictionary<string, object>();
        param_string.Add("idBaner", PreBuildConfig.GetParameter(PreBuildConfig.KEYS.AD_ID_ADMOB_BANNER, this, string.Empty));
        param_string.Add("idInterstitial", PreBuildConfig.GetParameter(PreBuildConfig.KEYS.AD_ID_ADMOB_INTERSTITIAL, this, string.Empty));
        string str = PreBuildConfig.GetParameter(PreBuildConfig.KEYS.AD_TEST_IMEI_NUMBERS, this, string.Empty);
        // Split always yields at least one element: an empty setting gives one empty entry and an
        // array size of 1, while "a|b" gives two entries and a size of 2.
        string[] strNIMEIs = str.Split('|');
        for (int i = 0; i < strNIMEIs.Length; i++)
        {
            param_string.Add(string.Format("testDevicesIMEIs.Array.data[{0}]", i), strNIMEIs[i]);
        }

        Dictionary<string, object> param_int = new Dictionary<string, object>();
        param_int.Add("testDevicesIMEIs.Array.size", strNIMEIs.Length);

        Dictionary<string, object> param_float = new Dictionary<string, object>();
        // The frequency must parse as a float or float.Parse throws; a value of 0 or less also
        // switches off the repeating Unity interstitial through isShowUnityAdInTimer.
        float fAdFreq = float.Parse(PreBuildConfig.GetParameter(PreBuildConfig.KEYS.AD_INTERSTITIAL_FREQUENCY, this, "0"));
        param_float.Add("showAdTime", fAdFreq);

        Dictionary<string, object> param_boolean = new Dictionary<string, object>();
        param_boolean.Add(
            "isShowUnityAdInTimer", 
            (fAdFreq > 0 )
            );

        dicUpdates.Add("int", param_int);
        dicUpdates.Add("string", param_string);
        dicUpdates.Add("float", param_float);
        dicUpdates.Add("bool", param_boolean);

        // default banner position. 
        string sDefPos = PreBuildConfig.GetParameter(PreBuildConfig.KEYS.AD_BANNER_POSITION, this, string.Empty);
        string[] names = System.Enum.GetNames(typeof(AdPosition));
        // The position is applied only for an exact, case-sensitive enum name, so Enum.Parse
        // cannot throw here; an empty or unknown value keeps the current position.
        int indexOf = System.Array.IndexOf(names, sDefPos);
        if (!string.IsNullOrEmpty(sDefPos) && indexOf >= 0)
        {
            defaultBannerPosition = (AdPosition)System.Enum.Parse(typeof(AdPosition), sDefPos);
            DebugMessage("Parameter \"{0}\" set to \"{1}\"", "defaultBannerPosition", sDefPos);
        }

        // These log the field values as they stand now, not the config values gathered above.
        DebugMessage("Parameter \"{0}\" set to \"{1}\"", "idBaner", idBaner);
        DebugMessage("Parameter \"{0}\" set to \"{1}\"", "idInterstitial", idInterstitial);
    }

    #endregion

    #region Interstitial Methods

    private void InitInterstitial()
    {
        Admob.Instance().interstitialEventHandler += onAdMobInterstitialEvent;

        LoadInterstitial_AdMob();
    }

    private void LoadInterstitial_AdMob()
    {
        Admob.Instance().loadInterstitial();
    }

    void onAdMobInterstitialEvent(string eventName, string msg)
    {
        DebugMessage("handler onAdmobEvent---" + eventName + "   " + msg);
        // A request queued by _Show_Interstitial_AdMob is shown once loading completes; the flag
        // is cleared on every load, so one request shows at most one ad.
        if (eventName == AdmobEvent.onAdLoaded)
        {
            if (showIntafterLoad)
            {
                _Show_Interstitial_AdMob();
            }
            showIntafterLoad = false;
        }

        // AdMob rewards are granted on close, whether or not the ad was watched to the end; the
        // callback is cleared so it runs once.
        if(eventName == AdmobEvent.onAdClosed)
        {
            if(action_rewarded_AdMob != null)
            {
                action_rewarded_AdMob.Invoke();
                action_rewarded_AdMob = null;
            }
        }
    }

    /// <summary>
	/// Handle the result of an ad completion.
	/// </summary>
    /// <param name="result">Result.</param>
    private void HandleShowResult(ShowResult result)
	{
		// Only a finished Unity video invokes the stored reward callback; skipped and failed
		// results just log.
		switch (result)
		{
			case ShowResult.Finished:
				Debug.Log("The ad was successfully shown.");
                if(action_rewarded_UnityAD != null)
                {
                    action_rewarded_UnityAD.Invoke();
                    action_rewarded_UnityAD = null;
                }
				break;
			case ShowResult.Skipped:
				Debug.Log("The ad was skipped before reaching the end.");
				break;
			case ShowResult.Failed:
				Debug.LogError("The ad failed to be shown.");
				break;
		}
	}

	#endregion

	#region Processing

	private void Update()
	{
        // Counts down in unscaled time, so setting timeScale to zero does not stop it. Reaching
        // zero shows a Unity interstitial, which refills the countdown, so ads repeat every
        // showAdTime seconds; any other show in between restarts the wait.
        if(isShowUnityAdInTimer && curTimeShowAd > 0)
        {
            curTimeShowAd -= Time.unscaledDeltaTime;
            if(curTimeShowAd <= 0)
            {
                _Show_Interstitial_UnityAD();
            }
        }

	}
    #endregion

    private System.Action show_Interstitial_default;
    
    private void _Show_Interstitial_Default()
    {
        // Restarts the countdown even when no default delegate is bound, in which case nothing is
        // shown.
        curTimeShowAd = showAdTime;
        if (show_Interstitial_default != null)
        {
            show_Interstitial_default.Invoke();
        } 
    }

	private void _Show_Interstitial_AdMob()
    {
        curTimeShowAd = showAdTime;
        // After a show, the next AdMob interstitial starts loading at once; when none is ready,
        // the request is remembered in showIntafterLoad and served by onAdMobInterstitialEvent.
        if (Admob.Instance().isInterstitialReady())
        {
            Admob.Instance().showInterstitial();
            LoadInterstitial_AdMob();
        }
        else
        {
            LoadInterstitial_AdMob();
            showIntafterLoad = true;
        }
    }

    private void _Show_Interstitial_UnityAD()
    {
        curTimeShowAd = showAdTime;
        // Falls back to AdMob when no Unity ad is ready.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            _Show_Interstitial_AdMob();
        }
    }
    
    private void _Show_Interstitial_Random()
    {
        curTimeShowAd = showAdTime;
        List<System.Action> actionList = new List<System.Action>();
        List<int> actionOrder = new List<int>();

        actionList.Add(_Show_Interstitial_AdMob);
        actionOrder.Add((int)priorityAdMob);

        actionList.Add(_Show_Interstitial_UnityAD);
        actionOrder.Add((int)priorityUnityAD);

        int cummulativeOrder = 0;

        foreach (var i in actionOrder)
        {
            cummulativeOrder += i;
        }

        // Draws an integer from 1 to the weight total, since Random.Range excludes its int
        // maximum, and picks the first provider whose running total reaches it. With both weights
        // at 1, a draw of 1 picks AdMob and a draw of 2 picks Unity Ads. With both weights at 0
        // the draw is 1 and nothing is invoked.
        int rndIndex = UnityEngine.Random.Range(1, cummulativeOrder + 1);
        int curOrder = 0;

        for (int i = 0; i < actionOrder.Count; i++)
        {
            curOrder += actionOrder[i];
            if (rndIndex <= curOrder && actionOrder[i] != 0)
            {
                actionList[i].Invoke();
                break;
            }
        }
    }

    #region Rewarded With Callback

    private System.Action<System.Action> show_rewarded_default;

    /// <summary>
    /// Pending reward callbacks, one per provider; a new request overwrites the previous one before
    /// it fires.
    /// </summary>
    private System.Action action_rewarded_UnityAD;
    private System.Action action_rewarded_AdMob;


    private void _Show_RewardedAd_Random(System.Action onSuccess)
    {
        curTimeShowAd = showAdTime;
        List<System.Action<System.Action>> actionList = new List<System.Action<System.Action>>();
        List<int> actionOrder = new List<int>();

        actionList.Add(_Show_RewardedAd_AdMob);
        actionOrder.Add((int)priorityAdMob);

        actionList.Add(_Show_RewardedAd_UnityAD);
        actionOrder.Add((int)priorityUnityAD);

        int cummulativeOrder = 0;

        foreach (var i in actionOrder)
        {
            cummulativeOrder += i;
        }

        // Same weighted draw as _Show_Interstitial_Random, passing onSuccess to the chosen
        // rewarded method.
        int rndIndex = UnityEngine.Random.Range(1, cummulativeOrder + 1);
        int curOrder = 0;

        for (int i = 0; i < actionOrder.Count; i++)
        {
            curOrder += actionOrder[i];
            if (rndIndex <= curOrder && actionOrder[i] != 0)
            {
                actionList[i].Invoke(onSuccess);
                break;
            }
        }
    }

    private void _Show_RewardedAd_Default(System.Action onSuccess)
    {
        if (show_rewarded_default != null)
        {
            show_rewarded_default.Invoke(onSuccess);
        }
    }

    private void _Show_RewardedAd_AdMob(System.Action onSuccess)
    {
        // Stores the callback for the next AdMob close event, then shows or queues a regular AdMob
        // interstitial.
        action_rewarded_AdMob = onSuccess;
        _Show_Interstitial_AdMob(); 
    }

    private void _Show_RewardedAd_UnityAD(System.Action onSuccess)
    {
        // Uses the "rewardedVideo" placement; when it is not ready, the request and its callback
        // move to AdMob.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            action_rewarded_UnityAD = onSuccess;

            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            _Show_RewardedAd_AdMob(onSuccess);
        }
    }
    #endregion
}
