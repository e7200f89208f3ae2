/*
 * Tests the scripts that act after a time or distance: the timeline spawner, lifetime and fade
 * removal, removal by distance, and explosion pushes and fades. Helpers build points, cameras,
 * tagged prefabs and rigidbody pieces. Run fails a test on any logged error. Tests that rely on
 * fading add a GameManager first, because its FixedUpdate runs the fade queue.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TimedObjectTests : GameTest
{
    internal static GameObject At(Vector3 at, string name = "Point", string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = at;
        return go;
    }

    /// <summary>
    /// Tagged "MainCamera" so scripts that look for the main camera find it.
    /// </summary>
    internal static GameObject Camera(Vector3 at)
    {
        GameObject cam = At(at, "Camera", "MainCamera");
        cam.AddComponent<Camera>();
        return cam;
    }

    // GameManager's FixedUpdate runs the fade queue; DebugMode keeps the level.
    static void Manager()
    {
        // The camera comes first so the manager finds a main camera.
        Camera(Vector3.zero);
        Make<GameManager>("GameManager", "GameManager").DebugMode = true;
    }

    // Fails on any error the game logged, exceptions included.
    internal static void Run(float seconds)
    {
        Host.Run(seconds);
        Assert.DoesNotContain(Host.Logs, l => l.StartsWith("Error"));
    }

    /// <summary>
    /// Returns null when no object carries the tag, which the spawn tests rely on.
    /// </summary>
    static GameObject Find(string tag) => GameObject.FindGameObjectWithTag(tag);

    static float Alpha(GameObject go) => go.renderer.material.color.a;

    /// <summary>
    /// Each piece gets a Rigidbody. The collider is optional so the push test can leave one out.
    /// </summary>
    static GameObject Piece(Transform parent, Vector3 at, bool collider = true)
    {
        GameObject piece = At(at, "Piece");
        piece.transform.parent = parent;
        piece.AddComponent<Rigidbody>();
        if (collider)
            piece.AddComponent<BoxCollider>();
        return piece;
    }

    /// <summary>
    /// Spawn transforms sit at x 1, 2, and so on, so the object at index k lands at (k + 1, 0, 0).
    /// </summary>
    static TimeLineCreator Line(float[] times, params GameObject[] objects)
    {
        var line = Make<TimeLineCreator>();
        line.TimeLine = new List<float>(times);
        line.Objects = new List<GameObject>(objects);
        line.Transforms = new List<Transform>();
        for (int i = 1; i <= objects.Length; i++)
            line.Transforms.Add(At(new Vector3(i, 0, 0)).transform);
        return line;
    }

    static GameObject Tagged(string tag)
    {
        GameObject prefab = Host.Prefab(tag);
        prefab.tag = tag;
        return prefab;
    }

    [Fact]
    public void TimeLineCreatorSpawnsEachObjectAtItsTimeAndPlace()
    {
        // Entries at 0.5 s and 1 s: no tank at 0.4 s, a tank at (1,0,0) by 0.6 s, and an aircraft
        // at (2,0,0) by 1.1 s. The line then removes itself.
        TimeLineCreator line = Line(new[] { 0.5f, 1f }, Tagged("Tank"), Tagged("AirCraft"));
        Run(0.4f);
        Assert.Null(Find("Tank"));
        Run(0.2f);
        Assert.True(Find("Tank").transform.position == new Vector3(1, 0, 0));
        Assert.Null(Find("AirCraft"));
        Run(0.5f);
        Assert.True(Find("AirCraft").transform.position == new Vector3(2, 0, 0));
        Assert.True(line == null);
    }

    [Fact]
    public void TimeLineCreatorSpawnsPassedEntriesAtOnceAndEndsWhenEmpty()
    {
        // The first second runs before the line is made, so both of its times have already passed.
        // Each object then spawns exactly once within 0.1 s. The empty line also removes itself.
        Run(1);
        TimeLineCreator late = Line(new[] { 0.2f, 0.4f }, Tagged("Tank"), Tagged("Solider")), empty = Line(new float[0]);
        Run(0.1f);
        Assert.Single(GameObject.FindGameObjectsWithTag("Tank"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Solider"));
        Assert.True(late == null && empty == null);
    }

    [Fact]
    public void LifeTimeRemovesItsObjectWithItsExplosionOrFade()
    {
        Manager();
        LifeTime shell = Make<LifeTime>("Shell"), wreck = Make<LifeTime>("Wreck");
        shell.LifeTimeInterval = wreck.LifeTimeInterval = 1;
        shell.DieWithExplosionParticleSystem = Tagged("ExplosionObject");
        shell.transform.position = new Vector3(3, 0, 0);
        wreck.FadeInterval = 1;
        // s and w are kept as GameObject references so the test can check each object's removal
        // after its component is gone.
        GameObject s = shell.gameObject, w = wreck.gameObject;
        w.AddComponent<MeshRenderer>();
        Run(0.9f);
        Assert.True(s != null && Find("ExplosionObject") == null);
        Run(0.2f);
        Assert.True(s == null && w != null);
        // The explosion is created where the shell was, at (3,0,0), when it is removed after 1 s.
        Assert.True(Find("ExplosionObject").transform.position == new Vector3(3, 0, 0));
        Run(0.5f);
        // The wreck starts fading at 1 s over 1 s, so at 1.6 s its alpha lies between 0.3 and 0.7.
        // By 2.1 s it is gone.
        Assert.InRange(Alpha(w), 0.3f, 0.7f);
        Run(0.5f);
        Assert.True(w == null);
    }

    [Fact]
    public void LifeInTimeLeavesItsIgnoredObjectsAndRemovesItsOtherLayer()
    {
        Manager();
        var life = Make<LifeInTime>("Tree");
        GameObject tree = life.gameObject, bird = new GameObject("Bird"), shadow = new GameObject("Shadow");
        tree.AddComponent<MeshRenderer>();
        bird.transform.parent = tree.transform;
        life.DestructionInterval = 1;
        life.FadingInterval = 0.5f;
        life.IgnoredObjects = new[] { bird };
        life.AnotherLayer = shadow;
        Run(0.9f);
        Assert.True(shadow != null && bird.transform.parent == tree.transform);
        Run(0.2f);
        // At 1 s the other layer is destroyed and the ignored bird is unparented while the tree
        // fades. After the 0.5 s fade the tree is gone and the bird remains.
        Assert.True(shadow == null && tree != null && bird.transform.parent == null);
        Run(0.5f);
        Assert.True(tree == null && bird != null);
    }

    [Fact]
    public void LifeInDistanceRemovesItsObjectOnceTheWatchedOneCameAndWent()
    {
        var life = Make<LifeInDistance>("Boat");
        life.Distance = 10;
        GameObject player = At(Vector3.zero, "Player", "LifeInDistanceWatched");
        // The watched object is first far (20 > 10) and then near (5 < 10), and the boat stays
        // both times. Leaving again to 15 removes it.
        foreach (float x in new[] { 20f, 5f })
        {
            player.transform.position = new Vector3(x, 0, 0);
            Run(0.1f);
            Assert.True(life != null);
        }
        player.transform.position = new Vector3(15, 0, 0);
        Run(0.1f);
        Assert.True(life == null);
    }

    [Fact]
    public void ParticleControllerPushesPiecesAwayAndFadesTheExplodedObject()
    {
        Manager();
        GameObject tank = new GameObject("Tank");
        tank.AddComponent<MeshRenderer>();
        var blast = Make<ParticleController>("Blast");
        blast.AutoDestruct = true;
        blast.StartFadingDelay = blast.FadingInterval = 0.5f;
        blast.ExplosionForce = 5000;
        GameObject piece = Piece(blast.transform, new Vector3(2, 0, 0));
        blast.Go(tank);
        // With a force of 5000, a piece 2 units out on +x gets a velocity of (100,0,0).
        Assert.True(piece.rigidbody.velocity == new Vector3(100, 0, 0));
        Run(0.4f);
        // The fade starts 0.5 s after the blast and lasts 0.5 s. Alpha is still 1 at 0.4 s, partly
        // faded at 0.8 s, and the tank is gone by 1.2 s while the blast stays.
        Assert.Equal(1, Alpha(tank));
        Run(0.4f);
        Assert.InRange(Alpha(tank), 0.2f, 0.8f);
        Run(0.4f);
        Assert.True(tank == null && blast != null);
    }

    [Fact]
    public void ParticleControllerRemovesItselfWhenItsParticleSystemsEnd()
    {
        var blast = Make<ParticleController>("Blast");
        blast.AutoDestruct = true;
        GameObject smoke = new GameObject("Smoke");
        smoke.transform.parent = blast.transform;
        smoke.AddComponent<ParticleSystem>().duration = 1;
        var debris = Make<ParticleController>("Debris");
        debris.StartManually = true;
        GameObject piece = Piece(debris.transform, new Vector3(0, 1, 0));
        Run(0.9f);
        // The blast stays while its child particle system of duration 1 runs. It removes itself by
        // 1.1 s.
        Assert.True(blast != null && piece.rigidbody.velocity.y > 0);
        Run(0.2f);
        Assert.True(blast == null);
    }

    [Fact]
    public void ParticleControllerPushesOnlyPiecesWithBodyAndCollider()
    {
        var blast = Make<ParticleController>("Blast");
        blast.ExplosionForce = 500;
        // A piece with no collider and the piece at the blast centre both keep zero velocity.
        GameObject centre = Piece(blast.transform, Vector3.zero), loose = Piece(blast.transform, new Vector3(1, 0, 0), false);
        GameObject nested = Piece(centre.transform, new Vector3(0, 3, 4));
        blast.ExplodeFlyingObjects(blast.transform);
        Assert.True(centre.rigidbody.velocity == Vector3.zero && loose.rigidbody.velocity == Vector3.zero);
        // The nested piece at (0,3,4), 5 units out, gets (0,6,8) even though it is a grandchild of
        // the blast.
        Assert.True(nested.rigidbody.velocity == new Vector3(0, 6, 8));
    }
}
