/*
 * Contract for showing ads, where callers choose a provider and banner position by string, and
 * rewarded ads report completion through onSuccess.
 */
using UnityEngine;
using System;

public interface IADManager {
    string[] GetADProviders();
    void ShowInterstitial(string provider = "default");
    void ShowRewardInterstitial(Action onSuccess, string provider = "default");
    string[] GetBannerPositions();
    void ShowBanner(string position = "default", string provider = "default");
    void HideBanner(string provider = "default");
    void ResetIDs();
}
