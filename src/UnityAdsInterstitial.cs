/*
 * Adapter that shows a Unity Monetization video placement. ShowAd checks that the placement is
 * ready, then shows its content only if it is a ShowAdPlacementContent; otherwise nothing happens.
 * No result callback is passed to Show.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Monetization;
using System;

[System.Serializable]
public class UnityAdsInterstitial : AdsBase
{
	public string placementId = "video";

   
	public override void Initialize()
	{
		base.Initialize();

        AdapterName = "UnityAdsIntertitial";
      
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
				ad.Show();
			}
		}

	}

	public override bool IsAdReady()
	{
		return Monetization.IsReady(placementId);
	}




   
}
