using System.Linq;
using UnityEngine;
using Xunit;
using Owner = ProjectileController.ProjectileOwner;

/// <summary>Scene parts for the weapon tests; the settings they change go back to their defaults.</summary>
public abstract class WeaponScene : GameTest
{
    public override void Dispose()
    {
        SettingsController.VibrationEnabled = true;
        SettingsController.RotationSensitivity = 1;
        SettingsController.InvertAxis = false;
        base.Dispose();
    }

    internal static BoxCollider Box(Component c, float size, bool trigger = false)
    {
        var box = c.gameObject.AddComponent<BoxCollider>();
        box.size = Vector3.one * size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A projectile template as a scene gives it: tagged, a trigger box, a LifeTime.</summary>
    internal static GameObject Shell(float power = 0.5f, float speed = 10)
    {
        GameObject t = Host.Prefab("Shell");
        t.tag = Tags.ProjectileTag;
        var p = t.AddComponent<ProjectileController>();
        p.ProjectilePower = power;
        p.Speed = speed;
        Box(p, 0.2f, true);
        t.AddComponent<LifeTime>().LifeTimeInterval = 3;
        return t;
    }

    internal static GameObject Shoot(Owner owner, Vector3 from, float power = 0.5f)
    {
        var p = ((GameObject)Object.Instantiate(Shell(power))).GetComponent<ProjectileController>();
        p.go(owner, Vector3.forward, from);
        return p.gameObject;
    }

    internal static GameObject[] Shells()
    {
        return GameObject.FindGameObjectsWithTag(Tags.ProjectileTag);
    }

    internal static TargetController Base(float health, Vector3 at, string tag = "Target")
    {
        var b = Make<TargetController>("Base", tag);
        b.Health = health;
        b.transform.position = at;
        Box(b, 2);
        return b;
    }
}

/// <summary>The player's launcher, projectiles and what they hit.</summary>
public class WeaponTests : WeaponScene
{
    [Fact]
    public void PlayerFiresOneShotPerLoadingWhileAmmunitionLastsAndNotPaused()
    {
        var gun = Make<ProjectileLanuncher>("Gun", Tags.ProjecileLauncherTag);
        gun.ProjectileObject = Shell();
        gun.RocketAmmoCount = 2;
        gun.MachineGunAmmoCount = 50;
        gun.transform.position = Vector3.up;
        gun.transform.forward = Vector3.right;
        Host.Run(0.2f);
        Assert.Empty(Shells());

        Host.Hold("Fire1");
        Host.Step();
        GameObject shot = Shells().Single();
        Assert.Equal(1, gun.FiredProjectilesCount());
        Assert.Equal(0, gun.ProjectileLoading());
        Host.Run(0.04f);
        Assert.Equal(0.4f, gun.ProjectileLoading(), 3);
        Assert.Equal(0.4f, shot.transform.position.x, 3);
        Host.Run(0.08f);
        Assert.Equal(2, Shells().Length);
        Host.Run(0.3f);
        Assert.Equal(2, Shells().Length);
        Assert.Equal(0, gun.FiredProjectilesCount());
        Assert.Equal(1, gun.ProjectileLoading());

        gun.Type = ProjectileLanuncher.ProjectileType.MachineGun;
        gun.BroadcastMessage("Resume", false);
        Host.Run(0.3f);
        Assert.Equal(50, gun.FiredProjectilesCount());
        gun.BroadcastMessage("Resume", true);
        Host.Step();
        Assert.Equal(49, gun.FiredProjectilesCount());
    }

    [Fact]
    public void HeroShotOnAnEnemyPartReachesItsMainObjectByTag()
    {
        var mains = new MonoBehaviour[]
        {
            Make<TankController>("T", Tags.TankTag), Make<AirCraftController>("A", Tags.AirCraftTag),
            Make<NavyShipController>("N", Tags.NavyShipTag), Make<SoliderController>("S", Tags.SoliderTag),
            Make<ParachuteController>("P", Tags.ParachuteTag), Make<EnemyLivingController>("E", Tags.EnemyLivingTag),
            Make<TankController>("Crate", "Crate"),
        };
        for (int i = 0; i < mains.Length; i++)
        {
            mains[i].enabled = false;
            mains[i].GetType().GetField("Health").SetValue(mains[i], 10f);
            var part = Make<EnemyPart>("Part");
            part.MainObject = mains[i].gameObject;
            part.transform.parent = mains[i].transform;
            part.transform.position = new Vector3(10 * i, 0, 0);
            Box(part, 2);
            Shoot(Owner.Hero, new Vector3(10 * i, 0, -3));
        }
        Host.Run(0.5f);
        Assert.All(mains.Take(6), m => Assert.Equal(9.5f, (float)m.GetType().GetField("Health").GetValue(m)));
        Assert.Equal(10f, ((TankController)mains[6]).Health);
        Assert.Contains("Log: Enemy part Wrong MainObject : tag", Host.Logs);
        Assert.Empty(Shells());
    }

    [Fact]
    public void EnemyShotsLowerTheBaseUntilItExplodesAndTheGameIsOver()
    {
        TargetController b = Base(1, Vector3.zero);
        b.ProjectilePowerToVibrate = 0.4f;
        b.GameOverMenuPref = Host.Prefab("GameOver");
        b.ExplosionParticleSystem = Host.Prefab("Fire");
        b.ExplosionPosition = new GameObject("ExplosionPoint");
        b.gameObject.AddComponent<AudioSource>().clip = new AudioClip("Boom", 2);
        var listener = Make<AirCraftController>("Plane");
        listener.enabled = false;
        b.HealthListener = listener.gameObject;
        Host.Step();
        b.addHelpHealth(0.2f);
        Assert.Equal(1.2f, listener.Health);
        b.SetTargetHealth(5);

        Shoot(Owner.Enemy, new Vector3(0, 0, -3), 0.3f);
        Host.Run(0.5f);
        Assert.Equal(0.9f, b.Health, 4);
        Assert.Equal(0, Host.VibrateCount);
        Shoot(Owner.Enemy, new Vector3(0, 0, -3), 0.6f);
        Host.Run(0.5f);
        Assert.Equal(1, Host.VibrateCount);
        Assert.Null(GameObject.Find("Fire(Clone)"));
        SettingsController.VibrationEnabled = false;
        Shoot(Owner.Enemy, new Vector3(0, 0, -3), 0.6f);
        Host.Run(0.5f);
        Assert.Equal(1, Host.VibrateCount);
        Assert.Equal(0, b.Health);
        Assert.True(b.audio.isPlaying);
        Assert.Equal(b.ExplosionPosition.transform, GameObject.Find("Fire(Clone)").transform.parent);
        Host.Run(2.6f);
        Assert.Null(GameObject.Find("GameOver(Clone)"));
        Host.Run(0.2f);
        Assert.NotNull(GameObject.Find("GameOver(Clone)"));

        var carried = Make<TargetController>("HeroPlaneTarget");
        carried.BroadcastMessage("SetTargetHealth", 0.3f);
        Assert.Equal(0.3f, carried.Health);
    }

    [Fact]
    public void ExplosionObjectExplodesWhenHitsFromEitherSideUseUpItsHealth()
    {
        var barrel = Make<ExplosionObject>("Barrel");
        barrel.Health = 0.8f;
        barrel.ExplosionParticleSystem = Host.Prefab("Blast");
        Box(barrel, 2);
        Shoot(Owner.Hero, new Vector3(0, 0, -3));
        Host.Run(0.5f);
        Assert.Null(GameObject.Find("Blast(Clone)"));
        Shoot(Owner.Enemy, new Vector3(0, 0, -3));
        Host.Run(0.5f);
        Assert.NotNull(GameObject.Find("Blast(Clone)"));
        Assert.Empty(Shells());
    }

    [Fact]
    public void ProjectilesPassThroughWhatTheirSideCannotHitAndEndByLifeTime()
    {
        TargetController b = Base(1, Vector3.zero);
        var part = Make<EnemyPart>("Part");
        part.MainObject = Make<TankController>("Tank", Tags.TankTag).gameObject;
        part.transform.position = new Vector3(5, 0, 10);
        Box(part, 2);
        Box(new GameObject("Wall").transform, 2).transform.position = new Vector3(0, 0, 10);
        Shoot(Owner.Hero, new Vector3(0, 0, -3));
        Shoot(Owner.Enemy, new Vector3(5, 0, 7));
        Host.Run(2.5f);
        Assert.Equal(1, b.Health);
        Assert.Equal(1, part.MainObject.GetComponent<TankController>().Health);
        Assert.Equal(2, Shells().Length);
        Host.Run(0.6f);
        Assert.Empty(Shells());
    }
}
