using UnityEngine;

public class SettingsController : MonoBehaviour
{
    public static float RotationSensitivityMin = 0.1f;

    public static float RotationSensitivityMax = 2;

    public static float RotationSensitivity = 1;

    public static float MusicVolume = 1;

    public static bool VibrationEnabled = true;

    public static bool InvertAxis;

    public static int LastFinishedLevel = -1;

    public static void ReadSettings()
    {
    }

    public static void WriteSettings()
    {
    }

    public static void SetLastFinishedLevel(int level)
    {
        LastFinishedLevel = level;
    }
}
