/*
 * Checks vehicles that follow nodes and carriers that release enemies: tanks, DPVs and ships drive
 * node routes, turrets aim and fire, launching bases free enemies on a timeline, and deaths of
 * ships, carriers and bases reach what they carry. Helpers build named, tagged objects with
 * optional box colliders, kinematic enemies with audio, EnemyPart children pointing at their main
 * object, turrets aimed at a target 50 along x, and bases whose parallel lists pair each enemy
 * with a destination node and a launch time. Route and StopsAtSecondNode are shared by the tank
 * and DPV tests, and time passes through Host.Run and Host.Step.
 */
using UnityEngine;
using Xunit;

public class VehicleTests : GameTest
{
    static Vector3 F = Vector3.forward;

    /// <summary>
    /// A box collider of edge box is added only when box is above zero.
    /// </summary>
    static GameObject Obj(string name, string tag = "Untagged", float z = 0, float box = 0, bool trigger = false)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(0, 0, z);
        if (box > 0) { var c = go.AddComponent<BoxCollider>(); c.size = Vector3.one * box; c.isTrigger = trigger; }
        return go;
    }

    /// <summary>
    /// Obj puts the child at the world origin before parenting, and assigning transform.parent
    /// keeps world position, so the child stays at the origin.
    /// </summary>
    static GameObject Child(string name, Component parent, float box = 0, string tag = "Untagged")
    {
        var go = Obj(name, tag, 0, box);
        go.transform.parent = parent.transform;
        return go;
    }

    static void Manager()
    {
        Obj("Camera", Tags.MainCameraTag).AddComponent<Camera>();
        Obj("Manager", Tags.GameManagerTag).AddComponent<GameManager>().DebugMode = true;
    }

    static int Shots() => Object.FindObjectsOfType(typeof(ProjectileController)).Length;

    static bool Found(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// The returned template carries an AudioSource and a T, so each copy made of it has both.
    /// </summary>
    static GameObject Prefab<T>(string name) where T : Component
    {
        var p = Host.Prefab(name);
        p.AddComponent<AudioSource>();
        p.AddComponent<T>();
        return p;
    }

    static Animation Anim(GameObject go, params string[] clips)
    {
        var a = go.AddComponent<Animation>();
        foreach (string c in clips) a.AddClip(new AnimationClip(c, 5), c);
        return a;
    }

    static EnemyPart Part(Component main)
    {
        var p = Child("Part", main, 1).AddComponent<EnemyPart>();
        p.MainObject = main.gameObject;
        return p;
    }

    /// <summary>
    /// Enemies get a solid size-2 box, an AudioSource and a kinematic Rigidbody, so physics leaves
    /// them still until a launch makes the body non-kinematic.
    /// </summary>
    static T Enemy<T>(string name, string tag = "Untagged") where T : Component
    {
        var t = Obj(name, tag, 0, 2);
        t.AddComponent<AudioSource>();
        t.AddComponent<Rigidbody>().isKinematic = true;
        return t.AddComponent<T>();
    }

    static TankController Tank(string name, bool moving = false)
    {
        var t = Enemy<TankController>(name, "Tank");
        t.StartMoving = moving;
        return t;
    }

    /// <summary>
    /// The turret is a child with a solid size-3 box, a Shell prefab, a Muzzle child as
    /// ShootingForward and a target 50 along x.
    /// </summary>
    static GunTurretController Turret(Component carrier, float interval)
    {
        var g = Child("Turret", carrier, 3, "Turret").AddComponent<GunTurretController>();
        g.ProjectileShootingInterval = interval;
        g.ProjectileObject = Prefab<ProjectileController>("Shell");
        g.ShootingForward = Child("Muzzle", g);
        g.FiringTarget = Obj("Target");
        g.FiringTarget.transform.position = new Vector3(50, 0, 0);
        return g;
    }

    /// <summary>
    /// Each (enemy, time) pair appends to three lists at one index; Base((tank, 0.1f)) gives
    /// Enemies[0] the tank, Nodes[0] a node named ToTank at z 30, and LaunchingTimeLine[0] 0.1.
    /// </summary>
    static LaunchingBaseController Base(params (Component enemy, float time)[] plan)
    {
        var b = Obj("Base", "Untagged", 0, 2, true).AddComponent<LaunchingBaseController>();
        foreach (var (enemy, time) in plan)
        {
            enemy.transform.parent = b.transform;
            b.Enemies.Add(enemy.gameObject); b.Nodes.Add(Obj("To" + enemy.name, "Node", 30)); b.LaunchingTimeLine.Add(time);
        }
        return b;
    }

    // Node 1 (z 10) sets speed 20 and the turret, then goes; node 2 (z 20), off till then, stops.
    static TankNode Route(GameObject vehicle, GameObject turret)
    {
        var first = Obj("Node1", "Node", 10, 2, true).AddComponent<TankNode>();
        var last = Obj("Node2", "Node", 20, 2, true).AddComponent<TankNode>();
        last.collider.enabled = false;
        first.TankControllerObject = last.TankControllerObject = vehicle;
        first.TankTurretObject = turret; first.NextTankNode = last.gameObject;
        first.MovingSpeed = 20; first.TurretSpeed = 40; first.StartFiring = false;
        first.AutoDestructAfterTankCollision = true;
        last.StartMoving = false;
        return first;
    }

    /// <summary>
    /// Running 1 - Time.time tops the clock up to one second whatever the caller already ran; after
    /// Run(0.5f) it runs 0.5 more.
    /// </summary>
    static void StopsAtSecondNode(GameObject vehicle, TankNode first)
    {
        Host.Run(1 - Time.time);
        // A destroyed Unity object converts to false, so this checks node 1 was removed once
        // reached.
        Assert.False(first);
        Assert.InRange(vehicle.transform.position.z, 11.5f, 12.5f);
        Host.Run(1);
        float z = vehicle.transform.position.z;
        // A second later the vehicle lies between z 17 and 19, short of node 2 at z 20, and the
        // exact equality after 0.5 more means it has stopped.
        Assert.InRange(z, 17, 19);
        Host.Run(0.5f);
        Assert.True(z == vehicle.transform.position.z);
    }

    [Fact]
    public void TankDrivesItsNodes()
    {
        var tank = Tank("Tank", true);
        var wheel = Child("Wheel", tank, 0, "BackWheel");
        var turret = Turret(tank, 0.24f);
        var first = Route(tank.gameObject, turret.gameObject);
        tank.NextTankNode = first.gameObject;
        Host.Run(0.5f);
        Assert.True(Shots() > 0 && wheel.transform.localRotation != Quaternion.identity);
        StopsAtSecondNode(tank.gameObject, first);
        Assert.True(!turret.StartFiring && turret.TurretSpeed == 40);
    }

    [Fact]
    public void DpvDrivesItsNodes()
    {
        var dpv = Enemy<DPVController>("DPV", "Tank");
        var first = Route(dpv.gameObject, null);
        dpv.NextTankNode = first.gameObject;
        StopsAtSecondNode(dpv.gameObject, first);
    }

    [Fact]
    public void TankAimsAndDiesBelowZeroHealth()
    {
        var tank = Tank("Tank", true);
        var turret = Turret(tank, 5);
        // The tank drives toward the turret's target at x 50; after a second the body yaw must lie
        // in 30–45 and the turret's local yaw in 14–16.
        tank.NextTankNode = turret.FiringTarget;
        var part = Part(tank);
        tank.ExplosionPoint = Child("Point", tank);
        tank.HightExplosionPaticleSystem = Prefab<ParticleController>("Blast");
        tank.GlobalSoundPref = Prefab<GlobalSoundClip>("Sound"); tank.ExplosionSoundClip = new AudioClip("Boom", 1);
        Host.Run(1);
        Assert.InRange(tank.transform.eulerAngles.y, 30, 45);
        Assert.InRange(turret.transform.localEulerAngles.y, 14, 16);
        // A hit of 1 leaves the tank alive, its part collider on and its turret present; the 0.1
        // hit after it kills the tank.
        part.ProjectileHit(1, F);
        Host.Run(0.1f);
        Assert.True(part.collider.enabled && turret != null);
        part.ProjectileHit(0.1f, F);
        Host.Step();
        // z is read one step after the fatal hit; the same z 0.5 later shows the dead tank no
        // longer moves.
        float z = tank.transform.position.z;
        Host.Run(0.5f);
        Assert.True(!part.collider.enabled && !turret && Found("Sound(Clone)") && z == tank.transform.position.z);
        Assert.Equal(tank.ExplosionPoint.transform, GameObject.Find("Blast(Clone)").transform.parent);
    }

    [Fact]
    public void CarrierDoorsOpenAndDeathEmptiesBase()
    {
        TankController carrier = Tank("Carrier"), inside = Tank("Inside");
        var part = Part(inside);
        // The inside tank launches only at 60, far past this test, so it is still in the base when
        // the carrier dies.
        var b = Base((inside, 60));
        var doors = b.gameObject.AddComponent<LightTankTransportationDoorsController>();
        doors.LaunchingBaseObject = b.gameObject; doors.TankControllerObject = carrier.gameObject;
        var left = Anim(doors.LeftDoorObject = Obj("Left"), "OpenLeftDoor");
        var right = Anim(doors.RightDoorObject = Obj("Right"), "OpenRightDoor");
        Host.Run(0.1f);
        Assert.False(left.isPlaying);
        b.StartTheLaunching();
        Host.Run(0.1f);
        Assert.True(left.IsPlaying("OpenLeftDoor") && right.IsPlaying("OpenRightDoor") && part.collider.enabled);
        carrier.projectileHit(2, F);
        Host.Run(0.1f);
        // Hit for 2, the carrier's death disables the part collider of the tank still in its base.
        Assert.False(part.collider.enabled);
    }

    [Fact]
    public void BaseLaunchesEachEnemyAtItsTime()
    {
        Manager();
        TankController tank = Tank("Tank"), late = Tank("Late");
        var latePart = Part(late);
        var soldier = Enemy<SoliderController>("Soldier", "Solider");
        soldier.gameObject.AddComponent<CharacterController>();
        var body = soldier.gameObject.AddComponent<MeshRenderer>();
        Anim(soldier.gameObject, "RifleStanding", "RunningWithRifle");
        (soldier.RifleObject = soldier.RifleShootingForwardObject = Child("Rifle", soldier)).AddComponent<MeshRenderer>();
        var robot = Enemy<RobotController>("Robot", "Robot");
        var robotPart = Part(robot);
        var lateRobot = Enemy<RobotController>("LateRobot", "Robot");
        var lateRobotPart = Part(lateRobot);
        var b = Base((tank, 0.1f), (soldier, 0.2f), (robot, 0.3f), (late, 60), (lateRobot, 60));
        b.HideSoliders = true;
        // Other has the Starter tag and overlaps the base trigger, yet nothing launches and it
        // survives; only the assigned Starter, waiting at z 50, counts.
        b.Starter = Obj("Starter", Tags.LaunchingStarterTag, 50, 1);
        var other = Obj("Other", Tags.LaunchingStarterTag, 0, 1);
        Host.Run(0.5f);
        Assert.True(!tank.NextTankNode && other && !body.enabled);
        b.Starter.transform.position = Vector3.zero;
        Host.Run(0.5f);
        // Moving Starter into the base launches it: Starter is destroyed, the tank is unparented
        // and non-kinematic, and the hidden soldier body shows again.
        Assert.True(!b.Starter && !tank.transform.parent && !tank.rigidbody.isKinematic && body.enabled);
        Assert.Equal(new[] { "ToTank", "ToSoldier" }, new[] { tank.NextTankNode.name, soldier.NextNode.name });
        Assert.True(!robot.transform.parent && robot.transform.position.z > 0.5f && late.transform.parent == b.transform);
        // After Destructor, a hit of 1 leaves the launched robot's part collider on, but the two
        // enemies still waiting for time 60 lose theirs.
        b.Destructor();
        robotPart.ProjectileHit(1, F);
        Host.Step();
        Assert.True(robotPart.collider.enabled && !latePart.collider.enabled && !lateRobotPart.collider.enabled);
        robotPart.ProjectileHit(0.1f, F);
        // The fatal hit disables the robot's part collider at once, yet the robot object remains
        // until between 1.9 and 2.1 after it.
        Host.Run(1.9f);
        Assert.True(!robotPart.collider.enabled && robot);
        Host.Run(0.2f);
        Assert.False(robot);
    }

    static NavyShipController Ship(bool hero = false)
    {
        var c = Enemy<NavyShipController>(hero ? "Hero" : "Ship", "NavyShip");
        c.NavyShipType = hero ? NavyShipController.Type.Hero : NavyShipController.Type.Enemy;
        return c;
    }

    [Fact]
    public void ShipSailsAndFiresAsItsNodesSay()
    {
        var ship = Ship();
        var turret = Turret(ship, 0.1f);
        var n1 = Obj("N1", "Node", 10, 2, true).AddComponent<NavyShipNodeController>();
        var n2 = Obj("N2", "Node", 20, 2, true).AddComponent<NavyShipNodeController>();
        n1.NavyShipObject = n2.NavyShipObject = ship.gameObject;
        n2.collider.enabled = n2.StartMoving = false;
        n1.NextNode = n2.gameObject; n1.StartFiring = false; n1.MoveSpeed = 40;
        ship.NextNode = n1.gameObject; ship.StartMoving = true;
        Host.Run(0.5f);
        Assert.True(!n1 && !turret.StartFiring);
        int shots = Shots();
        Host.Run(0.1f);
        // The count must not grow over the next 0.1 but must grow within the 0.2 after, by when
        // the ship has stopped between z 17 and 19.
        Assert.True(Shots() <= shots);
        Host.Run(0.2f);
        float z = ship.transform.position.z;
        Assert.True(Shots() > shots);
        Assert.InRange(z, 17, 19);
        Host.Run(0.3f);
        Assert.Equal(z, ship.transform.position.z);
    }

    [Fact]
    public void ShipOpensDoorAndFadesOnceBaseIsEmpty()
    {
        Manager();
        var ship = Ship();
        ship.StartFadeAfterReleasingObjectInterval = 0.2f; ship.FadeInterval = 0.5f;
        var b = Base((Enemy<RobotController>("Robot", "Robot"), 0.1f));
        b.transform.parent = ship.transform; ship.LaunchingBaseObject = b.gameObject;
        var door = Anim(ship.DoorObject = Child("Door", ship), "OpenDoor");
        var boat = Enemy<MilitaryBoatDriver>("Boat");
        boat.transform.parent = ship.transform;
        Anim(boat.gameObject, "Sink");
        boat.DyingAnimations = new[] { "Sink" }; boat.DyingAudioClips = new[] { new AudioClip("Cry", 1) };
        Host.Run(0.3f);
        Assert.False(door.isPlaying);
        b.StartTheLaunching();
        Host.Run(0.2f);
        Assert.True(door.IsPlaying("OpenDoor") && !boat.animation.isPlaying);
        Host.Run(0.2f);
        // The boat under the ship plays Sink and its DyingAudioClips in order, 0.4 after launching
        // started.
        Assert.True(boat.animation.IsPlaying("Sink"));
        Assert.Equal(boat.DyingAudioClips, boat.audio.Played);
        Host.Run(0.6f);
        // The ship is gone by 1 after launching started, while the launched robot remains.
        Assert.True(!ship && Found("Robot"));
    }

    [Fact]
    public void HitsSinkEnemyShipAndEndHeroMission()
    {
        NavyShipController enemy = Ship(), hero = Ship(true);
        enemy.ExplosionPosition = Child("Point", enemy);
        enemy.ExplosionParticleSystem = Prefab<ParticleController>("Blast");
        EnemyPart part = Part(enemy), heroPart = Part(hero);
        var late = Tank("Late"); var latePart = Part(late);
        enemy.LaunchingBaseObject = Base((late, 60)).gameObject;
        // With ExplosionInterval 0.5, the game-over menu is expected absent 0.3 after the hits and
        // present 0.6 after them.
        hero.ExplosionInterval = 0.5f; hero.GameOverOptionsMenu = Host.Prefab("GameOver");
        Host.Run(0.1f);
        part.ProjectileHit(1, F);
        // Two hits of 1 sink the enemy ship, which also disables the part of the tank still in its
        // launching base.
        part.ProjectileHit(1, F);
        heroPart.ProjectileHit(2, F);
        Host.Run(0.3f);
        Assert.False(part.collider.enabled || latePart.collider.enabled || heroPart.collider.enabled);
        Assert.True(Found("Blast(Clone)") && !Found("GameOver(Clone)"));
        Host.Run(0.3f);
        Assert.True(Found("GameOver(Clone)"));
    }
}
