/*
 * Shows a gallery of faces, each drawn as a pair of role images, in a locked or unlocked state.
 * ShowFacePanel pops the panel in and draws the face at the stored index. NextFace and LastFace
 * move that index around a ring and redraw through ShowFace. A locked face shows back sprites and
 * one unlock requirement, and an unlocked face shows front sprites that sway in a loop. onClickBuy
 * spends gold on the face at the stored index, records the unlock, and redraws once the unlock
 * popup finishes.
 */
using DG.Tweening;
using OFrameWork;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FacePanel : MonoBehaviour
{
    public GameObject Root;
    public Image BgImage;

    public TextMeshProUGUI TextGold;

    public TextMeshProUGUI TextStar;

    public GameObject RoleARoot;
    public Image RoleAShadow;
    public Image RoleA;

    public GameObject RoleBRoot;

    public Image RoleBShadow;
    public Image RoleB;

    public Image ImageName;

    public GameObject LockRoot;
    public GameObject ModeLock;
    public Image ModeImage;


    public GameObject GoldLock;
    public TextMeshProUGUI TextUnlockGold;

    public GameObject StarLock;
    public TextMeshProUGUI TextUnlockStar;

    public GameObject UnLockRoot;

    void Awake()
    {
    }

    /// <summary>
    /// The looping sway tweens of the two roles, kept so ShowFace can stop them before it starts
    /// new ones.
    /// </summary>
    Sequence SequenceRoleA;
    Sequence SequenceRoleB;

    // Start is called before the first frame update
    void Start()
    {
        index = 0;
    }

    public void ShowFacePanel()
    {
        gameObject.SetActive(true);
        // The root starts at half size, grows past 1.1 and settles at 1 over 0.5 s. Meanwhile the
        // backdrop fades from clear to 80% black.
        Root.transform.localScale = Vector3.one * 0.5f;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(Root.transform.DOScale(1.1f, 0.25f).SetEase(Ease.OutSine));
        sequence.Append(Root.transform.DOScale(1.0f, 0.25f).SetEase(Ease.InOutSine));

        BgImage.color = new Color(0, 0, 0, 0);
        BgImage.DOFade(0.8f, 0.25f);

        TextGold.text = DataManager.GetGold().ToString();
        TextStar.text = DataManager.GetAllStar().ToString();
        ShowFace(index);
    }

    public void ClosePanel()
    {
        // The root shrinks away over 0.5 s. The backdrop waits that long and fades over 0.6 s, and
        // only then is the object deactivated, about 1.1 s in.
        Sequence sequence = DOTween.Sequence();
        sequence.Append(Root.transform.DOScale(1.2f, 0.25f).SetEase(Ease.OutSine));
        sequence.Append(Root.transform.DOScale(0f, 0.25f).SetEase(Ease.InOutSine));

        Sequence sequenceBg = DOTween.Sequence();
        sequenceBg.AppendInterval(0.5f);
        sequenceBg.Append(BgImage.DOFade(0, 0.6f));
        sequenceBg.AppendCallback(() =>
        {
            gameObject.SetActive(false);
        });
    }

    int index;

    public void NextFace()
    {
        // Wraps forward: with 5 faces, index 4 goes to 0.
        index = (index + 1) % FaceManager.Instance.GetFaceCount();
        ShowFace(index);
    }

    public void LastFace()
    {
        int count = FaceManager.Instance.GetFaceCount();
        // Adding count before subtracting keeps the value from going negative: with 5 faces, index
        // 0 goes to 4.
        index = (index + count - 1) % count;
        ShowFace(index);
    }

    /// <summary>
    /// The parameter hides the field; NextFace and LastFace keep the stored index in range
    /// themselves.
    /// </summary>
    public void ShowFace(int index)
    {
        int count = FaceManager.Instance.GetFaceCount();
        // Brings any int into range: with 5 faces, -7 becomes -2 and then 3, and 12 becomes 2.
        while (index < 0)
        {
            index += count;
        }

        index %= count;
        Debug.Log("ShowFace:" + index);
        FaceView faceView = FaceManager.Instance.GetFaceViewWithIndex(index);
        FaceData data = DataManager.GetFaceDataWithId(faceView.ID);
        ImageName.sprite = faceView.NameSprite;


        // The old sway is killed and the rotation zeroed so that two loops never run on the same
        // root.
        if (SequenceRoleA != null)
        {
            SequenceRoleA.Kill(false);
            SequenceRoleA = null;
        }
        if (SequenceRoleB!=null)
        {
            SequenceRoleB.Kill(false);
            SequenceRoleB = null;
        }
        RoleARoot.transform.rotation = Quaternion .Euler(0, 0, 0);
        RoleBRoot.transform.rotation = Quaternion.Euler(0, 0, 0);

        SmallToBig(ImageName.transform);
        SmallToBig(RoleARoot.transform);
        SmallToBig(RoleBRoot.transform);

        // Unlocked is stored as 1. Any other value draws the locked view.
        if (data.UnLock == 1)
        {
            UnLockRoot.SetActive(true);
            LockRoot.SetActive(false);

            RoleA.sprite = faceView.SetA.Front;
            RoleAShadow.sprite = faceView.SetA.Front;
            RoleB.sprite = faceView.SetB.Front;
            RoleBShadow.sprite = faceView.SetB.Front;

            float dis = 2f;
            float duration = 0.25f;
            // Each role starts tilted to -2 degrees, then turns by +2 and back by -2, so it rocks
            // between -2 and 0 degrees every 0.5 s without end.
            RoleARoot.transform.rotation = Quaternion.Euler(0, 0, -dis);
            SequenceRoleA = DOTween.Sequence();
            SequenceRoleA.Append(RoleARoot.transform.DOBlendableRotateBy(new Vector3(0, 0, dis), duration).SetEase(Ease.InOutSine));
            SequenceRoleA.Append(RoleARoot.transform.DOBlendableRotateBy(new Vector3(0, 0, -dis), duration).SetEase(Ease.InOutSine));
            SequenceRoleA.SetLoops(-1);

            RoleBRoot.transform.rotation = Quaternion.Euler(0, 0, -dis);
            SequenceRoleB = DOTween.Sequence();
            SequenceRoleB.Append(RoleBRoot.transform.DOBlendableRotateBy(new Vector3(0, 0, dis), duration).SetEase(Ease.InOutSine));
            SequenceRoleB.Append(RoleBRoot.transform.DOBlendableRotateBy(new Vector3(0, 0, -dis), duration).SetEase(Ease.InOutSine));
            SequenceRoleB.SetLoops(-1);
        }
        else
        {
            RoleA.sprite = faceView.SetA.Back;
            RoleAShadow.sprite = faceView.SetA.Back;
            RoleB.sprite = faceView.SetB.Back;
            RoleBShadow.sprite = faceView.SetB.Back;

            UnLockRoot.SetActive(false);
            LockRoot.SetActive(true);
            // Every badge is cleared first, so at most one shows.
            ModeLock.SetActive(false);
            GoldLock.SetActive(false);
            StarLock.SetActive(false);
            // Requirements are checked in this order: mode, then star count, then login (which
            // shows no badge), then gold.
            if (faceView.ModeUnlock != Mode.None)
            {
                ModeConfigure vMode = Configure.Instance.GetModeConfigure(faceView.ModeUnlock);
                ModeImage.sprite = vMode.ModeIcon;
                ModeLock.SetActive(true);
            }
            else if (faceView.LevelUnlock > 0)
            {
                TextUnlockStar.text = faceView.LevelUnlock.ToString();
                StarLock.SetActive(true);
            }
            else if (faceView.LoginUnLock > 0)
            {
            }
            else if (faceView.GoldUnlock > 0)
            {
                TextUnlockGold.text = faceView.GoldUnlock.ToString();
                GoldLock.SetActive(true);
            }
        }
    }

    void SmallToBig(Transform target)
    {
        // Scales from zero to 1.1 in 0.25 s, then settles at 1 in 0.2 s.
        target.transform.localScale = Vector3.zero;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(target.transform.DOScale(1.1f, 0.25f).SetEase(Ease.OutSine));
        sequence.Append(target.transform.DOScale(1.0f, 0.2f).SetEase(Ease.OutSine));
    }

    /// <summary>
    /// Buys the face shown, which the stored index names.
    /// </summary>
    public void onClickBuy()
    {
        FaceView faceView = FaceManager.Instance.GetFaceViewWithIndex(index);
        FaceData data = DataManager.GetFaceDataWithId(faceView.ID);

        int cost = faceView.GoldUnlock;
        // With too little gold this returns with no change and no message. A cost of 0 always
        // passes.
        if (DataManager.GetGold() < cost)
        {
            return;
        }

        DataManager.ChangGold(-cost);
        TextGold.text = DataManager.GetGold().ToString();

        DataManager.UnLockFaceDataWithID(faceView.ID);
        // The redraw waits for the unlock popup's callback, then shows the face in its unlocked
        // look.
        UIManager.Instance.UnlockRole(faceView.ID, () =>
        {
            ShowFace(index);
        });
    }
}
