using UnityEngine;

/// <summary>
/// Tap marker that can be shown, hidden or recoloured through its sprite.
/// </summary>
public class Tap : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void SetWork(bool flag)
    {
        gameObject.SetActive(flag);
    }

    public void SetColor(Color color)
    {
        spriteRenderer.color = color;
    }
}
