using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum AdsType
{
    Banner,
    Interstitial,
    RewardedVideo
}

/// <summary>
/// Turn: each show starts after the provider shown last. Weight: each show starts from the
/// heaviest provider.
/// </summary>
public enum AdsShowType
{
    Turn,
    Weight
}

public delegate void RewardedVideoCallback(bool isReward, string type, float amount);

/// <summary>
/// The providers of one ad type and how AdsMediation picks among them.
/// </summary>
[System.Serializable]
public class AdsConfigure
{
    public AdsType AdType;
    public AdsShowType ShowType;

    [Tooltip("两次展示的最小间隔(秒)")]
    public float ShowInterval;

    [HideInInspector]
    public float CurShowInterval;

    [HideInInspector]
    public int LastShowIndex;

    public List<AdsBase> ListAds = new List<AdsBase>();

    /// <summary>
    /// Heaviest first; providers of equal weight keep their order.
    /// </summary>
    public void SortByWeight()
    {
        ListAds = ListAds.OrderByDescending(ads => ads.Weight).ToList();
    }
}
