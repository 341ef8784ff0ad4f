/*
 * Requests a native store review when DataManager's total star count exactly equals a value in
 * ListLevel; with [5, 20], 5 or 20 stars triggers it and 6 does not. Instance is set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RateManager : MonoBehaviour {
 [HideInInspector]
    public static RateManager Instance = null;

    public List<int> ListLevel = new List<int>();
    void Awake () {
        Instance = this;
	}
	
    public void ShowRate()
    {
        int star = DataManager.GetAllStar();
        for (int i = 0; i < ListLevel.Count; i++)
        {
            if (star == ListLevel[i])
            {
                RateStar();
                return;
            }
        }
    }

    private void RateStar()
    {
      NativeReviewRequest.RequestReview();
    }

}
