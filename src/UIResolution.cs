/*
 * On Awake, chooses whether the CanvasScaler on this object matches width or height by comparing
 * the screen aspect with the reference resolution's aspect.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIResolution : MonoBehaviour {

    CanvasScaler canvasScaler;

    void Awake()
    {
        canvasScaler = this.GetComponent<CanvasScaler>();
        Resolution();
    }


    void Resolution()
    {
        Vector2 pSize = canvasScaler.referenceResolution;
        float pAspect = pSize.x / pSize.y;
        float pWidth = Screen.width;
        float pHeight = Screen.height;
        float pAspectRes = pWidth / pHeight;
        // Screens as narrow as the reference or narrower match width (0), wider ones match height
        // (1); a 1080x1920 reference (0.5625) on a 1080x2340 screen (0.46) matches width.
        if(pAspectRes<=pAspect)
        {
            canvasScaler.matchWidthOrHeight = 0;
        }
        else
        {
           canvasScaler.matchWidthOrHeight= 1;
        }
    }
}
