/*
 * Scenario tests for the soldier controller: leaving a launching vehicle, following a node, RPG
 * bursts, and parachute drops with deaths and landing. The static Scn class builds the ground,
 * manager, targets, nodes, soldiers and aircraft out of plain objects. Run, Step and Prefab come
 * from Host through the static import. Projectiles are made with zero speed, so Shots can count
 * every projectile that has been fired.
 */
using UnityEngine;
using Xunit;
using static Scn;
using static UnityEngine.Host;
using T = SoliderController.Transportation;

public class SoliderTests : GameTest
{
	[Fact]
	public void SoliderLeavesVehicleMovesShootsAndBurns()
	{
		Manager();
		// The soldier is parented to the truck, which makes its StartLife false, so it waits for
		// the launching base.
		var lb = Obj("Truck", Vector3.zero).AddComponent<LaunchingBaseController>();
		var s = Solider("Sol", T.Vehicle, Vector3.up, lb.transform);
		s.SoliderExplosionParticleSystem = Fire();
		s.FiringTarget = Target(new Vector3(0, 1, 30)).gameObject;
		// Equal minimum and maximum fix the moving interval at 1 s.
		s.MovingMinInterval = s.MovingMaxInterval = 1;
		var node = Node(s, 5);
		node.SoliderActionType = SoliderNode.SoliderAction.MovingAndShooting;
		node.NextNodeObject = Box(Obj("Far", new Vector3(0, 1, 90)), 1);
		lb.Enemies = new() { s.gameObject };
		lb.Nodes = new() { node.gameObject };
		// A single launch time of 0 releases the soldier as soon as launching starts.
		lb.LaunchingTimeLine = new() { 0 };
		lb.StartLaunching = true;
		Run(2.5f);
		// After 2.5 s the node has been used up and removed, and no shot has been fired yet.
		Assert.True(node == null && Shots() == 0);
		Run(1);
		var leg = s.transform.Find("Leg").rigidbody;
		// After one more second the soldier has passed z 5 and fired. Its leg stays kinematic
		// while it is alive.
		Assert.True(s.transform.position.z > 5 && Shots() > 0 && leg.isKinematic);
		// A body hit of 0.5 kills the soldier. The fire clone is expected under the abdomen, the
		// rifle is detached, and the leg turns into a falling ragdoll part.
		Hit(s.transform.Find("Body"), 0.5f);
		Step();
		Assert.True(!s.IsAlive() && Clone("Fire").transform.parent == s.Abdomen.transform);
		Assert.True(s.RifleObject.transform.parent == null && leg.useGravity && !leg.isKinematic);
	}

	[Fact]
	public void FacingClipRunsAtTheNodesSpeed()
	{
		var s = Solider("Sol", T.Vehicle, Vector3.up);
		// The node sits at the soldier's own position. The soldier has no parent, so it is live
		// from the start.
		Node(s, 0).FacingAnimationSpeed = 0.3f;
		Run(2);
		Assert.Equal(0.3f, s.animation["RunningWithRifle"].speed);
	}

	[Fact]
	public void RocketBurstsTakeTheNodesCountMax()
	{
		var s = Solider("Sol", T.Vehicle, Vector3.up);
		s.WeaponType = SoliderController.Weapon.RPG;
		s.FiringTarget = Target(new Vector3(0, 1, 30)).gameObject;
		// The soldier's own burst of 3 rockets with 0.1 s waits is overridden by the node's single
		// rocket with 5 s waits. That is why 18 s are expected to give 5 shots.
		s.RPGProjectilesCountMin = s.RPGProjectilesCountMax = 3;
		s.RPGWaitingMinInterval = s.RPGWaitingMaxInterval = 0.1f;
		var node = Node(s, 0);
		node.WeaponType = SoliderNode.Weapon.RPG;
		node.SoliderActionType = SoliderNode.SoliderAction.StoppingAndShooting;
		node.RPGWaitingMinInterval = node.RPGWaitingMaxInterval = 5;
		node.RPGProjectilesCountMin = node.RPGProjectilesCountMax = 1;
		Run(18);
		Assert.Equal(5, Shots());
	}

	[Fact]
	public void ParachuteOpensReleasesLandsAndWhenShotDropsItsSolider()
	{
		Manager();
		// The soldier starts at y 20 with a falling speed of 5, above a ground whose top is at y
		// 0.
		var s = Solider("Sol", T.AirPlan, new Vector3(0, 20, 0));
		s.FallingSpeed = 5;
		var p = s.ParachuteObject.GetComponent<ParachuteController>();
		var high = Solider("High", T.AirPlan, new Vector3(9, 40, 0));
		var low = Solider("Low", T.AirPlan, new Vector3(-9, 9.5f, 0));
		// The chute collider stays off at 0.9 s and is on with "Open" playing by 1.1 s.
		Run(0.9f);
		Assert.False(p.collider.enabled);
		Run(0.2f);
		Assert.True(p.collider.enabled && p.animation.IsPlaying("Open"));
		// Both chutes take the same hit. The soldier at y 40 dies, while the one at y 9.5 lives
		// and goes into free fall.
		Hit(high.ParachuteObject.transform, 0.1f);
		Hit(low.ParachuteObject.transform, 0.1f);
		Step();
		Assert.True(!high.IsAlive() && low.IsAlive() && low.animation.IsPlaying("FreeFall"));
		Run(2.1f);
		// After 2.1 more seconds the chute is detached but the soldier is still in free fall.
		// After another second it has landed. Three seconds later the chute has removed itself.
		Assert.True(p.transform.parent == null && !s.IsOnGround() && s.animation.IsPlaying("FreeFall"));
		Run(1);
		Assert.True(s.IsOnGround() && p.animation.IsPlaying("TouchGround"));
		Run(3);
		Assert.True(p == null);
	}
}

// Scene parts for the aircraft and soldier tests.
static class Scn
{
	/// <summary>
	/// Position is set before the parent, and Unity's parent setter keeps the world position, so
	/// pos stays a world position.
	/// </summary>
	public static GameObject Obj(string name, Vector3 pos, Transform parent = null, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.position = pos;
		g.transform.parent = parent;
		return g;
	}

	public static GameObject Box(GameObject g, float size, bool trigger = false)
	{
		var c = g.AddComponent<BoxCollider>();
		c.size = Vector3.one * size;
		c.isTrigger = trigger;
		return g;
	}

	public static GameObject Fire() => Prefab("Fire").AddComponent<ParticleController>().gameObject;

	/// <summary>
	/// Tagged "Projectile" so that Shots counts its clones. Speed 0 keeps the clones in place.
	/// </summary>
	public static GameObject Shot()
	{
		var p = Prefab("Shot");
		p.tag = "Projectile";
		p.AddComponent<ProjectileController>().Speed = 0;
		return p;
	}

	public static GameObject Clone(string name) => GameObject.Find(name + "(Clone)");

	public static int Shots() => GameObject.FindGameObjectsWithTag("Projectile").Length;

	/// <summary>
	/// Hits the part's EnemyPart with the given power, coming from +z.
	/// </summary>
	public static void Hit(Transform part, float power) => part.GetComponent<EnemyPart>().ProjectileHit(power, Vector3.forward);

	public static void Manager()
	{
		Ground();
		Obj("Camera", Vector3.zero, null, "MainCamera").AddComponent<Camera>();
		Obj("Manager", Vector3.zero, null, "GameManager").AddComponent<GameManager>().DebugMode = true;
	}

	/// <summary>
	/// names is split on single spaces, and each clip is added under its own name.
	/// </summary>
	static void Clips(GameObject g, string names)
	{
		var a = g.AddComponent<Animation>();
		foreach (var c in names.Split(' '))
			a.AddClip(new AnimationClip(c, 1), c);
	}

	/// <summary>
	/// Built only once per scene. The box is 100 units wide and centred at y -50, so its top face
	/// lies at y 0, on layer 8.
	/// </summary>
	public static void Ground()
	{
		if (GameObject.Find("Ground") == null)
			Box(Obj("Ground", Vector3.down * 50), 100).layer = 8;
	}

	public static TargetController Target(Vector3 pos)
	{
		return Box(Obj("Base", pos, null, "Target"), 1).AddComponent<TargetController>();
	}

	/// <summary>
	/// The node is a trigger box of size 2, z units ahead of the soldier, and points back at that
	/// soldier.
	/// </summary>
	public static SoliderNode Node(SoliderController s, float z)
	{
		var n = Box(Obj("Node", s.transform.position + Vector3.forward * z), 2, true).AddComponent<SoliderNode>();
		n.SoliderObject = s.gameObject;
		return n;
	}

	/// <summary>
	/// StartLife is true only when the soldier has no parent. The abdomen object doubles as both
	/// shooting-forward points.
	/// </summary>
	public static SoliderController Solider(string name, T t, Vector3 pos, Transform parent = null)
	{
		Ground();
		var g = Obj(name, pos, parent, "Solider");
		g.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
		g.AddComponent<Rigidbody>();
		Clips(g, "ShootingRifle ShootingRPG RunningWithRifle RunningWithRPG RifleStanding RPGStanding FallingFromParachute FallingFromHelicopter FreeFall");
		var s = g.AddComponent<SoliderController>();
		s.TransportationType = t;
		s.StartLife = parent == null;
		s.Abdomen = s.RifleShootingForwardObject = s.RPGShootingForwardObject = Obj("Abdomen", pos, g.transform);
		s.RifleObject = Obj("Rifle", pos, g.transform);
		s.RPGObject = s.RPGRendererObject = s.RPGFixedProjectileObject = Obj("RPG", pos, g.transform);
		s.RifleObject.AddComponent<MeshRenderer>();
		s.RPGObject.AddComponent<MeshRenderer>();
		s.RifleProjectileObject = s.RPGProjectileObject = Shot();
		// Damage to the Enemy-tagged body goes to the soldier through MainObject.
		Box(Obj("Body", pos, g.transform, "Enemy"), 1).AddComponent<EnemyPart>().MainObject = g;
		var leg = Box(Obj("Leg", pos, g.transform), 0.5f);
		leg.AddComponent<Rigidbody>();
		leg.AddComponent<RagDollPart>();
		// Only airplane drops get a chute. It sits 2 units above the soldier, is its own EnemyPart
		// target, has a Foot contact point and carries the soldier.
		if (t == T.AirPlan)
		{
			var p = s.ParachuteObject = Box(Obj("Chute", pos + Vector3.up * 2, g.transform, "Parachute"), 1);
			p.AddComponent<Rigidbody>();
			p.AddComponent<EnemyPart>().MainObject = p;
			Clips(p, "Open TouchGround");
			var pc = p.AddComponent<ParachuteController>();
			pc.ContactPointObject = Obj("Foot", pos, p.transform);
			pc.CarriedObject = g;
		}
		return s;
	}

	/// <summary>
	/// Builds a kinematic aircraft whose explosion prefab is named after it with "Boom" added, and
	/// whose hull passes damage to it.
	/// </summary>
	public static AirCraftController Heli(string name, Vector3 pos)
	{
		var g = Box(Obj(name, pos, null, "AirCraft"), 2);
		g.AddComponent<Rigidbody>().isKinematic = true;
		g.AddComponent<AudioSource>();
		g.AddComponent<Animator>();
		var a = g.AddComponent<AirCraftController>();
		a.ExplosionPosition = g;
		a.HighExplosionParticleSystem = Prefab(name + "Boom");
		Box(Obj("Hull", pos, g.transform, "Enemy"), 1).AddComponent<EnemyPart>().MainObject = g;
		return a;
	}
}
