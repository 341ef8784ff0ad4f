/*
 * Scrolls a row of equal-width sprites sideways without end. Start lays them side by side, one
 * sprite width apart, taking the width from the first sprite. Each Update shifts them all by Speed
 * times unscaled frame time, so pausing time scale does not stop the scroll. It then moves the
 * piece that has passed the edge to the other end of the row.
 */
using System.Collections.Generic;
using UnityEngine;

public class OffsetScene : MonoBehaviour
{

    public float Speed;

    private float width;

    public List<SpriteRenderer> ListObject = new List<SpriteRenderer>();

    // Start is called before the first frame update
    void Start()
    {

        float localScenceY = ListObject[0].transform.localPosition.y;
        // Treats 100 pixels as one world unit; a 1024-pixel sprite gives a width of 10.24.
        width = ListObject[0].sprite.rect.width * 0.01f;

        Debug.Log("Widht " + width);

        for (int i = 0; i < ListObject.Count; i++)
        {
            ListObject[i].transform.localPosition = new Vector3(width * i, localScenceY, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
            float offset = Time.unscaledDeltaTime * Speed;
            
            SpriteRenderer left = null;
            SpriteRenderer right = null;
            for (int i = 0; i < ListObject.Count; i++)
            {
                ListObject[i].transform.position += new Vector3(offset, 0, 0);
                if (left == null || left.transform.localPosition.x > ListObject[i].transform.localPosition.x)
                {
                    left = ListObject[i];
                }
                if (right == null || right.transform.localPosition.x < ListObject[i].transform.localPosition.x)
                {
                    right = ListObject[i];
                }
            }

            // When moving right, the rightmost piece jumps to one width left of the leftmost piece
            // once its world x reaches the width. When moving left, the leftmost piece jumps to
            // one width past the rightmost piece once its world x reaches minus the width. A zero
            // offset takes the left branch.
            if (offset > 0)
            {
                if (right.transform.position.x >= width)
                {
                    right.transform.localPosition = left.transform.localPosition - new Vector3(width, 0, 0);
                }
            }
            else
            {
                if (left.transform.position.x <= -width)
                {
                    left.transform.localPosition = right.transform.localPosition + new Vector3(width, 0, 0);
                }
            }
            
    }
}
