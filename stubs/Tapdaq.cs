// Stand-in for the Tapdaq ad network, which is not rebuilt here: no ad is fetched or shown, each call
// prints [ad] and what it asks for. A rewarded video is there when its tag was loaded.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tapdaq
{
    public enum TDStatus
    {
        TRUE,
        FALSE,
        UNKNOWN
    }

    public enum TDBannerPosition
    {
        Top
    }

    public enum TDMBannerSize
    {
        SMART
    }

    public class TDAdEvent
    {
        public string adType;
        public string tag;
    }

    public class TDVideoReward
    {
        public bool RewardValid;
    }

    public static class TDCallbacks
    {
        public static Action<TDVideoReward> RewardVideoValidated;
        public static Action<TDAdEvent> AdAvailable;
        public static Action<TDAdEvent> AdNotAvailable;
        public static Action<TDAdEvent> AdWillDisplay;
        public static Action<TDAdEvent> AdClicked;
    }

    public static class AdManager
    {
        // The tags of the rewarded videos loaded, open to the host and tests
        public static readonly HashSet<string> LoadedRewardedVideos = new HashSet<string>();

        public static void Init()
        {
            Engine.Print("[ad] Init");
        }

        public static void InitWithConsent(TDStatus first, TDStatus second, TDStatus third)
        {
            Engine.Print("[ad] InitWithConsent " + first + " " + second + " " + third);
        }

        public static void RequestBanner(TDMBannerSize size)
        {
            Engine.Print("[ad] RequestBanner " + size);
        }

        public static void ShowBanner(TDBannerPosition position)
        {
            Engine.Print("[ad] ShowBanner " + position);
        }

        public static void LoadInterstitial(string tag)
        {
            Engine.Print("[ad] LoadInterstitial " + tag);
        }

        public static void ShowInterstitial(string tag)
        {
            Engine.Print("[ad] ShowInterstitial " + tag);
        }

        public static void LoadRewardedVideo(string tag)
        {
            Engine.Print("[ad] LoadRewardedVideo " + tag);
            LoadedRewardedVideos.Add(tag);
        }

        public static void ShowRewardVideo(string tag, string id)
        {
            Engine.Print("[ad] ShowRewardVideo " + tag);
            TDAdEvent adEvent = new TDAdEvent { adType = "REWARD_AD", tag = tag };
            if (LoadedRewardedVideos.Contains(tag))
            {
                // Display and a valid reward follow here at once, inside this call; the real SDK
                // raises them later, as the user watches the video.
                TDCallbacks.AdWillDisplay?.Invoke(adEvent);
                TDCallbacks.RewardVideoValidated?.Invoke(new TDVideoReward { RewardValid = true });
            }
            else
            {
                TDCallbacks.AdNotAvailable?.Invoke(adEvent);
            }
        }
    }
}
