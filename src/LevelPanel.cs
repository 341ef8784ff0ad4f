/*
 * Shows the level grid for one game mode and slides it in and out between the mode screen and
 * gameplay. Awake builds a fixed pool of level items once. ShowMode must run first, because it
 * loads the mode's configuration and saved level data. The activation it triggers then runs
 * OnEnable, which fills the pool from that data and writes the star total. The four transition
 * methods share one pattern: play an Animator state, put the scroll view at zero or one and a half
 * widths to the left, then tween it along X with DOTween, ending by closing the input mask or
 * deactivating the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Core;
using TMPro;

public class LevelPanel : MonoBehaviour
{
    public TextMeshProUGUI TextStar;

    public Image Icon;

    public GameObject PrefabsItem;

    public Transform ItemRoot;

    /// <summary>
    /// Size of the pool built in Awake. OnEnable only walks this pool, so a mode with more levels
    /// than this shows just the first LevelItemInitCount of them.
    /// </summary>
    public int LevelItemInitCount = 150;

    public ScrollRect Scroll;

    private List<LevelItem> ListItem = new List<LevelItem>();

    private ModeConfigure configure;

    private DataLevel data;

    private Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
        InitLevelItem();
    }

    // Start is called before the first frame update
    void Start()
    {   
       
    }

    void OnEnable()
    {
        // When the mode locks levels, the loop passes false to every item up to and including the
        // first zero-star level and true to every later one; without the lock every item gets
        // false. Example: stars 3,2,0,0 give false,false,false,true.
        bool haveCurrentLevel = configure.LevelLock;

        bool didGetCurrentLevel = false;
        for( int i = 0; i < ListItem.Count; i++)
        {
            LevelItem item = ListItem[i];
            if(i >= data._levelCount)
            {
                item.gameObject.SetActive(false);
            }
            else
            {
                int star = data.GetLevel(i);

                item.InitItem(configure.LevelItemFrame,
                configure.mode,
                i+1,
                star, 
                didGetCurrentLevel);
            }

            // The flag is set only after this item is initialised, which is why the first
            // zero-star level itself still gets false.
            if(didGetCurrentLevel == false && haveCurrentLevel == true)
            {
                int level = data.GetLevel(i);

                if( level == 0 )
                {
                    didGetCurrentLevel = true;
                }
            }
        }

        int allStar = data.GetLevelStar();
        // Earned stars over the mode's level count, so 12 stars across 30 levels reads "12/30".
        TextStar.text = allStar.ToString() + "/" + data._levelCount;
    }


    public void ModeToLevelAnimation()
    {
       gameObject.SetActive(true);
       
       animator.Play("ModeToLevel");

       RectTransform rect = Scroll.GetComponent<RectTransform>();

       // The off-screen distance is one and a half scroll widths, so an 800-wide view starts at
       // -1200.
       float width = rect.rect.width * 1.5f;

       Scroll.transform.localPosition = new Vector3(-width, 0);

        Sequence sequence = DOTween.Sequence();
        
        // The 1.5 s wait plus the 1.25 s slide means the input mask closes about 2.75 s after the
        // call.
        sequence.AppendInterval(1.5f);

        sequence.Append(
            Scroll.transform.DOLocalMoveX(
                0,
                1.25f
            ).SetEase(Ease.OutBack)
        );

        sequence.AppendCallback(
            ()=>
            {
                UIManager.Instance.CloseInputMask();
            }
        );
    }

    public void LevelToModeAnimation()
    {
        animator.Play("LevelToMode");

        RectTransform rect = Scroll.GetComponent<RectTransform>();

        float width = rect.rect.width * 1.5f;

        // Snaps to zero first so the slide-out always starts from the resting position.
        Scroll.transform.localPosition = new Vector3(0, 0);

        Sequence sequence = DOTween.Sequence();
        
        sequence.Append(
            Scroll.transform.DOLocalMoveX(
                -width,
                0.75f
            ).SetEase(Ease.InBack)
        );

        sequence.AppendCallback(
            ()=>
            {
                // Hides the panel only once the 0.75 s slide has finished.
                gameObject.SetActive(false);
            }
        );
    }

    public void LevelToGame()
    {
        animator.Play("LevelToGame");

        RectTransform rect = Scroll.GetComponent<RectTransform>();

        float width = rect.rect.width * 1.5f;

        Scroll.transform.localPosition = new Vector3(0, 0);

        Sequence sequence = DOTween.Sequence();
        
        sequence.Append(
            Scroll.transform.DOLocalMoveX(
                -width,
                0.75f
            ).SetEase(Ease.InBack)
        );

        sequence.AppendCallback(
            ()=>
            {
                gameObject.SetActive(false);
            }
        );
    }

    public void GameToLevel()
    {
        gameObject.SetActive(true);
        
       animator.Play("GameToLevel");

       RectTransform rect = Scroll.GetComponent<RectTransform>();

       float width = rect.rect.width * 1.5f;

       Scroll.transform.localPosition = new Vector3(-width, 0);

        Sequence sequence = DOTween.Sequence();
        
        // The lead-in here is 0.5 s, so the mask closes about 1.75 s after the call.
        sequence.AppendInterval(0.5f);

        sequence.Append(
            Scroll.transform.DOLocalMoveX(
                0,
                1.25f
            ).SetEase(Ease.OutBack)
        );

        sequence.AppendCallback(
            ()=>
            {
                UIManager.Instance.CloseInputMask();
            }
        );
    }


    void InitLevelItem()
    {
        for(int i = 0; i < LevelItemInitCount; i++)
        {
            GameObject itemGameObject = Instantiate(PrefabsItem);
            // Items stay inactive until OnEnable initialises them; those past the level count are
            // switched off there.
            itemGameObject.SetActive(false);
            itemGameObject.transform.SetParent(ItemRoot);

            // Scale is reset after SetParent, because that call keeps world scale and the item
            // would otherwise inherit the parent's scaling.
            itemGameObject.transform.localScale = Vector3.one;

            LevelItem item = itemGameObject.GetComponent<LevelItem>();
            ListItem.Add(item);
        }
    }

    public void ShowMode(Mode mode)
    {
        configure = Configure.Instance.GetModeConfigure(mode);
       
        data = DataManager.GetData(mode);

        // With no saved data the panel is left as it was and no transition plays.
        if(data == null)
        {
            return;
        }

        Icon.sprite = configure.LevelIcon;

        // A value of 1 is the top of a vertical ScrollRect, so every opening starts at the first
        // levels.
        Scroll.verticalNormalizedPosition = 1;

        // This activates the panel, so OnEnable runs here and relies on the configure and data
        // just assigned above.
        ModeToLevelAnimation();
    }
}
