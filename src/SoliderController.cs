/*
 * Drives an enemy soldier that waits hidden or riding a transport until Go, then drops from a
 * vehicle, a helicopter or under a parachute using a CharacterController. On the ground it turns
 * toward its next node and then walks, alternates walking with shooting, or stands and shoots in
 * timed bursts. FixedUpdate calls motor only between Go and death, and motor chooses between
 * falling and OnGround, which dispatches on SoliderActionType and the movingAndShooting phase.
 * FaceObject turns a little on each step and reports when the soldier is lined up, and most timers
 * advance only on steps where it returns true. A draining hit, a deadly parachute release or
 * Destructor calls StartDying, which switches to ragdoll physics, plays sound and effects, and
 * passes the weapon (and, unless a flame effect is spawned, the body) to the GameManager to fade
 * out.
 */
using UnityEngine;

public class SoliderController : MonoBehaviour 
{
    /// <summary>
    /// Ground behaviour that OnGround picks once the soldier has landed and first faced its target.
    /// Moving only walks toward NextNode, MovingAndShooting alternates walk and fire phases, and
    /// StoppingAndShooting turns to the target and fires in bursts separated by waits.
    /// </summary>
    public enum SoliderAction
    {
        Moving,
        MovingAndShooting,
        StoppingAndShooting
    }
    public enum Weapon
    {
        RPG,
        Rifle        
    }
    /// <summary>
    /// Chooses how Go starts the soldier. Both vehicle kinds run off with weapons shown, Helicopter
    /// drops with weapons hidden, and AirPlan drops under the parachute. AirPlan is the only case
    /// that keeps ParachuteObject after Start.
    /// </summary>
    public enum Transportation{
        Vehicle,
        Helicopter,
        AirPlan,
        OpenVehicle
    }
    /// <summary>
    /// Current phase of SoliderAction.MovingAndShooting. It flips to Shooting when MovingInterval
    /// runs out. It flips back to Moving when a rifle burst or RPG burst is finished and the
    /// soldier faces NextNode again.
    /// </summary>
    enum MovingAndShootingMode
    {
        Shooting,
        Moving
    }
    /// <summary>
    /// projectileHit subtracts each hit's power and dies at zero or below, so with this default
    /// almost any hit kills.
    /// </summary>
    public float Health = .01f;
    /// <summary>
    /// Minimum HitPower at death that spawns SoliderExplosionParticleSystem; a weaker killing hit
    /// makes the body fade out instead.
    /// </summary>
    public float FlameExplosionPower = .1f;
    public float MovingSpeed = 2f;
    public float FallingSpeed = 2f;
    /// <summary>
    /// Degrees per second that FaceObject turns the soldier about the vertical axis.
    /// </summary>
    public float TargetingRotationSpeed = 140f;
    public Weapon WeaponType = Weapon.Rifle;
    public float DisableCollidersInterval = 10f;
    public float RifleRunningAnimationSpeed = .6f;
    /// <summary>
    /// Bounds for the random MovingInterval, re-rolled by ResetOnMovingAndShootingTimers; the
    /// Min/Max pairs below bound the magazine, wait and RPG intervals the same way.
    /// </summary>
    public float MovingMinInterval = 4f;
    public float MovingMaxInterval = 10f;
    public float VoidingRifleMagazineMinInterval = 3f;
    public float VoidingRifleMagazineMaxInterval = 10f;
    /// <summary>
    /// Time that must build up after a rifle bullet before FiringMagazineBullets fires the next
    /// one.
    /// </summary>
    public float MagazineBulletFiringInterval = .2f;
    public float VoidingMagazineWaitingMinInterval = 5f;
    public float VoidingMagazineWaitingMaxInterval = 10f;
    public float RPGRunningAnimationSpeed = .5f;
    public float RPGWaitingMaxInterval = 5f;
    public float RPGWaitingMinInterval = 8f;
    /// <summary>
    /// Inclusive range for the rockets in one RPG burst. The code adds one to the max because
    /// integer Random.Range excludes its upper bound, so 1 and 3 give 1, 2 or 3.
    /// </summary>
    public int RPGProjectilesCountMin = 1;
    public int RPGProjectilesCountMax = 3;
    /// <summary>
    /// Running clip speed used while turning on the spot. StartRunningAnimation treats exactly 1 as
    /// the weapon's own running speed, so this must differ from 1 to have an effect.
    /// </summary>
    public float FacingAnimationSpeed = .2f;
    #region private fields
        /// <summary>
        /// Rockets in the current burst; replaced with a random value in Start for RPG soldiers and
        /// again after each burst.
        /// </summary>
        int RPGProjectilesCount = 2;
        int RPGFiringBetweenInterval = 10;
        MovingAndShootingMode movingAndShooting = MovingAndShootingMode.Moving;
        public string RifleShootingAnim = "ShootingRifle";
        public string RPGShootingAnim = "ShootingRPG";    
        public string RunningWithRifleAnim = "RunningWithRifle";
        public string RunningWithRPGAnim = "RunningWithRPG";
        public string RifleStandingAnim = "RifleStanding";    
        public string RPGStandingAnim = "RPGStanding";
        int counter = 1;    
        /// <summary>
        /// Divisor for hit power when projectileHit scales ExplosionForce; with 1, the force is
        /// ExplosionForce times the power.
        /// </summary>
        float MaxProjectilePower = 1f;    
        public float ExplosionForce = 1000f;
        string DyingAnim = "Dying";
        public float FadeOutInterval = 6f;    
        public string SoliderFallingFromParachuteAnim = "FallingFromParachute";
        public string SoliderFallingFromHelicopter = "FallingFromHelicopter";
        /// <summary>
        /// Recomputed in Start: true only for AirPlan soldiers, and cleared on landing, on death,
        /// or when ParachuteDisattached is called.
        /// </summary>
        bool IsParachuteAttached = true;
        public string FreeFallAnim = "FreeFall";
    #endregion
    
    /// <summary>
    /// When false, Start hides the soldier and Go reveals it.
    /// </summary>
    public bool Visible = true;
    #region objects references
        /// <summary>
        /// Point the soldier walks toward and faces, set in the inspector or by
        /// LaunchingBaseInterface. Several phases wait on FaceObject(NextNode), which stays false
        /// while this is null.
        /// </summary>
        public GameObject NextNode;
        /// <summary>
        /// Anchor for the parachute while it falls with a dead soldier, and for the flame particles
        /// spawned on death.
        /// </summary>
        public GameObject Abdomen;    
        #region Transportation
            public Transportation TransportationType;
        #endregion                    
        #region weapons
            #region rifle
                public GameObject RifleObject;    
                public GameObject RifleProjectileObject;
                public GameObject RifleShootingForwardObject;
            #endregion
        
            #region RPG
                public GameObject RPGObject;
                public GameObject RPGRendererObject;
                public GameObject RPGProjectileObject;
                /// <summary>
                /// Rocket shown loaded on the launcher. Its renderer is turned on when a shooting
                /// clip starts and off when the real projectile is spawned.
                /// </summary>
                public GameObject RPGFixedProjectileObject;
                public GameObject RPGShootingForwardObject;
            #endregion     
        #endregion        
        CharacterController characterController;
        float DisableCollidersTimer = 0f;        
        bool CollidersDisabled = false;
        /// <summary>
        /// Becomes true once after landing, when the soldier first faces NextNode (or FiringTarget
        /// if there is none); until then OnGround only turns.
        /// </summary>
        bool FirstTimeToTouchGround = false;
        #region firing
            #region rifle
                /// <summary>
                /// Limits and elapsed times shared by the rifle burst and the walk phase.
                /// ResetOnMovingAndShootingTimers zeroes both timers and re-rolls both intervals
                /// together.
                /// </summary>
                float VoidingRifleMagazineInterval;
                float VoidingRifleMagazineTimer;            
                float MovingInterval;
                float MovingTimer;
            #endregion
            #region RPG
                int RPGFiredProjectilesCount = 0;
                /// <summary>
                /// Latch that lets each RPG shooting clip launch at most one rocket.
                /// </summary>
                bool RPGProjectileFired = false;           
                float RPGWaitingInterval;
                float RPGWaitingTimer = 0f;
            #endregion        
            #region OnGround
                float VoidingMagazineWaitingInterval;
                float VoidingMagazineWaitingTimer = 0f;
            #endregion
            
        #endregion           
            /// <summary>
            /// Keeps the firing loop from restarting the AudioSource on every step of a burst;
            /// cleared when the burst ends.
            /// </summary>
            bool RifleAudioFiringPlayed = false;
            /// <summary>
            /// At zero, the next FiringMagazineBullets call fires; the timer then counts up to
            /// MagazineBulletFiringInterval and is reset to zero.
            /// </summary>
            float MagazineBulletFiringTimer = 0f;
        #region targeting and attacking
            public string FiringTargetTag;
            public GameObject FiringTarget;        
            Vector3 ProjectileExplosionDirection;
            /// <summary>
            /// Power of the latest hit, kept so StartDying can choose between flame particles and a
            /// fade-out.
            /// </summary>
            public float HitPower = 0f;            
        #endregion
        #region physics
            bool isDead = false;
            /// <summary>
            /// While true, FixedUpdate keeps the parachute half a unit above Abdomen; set when an
            /// AirPlan soldier dies with the parachute still attached.
            /// </summary>
            bool ParachuteFallingWithMe = false;
            /// <summary>
            /// Ensures projectileHit starts dying only once, even if more hits arrive.
            /// </summary>
            bool KilledByProjectile = false;
            public GameObject ParachuteObject;                        
            bool IsLanded = false;    
            #region effects
                public GameObject SoliderExplosionParticleSystem;            
            #endregion
            
        #endregion
        #region powers and soldier actions
            public SoliderAction SoliderActionType;
            /// <summary>
            /// If true, Start calls Go at once instead of waiting for LaunchingBaseInterface or
            /// another caller.
            /// </summary>
            public bool StartLife = false;
            public AudioClip[] DyingAudioClips;
            public AudioClip[] FallingAudioClips;            
            public GameObject GlobalSoundPref;            
        #endregion                                    
    #endregion
    
    #region MonoBehaviour region        
        /// <summary>
        /// Puts the soldier into its waiting state: CharacterController off, rigidbody kinematic
        /// without gravity, and weapons hidden unless riding an OpenVehicle. Go is called last so
        /// that it sees the timers, weapon and parachute state prepared here.
        /// </summary>
        void Start() 
        {            
            // An empty tag leaves FiringTarget as assigned in the inspector.
            if ( FiringTargetTag.Length > 0 )
            {
                FiringTarget = GameObject.FindGameObjectWithTag( FiringTargetTag );
            }
            characterController = (CharacterController)GetComponent( typeof( CharacterController ) );
            // Same state that enableCharacterController broadcasts; enableRagDoll sends the other
            // combination on death.
            BroadcastMessage( "SetRagDollPhysicsState", new RagDollPhysicsState( false, true ,false) );
            characterController.enabled = false;
            SetPhysicsState( true, false );
            #region weapons
                if ( TransportationType == Transportation.OpenVehicle )
                {
                    ShowWeapons( true );
                }else {
                    ShowWeapons( false ); }                    
            #endregion
            #region timers initializing
                // Seeds the walk and magazine limits so the first ground phase already has random
                // values.
                ResetOnMovingAndShootingTimers();            
                RPGWaitingInterval = UnityEngine.Random.Range( RPGWaitingMinInterval, RPGWaitingMaxInterval );            
                VoidingMagazineWaitingInterval = UnityEngine.Random.Range( VoidingMagazineWaitingMinInterval, VoidingMagazineWaitingMaxInterval );
            #endregion          
            #region animations
                // Animation is not synced to physics until Go turns this on.
                animation.animatePhysics = false;       
                switch ( WeaponType )
                {
                    case Weapon.RPG:
                        RPGProjectilesCount = UnityEngine.Random.Range( RPGProjectilesCountMin, RPGProjectilesCountMax + 1 );
                        RunAnim( RPGStandingAnim );
                        // Zero scale hides the forward marker while its position still serves as
                        // the muzzle point where projectiles are spawned.
                        RPGShootingForwardObject.transform.localScale = Vector3.zero;                                               
                        break;
                    case Weapon.Rifle:
                        RifleShootingForwardObject.transform.localScale = Vector3.zero;                        
                        RunAnim( RifleStandingAnim );
                        break;
                }
            #endregion
            if ( TransportationType != Transportation.OpenVehicle )
            {
                // A soldier still inside a closed vehicle, helicopter or plane keeps enemy
                // colliders off until Go broadcasts EnableEnemyColliders.
                BroadcastMessage( "StopEnemyColliders" );
            }
            if ( TransportationType == Transportation.AirPlan )
            {
                IsParachuteAttached = true;
            }else{
                IsParachuteAttached = false;
            }
            DeleteUnUsedObjects();
            if ( ! Visible )
            {
                Utilities.SetVisiblity( transform, false );                
            }           
            if ( StartLife )
            {
                Go();
            }
        }
        /// <summary>
        /// Destroys the weapon model that does not match WeaponType and, for non-AirPlan soldiers,
        /// the parachute. Later code then only touches one weapon's objects, and only plane drops
        /// keep a parachute.
        /// </summary>
        void DeleteUnUsedObjects()
        {
            switch( WeaponType )
            {
                case Weapon.Rifle:
                    Destroy( RPGObject );                    
                    break;
                case Weapon.RPG:
                    Destroy( RifleObject );                    
                    break;
            }
            if ( TransportationType != Transportation.AirPlan && ParachuteObject != null )
            {
                Destroy( ParachuteObject );
            }
        }
        /// <summary>
        /// Sets the root rigidbody's flags. Start freezes it, enableCharacterController makes it
        /// non-kinematic without gravity, and enableRagDoll lets it fall.
        /// </summary>
        void SetPhysicsState( bool enableKinematic, bool enableGravity)
        {
            rigidbody.isKinematic = enableKinematic;
            rigidbody.useGravity = enableGravity;
        }
        /// <summary>
        /// Movement runs on the physics step, so Time.deltaTime here is the fixed step. The
        /// parachute-follow check sits outside the alive test so that a dead soldier's parachute
        /// keeps tracking the falling body.
        /// </summary>
        void FixedUpdate()
        {            
            if ( characterController != null )
            {
                if ( !isDead && isGo )
                {                    
                    motor();
                }
                if ( ParachuteFallingWithMe && ParachuteObject != null )
                {
                    ParachuteObject.transform.position = new Vector3( Abdomen.transform.position.x, Abdomen.transform.position.y + .5f, Abdomen.transform.position.z );
                }                                            
            }
        }
        #region GlobalSound
            bool play = true;
            /// <summary>
            /// While play is false, Update stops the AudioSource on every frame, so any sound
            /// started in the meantime is cut off; Resume sets the flag.
            /// </summary>
            void Update()
            {     
                if ( !play )
                {
                    audio.Stop();    
                }
            }
        #endregion
        /// <summary>
        /// Walks every descendant of the given transform depth first and pushes each one that has a
        /// rigidbody; the root passed in is not pushed itself. After death this throws the ragdoll
        /// parts along the hit direction.
        /// </summary>
        void AddExplosionForce( Transform childs, Vector3 force )
        {
            foreach( Transform child in childs )
            {                                                
                if ( child.childCount > 0 )
                {
                    if ( child.rigidbody != null )
                    {
                        child.rigidbody.AddForce( force );
                    }
                    AddExplosionForce( child, force );
                }else
                {                                        
                    if ( child.rigidbody != null )
                    {
                        child.rigidbody.AddForce( force );
                    }                    
                }
            }
        }                
        /// <summary>
        /// Recursively enables or disables colliders on all descendants except those whose tag
        /// contains Tags.EnemyTag. Each time it changes a collider, it also makes the root
        /// rigidbody non-kinematic without gravity.
        /// </summary>
        public void EnableColliders( Transform obj, bool enable )
        {            
            foreach( Transform child in obj )
            {                                                            
                if ( child.collider != null && ! child.tag.Contains( Tags.EnemyTag )  )
                {                                                                                                            
                    child.collider.enabled = enable;                                        
                    rigidbody.useGravity = false;
                    rigidbody.isKinematic = false;
                }                
                if ( child.childCount > 0 )
                {                    
                    EnableColliders( child, enable );
                }                              
            }
        }
        
    #endregion
      #region motor
        /// <summary>
        /// CharacterController.isGrounded reflects the last Move. The soldier therefore keeps
        /// falling until a downward move touches ground, then switches to ground behaviour.
        /// </summary>
        void motor()
        {            
            if ( characterController.isGrounded )
            {
                OnGround();
                // The first grounded step of a parachute drop releases the parachute. Clearing
                // IsParachuteAttached first means this happens only once.
                if ( TransportationType == Transportation.AirPlan && IsParachuteAttached && ParachuteObject != null )
                {                    
                    IsParachuteAttached = false;
                    ParachuteFallingWithMe = false;
                    ParachuteController parachute = ParachuteObject.GetComponent<ParachuteController>();
                    parachute.Disattach();                    
                }                            
            }
            else
            {
                fallingFromSky();
            }
        }
        void fallingFromSky()
        {
            // Descent at a constant speed with no acceleration; StartFreeFall raises FallingSpeed
            // instead.
            characterController.Move( Vector3.down * ( Time.deltaTime * FallingSpeed ) );
        }        
        public bool IsOnGround()
        {
            return IsLanded;
        }                
        /// <summary>
        /// Works in two stages. Until the soldier first faces NextNode (or FiringTarget when
        /// NextNode is null), it only turns with a slowed running clip. After that, weapons are
        /// shown on every step and SoliderActionType picks the behaviour.
        /// </summary>
        void OnGround()
        {            
            IsLanded = true;
            if ( ! FirstTimeToTouchGround )
            {
                StartRunningAnimation( FacingAnimationSpeed );
                if ( FaceObject( NextNode == null? FiringTarget : NextNode ) )                
                {
                    FirstTimeToTouchGround = true;                    
                }                
            }
            else
            {
                ShowWeapons( true );
                switch ( SoliderActionType )
                {
                    case SoliderAction.Moving:                                                                        
                        onGroundMoving();
                        break;
                    case SoliderAction.MovingAndShooting:                        
                        OnMovingAndShooting();
                        break;
                    case SoliderAction.StoppingAndShooting:                                               
                        OnStoppingAndShooting();                                               
                        break;
                }                                                           
            }
        }
        void OnStoppingAndShooting()
        {
            switch ( WeaponType )
            {                
                case Weapon.RPG:
                    RPGFiringMotor();
                    break;
                case Weapon.Rifle:
                    RifleFiringMotor();                    
                    break;
            }
        }
        /// <summary>
        /// Each phase flips movingAndShooting itself when it ends.
        /// </summary>
        void OnMovingAndShooting()
        {
            switch ( movingAndShooting )
            {
                case MovingAndShootingMode.Moving:
                    MovingAndFacing();                                              
                    break;
                case MovingAndShootingMode.Shooting:
                    switch ( WeaponType )
                    {
                        case Weapon.Rifle:
                            RifleFiringMotor();
                            break;
                        case Weapon.RPG:
                            RPGFiringMotor();
                            break;
                    }
                    break;
            }            
        }
        /// <summary>
        /// Walk phase. MovingTimer advances only on steps where the soldier already faces NextNode,
        /// so time spent turning does not shorten the walk. Once the timer passes MovingInterval,
        /// the soldier turns to FiringTarget and, when lined up, enters Shooting with fresh timers.
        /// With no NextNode nothing happens.
        /// </summary>
        void MovingAndFacing()
        {
            if ( characterController != null && NextNode != null )
            {                
                if ( MovingTimer <= MovingInterval )
                {
                    if ( FaceObject( NextNode == null? FiringTarget : NextNode ) )
                    {                                                                                                           
                        // The move has no downward part; staying on the ground relies on motor's
                        // falling step whenever isGrounded goes false.
                        characterController.Move( ( NextNode.transform.position - transform.position ).normalized * ( Time.deltaTime * MovingSpeed ) );
                        MovingTimer += Time.deltaTime;
                        StartRunningAnimation();                                            
                    }                                                       
                }else
                {
                    StartRunningAnimation( FacingAnimationSpeed );                    
                    if ( FaceObject( FiringTarget ) )
                    {                        
                        movingAndShooting = MovingAndShootingMode.Shooting;
                        ResetOnMovingAndShootingTimers();
                    }                                         
                }           
            }            
        }            
        /// <summary>
        /// The default 1 stands for RifleRunningAnimationSpeed or RPGRunningAnimationSpeed, so a
        /// caller cannot ask for exactly speed 1. Any other value, such as FacingAnimationSpeed
        /// 0.2, is used as given. RunAnim ignores the speed if the running clip is already playing.
        /// </summary>
        void StartRunningAnimation( float speed = 1f )
        {
            switch ( WeaponType )
            {
                case Weapon.Rifle:
                    RunAnim( RunningWithRifleAnim, speed == 1f?RifleRunningAnimationSpeed : speed );                    
                    break;
                case Weapon.RPG:
                    RunAnim( RunningWithRPGAnim, speed == 1f?RPGRunningAnimationSpeed : speed );                    
                    break;
            }
        }
        /// <summary>
        /// In MovingAndShooting this goes straight to ShootingRPG, which also handles the return to
        /// walking. In StoppingAndShooting it cycles: turn to FiringTarget, counting
        /// RPGWaitingTimer only while facing it; fire until every rocket of the burst is out; then
        /// roll a new burst size and wait again.
        /// </summary>
        void RPGFiringMotor()
        {
            switch ( SoliderActionType )
            {
                case SoliderAction.MovingAndShooting:
                    ShootingRPG();                    
                    break;
                case SoliderAction.StoppingAndShooting:
                    if ( RPGWaitingTimer >= RPGWaitingInterval )
                    {
                        // This is the same test ShootingRPG uses, so ShootingRPG's else branch is
                        // not reached in this mode, and the burst ends here instead.
                        if ( RPGFiredProjectilesCount < RPGProjectilesCount || ! RPGProjectileFired )
                        {                                                       
                            ShootingRPG();
                        }else
                        {                            
                            ResetRPGFiringMotor();                          
                            RPGWaitingTimer = 0f;
                            RPGWaitingInterval = UnityEngine.Random.Range( RPGWaitingMinInterval, RPGWaitingMaxInterval );
                        }                        
                    }
                    else
                    {                        
                        if ( FaceObject( FiringTarget ) )
                        {                                                        
                            RunAnim( RPGStandingAnim );
                            RPGWaitingTimer += Time.deltaTime;
                        }else
                        {
                            // A slowed running clip plays while the soldier turns toward the
                            // target.
                            StartRunningAnimation( FacingAnimationSpeed );
                        }                        
                    }
                    break;
            }
        }
        /// <summary>
        /// Starts one shooting clip at a time, and only while facing the target. The rocket is
        /// spawned at half the clip length. RPGProjectileFired makes sure each clip play launches
        /// at most one rocket, and keeps the burst going until the last clip's rocket is out.
        /// </summary>
        void ShootingRPG()
        {
            // Example with RPGProjectilesCount 2: the first clip start makes the fired count 1 and
            // clears the latch, and that clip's midpoint fires. The second clip start makes the
            // count 2, and its midpoint fires and sets the latch. Only then is this test false.
            if ( RPGFiredProjectilesCount < RPGProjectilesCount || ! RPGProjectileFired )
            {        
                if ( ! animation.IsPlaying( RPGShootingAnim ) )
                {                
                    if ( FaceObject( FiringTarget ) )
                    {                        
                        RPGFiredProjectilesCount ++;
                        RPGFixedProjectileObject.renderer.enabled = true;                        
                        animation.CrossFade( RPGShootingAnim );                        
                        RPGProjectileFired = false;                                                                          
                    }
                }
                else if ( animation[RPGShootingAnim].time >= animation[RPGShootingAnim].length / 2f && ! RPGProjectileFired )
                {                
                    RPGProjectileFired = true;
                    RPGFixedProjectileObject.renderer.enabled = false;                    
                    ProjectileController projectile = ((GameObject) Instantiate( RPGProjectileObject )).GetComponent<ProjectileController>(); 
                    projectile.go( ProjectileController.ProjectileOwner.Enemy, ( FiringTarget.transform.position - RPGShootingForwardObject.transform.position ).normalized, RPGShootingForwardObject.transform.position );
                }
            }
            else
            {                
                // In StoppingAndShooting nothing happens here. In MovingAndShooting, the soldier
                // turns back to NextNode and, once facing it, re-rolls the burst size and starts a
                // new walk phase.
                if ( SoliderActionType == SoliderAction.MovingAndShooting )
                {
                    StartRunningAnimation( FacingAnimationSpeed );                    
                    if ( FaceObject( NextNode ) )
                    {                        
                        movingAndShooting = MovingAndShootingMode.Moving;
                        RPGProjectilesCount = UnityEngine.Random.Range( RPGProjectilesCountMin, RPGProjectilesCountMax + 1 );
                        RPGFiredProjectilesCount = 0;
                        ResetOnMovingAndShootingTimers();
                    }                                            
                }
            }
        }
        /// <summary>
        /// RPGProjectileFired stays true until the next clip starts; the firing test still passes
        /// because the fired count is back below the burst size.
        /// </summary>
        void ResetRPGFiringMotor()
        {        
            RPGProjectilesCount = UnityEngine.Random.Range( RPGProjectilesCountMin, RPGProjectilesCountMax + 1 );
            RPGFiredProjectilesCount = 0;           
        }
        /// <summary>
        /// Unlike the RPG wait, the standing clip plays even while turning, and
        /// VoidingMagazineWaitingTimer grows only on steps where the soldier faces the target.
        /// After the wait, the soldier fires until VoidingRifleMagazineTimer passes its interval,
        /// then stops the sound and starts a new wait with fresh random limits.
        /// </summary>
        void RifleFiringMotor()
        {        
            switch ( SoliderActionType )
            {
                case SoliderAction.MovingAndShooting:                
                    StartVoidingRifleMagazine();                    
                    break;
                case SoliderAction.StoppingAndShooting:
                    if ( VoidingMagazineWaitingTimer >= VoidingMagazineWaitingInterval )
                    {
                        // This is the same limit StartVoidingRifleMagazine tests, so its switch
                        // back to walking only happens in MovingAndShooting.
                        if ( VoidingRifleMagazineTimer <= VoidingRifleMagazineInterval )
                        {                             
                            StartVoidingRifleMagazine();
                        }else
                        {
                        if ( audio != null )
                        { 
                            audio.Stop();
                            RifleAudioFiringPlayed = false;
                        }                        
                        // Zeroes the burst timer and re-rolls the burst length for the next burst.
                        ResetOnMovingAndShootingTimers();           
                            VoidingMagazineWaitingTimer = 0f;
                            VoidingMagazineWaitingInterval =  UnityEngine.Random.Range( VoidingMagazineWaitingMinInterval, VoidingMagazineWaitingMaxInterval );
                        }                              
                    }
                    else
                    {                                                
                        RunAnim( RifleStandingAnim );   
                        if ( FaceObject( FiringTarget ) )
                        {                                          
                            VoidingMagazineWaitingTimer += Time.deltaTime;
                        }                                         
                    }
                    break;
            }       
        }
        
        /// <summary>
        /// While within VoidingRifleMagazineInterval and facing FiringTarget, this plays the
        /// shooting clip, advances the burst timer and lets FiringMagazineBullets decide whether a
        /// bullet leaves on this step. When the burst time is used up, it stops the sound and turns
        /// toward NextNode, then switches to walking with fresh timers once facing it. With no
        /// NextNode, FaceObject stays false and the soldier keeps turning.
        /// </summary>
        void StartVoidingRifleMagazine()
        {
            if ( VoidingRifleMagazineTimer <= VoidingRifleMagazineInterval )
            {         
                if ( FaceObject( FiringTarget ) )
                {                
                    RunAnim( RifleShootingAnim );
                    VoidingRifleMagazineTimer += Time.deltaTime;                                
                    FiringMagazineBullets();                                                 
                    if ( audio != null && ! RifleAudioFiringPlayed )
                    {
                        RifleAudioFiringPlayed = true;
                        audio.enabled = true;
                        audio.Play();
                    }
                }
            }else
            {          
                if ( audio != null )
                {
                    RifleAudioFiringPlayed = false;
                    audio.Stop();
                }
                StartRunningAnimation( FacingAnimationSpeed );
                if ( FaceObject( NextNode ) )
                {                
                    movingAndShooting = MovingAndShootingMode.Moving;
                    ResetOnMovingAndShootingTimers();
                }                               
            }
        }
        /// <summary>
        /// Both elapsed timers go to zero and both limits are re-rolled, because the walk and burst
        /// phases share this reset.
        /// </summary>
        void ResetOnMovingAndShootingTimers()
        {
            VoidingRifleMagazineTimer = MovingTimer = 0f;
            VoidingRifleMagazineInterval = UnityEngine.Random.Range( VoidingRifleMagazineMinInterval, VoidingRifleMagazineMaxInterval );                      
            MovingInterval = UnityEngine.Random.Range( MovingMinInterval, MovingMaxInterval );
        }
        
        /// <summary>
        /// Fires on a call where the timer is zero, then counts up; once the timer reaches
        /// MagazineBulletFiringInterval it drops back to zero, and the following call fires. The
        /// gap between bullets is therefore never shorter than the interval. With 0.02 s steps and
        /// a 0.2 interval, that works out to about one bullet every ten or eleven steps. Each
        /// bullet is aimed at FiringTarget's current position.
        /// </summary>
        void FiringMagazineBullets()
        {
            if ( MagazineBulletFiringTimer <= 0f )
            {                                
                MagazineBulletFiringTimer += Time.deltaTime;                                                
                ProjectileController projectile = 
                    ((GameObject) Instantiate( RifleProjectileObject )).GetComponent<ProjectileController>(); 
                projectile.go( ProjectileController.ProjectileOwner.Enemy,
                    ( FiringTarget.transform.position - RifleShootingForwardObject.transform.position ).normalized,
                        RifleShootingForwardObject.transform.position );                       
            }else
            {                                                                                                                    
                MagazineBulletFiringTimer += Time.deltaTime;
                if ( MagazineBulletFiringTimer >= MagazineBulletFiringInterval ) 
                {
                    MagazineBulletFiringTimer = 0f;                                                                                         
                }
            }                         
        }   
        
        /// <summary>
        /// Turns the soldier's yaw toward obj by at most TargetingRotationSpeed × deltaTime per
        /// call. It returns true once the remaining yaw difference is 10 degrees or less, snapping
        /// exactly onto the target yaw. A null obj returns false without turning. The branches
        /// choose the turn direction across the 0/360 wrap.
        /// </summary>
        bool FaceObject( GameObject obj )
        {        
            if ( obj != null )
            {
                float rotation;        
                Vector3 targetObjRotationEulers = Quaternion.LookRotation( ( obj.transform.position -
                    transform.position).normalized ).eulerAngles;        
                rotation = targetObjRotationEulers.y - transform.eulerAngles.y;
                float abysRotation = Mathf.Abs( rotation );
                float adjustToRotate = Time.deltaTime * TargetingRotationSpeed;            
                if ( targetObjRotationEulers.y >= 180 && transform.eulerAngles.y < 180 )
                {                
                    // Example: facing 10 with the target at 350 gives a difference of 340, more
                    // than 360 − 340, so the step is negative and the soldier turns 20 degrees
                    // through 0.
                    adjustToRotate = abysRotation <= 360 - abysRotation ? adjustToRotate : - adjustToRotate;
                }else if ( transform.eulerAngles.y >= 180 && targetObjRotationEulers.y < 180 )
                {
                    adjustToRotate = abysRotation <= 360 - abysRotation ? -adjustToRotate : adjustToRotate;                        
                }else
                {
                    // Both yaws lie on the same side of 180, so the raw difference is under 180
                    // and its sign already gives the shorter way.
                    adjustToRotate *= Mathf.Sign( rotation );                
                }
                // Example: at 140 degrees per second and 0.02 s steps, each call turns 2.8
                // degrees, so a 90-degree turn needs about 30 calls.
                if ( abysRotation <= 10 )
                {  
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, targetObjRotationEulers.y, transform.eulerAngles.z);                                                                                                
                    return true;
                }else
                {
                    transform.eulerAngles = new Vector3( transform.eulerAngles.x, transform.eulerAngles.y + adjustToRotate, transform.eulerAngles.z );                
                }
            }      
            
            return false;
        }        
        /// <summary>
        /// Cross-fades only when the clip is not already playing, so calling this on every step
        /// does not restart it. The speed is applied only at that start; a clip that is already
        /// playing keeps its earlier speed.
        /// </summary>
        void RunAnim( string anim, float speed = 1f )
        {            
            if ( ! animation.IsPlaying( anim ) )
            {
                animation[anim].speed = speed;
                animation.CrossFade( anim );                                                                                                                      
            }
        } 
        #region onGroundMoving
            /// <summary>
            /// Plain walking: snaps to face NextNode at once instead of turning gradually, moves at
            /// MovingSpeed, and adds a downward move of the same length when not grounded. Without
            /// NextNode it logs on every step and stays still.
            /// </summary>
            void onGroundMoving()
            {
                if ( NextNode != null )
                {
                    StartRunningAnimation();
                    float speed = MovingSpeed * Time.deltaTime;                                                     
                    transform.forward = ( NextNode.transform.position - transform.position ).normalized;
                    characterController.Move( transform.forward  * speed );                
                    if ( ! characterController.isGrounded )
                    {
                        characterController.Move( Vector3.down * speed );
                    }                
                }else
                {
                    Debug.Log( "Solider :(" + name + ") ActionMode is moving without nextNode " );       
                }
            }        
        #endregion            
    #endregion
    #region physics
        /// <summary>
        /// Every hit is recorded in HitPower and taken from Health, and only the first hit that
        /// brings Health to zero or below starts dying. The parachute flag is read before
        /// StartDying because that call clears it, and an attached soldier gets no push. Example:
        /// power 0.5 with ExplosionForce 1000 and MaxProjectilePower 1 pushes each body part by
        /// Direction × 500.
        /// </summary>
        public void projectileHit( float projectilePower, Vector3 Direction )
        {     
            HitPower = projectilePower;
            Health -= projectilePower;
            if ( Health <= 0 && ! KilledByProjectile )
            {                                 
                KilledByProjectile = true;
                ProjectileExplosionDirection = Direction;
                bool parachuteAttached = IsParachuteAttached;
                StartDying();
                if ( ! parachuteAttached )
                {
                    AddExplosionForce(transform, Direction * ( ExplosionForce *( projectilePower / MaxProjectilePower )));                      
                }
            }            
        }                     
    #endregion
    #region dying
        /// <summary>
        /// A soldier that has already started only gets the new NextNode, since Go runs once.
        /// </summary>
        public void LaunchingBaseInterface( GameObject NextNode )
        {   
            this.NextNode = NextNode;
            if ( ! isDead )
            {
                Go();
            }
        }                     
        /// <summary>
        /// Movement mode: children get the non-ragdoll state, the controller moves the soldier, and
        /// the root rigidbody is non-kinematic without gravity.
        /// </summary>
        void enableCharacterController()
        {
            BroadcastMessage( "SetRagDollPhysicsState", new RagDollPhysicsState( false, true ,false) );
            characterController.enabled = true;
            SetPhysicsState( false, false );
        }
        /// <summary>
        /// Death mode: controller off, ragdoll state broadcast to children, and the rigidbody falls
        /// under gravity with animation stopped.
        /// </summary>
        void enableRagDoll()
        {
            characterController.enabled = false;
            BroadcastMessage( "SetRagDollPhysicsState", new RagDollPhysicsState( true, false, true ) );
            SetPhysicsState( false, true );            
            animation.Stop();
        }
        /// <summary>
        /// Collider shutdown and the ragdoll switch run on every call. Sound, effects and weapon
        /// release run only on the first call, because isDead is set at the end. Reached from
        /// projectileHit, ParachuteDisattached and Destructor.
        /// </summary>
        public void StartDying()
        {
            BroadcastMessage( "StopEnemyColliders" );
            animation.Stop();
            enableRagDoll();                                                         
            if ( !isDead )
            {                                                                                 
                if ( audio != null )
                {
                    audio.Stop();
                }
                #region audio clips
                    if ( DyingAudioClips.Length > 0 )
                    {                        
                        if ( GlobalSoundPref != null )
                        {
                            GlobalSoundClip globalSoundClip = ((GameObject) Instantiate( GlobalSoundPref, transform.position, Quaternion.LookRotation( transform.forward ) )).GetComponent<GlobalSoundClip>();
                            // Integer Random.Range excludes its upper bound, so any valid index of
                            // the clip array can be picked.
                            globalSoundClip.SetAudioSettingsForOneShoot( audio, DyingAudioClips[ Random.Range( 0, DyingAudioClips.Length ) ] );
                        }
                    }
                #endregion
                #region particles
                    // A strong hit gets the flame particle system attached at Abdomen and handed
                    // this soldier; otherwise the GameManager fades the body out after
                    // FadeOutInterval.
                    if ( SoliderExplosionParticleSystem != null && HitPower >= FlameExplosionPower )
                    {
                        GameObject particle = (GameObject)Instantiate( SoliderExplosionParticleSystem, Abdomen.transform.position, Abdomen.transform.rotation  );
                        particle.transform.parent = Abdomen.transform;
                        particle.transform.localPosition = Vector3.zero;                        
                        particle.transform.localRotation = Quaternion.Euler( 0f, 0f, 0f);
                        ParticleController particleController = particle.GetComponent<ParticleController>();                        
                        particleController.Go( gameObject );
                    }else
                    {
                        GameManager gameManager = GameObject.FindGameObjectWithTag( Tags.GameManagerTag ).GetComponent<GameManager>();
                        gameManager.RemoveObjectWithFade( gameObject, FadeOutInterval );
                    }                                                             
                #endregion         
                // The weapon is detached from the body and passed to the GameManager to fade out
                // on its own.
                switch ( WeaponType )
                {
                    case Weapon.Rifle:
                        ShowWeapons( true );
                        RifleObject.transform.parent = null;                    
                        GameManager gameManager1 = GameObject.FindGameObjectWithTag( Tags.GameManagerTag ).GetComponent<GameManager>();
                        gameManager1.RemoveObjectWithFade( RifleObject, FadeOutInterval );
                        break;
                    case Weapon.RPG:
                        ShowWeapons( true );
                        RPGObject.transform.parent = null;
                        GameManager gameManager2 = GameObject.FindGameObjectWithTag( Tags.GameManagerTag ).GetComponent<GameManager>();
                        gameManager2.RemoveObjectWithFade( RPGObject, FadeOutInterval );
                        break;
                }                                          
            }
            // When the soldier dies under an attached parachute, the parachute falls with the body
            // and FixedUpdate keeps it at Abdomen. The body's rotation stays frozen until
            // ParachuteDisattached.
            if ( TransportationType == Transportation.AirPlan && IsParachuteAttached )
            {
                ParachuteFallingWithMe = true;                                
                ParachuteController parachute = ParachuteObject.GetComponent<ParachuteController>();
                rigidbody.freezeRotation = true;                
                parachute.FallWithCarriedObject();                                
                IsParachuteAttached = false;
                if ( FallingAudioClips.Length > 0 && audio != null )
                {                 
                    if ( FallingAudioClips.Length > 0 )
                    {
                        if ( GlobalSoundPref != null )
                        {
                            GlobalSoundClip globalSoundClip = ((GameObject) Instantiate( GlobalSoundPref, transform.position, Quaternion.LookRotation( transform.forward ) )).GetComponent<GlobalSoundClip>();
                            globalSoundClip.SetAudioSettingsForOneShoot( audio, FallingAudioClips[ Random.Range( 0, FallingAudioClips.Length ) ] );
                        }
                    }
                }
            }
            // Set last so that the one-time block above still runs on the first call.
            isDead = true;            
        }
        public void OnControllerColliderHit()
        {            
        }
        /// <summary>
        /// Parachute start: controller on, weapons hidden, and the falling clip at half speed while
        /// the parachute starts.
        /// </summary>
        void StartFromParachute()
        {
            enableCharacterController();
            animation[SoliderFallingFromParachuteAnim].speed = .5f;
            animation.CrossFade( SoliderFallingFromParachuteAnim );
            ShowWeapons( false );
            ParachuteController parachute = ParachuteObject.GetComponent<ParachuteController>();
            parachute.Go();            
        }
        /// <summary>
        /// Rifle toggles one renderer; RPG toggles the launcher and the loaded rocket together.
        /// </summary>
        void ShowWeapons( bool show )
        {
            switch ( WeaponType )
            {
                case Weapon.Rifle:
                    RifleObject.renderer.enabled = show;
                    break;
                case Weapon.RPG:
                    RPGRendererObject.renderer.enabled = show;
                    RPGFixedProjectileObject.renderer.enabled = show;
                    break;
            }
        }
        void StartFromVehicle()
        {
            enableCharacterController();            
            StartRunningAnimation();
            ShowWeapons( true );
        }
        void StartFromHelicopter()
        {
            enableCharacterController();                        
            animation.CrossFade( SoliderFallingFromHelicopter );
            ShowWeapons( false );
        }
        /// <summary>
        /// True only after Go and before death.
        /// </summary>
        public bool IsAlive()
        {
            return isDead ? false : isGo;    
        }
        bool isGo = false;
        /// <summary>
        /// Runs once. It detaches the soldier from its parent transport, re-enables enemy colliders
        /// and reveals a hidden soldier while keeping an AirPlan parachute hidden. It then syncs
        /// animation to physics and starts the entry mode for TransportationType. Setting isGo also
        /// lets FixedUpdate run motor.
        /// </summary>
        public void Go()
        {
            if ( ! isGo )
            {
                transform.parent = null;
                BroadcastMessage( "EnableEnemyColliders" );
                if ( ! Visible )
                {                                       
                    Utilities.SetVisiblity( transform, true );
                    if ( TransportationType == Transportation.AirPlan )
                    {
                        ParachuteController parachute = ParachuteObject.GetComponent<ParachuteController>();
                        parachute.SetVisibility( false );
                    }                    
                }
                animation.animatePhysics = true;
                isGo = true;                
                switch ( TransportationType )
                {
                    case Transportation.Vehicle:
                        StartFromVehicle();
                        break;
                    case Transportation.Helicopter:                        
                        StartFromHelicopter();
                        break;
                    case Transportation.AirPlan:
                        StartFromParachute();
                        break;
                    case Transportation.OpenVehicle:
                        StartFromVehicle();
                        break;
                }            
            }
        }
        /// <summary>
        /// Clears the parachute link and frees rotation. A deadly release kills the soldier;
        /// otherwise a living soldier switches to free fall.
        /// </summary>
        public void ParachuteDisattached( bool deadlyDisattach )
        {
            IsParachuteAttached = false;
            ParachuteFallingWithMe = false;
            rigidbody.freezeRotation = false;
            if ( deadlyDisattach )
            {
                StartDying();            
            }else if ( ! isDead ) 
            {
                StartFreeFall();
            }
        }
        #region free fall
            bool isFreeFall = false;
            /// <summary>
            /// Falls half again as fast, for example FallingSpeed 2 becomes 3; each call adds
            /// another half of the current value.
            /// </summary>
            void StartFreeFall()
            {
                FallingSpeed += FallingSpeed / 2f;
                isFreeFall = true;
                enableCharacterController();
                animation.CrossFade( FreeFallAnim );
            }
        #endregion
        /// <summary>
        /// Kills the soldier like a fatal hit but leaves HitPower unchanged, so the flame effect
        /// depends on the last recorded hit.
        /// </summary>
        public void Destructor()
        {
            StartDying();                       
        }               
        /// <summary>
        /// Sets the flag that Update reads; false keeps stopping the AudioSource on every frame.
        /// </summary>
        void Resume( bool p )
        {
            play = p;
        }
    #endregion
}
