using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets only the alpha of a colour, keeping its red, green and blue; also called as an extension
/// (SlotChest).
/// </summary>
public static class SpriteUtility
{
    public static void SetOpacity(this Graphic graphic, float opacity)
    {
        Color color = graphic.color;
        color.a = opacity;
        graphic.color = color;
    }

    public static void SetOpacity(this SpriteRenderer spriteRenderer, float opacity)
    {
        Color color = spriteRenderer.color;
        color.a = opacity;
        spriteRenderer.color = color;
    }
}
