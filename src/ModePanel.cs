/*
 * Builds one mode card per configured mode in Awake and plays staggered card transitions between
 * the start, mode and level screens. Entering transitions activate the panel and slide the cards
 * in with delays of 0.5 s plus 0.1 s per card. Leaving transitions slide them out with 0.1 s per
 * card and then deactivate the panel. Every card move lasts 1.25 s, so the last card finishes last
 * and is the only one given the completion callback. OnEnable refreshes each card's lock state and
 * the total star count.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.UI;
using TMPro;

public class ModePanel : MonoBehaviour
{
    public ScrollRect Scroll;
    public GameObject PrefabsModeItem;
    public Transform ModeItemRoot;

public TextMeshProUGUI TextStar;

    private List<ModeItem> ListModeItem = new List<ModeItem>();

    private Animator animator;

    void Awake()
    {   
         animator = GetComponent<Animator>();
        InitModeCell();
    }

    void Start()
    {
        
    }

    void OnEnable()
    {
        // Resets the list to the top on every show.
        Scroll.verticalNormalizedPosition = 1;

        for (int i = 0; i < ListModeItem.Count; i++)
        {
            ModeItem item = ListModeItem[i];

            item.Reflash();
        }

        TextStar.text = DataManager.GetAllStar().ToString();
    }

    public void StartToModeAnimation(Callback callback = null)
    {
         gameObject.SetActive(true);

        animator.Play("StartToMode");
        Debug.Log("StartToModeAnimation " + ListModeItem.Count);

        for( int i  = 0; i < ListModeItem.Count; i++)
        {
            ModeItem item = ListModeItem[i];

            // For four cards the delays are 0.5, 0.6, 0.7 and 0.8 s, so the callback fires at
            // about 2.05 s. With no cards the callback is never called.
            if(i < (ListModeItem.Count - 1))
            {
                item.Animation_InOut(i* 0.1f + 0.5f, true);
            }
            else
            {
                item.Animation_InOut(i* 0.1f + 0.5f, true,callback);
            }
            
        }
    }

    public void ModeToStartAnimation()
    {
        animator.Play("ModeToStart");

        for( int i  = 0; i < ListModeItem.Count; i++)
        {
            ModeItem item = ListModeItem[i];

            Callback callback = null;

            // Only the last card hides the panel, once it has left at (n-1)*0.1 + 1.25 s.
            if(i == ListModeItem.Count - 1)
            {
                callback = ()=>
                {
                    gameObject.SetActive(false);
                };
            }

            item.Animation_InOut(i * 0.1f, false,callback);
        }
    }


    public void ModeToLevelAnimation()
    {
        animator.Play("ModeToLevel");

        for( int i  = 0; i < ListModeItem.Count; i++)
        {
            ModeItem item = ListModeItem[i];

            Callback callback = null;

            if(i == ListModeItem.Count - 1)
            {
                callback = ()=>
                {
                    gameObject.SetActive(false);
                };
            }

            item.Animation_InOut(i * 0.1f, false,callback);
        }
    }

    public void LevelToModeAnimation()
    {
        gameObject.SetActive(true);

        animator.Play("LevelToMode");

         for( int i  = 0; i < ListModeItem.Count; i++)
        {
            ModeItem item = ListModeItem[i];

            if(i < (ListModeItem.Count - 1))
            {
                item.Animation_InOut(i* 0.1f + 0.5f, true);
            }
            else
            {
                // Closing the input mask here keeps input blocked until the last card has landed.
                item.Animation_InOut(i* 0.1f + 0.5f, true,()=>
                {
                     UIManager.Instance.CloseInputMask(); 
                });
            }
            
        }
    }



    void InitModeCell()
    {
        // Card order follows ListModeConfigure, which also sets the order of the stagger.
        List<ModeConfigure> list = Configure.Instance.ListModeConfigure;

        for( int i = 0; i < list.Count; i++)
        {
            ModeConfigure configure = list[i];

            GameObject itemGameObject = Instantiate(PrefabsModeItem);
            itemGameObject.SetActive(true);
            // Scale is reset after SetParent because parenting keeps world scale.
            itemGameObject.transform.SetParent(ModeItemRoot);

            itemGameObject.transform.localScale = Vector3.one;

            ModeItem item = itemGameObject.GetComponent<ModeItem>();
            item.InitModeCell(configure);

            ListModeItem.Add(item);
        }
    }
}
