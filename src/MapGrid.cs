using UnityEngine;

/// <summary>
/// The background of one board cell, tinted in the colour of the line that crosses it.
/// </summary>
public class MapGrid : MonoBehaviour
{
    public SpriteRenderer Renderer;

    public void SetColor(Color color)
    {
        Renderer.color = color;
    }

    public void SetEmpty()
    {
        Renderer.color = Color.clear;
    }
}
