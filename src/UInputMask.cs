/*
 * Shows or hides a blocking mask object on the open and close notifications UIManager dispatches,
 * starting hidden.
 */
using OFrameWork;
using UnityEngine;

public class UInputMask : MonoBehaviour
{
    public GameObject Mask;

    // Start is called before the first frame update
    void Start()
    {
        // Listeners are added in Start and never removed in this class.
        NotificationDelegateCenter.DefaultCenter.addEventListener(MsgEvent.MsgInputMaskOpen, doEventOpen);
        NotificationDelegateCenter.DefaultCenter.addEventListener(MsgEvent.MsgInputMaskClose, doEventClose);
        Mask.SetActive(false);
    }

    void doEventOpen(Notification notification)
    {
        Mask.SetActive(true);
    }

    void doEventClose(Notification notification)
    {
        Mask.SetActive(false);
    }
}
