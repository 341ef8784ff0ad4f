/*
 * Adapter over the Unity Ads banner API for one placement. ShowAd displays the banner only when
 * IsAdReady reports the placement ready; HideAd hides it with no check.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;

[System.Serializable]
public class UnityAdsBanner : AdsBase
{
	public string placementId = "banner";

	public override void Initialize()
	{
		base.Initialize();

		AdapterName = "UnityAdsBanner";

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
			Advertisement.Banner.Show(placementId);
		}

	}

	public override void HideAd()
	{
		Advertisement.Banner.Hide();
	}

	public override bool IsAdReady()
	{
		return Advertisement.IsReady(placementId);
	}

}
