/*
 * Shared builders serve the turret and weapon tests: V maps x and z onto the ground plane, Box
 * adds a cube collider, Shell makes a tagged projectile prefab, Shoot launches a copy along +z for
 * an owner, and Base places a TargetController with health. WeaponTests then checks player fire
 * loading and ammo, which tagged main objects hero shells damage through EnemyPart, how enemy
 * shells wear the base down to game over, and that an ExplosionObject takes hits from both owners.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.Host;
using Owner = ProjectileController.ProjectileOwner;

/// <summary>Scene parts of the weapon tests.</summary>
public abstract class WeaponScene : GameTest
{
    internal static Vector3 V(float x, float z) => new Vector3(x, 0, z);

    internal static BoxCollider Box(Component c, float size, bool trigger = false)
    {
        var box = c.gameObject.AddComponent<BoxCollider>();
        box.size = Vector3.one * size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The tag lets Shells() find copies; with LifeTimeInterval 3, all shells are gone 3.1 after
    /// firing in HeroShotReachesMainObjectByTag.
    /// </summary>
    internal static GameObject Shell(float power = 0.5f, float speed = 10)
    {
        GameObject t = Prefab("Shell");
        t.tag = Tags.ProjectileTag;
        var p = t.AddComponent<ProjectileController>();
        p.ProjectilePower = power;
        p.Speed = speed;
        Box(p, 0.2f, true);
        t.AddComponent<LifeTime>().LifeTimeInterval = 3;
        return t;
    }

    /// <summary>
    /// Each call builds a new Shell prefab and fires a copy along +z from V(x, z); z -3 starts it 3
    /// short of a target at z 0.
    /// </summary>
    internal static void Shoot(Owner owner, float x, float z, float power = 0.5f) =>
        Object.Instantiate(Shell(power)).GetComponent<ProjectileController>().go(owner, Vector3.forward, V(x, z));

    internal static GameObject[] Shells() => GameObject.FindGameObjectsWithTag(Tags.ProjectileTag);

    internal static TargetController Base(float health, float x, float z, string tag = "Target")
    {
        var b = Make<TargetController>("Base", tag);
        b.Health = health;
        b.transform.position = V(x, z);
        Box(b, 2);
        return b;
    }
}

public class WeaponTests : WeaponScene
{
    [Fact]
    public void PlayerFiresPerLoadingWhileAmmoLasts()
    {
        var gun = Make<ProjectileLanuncher>();
        gun.ProjectileObject = Shell();
        gun.RocketAmmoCount = 2;
        gun.MachineGunAmmoCount = 50;
        gun.transform.forward = Vector3.right;
        Run(0.2f);
        Hold("Fire1");
        Step();
        Assert.Equal((1, 0f), (gun.FiredProjectilesCount(), gun.ProjectileLoading()));
        Run(0.04f);
        // Speed 10 over 0.04 carries the shell 0.4 along +x, the way the gun faces.
        Assert.Equal(0.4f, gun.ProjectileLoading(), 3);
        Assert.Equal(0.4f, Shells().Single().transform.position.x, 3);
        Run(0.4f);
        // After 0.4 more the second and last rocket has left: two shells, none left to fire,
        // loading back at 1.
        Assert.Equal((2, 0, 1f), (Shells().Length, gun.FiredProjectilesCount(), gun.ProjectileLoading()));

        gun.Type = ProjectileLanuncher.ProjectileType.MachineGun;
        gun.BroadcastMessage("Resume", false);
        Run(0.3f);
        // Under Resume false the held machine gun keeps all 50; after Resume true a single step
        // fires one.
        Assert.Equal(50, gun.FiredProjectilesCount());
        gun.BroadcastMessage("Resume", true);
        Step();
        Assert.Equal(49, gun.FiredProjectilesCount());
    }

    [Fact]
    public void HeroShotReachesMainObjectByTag()
    {
        var mains = new MonoBehaviour[]
        {
            Make<TankController>("T", Tags.TankTag), Make<AirCraftController>("A", Tags.AirCraftTag),
            Make<NavyShipController>("N", Tags.NavyShipTag), Make<SoliderController>("S", Tags.SoliderTag),
            Make<ParachuteController>("P", Tags.ParachuteTag), Make<EnemyLivingController>("E", Tags.EnemyLivingTag),
            Make<RobotController>("R", Tags.RobotTag), Make<TankController>("Crate", "Crate"),
        };
        for (int i = 0; i < mains.Length; i++)
        {
            mains[i].enabled = false;
            mains[i].GetType().GetField("Health").SetValue(mains[i], 10f);
            var part = Make<EnemyPart>();
            part.MainObject = mains[i].gameObject;
            part.transform.parent = mains[i].transform;
            part.transform.position = V(10 * i, 0);
            Box(part, 2);
            Shoot(Owner.Hero, 10 * i, -3);
        }
        var b = Base(1, 80, 0);
        Shoot(Owner.Hero, 80, -3);
        Shoot(Owner.Enemy, 0, -3);
        Run(0.5f);
        // Each shell has power 0.5, so each tagged main drops from 10 to 9.5, while the Crate tag
        // is logged as wrong and stays at 10.
        Assert.All(mains, m => Assert.Equal(m.tag == "Crate" ? 10 : 9.5f, m.GetType().GetField("Health").GetValue(m)));
        Assert.Contains("Log: Enemy part Wrong MainObject : tag", Logs);
        Assert.Equal((2, 1f), (Shells().Length, b.Health));
        Run(2.6f);
        Assert.Empty(Shells());
    }

    [Fact]
    public void EnemyShotsEndTheBaseAndTheGame()
    {
        var b = Base(1, 0, 0);
        b.ProjectilePowerToVibrate = 0.4f;
        b.GameOverMenuPref = Prefab("GameOver");
        b.ExplosionParticleSystem = Prefab("Fire");
        b.ExplosionPosition = new GameObject("ExplosionPoint");
        b.gameObject.AddComponent<AudioSource>().clip = new AudioClip("Boom", 2);
        b.addHelpHealth(0.2f);
        b.SetTargetHealth(5);
        var carried = Make<TargetController>();
        carried.BroadcastMessage("SetTargetHealth", 0.3f);
        Assert.Equal(0.3f, carried.Health);

        Shoot(Owner.Enemy, 0, -3, 0.3f);
        Run(0.5f);
        Assert.Equal(0.9f, b.Health, 4);
        Shoot(Owner.Enemy, 0, -3, 0.6f);
        Run(0.5f);
        // The 0.6 shell reaches ProjectilePowerToVibrate 0.4 and vibrates once, where the earlier
        // 0.3 shell did not; no fire clone exists yet.
        Assert.Equal(1, VibrateCount);
        Assert.Null(GameObject.Find("Fire(Clone)"));
        SettingsController.VibrationEnabled = false;
        Shoot(Owner.Enemy, 0, -3, 0.6f);
        Run(0.5f);
        // With vibration off the third shell adds no vibration, health is exactly 0, and the
        // explosion sound and fire appear.
        Assert.Equal((1, 0f, true), (VibrateCount, b.Health, b.audio.isPlaying));
        Assert.NotNull(GameObject.Find("Fire(Clone)"));
        Run(2.6f);
        Assert.Null(GameObject.Find("GameOver(Clone)"));
        Run(0.2f);
        Assert.NotNull(GameObject.Find("GameOver(Clone)"));
    }

    [Fact]
    public void ExplosionObjectTakesBothSides()
    {
        var barrel = Make<ExplosionObject>();
        barrel.Health = 0.8f;
        barrel.ExplosionParticleSystem = Prefab("Blast");
        Box(barrel, 2);
        Shoot(Owner.Hero, 0, -3);
        Run(0.5f);
        Assert.Null(GameObject.Find("Blast(Clone)"));
        Shoot(Owner.Enemy, 0, -3);
        Run(0.5f);
        // Health 0.8 survives one hero shell of 0.5 without a blast; the enemy shell's 0.5 more
        // takes it to -0.2, so both owners do damage.
        Assert.NotNull(GameObject.Find("Blast(Clone)"));
    }
}
