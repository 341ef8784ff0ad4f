/*
 * Button handlers for a debug panel that either hide the panel or call DataManager to reset
 * levels, add 9999999 gold, reset faces or reset all saved data.
 */
using UnityEngine;

public class DebugRoot : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
    public void OnClickClosed()
    {
        this.gameObject.SetActive(false);
    }

    public void OnClickResetLevel()
    {
        DataManager.ResetAllLevel();
    }

    public void onClickMoney()
    {
        DataManager.ChangGold(9999999);
    }

    public void onClickResetAllFace()
    {
        DataManager.ResetFace();
    }

    public void onClickResetAll()
    {
        DataManager.ResetAll();
    }
}
