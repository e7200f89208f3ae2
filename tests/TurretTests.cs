/*
 * Exercises turret weapons: a fixed gun whose firing depends on radar range and facing, an
 * artillery system that a trigger zone starts and that cycles its muzzles, DPVs whose crew die
 * from hits, and flak mounts turned by tilt and a touch scroller. Targets, shells and colliders
 * come from the WeaponScene helpers. Part adds positioned children used as muzzles, flares and
 * targets, and NextShotX steps frames until a fresh shell exists. Each test builds its scene,
 * advances with Run and Step, then checks shells, health, animations or angles.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.Host;
using Owner = ProjectileController.ProjectileOwner;

public class TurretTests : WeaponScene
{
    /// <summary>
    /// Snapshots the current shells and steps up to 100 frames until a shell outside that snapshot
    /// exists, then returns its rounded x so callers can tell which muzzle fired; if none appears,
    /// First throws and the test fails.
    /// </summary>
    static float NextShotX()
    {
        GameObject[] before = Shells();
        for (int i = 0; i < 100 && !Shells().Except(before).Any(); i++)
            Step();
        return Mathf.Round(Shells().Except(before).First().transform.position.x);
    }

    static void Anim(GameObject go, string clip, float length = 1) =>
        go.AddComponent<Animation>().AddClip(new AnimationClip(clip, length), clip);

    static GameObject Part(Component parent, float x, float y = 0)
    {
        var go = new GameObject("Part");
        go.transform.parent = parent.transform;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    [Fact]
    public void FixedGunFiresInAngleAndRadarRange()
    {
        // first has health 1 at x 0, z 20; second has health 10 at x 6, z 20 with the second tag,
        // both within RadarDistance 30 of the origin.
        TargetController first = Base(1, 0, 20), second = Base(10, 6, 20, Tags.TargetGunTag);
        var gun = Make<FixedGunTurretController>();
        gun.FirstTargetTag = Tags.TargetTag;
        gun.SecondTargetTag = Tags.TargetGunTag;
        gun.ProjectileObject = Shell(0.5f, 50);
        gun.ShootingForward = Part(gun, 0);
        var flare = (gun.GunFiringFlarePref = Part(gun, 0)).AddComponent<MeshRenderer>();
        flare.gameObject.AddComponent<GunFiringFlare>();
        gun.EnableIfInRadarRange = gun.DisableIfOutOfRadarRange = true;
        gun.RadarDistance = 30;
        AudioSource sound = gun.gameObject.AddComponent<AudioSource>();
        (sound.clip, sound.loop) = (new AudioClip("Firing", 1), true);
        // V(0, -100) is far beyond RadarDistance 30 from both targets, so half a second there must
        // bring no shell and no flare.
        gun.transform.position = V(0, -100);
        Run(0.5f);
        Assert.Equal((0, false), (Shells().Length, flare.enabled));
        gun.transform.position = Vector3.zero;
        Step();
        Assert.Equal((1, true), (Shells().Length, flare.enabled));
        Run(0.1f);
        Assert.False(flare.enabled);
        Run(1.5f);
        // Over 1.5 more the first target is destroyed and the second also takes damage, so shots
        // reach both tags.
        Assert.True(first.Health <= 0 && second.Health < 10);

        // A 90° yaw points the gun along +x, away from both targets at z 20, so no shell may be in
        // flight a second later.
        gun.transform.eulerAngles = new Vector3(0, 90, 0);
        Run(1);
        Assert.Empty(Shells());
        gun.transform.rotation = Quaternion.identity;
        Run(0.1f);
        Assert.True(sound.isPlaying);
        // Leaving the radar range stops the firing and its looping sound.
        gun.transform.position = V(0, -100);
        Step();
        Assert.False(sound.isPlaying);
        gun.transform.position = Vector3.zero;
        // FiringNodeDestructed is broadcast to the gun and its children; after it no shell may
        // appear, even with the gun back in range.
        gun.StartTurretInterface();
        gun.BroadcastMessage("FiringNodeDestructed");
        Run(1);
        Assert.Empty(Shells());
    }

    [Fact]
    public void ArtilleryFiresFromEachMuzzleAndSteers()
    {
        var target = Base(10, 0, 40);
        var arty = Make<ArtilleryFiringSystemController>("Artillery");
        Box(arty, 1);
        arty.FiringTargetTag = Tags.TargetTag;
        arty.BetweenFiringInterval = 0.5f;
        arty.ProjectileObject = Shell(1, 40);
        // The OpenTurret clip is 0.3 long, and Run(0.28f) below must still see no shell before
        // that clip has run out.
        Anim(arty.gameObject, "OpenTurret", 0.3f);
        arty.AnimationObject = arty.gameObject;
        arty.transform.forward = new Vector3(0, 1, -1);
        arty.ShootingForwardList = new[] { Part(arty, -2, 1), Part(arty, 2, 1) };
        var zone = Make<ArtilleryFiringSystemStarter>();
        zone.ArtilleryFiringSystem = arty.gameObject;
        Box(zone, 4, true);
        Run(0.28f);
        Assert.Empty(Shells());
        // Muzzles sit at x -2 and 2, so -2, 2, -2 shows the shots alternating and wrapping back to
        // the first muzzle.
        Assert.Equal(new[] { -2f, 2, -2 }, new[] { NextShotX(), NextShotX(), NextShotX() });
        Run(1.2f);
        Assert.Equal(7, target.Health);
    }

    static DPVDriverController Dpv(float x)
    {
        var tank = Make<TankController>("DPV", Tags.TankTag);
        var d = Make<DPVDriverController>();
        d.transform.position = V(x, 0);
        Box(d, 1, true);
        d.TankObject = tank.gameObject;
        var gun = Make<FixedGunTurretController>();
        gun.enabled = false;
        d.FixedGunTurretObject = gun.gameObject;
        d.FiringTarget = Part(tank, x + 100);
        d.FiringDistance = 10;
        Anim(d.gameObject, "DPVDriverDying");
        Anim(d.DPVSoliderShooter = Part(tank, x), "DPVShooterDying");
        return d;
    }

    [Fact]
    public void DpvDriverAndVehicleDie()
    {
        DPVDriverController shot = Dpv(0), crewed = Dpv(20);
        // A hero shell starting 3 before the first driver and moving along +z hits that driver;
        // the second DPV's tank is hit directly instead.
        Shoot(Owner.Hero, 0, -3);
        crewed.TankObject.GetComponent<TankController>().projectileHit(1.5f, Vector3.forward);
        Run(0.5f);
        Assert.Equal(new[] { "DPVDriverDying" }, shot.animation.Started);
        Assert.False(shot.TankObject.GetComponent<TankController>().StartMoving);
        Assert.Equal(new[] { "DPVDriverDying" }, crewed.animation.Started);
        Assert.Equal(new[] { "DPVShooterDying" }, crewed.DPVSoliderShooter.animation.Started);
        Assert.False(crewed.FixedGunTurretObject.GetComponent<FixedGunTurretController>().IsFiring);
    }

    static void Touching(float x, float y, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Touch(x, y);
            Step();
        }
    }

    static Vector3 Angles(Component c) => c.transform.localEulerAngles;

    [Fact]
    public void FlakTurnsByTiltAndScroller()
    {
        var stick = Make<TouchScroller>("Stick", "TouchScroller");
        stick.ScrollerTextureBackground = new Texture();
        stick.ScrollerTexture = new Texture { width = 32, height = 32 };
        stick.BackgroundRect = new Rect(0, 0.5f, 0.25f, 0.5f);
        stick.HorizontalCalibrationSpeed = stick.VerticalCalibrationSpeed = 100;
        var yaw = Make<FlakController>("Yaw", Tags.TouchListenerTag);
        yaw.transform.parent = new GameObject("Mount").transform;
        yaw.transform.parent.eulerAngles = new Vector3(0, 0, 20);
        yaw.MotorLeftRight = yaw.LimitMotorLeftRight = true;
        yaw.MotorMaxYAngle = 30;
        var pitch = Make<FlakController>("Pitch", Tags.TouchListenerTag);
        pitch.MotorUpDown = true;
        var gun = Make<ProjectileLanuncher>();
        gun.ProjectileObject = Shell();
        gun.RocketAmmoCount = 3;
        SettingsController.RotationSensitivity = 2;
        SettingsController.InvertAxis = true;
        Tilt(0.3f, -0.3f);
        Run(0.2f);
        // localEulerAngles reports 0 to 360, so 344 is a pitch of -16° and 330 below is -30°,
        // while the yaw is held at MotorMaxYAngle 30.
        Assert.Equal(14.4f, Angles(yaw).z, 2);
        Assert.Equal(344, Angles(pitch).x, 2);
        Run(0.4f);
        Assert.Equal((30, 330), ((int)Angles(yaw).z, (int)Angles(pitch).x));

        Tilt(-0.3f, -0.7f);
        Touching(100, 120, 10);
        // With a new tilt, ten frames touching at (100, 120) are expected to leave both angles
        // where they were.
        Assert.Equal((30, 330), ((int)Angles(yaw).z, (int)Angles(pitch).x));
        Touching(5, 230, 10);
        Assert.InRange(Angles(yaw).z, 5, 25);
        Assert.InRange(Angles(pitch).x, 335, 355);
        Touch(600, 300);
        Touching(100, 120, 1);
        // FiredProjectilesCount started at RocketAmmoCount 3 and counts down per shot, so 2 means
        // this touch sequence fired exactly one rocket.
        Assert.Equal(2, gun.FiredProjectilesCount());
    }
}
