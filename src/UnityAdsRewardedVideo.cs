/*
 * Adapter for a rewarded Unity Monetization placement. ShowAd shows the content when the placement
 * is ready and the content is of the show-ad type, passing HandleShowResult as the callback. That
 * method reports the outcome through videoCallBack.
 */
using UnityEngine;
using UnityEngine.Monetization;

public class UnityAdsRewardedVideo : AdsBase
{
    public string placementId = "rewardedVideo";
    private string UnityAdsId = "unexpected_platform";
    public override void Initialize()
    {
        base.Initialize();

        AdapterName = "UnityAdsRewardedVideo";

    }

    public override void Destroy()
    {

    }

    public override void RequestAd()
    {

    }

    public override void ShowAd()
    {

        if (IsAdReady())
        {
            var ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;
            if (ad != null)
            {
                ad.Show(HandleShowResult);
            }
        }

    }

    public override bool IsAdReady()
    {
        return Monetization.IsReady(placementId);
    }

    /// <summary>
    /// When videoCallBack is set, each outcome calls it with AdsLocation and 1; only a finished
    /// video passes true, while a skipped or failed video passes false. Without a callback, only
    /// the log line is written. Any other result value makes no call.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {

            Debug.Log("Video completed - Offer a reward to the player");
            if (videoCallBack != null)
            {
              
                videoCallBack(true, AdsLocation, 1);
            }

        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
            if (videoCallBack != null)
            {

                videoCallBack(false, AdsLocation, 1);
            }
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
            if (videoCallBack != null)
            {

                videoCallBack(false, AdsLocation, 1);
            }
        }

    }

}
