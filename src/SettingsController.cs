using UnityEngine;

/// <summary>
/// The game's settings, kept in PlayerPrefs, and the script of the settings menu (tagged
/// SettingsMenu) that the main menu and the in-game menu open: while it exists they draw nothing,
/// and its Back button removes it.
/// </summary>
public class SettingsController : MonoBehaviour
{
    public static float RotationSensitivityMin = 0.1f;

    public static float RotationSensitivityMax = 2;

    public static float RotationSensitivity = 1;

    public static float MusicVolume = 1;

    public static bool VibrationEnabled = true;

    public static bool InvertAxis;

    /// <summary>
    /// The index of the level to continue from, -1 until a level is finished.
    /// </summary>
    public static int LastFinishedLevel = -1;

    public Texture BackgroundTexture;

    public Rect BackgroundRect = new Rect(0.1f, 0.1f, 0.8f, 0.8f);

    // Five rows: the two sliders with their titles, the two toggles and the Back button.
    public Rect ControlsRect = new Rect(0.15f, 0.15f, 0.7f, 0.7f);

    public GUIStyle TextStyle = new GUIStyle();

    private Rect BackgroundRectPosition;

    private Rect ControlsRectPosition;

    private int ScreenWidth;

    private int ScreenHeight;

    public static void ReadSettings()
    {
        RotationSensitivity = PlayerPrefs.GetFloat("RotationSensitivity", 1);
        MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 1);
        VibrationEnabled = PlayerPrefs.GetInt("VibrationEnabled", 1) == 1;
        InvertAxis = PlayerPrefs.GetInt("InvertAxis", 0) == 1;
        LastFinishedLevel = PlayerPrefs.GetInt("LastFinishedLevel", -1);
    }

    /// <summary>
    /// Keeps RotationSensitivity inside its range: the in-game slider sets it from a touch that may
    /// lie beside the slider.
    /// </summary>
    public static void WriteSettings()
    {
        RotationSensitivity = Mathf.Clamp(RotationSensitivity, RotationSensitivityMin, RotationSensitivityMax);
        PlayerPrefs.SetFloat("RotationSensitivity", RotationSensitivity);
        PlayerPrefs.SetFloat("MusicVolume", MusicVolume);
        PlayerPrefs.SetInt("VibrationEnabled", VibrationEnabled ? 1 : 0);
        PlayerPrefs.SetInt("InvertAxis", InvertAxis ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static void SetLastFinishedLevel(int level)
    {
        LastFinishedLevel = level;
        PlayerPrefs.SetInt("LastFinishedLevel", level);
        PlayerPrefs.Save();
    }

    private void UpdatePosition()
    {
        if (ScreenWidth != Screen.width || ScreenHeight != Screen.height)
        {
            BackgroundRectPosition = Utilities.GetCoordinatesFromRectPercents(BackgroundRect);
            ControlsRectPosition = Utilities.GetCoordinatesFromRectPercents(ControlsRect);
            Utilities.UpdateFontSize(ref TextStyle);

            ScreenWidth = Screen.width;
            ScreenHeight = Screen.height;
        }
    }

    /// <summary>
    /// The row's left half (title) or right half (control), or the whole row.
    /// </summary>
    private Rect Row(int row, int half)
    {
        float height = ControlsRectPosition.height / 5;
        float width = (half == 0 ? ControlsRectPosition.width : ControlsRectPosition.width / 2);
        return new Rect(ControlsRectPosition.x + (half == 2 ? width : 0), ControlsRectPosition.y + row * height, width, height);
    }

    private void OnGUI()
    {
        UpdatePosition();
        GUI.DrawTexture(BackgroundRectPosition, BackgroundTexture);

        GUI.Label(Row(0, 1), "Rotation Sensitivity", TextStyle);
        float sensitivity = GUI.HorizontalSlider(Row(0, 2), RotationSensitivity, RotationSensitivityMin, RotationSensitivityMax);
        GUI.Label(Row(1, 1), "Music Volume", TextStyle);
        float volume = GUI.HorizontalSlider(Row(1, 2), MusicVolume, 0, 1);
        bool vibration = GUI.Toggle(Row(2, 0), VibrationEnabled, "Vibration", TextStyle);
        bool invert = GUI.Toggle(Row(3, 0), InvertAxis, "Invert Axis", TextStyle);

        if (sensitivity != RotationSensitivity || volume != MusicVolume || vibration != VibrationEnabled || invert != InvertAxis)
        {
            RotationSensitivity = sensitivity;
            MusicVolume = volume;
            VibrationEnabled = vibration;
            InvertAxis = invert;
            WriteSettings();
        }

        if (GUI.Button(Row(4, 0), "Back", TextStyle))
        {
            Destroy(gameObject);
        }
    }
}
