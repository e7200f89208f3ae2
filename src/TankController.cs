/*
 * Drives a tank along a chain of nodes through a VehicleMotorController, which is built in Start
 * with the front and back wheel tags. FixedUpdate either runs the motor and starts the looping
 * motor sound once, or stops the motor and the sound. projectileHit subtracts damage and, the
 * first time Health falls below zero, calls Destructor. Destructor tells this object and its
 * children to stop colliders and firing, plays the explosion, and pauses children through
 * Resume(false). NodeInterface and LaunchingBaseInterface change the route and speeds, and both
 * need Start to have run first.
 */
using UnityEngine;

[AddComponentMenu("AIEnemies/TankController")]
public class TankController : MonoBehaviour
{
    public GameObject NextTankNode;
    private VehicleMotorController Controller;
    private bool MotorSoundPlayed;
    private bool startDestruction;
    private bool IsDestroyed;
    public float Health = 1f;
    public float RotationSpeed = 0.01f;
    public float MovingSpeed = 10f;
    public bool StartMoving = true;
    public int ExplosionAudioPriority = 2;
    public AudioClip ExplosionSoundClip;
    public GameObject GlobalSoundPref;
    public GameObject ExplosionPoint;
    public GameObject LowExplosionParticleSystem;
    public GameObject HightExplosionPaticleSystem;
    private bool play = true;

    void Start()
    {
        // Controller is null until Start runs, so FixedUpdate, Update, NodeInterface,
        // LaunchingBaseInterface and MotorController all depend on Start having run first.
        Controller = new VehicleMotorController(gameObject, RotationSpeed, MovingSpeed, Tags.FrontWheelTag, Tags.BackWheelTag);
        Controller.NextTankNode = NextTankNode;
    }

    void FixedUpdate()
    {
        // Once IsDestroyed is set, every later step takes the stop branch.
        if (StartMoving && !IsDestroyed)
        {
            // MotorSoundPlayed makes Play run once each time motion begins, not on every physics
            // step.
            if (audio != null && !MotorSoundPlayed)
            {
                audio.loop = true;
                audio.Play();
                MotorSoundPlayed = true;
            }
            Controller.Motor();
        }
        else
        {
            Controller.Stop();
            if (MotorSoundPlayed)
            {
                // Reached only while MotorSoundPlayed is true, and that flag is set only when
                // audio was non-null, so audio is present here.
                audio.Stop();
                audio.enabled = true;
                MotorSoundPlayed = false;
            }
        }
    }

    void Update()
    {
        // While play is false, the motor and sound are stopped every frame. Clearing
        // MotorSoundPlayed lets FixedUpdate restart the loop after play is restored.
        if (!play)
        {
            Controller.Stop();
            if (audio != null)
            {
                audio.Stop();
                MotorSoundPlayed = false;
            }
        }
    }

    public void projectileHit(float explosionPower, Vector3 projectileForward)
    {
        Health -= explosionPower;
        // The comparison is strict: with Health 1, a hit of power 1 leaves 0 and the tank survives
        // until the next hit. startDestruction keeps Destructor from running a second time.
        if (Health < 0f && !startDestruction)
        {
            startDestruction = true;
            Destructor();
        }
    }

    public void Destructor()
    {
        IsDestroyed = true;
        // BroadcastMessage reaches this object and all its children. DontRequireReceiver avoids an
        // error when nothing handles the message. FiringNodeDestructed makes each child
        // GunTurretController destroy itself.
        BroadcastMessage("StopEnemyColliders", SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("FiringNodeDestructed", SendMessageOptions.DontRequireReceiver);
        StartMoving = false;
        if (audio != null)
        {
            audio.loop = false;
            audio.volume = 1f;
            if (ExplosionSoundClip != null && GlobalSoundPref != null)
            {
                audio.priority = ExplosionAudioPriority;
                // The explosion clip is handed to a GlobalSoundClip on a new object at the tank's
                // position, set up from this AudioSource. The Stop below then ends the motor loop
                // on the tank itself.
                GlobalSoundClip global = ((GameObject)Object.Instantiate(GlobalSoundPref, transform.position,
                    Quaternion.LookRotation(transform.forward))).GetComponent<GlobalSoundClip>();
                global.SetAudioSettingsForOneShoot(audio, ExplosionSoundClip);
            }
            audio.Stop();
        }

        // iPhone and Android builds get the low explosion effect; every other platform gets the
        // high one. ExplosionPoint must be set whenever the matching prefab is set.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (LowExplosionParticleSystem != null)
            {
                GameObject _exlosion = (GameObject)Object.Instantiate(LowExplosionParticleSystem, ExplosionPoint.transform.position, ExplosionPoint.transform.rotation);
                // Parenting to ExplosionPoint with a zero local offset and rotation keeps the
                // effect fixed on that point as it moves.
                _exlosion.transform.parent = ExplosionPoint.transform;
                _exlosion.transform.localPosition = Vector3.zero;
                _exlosion.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                ParticleController particle = _exlosion.GetComponent<ParticleController>();
                particle.Go(gameObject);
            }
        }
        else
        {
            if (HightExplosionPaticleSystem != null)
            {
                GameObject _exlosion = (GameObject)Object.Instantiate(HightExplosionPaticleSystem, ExplosionPoint.transform.position, ExplosionPoint.transform.rotation);
                _exlosion.transform.parent = ExplosionPoint.transform;
                _exlosion.transform.localPosition = Vector3.zero;
                _exlosion.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                ParticleController particle = _exlosion.GetComponent<ParticleController>();
                particle.Go(gameObject);
            }
        }
        // Sending Resume(false) sets play false on this tank and on any child that handles Resume,
        // including its turrets.
        BroadcastMessage("Resume", false, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The parameters shadow the fields, hence the this. prefixes. The values are also pushed into
    /// Controller because it keeps its own speeds from construction in Start.
    /// </summary>
    public void NodeInterface(float RotationSpeed, float MovingSpeed, GameObject NextTankNode, bool StartMoving)
    {
        this.StartMoving = StartMoving;
        this.NextTankNode = NextTankNode;
        this.RotationSpeed = RotationSpeed;
        this.MovingSpeed = MovingSpeed;
        Controller.RotationSpeed = RotationSpeed;
        Controller.MovingSpeed = MovingSpeed;
        Controller.NextTankNode = NextTankNode;
    }

    /// <summary>
    /// Starts motion along a new route and leaves the speeds unchanged.
    /// </summary>
    public void LaunchingBaseInterface(GameObject NextNode)
    {
        StartMoving = true;
        NextTankNode = NextNode;
        Controller.NextTankNode = NextTankNode;
    }

    public VehicleMotorController MotorController()
    {
        return Controller;
    }

    public void Resume(bool p)
    {
        play = p;
    }
}
