using System.Collections.Generic;
using UnityEngine;

public class Utilities
{
    /// <summary>
    /// The screen the layouts and font sizes were made on.
    /// </summary>
    private const float DesignWidth = 800;

    private const float DesignHeight = 480;

    /// <summary>
    /// The font size each style was given, kept at its first call so later calls scale from it.
    /// </summary>
    private static Dictionary<GUIStyle, int> DesignFontSizes = new Dictionary<GUIStyle, int>();

    /// <summary>
    /// Turns a rect in fractions of the screen into pixels: x and width of the screen width, y and
    /// height of the screen height. keepRatio is set for pictures that are only drawn (icons,
    /// bars, texts) and left off for what a touch or click is tested against (buttons, sliders,
    /// the touch scroller): with it, the width follows the screen height too, so the rect keeps
    /// the shape it had on the design screen (800 x 480) on screens of any other shape.
    /// </summary>
    public static Rect GetCoordinatesFromRectPercents(Rect percent, bool keepRatio)
    {
        float width = keepRatio ? percent.width * DesignWidth / DesignHeight * Screen.height : percent.width * Screen.width;
        return new Rect(percent.x * Screen.width, percent.y * Screen.height, width, percent.height * Screen.height);
    }

    public static Rect GetCoordinatesFromRectPercents(Rect percent)
    {
        return GetCoordinatesFromRectPercents(percent, false);
    }

    /// <summary>
    /// Scales the style's font from its size on the design screen to the screen height. A size
    /// of 0 (the font's own size) stays 0.
    /// </summary>
    public static void UpdateFontSize(ref GUIStyle style)
    {
        if (!DesignFontSizes.ContainsKey(style))
        {
            DesignFontSizes[style] = style.fontSize;
        }
        style.fontSize = Mathf.RoundToInt(DesignFontSizes[style] * Screen.height / DesignHeight);
    }

    /// <summary>
    /// Switches the colliders under the object, not its own: an aircraft keeps the collider that
    /// its path nodes and the other aircraft's AirCraftDestroyer see (AirCraftController). Hit
    /// zones, whose tag contains the enemy tag, are left to StopEnemyColliders.
    /// </summary>
    public static void EnableColliders(Transform transform, bool enable)
    {
        foreach (Collider c in transform.GetComponentsInChildren<Collider>(true))
        {
            if (c.transform != transform && !c.tag.Contains(Tags.EnemyTag))
            {
                c.enabled = enable;
            }
        }
    }

    public static void SetVisiblity(Transform transform, bool visible)
    {
        foreach (Renderer r in transform.GetComponentsInChildren<Renderer>(true))
        {
            r.enabled = visible;
        }
    }
}
