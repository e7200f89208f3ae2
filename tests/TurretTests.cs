using System.Linq;
using UnityEngine;
using Xunit;
using Owner = ProjectileController.ProjectileOwner;

/// <summary>The enemy's guns and the player's gun aiming.</summary>
public class TurretTests : WeaponScene
{
    static GameObject NextShot()
    {
        GameObject[] before = Shells();
        for (int i = 0; i < 100; i++)
        {
            Host.Step();
            GameObject shot = Shells().Except(before).FirstOrDefault();
            if (shot != null)
                return shot;
        }
        return null;
    }

    static GameObject Part(Component parent, string name, float x, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    [Fact]
    public void FixedGunFiresInsideItsAngleUnderRadarSwitchesTargetAndStopsWhenDestructed()
    {
        TargetController first = Base(1, new Vector3(0, 0, 20));
        TargetController second = Base(10, new Vector3(6, 0, 20), Tags.TargetGunTag);
        var gun = Make<FixedGunTurretController>("Gun");
        gun.FirstTargetTag = Tags.TargetTag;
        gun.SecondTargetTag = Tags.TargetGunTag;
        gun.ProjectileObject = Shell(0.5f, 50);
        gun.ShootingForward = Part(gun, "Muzzle", 0);
        var flare = Part(gun, "Flare", 0).AddComponent<GunFiringFlare>().gameObject.AddComponent<MeshRenderer>();
        gun.GunFiringFlarePref = flare.gameObject;
        gun.EnableIfInRadarRange = gun.DisableIfOutOfRadarRange = true;
        gun.RadarDistance = 30;
        gun.transform.position = new Vector3(0, 0, -100);
        Host.Run(0.5f);
        Assert.Empty(Shells());
        Assert.False(flare.enabled);

        gun.transform.position = Vector3.zero;
        Host.Step();
        Assert.Single(Shells());
        Assert.True(flare.enabled);
        Host.Run(0.1f);
        Assert.False(flare.enabled);
        Host.Run(1.5f);
        Assert.True(first.Health <= 0);
        Assert.True(second.Health < 10);

        gun.transform.eulerAngles = new Vector3(0, 90, 0);
        Host.Run(1);
        Assert.Empty(Shells());
        gun.transform.eulerAngles = Vector3.zero;
        gun.transform.position = new Vector3(0, 0, -100);
        Host.Run(0.5f);
        Assert.Empty(Shells());

        gun.DisableIfOutOfRadarRange = false;
        gun.EnableFixedGunFiring();
        Host.Step();
        Assert.Single(Shells());
        gun.BroadcastMessage("FiringNodeDestructed");
        Host.Run(0.5f);
        Assert.Single(Shells());
    }

    [Fact]
    public void ArtilleryStartedByItsTriggerFiresFromEachMuzzleInTurnAfterOpeningAndSteers()
    {
        TargetController target = Base(10, new Vector3(0, 0, 40));
        var arty = Make<ArtilleryFiringSystemController>("Artillery");
        Box(arty, 1);
        arty.FiringTargetTag = Tags.TargetTag;
        arty.BetweenFiringInterval = 0.5f;
        arty.ProjectileObject = Shell(1, 40);
        arty.gameObject.AddComponent<Animation>().AddClip(new AnimationClip("OpenTurret", 0.3f), "OpenTurret");
        arty.AnimationObject = arty.gameObject;
        arty.ShootingForwardList = new[] { Part(arty, "Left", -2, 1), Part(arty, "Right", 2, 1) };
        foreach (GameObject muzzle in arty.ShootingForwardList)
            muzzle.transform.forward = new Vector3(0, 1, -1);
        var zone = Make<ArtilleryFiringSystemStarter>("Zone");
        zone.ArtilleryFiringSystem = arty.gameObject;
        Box(zone, 4, true).transform.position = new Vector3(0, 0, -20);
        Host.Run(0.5f);
        Assert.Empty(Shells());

        zone.transform.position = Vector3.zero;
        Host.Run(0.28f);
        Assert.Empty(Shells());
        Assert.True(zone == null);
        Assert.Equal(-2, NextShot().transform.position.x);
        Assert.Equal(2, NextShot().transform.position.x);
        Assert.Equal(-2, NextShot().transform.position.x);
        Host.Run(1.2f);
        Assert.Equal(7, target.Health);
    }

    static DPVDriverController Dpv(float x)
    {
        var tank = Make<TankController>("DPV", Tags.TankTag);
        var hull = Make<EnemyPart>("Hull");
        hull.MainObject = tank.gameObject;
        hull.transform.parent = tank.transform;
        hull.transform.position = new Vector3(x + 5, 0, 0);
        Box(hull, 2);
        var driver = Make<DPVDriverController>("Driver");
        driver.transform.position = new Vector3(x, 0, 0);
        Box(driver, 1, true);
        driver.TankObject = tank.gameObject;
        driver.FixedGunTurretObject = Make<FixedGunTurretController>("Turret").gameObject;
        driver.FixedGunTurretObject.GetComponent<FixedGunTurretController>().enabled = false;
        driver.FiringTargetTag = "";
        driver.FiringTarget = new GameObject("Base");
        driver.FiringTarget.transform.position = new Vector3(x, 0, 100);
        driver.FiringDistance = 10;
        driver.gameObject.AddComponent<Animation>().AddClip(new AnimationClip("DPVDriverDying", 1), "DPVDriverDying");
        driver.DPVSoliderShooter = new GameObject("Shooter");
        driver.DPVSoliderShooter.AddComponent<Animation>().AddClip(new AnimationClip("DPVShooterDying", 1), "DPVShooterDying");
        return driver;
    }

    [Fact]
    public void DpvDriverDiesUnderFireAndStopsTheVehicleAndTheVehiclesDeathEndsCrewAndTurret()
    {
        DPVDriverController shot = Dpv(0), crewed = Dpv(20);
        TankController vehicle = shot.TankObject.GetComponent<TankController>();
        vehicle.StartMoving = false;
        Host.Step();
        Assert.True(vehicle.StartMoving);
        Shoot(Owner.Hero, new Vector3(0, 0, -3), 0.05f);
        Host.Run(0.5f);
        Assert.Empty(shot.animation.Started);
        Shoot(Owner.Hero, new Vector3(0, 0, -3));
        Host.Run(0.5f);
        Assert.Equal(new[] { "DPVDriverDying" }, shot.animation.Started);
        Assert.False(vehicle.StartMoving);

        Shoot(Owner.Hero, new Vector3(5, 0, -3), 1.5f);
        Shoot(Owner.Hero, new Vector3(25, 0, -3), 1.5f);
        Host.Run(0.5f);
        foreach (DPVDriverController d in new[] { shot, crewed })
        {
            Assert.Equal(new[] { "DPVDriverDying" }, d.animation.Started);
            Assert.Equal(new[] { "DPVShooterDying" }, d.DPVSoliderShooter.animation.Started);
            Assert.False(d.FixedGunTurretObject.GetComponent<FixedGunTurretController>().IsFiring);
        }
    }

    static TouchScroller Stick()
    {
        var stick = Make<TouchScroller>("Stick", "TouchScroller");
        stick.ScrollerTextureBackground = new Texture { width = 128, height = 128 };
        stick.ScrollerTexture = new Texture { width = 32, height = 32 };
        stick.BackgroundRect = new Rect(0, 0.5f, 0.25f, 0.5f);
        stick.ScrollerRect = new Rect(0, 0, 0.0625f, 0.1f);
        stick.HorizontalCalibrationSpeed = stick.VerticalCalibrationSpeed = 100;
        return stick;
    }

    static void Touching(float x, float y, float seconds)
    {
        for (float t = 0; t < seconds - 0.001f; t += Host.FrameTime)
        {
            Host.Touch(x, y);
            Host.Step();
        }
    }

    [Fact]
    public void FlakTurnsByTiltAndTouchScrollerWithinLimitsSensitivityAndInvert()
    {
        Stick();
        var yaw = Make<FlakController>("Yaw", Tags.TouchListenerTag);
        yaw.transform.parent = new GameObject("Mount").transform;
        yaw.transform.parent.eulerAngles = new Vector3(0, 0, 20);
        yaw.MotorLeftRight = yaw.LimitMotorLeftRight = true;
        yaw.MotorMaxYAngle = 30;
        var pitch = Make<FlakController>("Pitch", Tags.TouchListenerTag);
        pitch.MotorUpDown = true;
        SettingsController.RotationSensitivity = 2;
        SettingsController.InvertAxis = true;
        Host.Tilt(0.3f, -0.3f);
        Host.Run(0.2f);
        Assert.Equal(14.4f, yaw.transform.localEulerAngles.z, 2);
        Assert.Equal(344, pitch.transform.localEulerAngles.x, 2);
        Host.Run(0.4f);
        Assert.Equal(30, yaw.transform.localEulerAngles.z, 2);
        Assert.Equal(330, pitch.transform.localEulerAngles.x, 2);

        Host.Tilt(-0.3f, -0.7f);
        Touching(100, 120, 0.2f);
        Assert.Equal(30, yaw.transform.localEulerAngles.z, 2);
        Assert.Equal(330, pitch.transform.localEulerAngles.x, 2);
        Touching(5, 230, 0.2f);
        Assert.InRange(yaw.transform.localEulerAngles.z, 5, 25);
        Assert.InRange(pitch.transform.localEulerAngles.x, 335, 355);
    }

    [Fact]
    public void TouchesTheScrollerHoldsAimAndOthersFireAndTheHudCountsAmmunition()
    {
        Stick();
        var cam = Make<Camera>("Camera", Tags.MainCameraTag);
        var hud = Make<GameManager>("GameManager", Tags.GameManagerTag);
        hud.DebugMode = true;
        hud.RocketCountTextRect = new Rect(0.9f, 0, 0.1f, 0.1f);
        var gun = Make<ProjectileLanuncher>("Gun", Tags.ProjecileLauncherTag);
        gun.ProjectileObject = Shell();
        gun.RocketAmmoCount = 3;
        Touching(100, 120, 0.2f);
        Assert.Empty(Shells());
        Assert.Equal("3", Host.Draws.Single(d => d.Rect.x == 720).Text);

        Host.Touch(100, 120);
        Host.Touch(600, 300);
        Host.Step();
        Assert.Single(Shells());
        hud.gotScore(1);
        Host.Step();
        Assert.Equal("12", Host.Draws.Single(d => d.Rect.x == 720).Text);
    }
}
