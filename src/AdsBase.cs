using UnityEngine;

/// <summary>
/// One ad provider in the scene; AdsMediation holds them in its configs and asks them in turn.
/// </summary>
public class AdsBase : MonoBehaviour
{
    [HideInInspector]
    public string AdapterName;

    [Tooltip("这个广告服务的位置")]
    public string AdsLocation = "Default";

    [Tooltip("权重,越大越先展示")]
    public int Weight;

    [HideInInspector]
    public RewardedVideoCallback videoCallBack;

    public virtual void Initialize()
    {
    }

    public virtual void Destroy()
    {
    }

    public virtual void RequestAd()
    {
    }

    public virtual void ShowAd()
    {
    }

    public virtual void HideAd()
    {
    }

    public virtual bool IsAdReady()
    {
        return false;
    }

    /// <summary>
    /// A provider with no banner reports no size.
    /// </summary>
    public virtual Vector2 GetBannerSize()
    {
        return Vector2.zero;
    }

    public void Dump()
    {
        Debug.Log("Ads " + AdapterName + " location:" + AdsLocation + " weight:" + Weight);
    }
}
