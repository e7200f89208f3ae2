/*
 * Opens the settings menu from the main menu, changes all four settings through sliders and
 * toggles, and closes it with Back. It then reads the settings back from PlayerPrefs to check that
 * they were saved.
 */
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
    /// <summary>
    /// Takes the index-th slider drawn, clicks at the given fraction of its width on its vertical
    /// centre, and runs a frame.
    /// </summary>
    private static void ClickSlider(int index, float fraction)
    {
        Rect r = Host.Draws.FindAll(d => d.Kind == "Slider")[index].Rect;
        Host.Click(r.x + r.width * fraction, r.center.y);
        Host.Step();
    }

    [Fact]
    public void SettingsMenuFromMainMenuWritesTheFourSettingsAndBackClosesIt()
    {
        Make<Camera>("Camera", Tags.MainCameraTag);
        MainMenu menu = Make<MainMenu>();
        menu.Options = new[] { "New Game", "Continue", "Settings", "More Games", "Quit" };
        menu.OptionsRect = new Rect(0.3f, 0.2f, 0.4f, 0.6f);
        menu.TextStyle = new GUIStyle();
        menu.SettingsPref = Host.Prefab("Settings");
        menu.SettingsPref.tag = Tags.SettingsMenuTag;
        menu.SettingsPref.AddComponent<SettingsController>();
        Host.Step();
        Host.ClickOn("Settings");
        Host.Run(0.04f);
        Assert.Null(Host.Find("Settings"));
        Assert.NotNull(Host.Find("Rotation Sensitivity"));

        // A click at half of the first slider and at a quarter of the second are read back further
        // down as 1.05 and 0.25.
        ClickSlider(0, 0.5f);
        ClickSlider(1, 0.25f);
        // The toggle labels show the current state, so these clicks turn vibration off and axis
        // inversion on.
        Host.ClickOn("Vibration [on]");
        Host.Step();
        Host.ClickOn("Invert Axis [off]");
        Host.Step();
        Host.ClickOn("Back");
        Host.Run(0.04f);
        Assert.NotNull(Host.Find("Settings"));
        Assert.Null(GameObject.FindGameObjectWithTag(Tags.SettingsMenuTag));

        // The statics are overwritten with other values before ReadSettings. The asserts below can
        // then only pass if the values came back from PlayerPrefs.
        SettingsController.RotationSensitivity = SettingsController.MusicVolume = 1;
        SettingsController.VibrationEnabled = true;
        SettingsController.InvertAxis = false;
        SettingsController.ReadSettings();
        Assert.Equal(1.05f, SettingsController.RotationSensitivity, 3);
        Assert.Equal(0.25f, SettingsController.MusicVolume, 3);
        Assert.False(SettingsController.VibrationEnabled);
        Assert.True(SettingsController.InvertAxis);
    }
}
