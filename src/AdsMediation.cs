/*
 * Coordinates banner, interstitial and rewarded-video ads across several ad sources. Each
 * AdsConfigure in ListAdsConfig groups the AdsBase sources for one AdsType; Initialize sorts each
 * group by weight, arms its cooldown and initializes its sources, and Update counts every cooldown
 * down to zero. Show and readiness checks walk a group's sources in ring order from LastShowIndex,
 * skipping those at another AdsLocation or not yet ready. A successful show restarts the group's
 * cooldown. Awake publishes the component through the static Instance.
 */
using System;
using System.Collections.Generic;
using SubjectNerd.Utilities;
using UnityEngine;
using UnityEngine.Serialization;

public class AdsMediation : MonoBehaviour, IAdsApater
{

    /// <summary>
    /// When true, Start skips Initialize, and RequestAds, ShowAds, IsAdsReady, GetBannerAdsSize and
    /// IsInitialize all return early. HideBanner is not gated.
    /// </summary>
    [Tooltip("Ads聚合")]
    [SerializeField]
    public bool IsShutDownAll = false;

    [HideInInspector]
    public bool removeads = false;

    [SerializeField]
    [Reorderable]
    public List<AdsConfigure> ListAdsConfig = new List<AdsConfigure>();

    [HideInInspector]
    public bool guideHideAds = true;

    static AdsMediation instance = null;

    public static AdsMediation Instance
    {
        get { return instance; }
    }

    private void Awake() {
        // Each Awake overwrites the static, so with several components Instance returns the last
        // one awakened.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        if (IsShutDownAll)
        {
            return;
        }

        Initialize();
    }

	private void OnDestroy() {
		// Each group is re-sorted and its cooldown reset before Destroy is called on every source.
		for (int count = ListAdsConfig.Count, i = 0; i < count; ++i) {
			AdsConfigure adsConfigure = ListAdsConfig[i];
			adsConfigure.SortByWeight();
			adsConfigure.CurShowInterval = adsConfigure.ShowInterval;
			for (int adsCount = adsConfigure.ListAds.Count, j = 0; j < adsCount; ++j) {
				AdsBase adsBase = adsConfigure.ListAds[j];
				adsBase.Destroy();
			}
		}
	}
    // Update is called once per frame
    void Update()
    {
        for (int count = ListAdsConfig.Count, i = 0; i < count; ++i) {
			AdsConfigure adsConfigure = ListAdsConfig[i];
			// Only positive cooldowns are counted down. Overshoot is clamped to zero: 0.5 left
			// with deltaTime 0.7 gives -0.2, which becomes 0.
			if (adsConfigure.CurShowInterval > 0)
			{
				adsConfigure.CurShowInterval -= Time.deltaTime;
				if (adsConfigure.CurShowInterval < 0)
				{
					adsConfigure.CurShowInterval = 0;
					Debug.Log("AdsConfigure.AdType " + adsConfigure.AdType + " = 0");
				}
			}
        }
    }

    private AdsConfigure GetConfigByType(AdsType type)
    {
        // Find returns the first matching group or null. Any later group with the same type is
        // never used, and callers must handle null.
        return ListAdsConfig.Find(config => config.AdType == type);
    }

    private void RequestAds(AdsConfigure adsConfigure, string location = "Default")
    {
        if (IsShutDownAll)
        {
            return;
        }

        if (adsConfigure != null)
        {
            for (int count = adsConfigure.ListAds.Count, i = 0; i < count; ++i) {
            AdsBase adsBase = adsConfigure.ListAds[i];
                // Location matching is exact string equality, so only sources tagged with the
                // requested location, "Default" unless given, are requested.
                if (adsBase.AdsLocation != location)
                {
                    continue;
                }
                adsBase.RequestAd();
            }
        }
    }
    /// <summary>
    /// Wraps index to 0 once it reaches count, keeping the index in 0..count-1. Example: count 3,
    /// index 2 becomes 0.
    /// </summary>
    private void VariableAddSelf(ref int index, int count)
    {
        index = index + 1;
        if (index >= count)
        {
            index = 0;
        }
    }

    private void ShowAds(AdsConfigure adsConfigure, string location = "Default", RewardedVideoCallback callback = null)
    {
        if (IsShutDownAll)
        {
            return;
        }

        if (adsConfigure != null)
        {
            var count = adsConfigure.ListAds.Count;
            var index = adsConfigure.LastShowIndex;
            Debug.Log("Count :" + count + " index:" + index);
            // The post-increment lets each source be tried at most once. With count 3 and
            // LastShowIndex 1 the order is 1, 2, 0; with count 0 nothing runs. LastShowIndex must
            // lie within 0..count-1.
            int tried = 0;
            while (count > tried++)
            {
                AdsBase adsBase = adsConfigure.ListAds[index];
                adsBase.Dump();
                // The index is advanced before the skip checks so that continue moves on. After a
                // show it already points at the following source.
                VariableAddSelf(ref index, count);
                if (adsBase.AdsLocation != location)
                {
                    continue;
                }
                if (!adsBase.IsAdReady())
                {
                    continue;
                }

                // Only rewarded videos receive the callback. For other types it is dropped.
                if (adsConfigure.AdType == AdsType.RewardedVideo)
                {
                    adsBase.videoCallBack = callback;
                }
                // Showing restarts the cooldown, so IsAdsReady reports false for this type until
                // Update brings it back to zero. ShowAds does not check the cooldown itself.
                adsConfigure.CurShowInterval = adsConfigure.ShowInterval;
                Debug.Log("adsConfigure CurShowInterval:" + adsConfigure.CurShowInterval);

                Debug.Log("adsBase AdsLocation:" + adsBase.AdsLocation);
                Debug.Log("adsBase type:" + adsBase.AdapterName);

                adsBase.ShowAd();

                // In Turn mode the next search starts after the source just shown, giving
                // round-robin rotation. Other modes restart from the same LastShowIndex every
                // time, so the earliest ready source in sort order keeps winning.
                if (adsConfigure.ShowType == AdsShowType.Turn)
                {
                    adsConfigure.LastShowIndex = index;
                }
                break;
            }
        }
    }

    private bool IsAdsReady(AdsConfigure adsConfigure, string location = "Default")
    {
        if (IsShutDownAll)
        {
            return false;
        }

        if (adsConfigure != null)
        {
            // The cooldown is checked before any source, so a type still cooling down is not ready
            // even if a source has an ad loaded.
            if (adsConfigure.CurShowInterval > 0)
            {
                return false;
            }
            var count = adsConfigure.ListAds.Count;
            var index = adsConfigure.LastShowIndex;
            int tried = 0;
            // This is the same ring walk that ShowAds uses, so true means ShowAds at this location
            // would find a ready source.
            while (count > tried++)
            {
                AdsBase adsBase = adsConfigure.ListAds[index];
                VariableAddSelf(ref index, count);

                if (adsBase.AdsLocation != location)
                {
                    continue;
                }

                if (adsBase.IsAdReady())
                {
                    return true;
                }
            }
        }

        return false;
    }

    public Vector2 GetBannerAdsSize()
    {
        // Returns the per-axis maximum over every banner source, whatever its location. For
        // example, (320,50) and (300,100) give (320,100). The result is zero when shut down or
        // when no banner group exists.
        Vector2 vector = Vector2.zero;
        if (IsShutDownAll)
        {
            return vector;
        }
        AdsConfigure banner = GetConfigByType(AdsType.Banner);
        if (banner != null)
        {
            for (int count = banner.ListAds.Count, i = 0; i < count; ++i) {
                AdsBase adsBase = banner.ListAds[i];
                Vector2 size = adsBase.GetBannerSize();
                if (size.x > vector.x)
                {
                    vector.x = size.x;
                }

                if (size.y > vector.y)
                {
                    vector.y = size.y;
                }
            }
        }

        return vector;
    }

    public bool IsInitialize()
    {
        // Reports only the shutdown flag, not whether Initialize has run.
        if (IsShutDownAll)
        {
            return false;
        }

        return true;
    }

    public void Initialize()
    {
        // Called from Start unless shut down. Calling it again re-sorts the groups and restarts
        // every cooldown.
        for (int count = ListAdsConfig.Count, i = 0; i < count; ++i) {
            AdsConfigure adsConfigure = ListAdsConfig[i];
            adsConfigure.SortByWeight();
            adsConfigure.CurShowInterval = adsConfigure.ShowInterval;
            for (int adsCount = adsConfigure.ListAds.Count, j = 0; j < adsCount; ++j) {
                AdsBase adsBase = adsConfigure.ListAds[j];
                adsBase.Initialize();
            }
        }
    }

    public void RequestBanner(string location = "Default")
    {
        AdsConfigure config = GetConfigByType(AdsType.Banner);
        RequestAds(config, location);
    }

    public void RequestInterstital(string location = "Default")
    {
        AdsConfigure config = GetConfigByType(AdsType.Interstitial);
        RequestAds(config, location);
    }

    public void RequestRewardedVideo(string location = "Default")
    {
        AdsConfigure config = GetConfigByType(AdsType.RewardedVideo);
        RequestAds(config, location);
    }


    public void HideBanner(string location = "Default")
    {
        Debug.Log("HideBanner");
		AdsConfigure config = GetConfigByType(AdsType.Banner);
        if (config != null)
        {
            for (int count = config.ListAds.Count, i = 0; i < count; ++i) {
                AdsBase adsBase = config.ListAds[i];
                if (adsBase.AdsLocation != location)
                {
                    continue;
                }
                adsBase.HideAd();
            }
        }
    }
       
    public void ShowBanner(string location = "Default")
    {
        Debug.Log("ShowBanner " + guideHideAds);
        // guideHideAds starts out true, so no banner shows until CloseGuideHide is called; once ads
        // are removed none shows again.
        if (guideHideAds || removeads)
        {
            // Hides the "Default" location even when another location was requested.
            HideBanner("Default");
            return;
        }
        AdsConfigure config = GetConfigByType(AdsType.Banner);
        ShowAds(config, location);
    }
       
    public void ShowInterstitial(string location = "Default")
    {
        AdsConfigure config = GetConfigByType(AdsType.Interstitial);
        ShowAds(config, location);
    }
       
    public void ShowRewardedVideo(string location = "Default", RewardedVideoCallback rewardCallback = null)
    {
        AdsConfigure config = GetConfigByType(AdsType.RewardedVideo);
        ShowAds(config, location, rewardCallback);
    }
       
    public bool IsBannerReady(string location = "Default")
    {
        AdsConfigure config = GetConfigByType(AdsType.Banner);
        return IsAdsReady(config, location);
    }
       
    public bool IsInterstitialReady(string location = "Default")
    {
        // Interstitials are gated by removeads and guideHideAds, rewarded videos only by
        // guideHideAds, and banner readiness by neither. ShowInterstitial does not check these
        // flags, so callers are expected to check readiness first.
        if (removeads)
        {
            return false;
        }
        if (guideHideAds)
        {
            return false;
        }
        AdsConfigure config = GetConfigByType(AdsType.Interstitial);
        return IsAdsReady(config, location);
    }
       
    public bool IsRewardedVideoReady(string location = "Default")
    {
        if (guideHideAds)
        {
            return false;
        }
        AdsConfigure config = GetConfigByType(AdsType.RewardedVideo);
        return IsAdsReady(config, location);
    }

    public void CloseGuideHide(bool showBanner)
    {
        // Clearing the guide flag unblocks banners and readiness checks. The banner shown is at
        // "Default", and removeads can still suppress it.
        guideHideAds = false;
        if (showBanner)
        {
            ShowBanner();
        }
    }
}
