/*
 * Checks small scene scripts: the camera far-clip setter, the tile texture scaler, the flare that
 * faces the camera and two per-frame loggers. Camera and Run are borrowed from TimedObjectTests,
 * so any error the game logs fails these tests too.
 */
using UnityEngine;
using Xunit;

public class SceneScriptTests : GameTest
{
    static GameObject Camera(Vector3 at) => TimedObjectTests.Camera(at);

    static void Run(float seconds) => TimedObjectTests.Run(seconds);

    [Fact]
    public void CameraSettingsSetsTheFarClipWhenTheCameraComesWithinItsArea()
    {
        // The far clip stays at 1000 while the camera is outside and while the gate collider is
        // disabled. It changes to 3000 once the gate is enabled again, and the settings component
        // then removes itself.
        GameObject cam = Camera(new Vector3(100, 0, 0)), zone = new GameObject("Zone");
        Collider gate = zone.AddComponent<BoxCollider>();
        var settings = Make<CameraSettings>();
        settings.transform.parent = zone.transform;
        settings.FarClipPlane = 3000;
        Run(0.1f);
        Assert.Equal(1000, cam.camera.far);
        cam.transform.position = new Vector3(30, 0, 0);
        gate.enabled = false;
        Run(0.1f);
        Assert.Equal(1000, cam.camera.far);
        gate.enabled = true;
        Run(0.1f);
        Assert.True(cam.camera.far == 3000 && settings == null);
    }

    [Fact]
    public void CameraSettingsWithoutParentWaitsOnlyForTheArea()
    {
        // With no parent and MainCam set directly, moving the camera from z 80 to z 50 is enough
        // to apply 500.
        GameObject cam = Camera(new Vector3(0, 0, 80));
        var settings = Make<CameraSettings>();
        settings.MainCam = cam;
        settings.FarClipPlane = 500;
        Run(0.1f);
        Assert.Equal(1000, cam.camera.far);
        cam.transform.position = new Vector3(0, 0, 50);
        Run(0.1f);
        Assert.True(cam.camera.far == 500 && settings == null);
    }

    [Fact]
    public void ExtendedTileSetsItsTextureScaleAndRemovesItself()
    {
        var tile = Make<ExtendedTile>("Ground");
        GameObject ground = tile.gameObject;
        ground.AddComponent<MeshRenderer>();
        tile.TexureScaleX = 4;
        tile.TextureScaleY = 2;
        // One 0.02 s run applies the scale (4, 2) and removes only the component, so the ground
        // object stays.
        Run(0.02f);
        Assert.True(ground.renderer.material.mainTextureScale == new Vector2(4, 2));
        Assert.True(tile == null && ground != null);
    }

    [Fact]
    public void FastProjectileFlareKeepsFacingTheMainCamera()
    {
        GameObject cam = Camera(new Vector3(0, 0, 10));
        var flare = Make<FastProjectileFlare>();
        // With the camera on +z the flare's forward turns to +z. After the camera moves to +x,
        // forward turns to +x. Both are checked within 1e-3.
        Run(0.02f);
        Assert.True((flare.transform.forward - Vector3.forward).magnitude < 1e-3f);
        cam.transform.position = new Vector3(10, 0, 0);
        Run(0.02f);
        Assert.True((flare.transform.forward - Vector3.right).magnitude < 1e-3f);
    }

    [Fact]
    public void DistanceDebugAndTestLogTheirLinesEachFrame()
    {
        var debug = Make<DistanceDebug>();
        debug.MonitoredObject = TimedObjectTests.At(new Vector3(3, 4, 0));
        Make<Test>();
        Host.Axis("Horizontal", 0.5f);
        // Two frames run in 0.04 s, and each script logs one line per frame. The distance from
        // (3,4,0) to the origin is sqrt(9+16) = 5, and the frame counters read 0 and then 1.
        Run(0.04f);
        Assert.Equal(new[] { "Log: ( 0 )Distance :5", "Log: counter :0h axis :0.5 v axis:0",
            "Log: ( 1 )Distance :5", "Log: counter :1h axis :0.5 v axis:0" }, Host.Logs);
    }
}
