/*
 * Initialises both Unity Monetization and Unity Ads in Start, using the Android game ID and the
 * test mode flag.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Monetization;

public class UnityInit : MonoBehaviour
{
    [Header("Android")] public string AndroidAdsID;
   
    public bool testMode;

    [Header("IOS")] public string IOSAdsID = "YOUR_IOS_GAME_ID";

    void Start()
    {
        var id = AndroidAdsID;
        
    
        Monetization.Initialize(id, testMode);
        Advertisement.Initialize(id, testMode);
    }

    
}
