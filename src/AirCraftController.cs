/*
 * Drives one scripted aircraft through its life: it follows a chain of path nodes, releases
 * carried objects, takes damage, falls under physics and explodes. At Start its colliders are off
 * and the rotors spin. Nodes then steer it through NextNode, UpdateMotorParmsForNextNode, WaiteFor
 * and ReleaseCarriedObject, and FixedUpdate moves it toward NextNode until Hitted is set.
 * projectileHit or StartFalling flips Hitted and IsShotDown and hands the body to the rigidbody.
 * IsFalling then watches for ground contact or a stall and calls StartExplosion once. For a Hero
 * craft, FixedUpdate next pauses launchers and flak and, after FadeInterval, spawns the
 * mission-failed menu.
 */
using UnityEngine;

public class AirCraftController : MonoBehaviour 
{
	public bool HasTurrets;
	public bool HasFixedGun;
	
	public enum Axis{X,Y,Z};
	public enum Type{Hero,Enemy};
	
	public Type type=Type.Enemy;
	
	public float Health=0.2f;
	
	public float SetMaxDragInDistance=2;
	
	public float RotorBladeDestructionSlowDownInterval=5;
	
	public float RotationSpeed=30;
	
	public GameObject[] RotorBlades;
	
	public Vector3[] RotorRotationAxis;
	
	/// <summary>
	/// DefaultForward and DefaultEuler, DiffEuler, NextPreviousDistance, InterpolationDistance and
	/// OriginalForward are written in UpdateMotorParmsForNextNode but not read anywhere in this
	/// class.
	/// </summary>
	private Vector3 DefaultForward;
	private Vector3 DefaultEuler;
		 
	private Vector3 DiffEuler;
	
	private bool OnGround;
	
	private float RopeFading=0.1f;
	
	/// <summary>
	/// Counts up from 0 once the craft is shot down; dividing it by
	/// RotorBladeDestructionSlowDownInterval gives the fraction of the rotor spin that has been
	/// lost.
	/// </summary>
	private float RotorBladeDestructionSlowDownTimer;
	
	private bool StartRotorDestruction;
	
	/// <summary>
	/// Position sampled every ExplodeWhenEngineStopForInterval seconds while falling; IsFalling
	/// compares against it to detect that the wreck has stopped moving.
	/// </summary>
	private Vector3 FallingPosition;
	
	private float ExplodeStopEngineTimer;
	
	private bool EngineExploded;
	
	private float FadingTimer;
	
	/// <summary>
	/// Soldiers that have already been dropped; they stay listed so
	/// DisattachAttachedSolidersToTheRobe can still kill those not yet on the ground.
	/// </summary>
	private System.Collections.ArrayList ReleasedObjects=new System.Collections.ArrayList();
	
	public float FadeInterval=1;
	
	public float MoveSpeed=25;
	
	public float AudioPitchFallingIncrease=1;
	
	public float ExplosionForce=20000;

	public float ExplodeWhenEngineStopForInterval=5;
	
	public int ExplosionAudioPriority = 2 ;
	private float DestroyFallingParticleSystemWhenCrashIn=1;
	
	 
	
	private float NextPreviousDistance;
	
	private float InterpolationDistance;
	
	private Vector3 OriginalForward;
	
	public GameObject[] CarriedObjects;
	
	public GameObject NextNode;
	
	public bool KillAttachedSolidersOnStartFall=true;
	
	private float WaitingTimer;
	
	private float WaitingInterval;
	
	/// <summary>
	/// Set by WaiteFor; while true the aircraft hovers and FixedUpdate only advances WaitingTimer.
	/// </summary>
	private bool Waite;
	
	private bool Hitted;
	
	/// <summary>
	/// Toggled through Resume; Update keeps the engine sound playing only while this is true.
	/// </summary>
	private bool play = true;
	
	 
	bool MovingSoundplayed;
	
	public AudioClip ExplosionAudioClip;
	public GameObject GlobalSoundPref;
	 
	 
	
 
	private GameObject FallingParticleSystem;
	
	private GameObject ExplosionParticleSystem;
	
	public GameObject ExplosionPosition;
	
	public GameObject LowFallingParticleSystem;
	public GameObject HighFallingParticleSystem;
	
	public GameObject LowExplosionParticleSystem;
	public GameObject HighExplosionParticleSystem;
	
	
	public GameObject RopeObject;
	
	private bool IsShotDown;
	
	public GameObject MissionFaildOptionsMenu;
	
	// Use this for initialization
	void Start () 
	{
		// Colliders stay off during flight and are switched on only in StartFalling, so a flying
		// craft does not collide with scenery.
		Utilities.EnableColliders(transform,false);
		
		PlayRotorBladesAnimation(1);
		
		UpdateMotorParmsForNextNode();
	}
	
	void PlayRotorBladesAnimation(float speed)
	{
		// RotorRotationAxis is indexed in parallel with RotorBlades, so it must hold at least as
		// many entries as there are non-null blades.
		for(int i=0 ; i< RotorBlades.Length ;i++)
		{
			GameObject rb= RotorBlades[i];
						
			if(rb!=null)
			{
				if(speed <= 0)
				{
					rb.transform.Rotate(Vector3.zero);
				}
				else
				{
					// speed scales a fixed per-call rotation; FixedUpdate calls this once per
					// physics step, so the spin rate follows the physics timestep.
					rb.transform.Rotate(RotorRotationAxis[i] * speed);
				}
			}
			else
			{
				Debug.Log("Helicopter :"+name+" Rotor blade not set");
			}
		}
	}
	
	void IsFalling()
	{
		// Runs each physics step only after a hit and before the crash is handled; OnGround then
		// stops further checks.
		if(Hitted && !OnGround)
		{ 
			RaycastHit hit;
			
			Ray ray=new Ray(transform.position,Vector3.down);
			
			// Casts straight down, limited to the layers in the mask. A hit within
			// SetMaxDragInDistance counts as touching down; missing everything counts as a
			// bottomless drop and explodes at once.
			if(Physics.Raycast(ray,out hit,Mathf.Infinity,256))
			{
				if(hit.distance <=SetMaxDragInDistance)
				{
					// Freezing the rigidbody pins the wreck where it landed so the explosion
					// effects stay in place.
					rigidbody.isKinematic=true;
					rigidbody.useGravity=false;
					
					OnGround = true;
					
					StartExplosion();
					
					BroadcastMessage("DestroyedOnGround",SendMessageOptions.DontRequireReceiver);
				}
				else if(!EngineExploded)
				{
					// Stall check: every ExplodeWhenEngineStopForInterval seconds (5 by default),
					// a wreck that moved less than 0.5 units since the last sample is kicked and
					// exploded, so one caught on something mid-air still ends.
					ExplodeStopEngineTimer+=Time.deltaTime;
					
					if( ExplodeStopEngineTimer > ExplodeWhenEngineStopForInterval )
					{
						ExplodeStopEngineTimer=0;
						
						if(Vector3.Distance(transform.position,FallingPosition) <0.5f)
						{
							rigidbody.AddForce(ExplosionDirection()* ExplosionForce);
							
							StartExplosion();
						}
						
						// The sample is re-taken whether or not the wreck exploded, so each check
						// compares against the position one interval earlier.
						FallingPosition=new Vector3(transform.position.x,transform.position.y,transform.position.z);
					}
				}
			}
			else//abyss bore
			{
				OnGround = true;
				
				StartExplosion();
			}
		}
	}
	
	
	Vector3 ExplosionDirection()
	{
		// The integer overload of Random.Range excludes 4, so one of the four diagonal vectors is
		// returned. Each has length about 1.41, so the applied force is about 1.41 ×
		// ExplosionForce, for example 28284 with the default of 20000.
		switch(Random.Range(0,4))
		{
			case 0 :
				return new Vector3(0,1,1);
			case 1:
				return new Vector3(0,1,-1);
			case 2 :
				return new Vector3(1,1,0);
			case 3 :
				return new Vector3(-1,1,0);
			default :
				return Vector3.up;
		}
	}
	

	
	void StartExplosion()
	{
		// EngineExploded guards the body, so the particles and sound are created at most once even
		// though three paths in IsFalling call this.
		if(!EngineExploded)
		{
			EngineExploded=true;
			
			StartExplosionParticleSystem();
			
			if(audio!=null)
			{
				audio.enabled=true;
				
				
				if(ExplosionAudioClip!=null && GlobalSoundPref!=null)
				{
					audio.priority=ExplosionAudioPriority;
					
					// The explosion sound is played by a separately instantiated object configured
					// from this AudioSource, so it can go on after this source is stopped. The
					// engine loop is not restarted afterwards because Update checks
					// EngineExploded.
					GlobalSoundClip gsc=((GameObject)Instantiate(GlobalSoundPref,transform.position,Quaternion.LookRotation(transform.forward))).GetComponent<GlobalSoundClip>();
					
					gsc.SetAudioSettingsForOneShoot(audio, ExplosionAudioClip);
				}
				
				audio.Stop();
			}
		}
	}
	
	public void SetHealth(float NewHealthValue)
	{
		Health=NewHealthValue;
	}
	
	public void Update()
	{
		if(play)
		{
			// Restarts the engine loop whenever it has stopped, until the explosion; setting play
			// false through Resume silences it instead.
			if(!audio.isPlaying && !EngineExploded)
			{
			   audio.Play();
			}
		}
		else
		{
			audio.Stop();
		}
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		IsFalling();
		
		if(StartRotorDestruction )
		{
			RotorBladeDestructionSlowDownTimer+=Time.deltaTime;
			
			// Example with the default interval of 5: after 2.5 s the blades turn at 0.5 of full
			// speed, and at 5 s the factor reaches 0, when the slowdown ends.
			PlayRotorBladesAnimation(1 - (RotorBladeDestructionSlowDownTimer/RotorBladeDestructionSlowDownInterval));
			
			if(RotorBladeDestructionSlowDownTimer >= RotorBladeDestructionSlowDownInterval)
			{
				StartRotorDestruction=false;
			}
		}
		
		// Path following continues only while the craft is unhit and has a target node; during a
		// wait it hovers, but the rotors keep spinning at full speed.
		if(!Hitted && NextNode!=null)
		{
			if(Waite)
			{
				WaitingTimer+= Time.deltaTime;
				
				if(WaitingTimer >= WaitingInterval)
				{
					Waite=false;
				}
			}
			else
			{
				// MovingSoundplayed makes this enable-and-play happen only on the first moving
				// step.
				if(audio!=null && !MovingSoundplayed)
				{
					audio.enabled=true;
					
					audio.Play();
					
					MovingSoundplayed=true;
				}
				
				PathController.Motor(this.gameObject,NextNode,MoveSpeed,RotationSpeed);
				}
			
			PlayRotorBladesAnimation(1);
		}
		
		if(EngineExploded)
		{
			if(type==Type.Hero)
			{
				// Hero only: on the first exploded step FadingTimer is 0, so launchers and flak
				// are paused once. When the timer passes FadeInterval, the menu is spawned and the
				// outer condition stays false from then on, so the menu appears once.
				if(FadingTimer < FadeInterval)
				{
					if(FadingTimer <= 0)
					{
						StopProjectilesLaunchersAndFlackControllers();
					}
					
					FadingTimer+=Time.deltaTime;
					
					if(FadingTimer >= FadeInterval)
					{
						Instantiate(MissionFaildOptionsMenu,transform.position,transform.rotation);
					}
				}
			}
		}
		
	}
	
	void StopProjectilesLaunchersAndFlackControllers()
	{
		GameObject[] ProjecileLaunchers=GameObject.FindGameObjectsWithTag(Tags.ProjecileLauncherTag);
		
		foreach(GameObject pl in ProjecileLaunchers)
		{
			ProjectileLanuncher plc=pl.GetComponent<ProjectileLanuncher>();
			
			// Sending Resume(false) pauses every receiver under the tagged object, including this
			// class's own Resume.
			if(plc!=null)
				plc.BroadcastMessage("Resume",false,SendMessageOptions.DontRequireReceiver);
		}
		
		GameObject[] FlackControllers=GameObject.FindGameObjectsWithTag(Tags.TouchListenerTag);
		
		foreach(GameObject fl in FlackControllers)
		{
			FlakController fc=fl.GetComponent<FlakController>();
			
			if(fc!=null)
				fc.BroadcastMessage("Resume",false,SendMessageOptions.DontRequireReceiver);
		}
		 
	}
	
	/// <summary>
	/// Records the current pose against NextNode. InterpolationDistance is the distance between two
	/// unit forward vectors, so it is 0 when they are aligned and 2 when they are opposite.
	/// </summary>
	public void UpdateMotorParmsForNextNode()
	{
		if(NextNode!=null)
		{
			NextPreviousDistance= Vector3.Distance(transform.position,NextNode.transform.position);
			
			DefaultEuler= new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,transform.eulerAngles.z);
			 
			
			DiffEuler= NextNode.transform.eulerAngles - DefaultEuler;
			
			//Distance to cover between objects forward
			
			InterpolationDistance = Vector3.Distance(NextNode.transform.forward, transform.forward);
			
			OriginalForward= new Vector3(transform.forward.x,transform.forward.y,transform.forward.z);
		}
	}
	
	/// <summary>
	/// A node's WaitingInterval of 1 with 3 release indexes, WaitForLastObjectInterval 2 and
	/// AirCraftStopInterval 3 arrives here as 1×3+2+3 = 8 seconds of hovering.
	/// </summary>
	public void WaiteFor(float WaitingInterval)
	{
		Waite=true;
		
		this.WaitingInterval=WaitingInterval;
		
		WaitingTimer=0;
	}
	
	public void projectileHit(float explosionPower,Vector3 projectileForward)
	{
		// Example: with the default Health of 0.2, a 0.15 hit leaves 0.05, and a second one drops
		// it to -0.1 and starts the fall. Hitted keeps later hits from calling StartFalling again.
		Health-= explosionPower;
		
		if(type==Type.Hero)
		{
			BroadcastMessage("SetTargetHealth",Health,SendMessageOptions.DontRequireReceiver);
		}
		
		if(Health<=0 && !Hitted)
		{
			Hitted=true;
			
			StartFalling();
		}    
	}

	void DisattachAttachedSolidersToTheRobe()
	{
// Only released soldiers still in the air are killed, with HitPower 0; those already on the ground
// are left alone.
for(int i=0; i< ReleasedObjects.Count; i++)
{

		if(((GameObject)ReleasedObjects[i])!=null && ((GameObject)ReleasedObjects[i]).tag== Tags.SoliderTag)
			{
				
				SoliderController soliderController = ((GameObject)ReleasedObjects[i]).GetComponent<SoliderController>();
				
				if(!soliderController.IsOnGround())
				{
					soliderController.HitPower=0;
				
					soliderController.StartDying();
				}
			}
}
		
		
	}
	
	public void StartFalling()
	{
		// IsShotDown makes the whole shutdown run once, whether it is reached from projectileHit,
		// AirCraftDestroyer or elsewhere.
		if(IsShotDown)
		{
			return;
		}
		
		if(type==Type.Hero)
		{
			Health=0;
			
			BroadcastMessage("SetTargetHealth",Health,SendMessageOptions.DontRequireReceiver);
		}
		
		Hitted=true;
		
		IsShotDown=true;
		
		if(RopeObject!=null)
		{
			Destroy(RopeObject);
		}
		
		FallingPosition=new Vector3(transform.position.x,transform.position.y,transform.position.z);
		
		if(audio!=null)
		{
			audio.pitch+=AudioPitchFallingIncrease;
		}
		
		OpenTheDoor(false);
		
		Animator animator= GetComponent<Animator>();
		
		if(animator!=null)
		{
			animator.enabled=false;
		}
		
		if(HasTurrets || HasFixedGun)
		{
			BroadcastMessage("FiringNodeDestructed",SendMessageOptions.DontRequireReceiver);
		}
		 
		// Objects still carried are destroyed with the aircraft. Released soldiers are not,
		// because ReleaseCarriedObject cleared their slots.
		foreach(GameObject gameObject in CarriedObjects)
		{
			if(gameObject!=null)
			{
				Destroy(gameObject);
			}
		}
		
		if(KillAttachedSolidersOnStartFall)
		{
			DisattachAttachedSolidersToTheRobe();
		}
		
		BroadcastMessage("StopEnemyColliders");
		
		// Enabling colliders and switching to a dynamic, gravity-driven rigidbody hands the
		// aircraft over to physics. The push along the line to NextNode makes it continue roughly
		// along its path as it falls.
		Utilities.EnableColliders(transform,true);
		
		rigidbody.isKinematic=false;
		
		rigidbody.useGravity = true;
		
		if(NextNode!=null)
		{
			rigidbody.AddForce((NextNode.transform.position - transform.position).normalized * ExplosionForce);
		}
		
		
		// Craft with a single rotor entry skip the rotor slowdown, so their blades stop turning at
		// once.
		StartRotorDestruction= RotorBlades.Length > 1 ? true :false;//This is used for bird witch don't have right and left rotors
		 
		BroadcastMessage("EnableSoliderKillingParts",SendMessageOptions.DontRequireReceiver);
		
		StartFallingParticlesSystem();
	}
	
	 
	
	void StartExplosionParticleSystem()
	{
		// Mobile players get the low-detail prefab and others get the high-detail one; each is
		// parented to ExplosionPosition with zero local rotation so it follows the wreck.
		if(Application.platform==RuntimePlatform.Android || Application.platform== RuntimePlatform.IPhonePlayer )
		{
			if(LowExplosionParticleSystem!=null)
			{				
				ExplosionParticleSystem= (GameObject)Instantiate(LowExplosionParticleSystem,ExplosionPosition.transform.position,Quaternion.LookRotation(ExplosionPosition.transform.forward));
				
				ExplosionParticleSystem.transform.parent= ExplosionPosition.transform;
				
				ExplosionParticleSystem.transform.localRotation=Quaternion.Euler(0,0,0);
				
				ParticleController pc=ExplosionParticleSystem.GetComponent<ParticleController>();
				
				if(pc!=null)
				{
					pc.Go(gameObject);
				}
			}
		}
		else
		{
			if(HighExplosionParticleSystem!=null)
			{
				ExplosionParticleSystem= (GameObject) Instantiate(HighExplosionParticleSystem ,ExplosionPosition.transform.position,Quaternion.LookRotation(ExplosionPosition.transform.forward));
				
				ExplosionParticleSystem.transform.parent= ExplosionPosition.transform;
				
				ExplosionParticleSystem.transform.localRotation=Quaternion.Euler(0,0,0);
				
				ParticleController pc=ExplosionParticleSystem.GetComponent<ParticleController>();
				
				if(pc!=null)
				{
					pc.Go(gameObject);
				}
			}
		}
	
	}
	
	void StartFallingParticlesSystem()
	{
		if(Application.platform==RuntimePlatform.Android || Application.platform== RuntimePlatform.IPhonePlayer )
		{
			if(LowFallingParticleSystem!=null)
			{				
				FallingParticleSystem= (GameObject)Instantiate(LowFallingParticleSystem,ExplosionPosition.transform.position,Quaternion.LookRotation(ExplosionPosition.transform.forward));
				
				FallingParticleSystem.transform.parent= ExplosionPosition.transform;
				
				FallingParticleSystem.transform.localRotation=Quaternion.Euler(0,0,0);
			}
		}
		else
		{
			if(HighFallingParticleSystem!=null)
			{				
				FallingParticleSystem= (GameObject) Instantiate(HighFallingParticleSystem ,ExplosionPosition.transform.position,Quaternion.LookRotation(ExplosionPosition.transform.forward));
				
				FallingParticleSystem.transform.parent= ExplosionPosition.transform;
				
				FallingParticleSystem.transform.localRotation=Quaternion.Euler(0,0,0);
			}
		}
	}

	public void OpenTheDoor(bool Open)
	{
		Animator animator= GetComponent<Animator>();
		
		if(animator!=null)
		{
			animator.SetBool("OpenDoor", Open);
		}
	}

	public void ReleaseCarriedObject(int index)
	{
		// The index is not range-checked below zero, so node indexes must be non-negative.
		if(index<CarriedObjects.Length && CarriedObjects[index]!=null)
		{
			if(CarriedObjects[index].tag.Contains(Tags.SoliderTag))
			{
				// A soldier's slot is set to null after its Go so that StartFalling does not
				// destroy it. A help object keeps its slot and is destroyed if the craft later
				// falls.
				ReleasedObjects.Add(CarriedObjects[index]);
				
				SoliderController SoliderController= CarriedObjects[index].GetComponent<SoliderController>();
				
				SoliderController.Go();
				
				CarriedObjects[index]=null;
			}
			else if(CarriedObjects[index].tag== Tags.HelpTag)
			{
				HelpController helpController=CarriedObjects[index].GetComponent<HelpController>();
				
				helpController.Go();																						
			}
		}
	}
	
	public void Done()
	{
		GameManager gameManager= GameObject.FindGameObjectWithTag(Tags.GameManagerTag).GetComponent<GameManager>();
		
		// Removal is delegated to the object found by the game manager tag, which fades this
		// aircraft out over FadeInterval.
		gameManager.RemoveObjectWithFade(gameObject,FadeInterval);
	}
	
	public void TurretFiring(bool Enable)
	{
		// Weapon commands from nodes are ignored once the craft is shot down and have no effect on
		// craft without the matching weapon flag.
		if(HasTurrets && !IsShotDown)
		{
			BroadcastMessage(Enable? "EnableTurretFiring":"DisableTurretFiring");
		}
		
	}
	
	public void TurretAiming(bool Enable)
	{
		if(HasTurrets && !IsShotDown)
		{
			BroadcastMessage(Enable? "EnableTurretAiming":"DisableTurretAiming");
		}
	}
	
	public void FixedGunFiring(bool Enable)
	{
		if(HasFixedGun && !IsShotDown)
		{
			
			BroadcastMessage(Enable? "EnableFixedGunFiring":"DisableFixedGunFiring");
		}
	}
	
	public void LaunchingBaseInterface(GameObject node)
	{
		
	}
	
	public void Resume(bool p)
	{
		play = p;
	}
}
