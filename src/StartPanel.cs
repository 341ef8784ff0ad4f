/*
 * Runs the start screen. On startup it shows a banner ad, loops the background music and matches
 * the sound-off icon to the stored sound setting. Its methods play the transitions to and from the
 * mode screen, hide the panel or close the input mask, and toggle sound.
 */
using OFrameWork;
using UnityEngine;
using UnityEngine.UI;

public class StartPanel : MonoBehaviour
{

    /// <summary>
    /// Shown whenever the stored sound value is anything other than 1.
    /// </summary>
    public GameObject SoundOff;

    private Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }
    void Start()
    {
         AdsMediation.Instance.ShowBanner("Default");
        AudioManager.SharedInstance.PlayMusic("bg",true,0.1f);
        ReflashSound();
    }

    private void OnEnable()
    {
       
    }

    public void StartToModeAnimation()
    {
        animator.Play("StartToMode");
    }

    public void Animation_StartToMode_Complete()
    {
        gameObject.SetActive(false);
    }

    public void ModeToStartAnimation()
    {
        // The panel must be active again before its Animator can play the return transition.
        gameObject.SetActive(true);
        animator.Play("ModeToStart");
    }

    public void Animation_ModeToStartComplete()
    {
        UIManager.Instance.CloseInputMask();
    }

    public void OnClickSound()
    {
         // The stored setting changes first, so the refresh below reads the new value.
         DataManager.ChangeSound();
         ReflashSound();
    }

    private void ReflashSound(){
         int sound = DataManager.GetSound();
        if(sound == 1){
            SoundOff.gameObject.SetActive(false);
        }else{
            SoundOff.gameObject.SetActive(true);
        }
    }

}
