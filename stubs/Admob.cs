// Stand-in for the AdMob plug-in (namespace admob): no ads are served. It keeps the ids and the
// testing flag, makes an interstitial ready a frame after a load, and writes a line for each show.
using System;
using System.Collections.Generic;

namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public static class AdmobEvent
    {
        public const string onAdLoaded = "onAdLoaded";
        public const string onAdClosed = "onAdClosed";
    }

    public static class AdPosition
    {
        public const int TOP_LEFT = 0;
        public const int TOP_CENTER = 1;
        public const int TOP_RIGHT = 2;
        public const int BOTTOM_LEFT = 3;
        public const int BOTTOM_CENTER = 4;
        public const int BOTTOM_RIGHT = 5;
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class Admob
    {
        static Admob instance;

        public string bannerId;
        public string interstitialId;
        public bool testing;
        public bool interstitialReady;
        public readonly Dictionary<string, int> banners = new Dictionary<string, int>();

        public event AdmobEventHandler interstitialEventHandler;

        public static Admob Instance()
        {
            return instance ?? (instance = new Admob());
        }

        internal static void ResetState()
        {
            instance = null;
        }

        public void initAdmob(string bannerID, string fullID)
        {
            bannerId = bannerID;
            interstitialId = fullID;
            Console.WriteLine("[admob] initialized banner=" + bannerID + " interstitial=" + fullID);
        }

        public void setTesting(bool value)
        {
            testing = value;
        }

        /// <summary>
        /// size and marginY are ignored; only the position is kept for each instance name, while
        /// the plug-in sizes and offsets a real banner with them.
        /// </summary>
        public void showBannerRelative(AdSize size, int position, int marginY, string instanceName)
        {
            banners[instanceName] = position;
            Console.WriteLine("[admob] banner " + instanceName + " shown at position " + position + " id=" + bannerId);
        }

        public void removeBanner(string instanceName)
        {
            if (banners.Remove(instanceName))
                Console.WriteLine("[admob] banner " + instanceName + " removed");
        }

        /// <summary>
        /// The load here always succeeds, one frame later; a real load goes over the network and
        /// can fail.
        /// </summary>
        public void loadInterstitial()
        {
            UnityEngine.Engine.CallLater(() =>
            {
                interstitialReady = true;
                Raise(AdmobEvent.onAdLoaded);
            });
        }

        public bool isInterstitialReady()
        {
            return interstitialReady;
        }

        public void showInterstitial()
        {
            if (!interstitialReady)
                return;
            interstitialReady = false;
            Console.WriteLine("[admob] show interstitial " + interstitialId + (testing ? " (test)" : string.Empty));
            UnityEngine.Engine.CallLater(() => Raise(AdmobEvent.onAdClosed));
        }

        void Raise(string eventName)
        {
            if (interstitialEventHandler != null)
                interstitialEventHandler(eventName, string.Empty);
        }
    }
}
