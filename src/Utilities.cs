using UnityEngine;

public class Utilities
{
    public static Rect GetCoordinatesFromRectPercents(Rect percent, bool keepRatio)
    {
        return new Rect(percent.x * Screen.width, percent.y * Screen.height, percent.width * Screen.width, percent.height * Screen.height);
    }

    public static Rect GetCoordinatesFromRectPercents(Rect percent)
    {
        return GetCoordinatesFromRectPercents(percent, false);
    }

    public static void UpdateFontSize(ref GUIStyle style)
    {
    }

    public static void EnableColliders(Transform transform, bool enable)
    {
    }

    public static void SetVisiblity(Transform transform, bool visible)
    {
    }
}
