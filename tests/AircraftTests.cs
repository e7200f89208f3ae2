/*
 * Runs the aircraft scripts in scenes built in code: flying a path of nodes, dropping carried
 * soldiers and help crates, firing a fixed gun, crashing when shot down, colliding, waiting and
 * healing the base. Each test builds its objects with the statically imported helpers, advances
 * time with Run or Step and checks state at set moments, so each check depends on all the time run
 * before it.
 */
using UnityEngine;
using Xunit;
using static Scn;
using static UnityEngine.Host;
using T = SoliderController.Transportation;

public class AircraftTests : GameTest
{
	/// <summary>
	/// A path node at depth z and at the aircraft's current height, linked back to the aircraft
	/// through AirCraftObject.
	/// </summary>
	static AirCraftNodeController Node(AirCraftController a, float z)
	{
		var n = Box(Obj("Node", new Vector3(0, a.transform.position.y, z)), 2, true).AddComponent<AirCraftNodeController>();
		n.AirCraftObject = a.gameObject;
		return n;
	}

	/// <summary>
	/// A help crate three units below the aircraft, parented to it, tagged Help and kinematic.
	/// </summary>
	static HelpController Help(AirCraftController a)
	{
		var g = Obj("Help", a.transform.position + Vector3.down * 3, a.transform, "Help");
		g.AddComponent<Rigidbody>().isKinematic = true;
		return g.AddComponent<HelpController>();
	}

	/// <summary>
	/// n1 at z 20 sets speed 10, waits, opens the door, fires at the target and releases items 0
	/// and 1, and n2 at z 40 ends the path; the checks at 2, 4.2, 6.2 and 11.7 s follow that order,
	/// ending with the aircraft gone.
	/// </summary>
	[Fact]
	public void AirCraftFliesItsPathDropsItsLoadAndFades()
	{
		Manager();
		var a = Heli("Heli", Vector3.up * 50);
		var s = Solider("Sol", T.Helicopter, Vector3.up * 46, a.transform);
		var help = Help(a);
		a.CarriedObjects = new[] { s.gameObject, help.gameObject };
		a.HasFixedGun = true;
		var gun = Obj("Gun", new Vector3(0, 50, 1), a.transform).AddComponent<FixedGunTurretController>();
		gun.IsFiring = false;
		gun.ShootingForward = gun.gameObject;
		gun.ProjectileObject = Shot();
		var target = Target(new Vector3(0, 1, 200)).gameObject;
		AirCraftNodeController n1 = Node(a, 20), n2 = Node(a, 40);
		a.NextNode = n1.gameObject;
		n1.MoveSpeed = 10;
		n1.NextNode = n2.gameObject;
		n1.Waite = n1.OpenTheDoorAnim = n1.EnableFixedGunFiring = true;
		n1.ReleaseObjectsIndexes = new[] { 0, 1 };
		n1.FiringTarget = target;
		n2.Done = true;
		// Turned off here, so the third check shows that the aircraft switched the next node's
		// collider back on.
		n2.collider.enabled = false;
		Run(2);
		// Being at this same point at 6.2 s means the aircraft held still through n1's wait.
		var at = a.transform.position;
		Assert.True(at.z > 17 && a.MoveSpeed == 10 && a.GetComponent<Animator>().GetBool("OpenDoor"));
		Assert.True(gun.IsFiring && gun.FiringTarget == target && Shots() > 0);
		Run(2.2f);
		// The soldier at index 0 is free by now, while the crate at index 1 still rides along.
		Assert.True(s.transform.parent == null && help.transform.parent == a.transform);
		Run(2);
		Assert.True(help.transform.parent == null && n2.collider.enabled && a.transform.position == at);
		Run(5.5f);
		Assert.True(a == null);
	}

	/// <summary>
	/// The soldier released at 0.5 s is still in the air when the hero shell, fired forward from z
	/// -3 at the aircraft's height, downs the helicopter; the crash then kills the soldier below,
	/// empties the target's health and removes the skid.
	/// </summary>
	[Fact]
	public void ShotDownAirCraftKillsCrushesAndExplodes()
	{
		Manager();
		var a = Heli("Heli", Vector3.up * 20);
		var drop = Solider("Drop", T.Helicopter, new Vector3(5, 16, 0), a.transform);
		a.CarriedObjects = new[] { drop.gameObject };
		var under = Solider("Sol", T.Vehicle, new Vector3(0, 1, 0));
		under.SoliderExplosionParticleSystem = Fire();
		var target = Target(new Vector3(1.5f, 1, 0));
		var skid = Box(Obj("Skid", a.transform.position, a.transform), 4, true);
		skid.AddComponent<AirCraftSoliderkillingPartController>();
		Run(0.5f);
		a.ReleaseCarriedObject(0);
		Object.Instantiate(WeaponScene.Shell(1, 50)).GetComponent<ProjectileController>().go(ProjectileController.ProjectileOwner.Hero, Vector3.forward, new Vector3(0, 20, -3));
		Run(1);
		Assert.True(!a.rigidbody.isKinematic && a.transform.position.y < 19 && skid.collider.enabled);
		// The dropped soldier is dead without ever reaching the ground, while the soldier below
		// lives until the crash.
		Assert.False(drop.IsAlive() || drop.IsOnGround() || !under.IsAlive());
		Run(2);
		Assert.True(!under.IsAlive() && Clone("Fire") != null && target.Health == 0);
		Assert.True(Clone("HeliBoom") != null && skid == null && a.rigidbody.isKinematic);
		Run(3.5f);
		Assert.True(drop == null);
	}

	/// <summary>
	/// A's nose knocks both A and B loose in the first step; B is then pinned kinematic, and the
	/// last check shows that B still explodes, though later than the hero's loss brings up the
	/// failure menu.
	/// </summary>
	[Fact]
	public void HeroLossCollisionAndStuckAirCraft()
	{
		Ground();
		var hero = Heli("Hero", new Vector3(500, 20, 0));
		hero.type = AirCraftController.Type.Hero;
		hero.MissionFaildOptionsMenu = Prefab("Menu");
		AirCraftController a = Heli("A", Vector3.up * 20), b = Heli("B", new Vector3(0, 20, 3));
		var nose = Box(Obj("Nose", new Vector3(0, 20, 2), a.transform), 1, true).AddComponent<AirCraftDestroyer>();
		nose.gameObject.AddComponent<AudioSource>();
		nose.Carrier = a.gameObject;
		Step();
		Assert.True(!a.rigidbody.isKinematic && !b.rigidbody.isKinematic);
		b.rigidbody.isKinematic = true;
		hero.projectileHit(1, Vector3.zero);
		Run(1.1f);
		Assert.True(Clone("Menu") != null && Clone("BBoom") == null);
		Run(4);
		Assert.True(Clone("ABoom") != null && Clone("BBoom") != null);
	}

	/// <summary>
	/// The second wait starts just after the first one has ended, and it must still hold the
	/// aircraft still for half a second.
	/// </summary>
	[Fact]
	public void EveryWaitLastsItsInterval()
	{
		var a = Heli("Heli", Vector3.zero);
		a.NextNode = Obj("Far", new Vector3(0, 0, 1000));
		a.WaiteFor(1);
		Run(1.1f);
		a.WaiteFor(1);
		float z = a.transform.position.z;
		Run(0.5f);
		Assert.Equal(z, a.transform.position.z);
	}

	/// <summary>
	/// The crate dropped at n raises the base, hit by 0.5, to 0.7 and heals no more 1.5 s later;
	/// the target that was never hit stays at 1, the launcher gains 10 rockets once, and the crate
	/// is destroyed.
	/// </summary>
	[Fact]
	public void HelpDropHealsTheBaseAndGivesAmmunitionOnce()
	{
		Manager();
		TargetController hurt = Target(new Vector3(0, 0.5f, 0)), full = Target(new Vector3(5, 0.5f, 0));
		var rockets = Obj("Rockets", Vector3.zero, null, "ProjecileLauncher").AddComponent<ProjectileLanuncher>();
		var a = Heli("Heli", Vector3.up * 20);
		var help = Help(a);
		a.CarriedObjects = new[] { help.gameObject };
		var n = Node(a, 0);
		n.Waite = true;
		n.ReleaseObjectsIndexes = new[] { 0 };
		a.NextNode = n.gameObject;
		Step();
		int ammo = rockets.RocketAmmoCount;
		hurt.projectileHit(0.5f, Vector3.zero);
		Run(2.5f);
		Assert.Equal(0.7f, hurt.Health, 4);
		Run(1.5f);
		Assert.Equal(0.7f, hurt.Health, 4);
		Assert.True(full.Health == 1 && rockets.RocketAmmoCount == ammo + 10 && help == null);
	}
}
