/*
 * One button in a level list. InitItem sets its level number, frame, star and lock state, and
 * stores the mode and level in a Hashtable. A click sends that table as a start-level event
 * through NotificationDelegateCenter.
 */
using OFrameWork;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour
{
    public Image Frame;
    public TextMeshProUGUI TextLevel;
    public GameObject Star;
    public GameObject Lock;
    public Button Btn;

    private int level;

    // Start is called before the first frame update
    void Start()
    {
        // The listener reads the table when clicked, so later InitItem calls take effect without
        // adding another listener.
        Btn.onClick.AddListener(() =>
        {
            Debug.Log("Level Start");
            AudioManager.SharedInstance.PlaySound("button");
            NotificationDelegateCenter.DefaultCenter.dispatchEvent(MsgEvent.MsgUIStartLevel, hashtable);
        });
    }

    Hashtable hashtable = new Hashtable();

    public void InitItem(Sprite frameSprite, Mode mode, int Level, int value, bool flag_lock)
    {
        gameObject.SetActive(true);
        level = Level;
        Frame.sprite = frameSprite;
        TextLevel.text = Level.ToString();
        // The star shows only when value is exactly 1.
        if (value == 1)
        {
            Star.SetActive(true);
        }
        else
        {
            Star.SetActive(false);
        }
        if (flag_lock)
        {
            Lock.SetActive(true);
            // Disabling the Button component stops clicks on a locked level.
            Btn.enabled = false;
        }
        else
        {
            Lock.SetActive(false);
            Btn.enabled = true;
        }

        // The first call adds the keys, and each later call overwrites them.
        if (hashtable.ContainsKey("Mode"))
        {
            hashtable["Mode"] = mode;
        }
        else
        {
            hashtable.Add("Mode", mode);
        }
        if (hashtable.ContainsKey("Level"))
        {
            hashtable["Level"] = Level;
        }
        else
        {
            hashtable.Add("Level", Level);
        }
    }
}
