/*
 * Drives a ship that may carry a launching base. It opens its door when the base starts launching
 * and follows path nodes through PathController while StartMoving is set. It fades itself out once
 * the base is empty, or when stopped far from the camera. Projectile hits lower Health: an Enemy
 * ship then runs Destructor, which broadcasts to its children, tears down the base and spawns an
 * explosion. A Hero ship instead runs MissionFaild and shows the game over menu after
 * ExplosionInterval seconds. While paused via Resume(false), Update stops the moving audio.
 */
using UnityEngine;

public class NavyShipController : MonoBehaviour {
	public enum Type
    {
      Enemy,
      Hero,      
    }
    public GameObject LaunchingBaseObject;
    public GameObject DoorObject;
	private LaunchingBaseController launchingBaseController=null;
    public GameObject MainCam;  
    public string OpenDoorAnim = "OpenDoor";
    public float Health = 2;
    private bool IsDestroyed = false;
    private bool IsDoorOpened = false;
    public float StartFadeAfterReleasingObjectInterval=5;    
    public float FadeInterval = 5;    
    private float FadeDelayTimer;
    private bool IsFaded = false;
    public float MoveSpeed = 20;
    public float RotationSpeed = 30;
    private bool MovingAudioPlayed = false;
    public GameObject NextNode;
    public bool StartMoving = false;    
    public AudioClip ExplosionAudioClip;
    public int ExplosionAudioPriority = 2;
    public GameObject GlobalSoundPref;
    public GameObject ExplosionPosition;
    public GameObject ExplosionParticleSystem;
    public bool AutomaticDestructionInStop;
    public float AutomaticDestructionDistanceInStop = 400;
    public NavyShipController.Type NavyShipType;  
    public GameObject GameOverOptionsMenu;
    private float GameOverTimer;
    public float ExplosionInterval = 3;
    private bool play=true;
	void Start (){	 
	if(LaunchingBaseObject!=null)
	 {
	 launchingBaseController=LaunchingBaseObject.GetComponent<LaunchingBaseController>();
	 }
        MainCam = GameObject.FindGameObjectWithTag(Tags.MainCameraTag);
    }
	void FixedUpdate (){
	
	   // launchingBaseController is set in Start only when LaunchingBaseObject was assigned, so
	   // this null check guards the dereference.
	   if(LaunchingBaseObject !=null && DoorObject!=null)
	  {
		if(!IsDoorOpened && !IsDestroyed && launchingBaseController.StartLaunching)
         {
           DoorObject.animation.CrossFade(OpenDoorAnim);
	       IsDoorOpened=true;
         }
		}	

		if (StartMoving && NextNode != null && !IsDestroyed)
        {
            // The moving sound starts once. Update clears the flag while paused so the sound
            // starts again when play resumes.
            if (audio != null && !MovingAudioPlayed)
             {  
                 audio.Play();
                    MovingAudioPlayed = true; 
             }
            PathController.Motor(this.gameObject, NextNode, MoveSpeed, RotationSpeed );

        }
        // This runs once, because the flag is cleared after the fade is scheduled and later steps
        // skip it.
        if (!StartMoving && AutomaticDestructionInStop && MainCam != null && Vector3.Distance(transform.position, MainCam.transform.position) > AutomaticDestructionDistanceInStop)
        {
            GameManager manager = GameObject.FindGameObjectWithTag(Tags.GameManagerTag).GetComponent<GameManager>();
            manager.RemoveObjectWithFade(gameObject, FadeInterval);
            AutomaticDestructionInStop = false;
        }
        ProcessFading();
        // Hero type only: the timer starts once IsDestroyed is set, and the menu is created on the
        // step it crosses ExplosionInterval, e.g. 3 seconds after the fatal hit.
        if (IsDestroyed && NavyShipType == NavyShipController.Type.Hero && GameOverTimer < ExplosionInterval)
        {
            GameOverTimer += Time.deltaTime;
            if (GameOverTimer >= ExplosionInterval)
             {
                  Instantiate(GameOverOptionsMenu);
             }
        }
	}
	
    private void ProcessFading()
    {
        if (LaunchingBaseObject != null)
        {
            // Waits until the door has opened and the base has released all its enemies, then
            // counts StartFadeAfterReleasingObjectInterval seconds before fading once.
            if (IsDoorOpened && launchingBaseController.Count() <= 0 && !IsFaded && FadeDelayTimer< StartFadeAfterReleasingObjectInterval)
            {
                FadeDelayTimer += Time.deltaTime;
                if (FadeDelayTimer >= StartFadeAfterReleasingObjectInterval)
                {
                    IsFaded = true;
                    GameManager manager = GameObject.FindGameObjectWithTag(Tags.GameManagerTag).GetComponent<GameManager>();
                    manager.RemoveObjectWithFade(gameObject, FadeInterval);
                    //fire stop on the nediate childs and broadcast to all childs
                    BroadcastMessage("StopEnemyColliders", SendMessageOptions.DontRequireReceiver);
                }
            }
        }     
    }

    void Update()
    {
        if (!play)
        {
            if (audio != null)
            {
                audio.Stop();
                MovingAudioPlayed = false;
            }
        }
    }
    private void CreateExplosionSoundAndParticleSystem(bool delete)
    {
       
        // Stops the moving sound, sets this source's priority, and hands the explosion clip and
        // the source to a spawned GlobalSoundPref instance.
        if (audio != null && ExplosionAudioClip != null && GlobalSoundPref != null)
        {
            audio.Stop();
            audio.enabled = true;    
            if (ExplosionAudioClip != null && GlobalSoundPref != null)
            {
                audio.priority = ExplosionAudioPriority;
                GlobalSoundClip script = ((GameObject)Instantiate(GlobalSoundPref, transform.position, Quaternion.LookRotation(transform.forward))).GetComponent<GlobalSoundClip>();
                script.SetAudioSettingsForOneShoot(audio, ExplosionAudioClip);
            }
        }
        if (ExplosionParticleSystem != null)
        {
            // The effect is parented to ExplosionPosition with zero local offset and rotation, so
            // it stays on that point.
            GameObject particle = (GameObject)Instantiate(ExplosionParticleSystem, ExplosionPosition.transform.position, ExplosionPosition.transform.rotation);
            particle.transform.parent = ExplosionPosition.transform;
            particle.transform.localPosition = Vector3.zero;
            particle.transform.localRotation = Quaternion.Euler(0, 0, 0);
            // Only the Destructor path passes true, handing this ship to the particle's
            // controller; MissionFaild passes false.
            if (delete)
            {
                ParticleController controller = particle.GetComponent<ParticleController>();
                if (controller != null)
                {
                    controller.Go(gameObject);
                }
            }
        }
    }

    public void Destructor()
    {
        IsDestroyed = true;
        BroadcastMessage("StopEnemyColliders", SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("FiringNodeDestructed", SendMessageOptions.DontRequireReceiver);
        if (LaunchingBaseObject != null)
        {
            launchingBaseController.Destructor();
        }
        CreateExplosionSoundAndParticleSystem(true);
    }


    /// <summary>
    /// Damage is subtracted directly: Health 2 hit by 1.5 leaves 0.5, and a second 1.5 hit takes it
    /// to -1 and destroys the ship. The IsDestroyed check stops later hits from repeating this.
    /// </summary>
    public void projectileHit(float explosionPower, Vector3 projectileForward)
    {                
        Health -= explosionPower;
        if (Health <= 0 && !IsDestroyed)
        {
            IsDestroyed = true;
            if (NavyShipType == NavyShipController.Type.Enemy)
            {
                Destructor();
            }
            else
            {
                MissionFaild();
            }
        }
    }

    // for hero ship only
    public void MissionFaild()
    {
        // This is the Hero loss path, which runs an explosion without handing the ship to the
        // particle controller and tells the children to stop. The game over menu follows from
        // FixedUpdate.
        CreateExplosionSoundAndParticleSystem(false);
        BroadcastMessage("StopEnemyColliders", SendMessageOptions.DontRequireReceiver);
    }
	
	public void EnableFiring(bool enable)
	{  
		 // Each line sends one of a pair of message names to this object and all its children; a
		 // receiver is optional.
		 BroadcastMessage(enable? "EnableTurretInterface":"StopTurretInterface", SendMessageOptions.DontRequireReceiver);
         BroadcastMessage(enable ? "EnableFixedGunFiring" : "DisableFixedGunFiring", SendMessageOptions.DontRequireReceiver);
	}

    public void Done()
    {
        // Fades the ship out over FadeInterval through GameManager, the same removal used for the
        // automatic and empty-base cases.
        GameManager manager = GameObject.FindGameObjectWithTag(Tags.GameManagerTag).GetComponent<GameManager>();
        manager.RemoveObjectWithFade(gameObject, FadeInterval);
    }
    public void Resume(bool p)
    {
        play = p;
    }
}
