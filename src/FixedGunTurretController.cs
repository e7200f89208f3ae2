/*
 * Fires enemy projectiles straight at a target whenever the target lies within ShootingAngleRange
 * degrees of ShootingForward's heading, with an optional muzzle flare and firing sound. Targets
 * come from tags in Start. When the first target's TargetController reports no health, the turret
 * switches once to the second target. A radar check each physics step can switch firing on when
 * the target comes in range and off when it leaves. Other objects toggle firing through the public
 * methods, and FiringNodeDestructed removes the component.
 */
using UnityEngine;

public class FixedGunTurretController : MonoBehaviour {

	private GunFiringFlare gFiringFlare;
	public GameObject GunFiringFlarePref;

	public string FirstTargetTag;
	public string SecondTargetTag;

	public GameObject FiringTarget;
	public GameObject SecondTargetObject;

	private bool IsFiringAudioPlayed;
	public GameObject ProjectileObject;

	public float BetweenProjectileShootingInterval= .2f;
	private float FiringTimer;

	public float ShootingAngleRange= 30;

	public GameObject ShootingForward;
	private TargetController TargetObjectController;

	public bool IsFiring= true;
	private bool SecondTargetIsInitialized;

	private bool play= true;

	public bool EnableIfInRadarRange;
	public bool DisableIfOutOfRadarRange;
	public float RadarDistance= 150;
	private bool RadarEnabled;
	
	void Start () {

		// The aim marker is hidden; only its transform is used.
		if(ShootingForward != null && ShootingForward.renderer != null){
			ShootingForward.renderer.enabled= false;
		}

		if(FirstTargetTag.Length > 0){
			FiringTarget= GameObject.FindGameObjectWithTag(FirstTargetTag);
		}
		if(SecondTargetTag.Length > 0){
			SecondTargetObject= GameObject.FindGameObjectWithTag(SecondTargetTag);
		}
		// The switch to the second target reads health through this controller, so a first target
		// without one is never swapped out.
		if(FiringTarget != null){
			TargetObjectController= FiringTarget.GetComponent<TargetController>();
		}
		if(GunFiringFlarePref != null){
			gFiringFlare= GunFiringFlarePref.GetComponent<GunFiringFlare>();
		}
	}

	void Update () {
		// While paused, the sound is stopped and its flag cleared, so the next in-arc step can
		// play it again.
		if(!play){
			if(audio != null){
				audio.Stop();
				IsFiringAudioPlayed= false;
			}
		}
	}
	void FixedUpdate () {
		
		// The radar check runs before the IsFiring test so that it can switch firing on within the
		// same step.
		ProcessRadar();
		
		if(IsFiring){
				// SecondTargetIsInitialized makes this switch happen at most once.
				if(!SecondTargetIsInitialized && TargetObjectController != null && 
				   TargetObjectController.getCurrentHealth() <= 0 && SecondTargetObject != null){
					EnableSecondTarget();
				}

			// The sound starts once when the target enters the arc and stops when it leaves.
			// Resetting the timer outside the arc makes the first step back inside fire at once.
			if(RealDifference() <= ShootingAngleRange){
				if(audio != null && !IsFiringAudioPlayed){
					IsFiringAudioPlayed= true;
					audio.enabled= true;//enable audio in case it is a clone
					audio.Play();
				}
				Fire();
			}else{
				if(audio != null && IsFiringAudioPlayed){
					IsFiringAudioPlayed= false;
					audio.Stop();
				}
				FiringTimer=0;
			}
		}
	}
	/// <summary>
	/// Returns the yaw gap in degrees between the direction to the target and ShootingForward,
	/// taking the shorter way round when the two headings lie on opposite sides of 180. For a
	/// target at 10 and forward at 350, real is 340, which is more than 360-340=20, so it returns
	/// 360-350+10=20. Only the y angle is compared, so height is ignored.
	/// </summary>
	private float RealDifference(){
		float firingTargetAngle=Quaternion.LookRotation((FiringTarget.transform.position-ShootingForward.transform.position).normalized).eulerAngles.y;
		float FirstHalf= 180;
		float FullAngle= 360;
		
		float difference= firingTargetAngle - ShootingForward.transform.eulerAngles.y;
		
		float real= Mathf.Abs(difference);
		
		
		if(firingTargetAngle <= FirstHalf){
			if(ShootingForward.transform.eulerAngles.y > FirstHalf){
				if( real <=  (FullAngle-real) ){
					return real;
				}else{
					return ( FullAngle-ShootingForward.transform.eulerAngles.y+firingTargetAngle );
				}
			}
		}
		// This is the mirror case: a target at 350 and forward at 10 gives 360-350+10=20.
		if(firingTargetAngle > FirstHalf){
			if(ShootingForward.transform.eulerAngles.y <= FirstHalf){
				if( real <=  (FullAngle-real) ){
					return real;
				}else{
					return ( FullAngle-firingTargetAngle+ShootingForward.transform.eulerAngles.y );
				}
			}
		}
		return real;
	}
	/// <summary>
	/// A timer at 0 fires and moves to one step's time, then counts up to
	/// BetweenProjectileShootingInterval and resets to 0. With the default 0.2 and 0.02 s steps,
	/// this gives about one shot every 10 steps.
	/// </summary>
	private void Fire(){
		if(FiringTimer <= 0){
			FiringTimer += Time.deltaTime;

			if(gFiringFlare != null){
				gFiringFlare.FirieFlare();
			}

			ProjectileController ProjectileObjectController= 
			((GameObject)(GameObject.Instantiate(ProjectileObject))).GetComponent<ProjectileController>();
			// The shot follows the full 3D line to the target, so unlike the arc check it also
			// accounts for height.
			ProjectileObjectController.go(ProjectileController.ProjectileOwner.Enemy, 
			                             (FiringTarget.transform.position-ShootingForward.transform.position).normalized, ShootingForward.transform.position);
		}else{
			FiringTimer += Time.deltaTime;
			if(FiringTimer >= BetweenProjectileShootingInterval){
				FiringTimer=0;
			}
		}
	}
	/// <summary>
	/// Resetting the timer makes the first in-arc step fire at once, and clearing the flag lets the
	/// sound start again.
	/// </summary>
	public void EnableFixedGunFiring(){
		IsFiring= true;
		FiringTimer=0;// we need that for guaranted shooting interval
		IsFiringAudioPlayed = false;
	}
	public void DisableFixedGunFiring(){
		IsFiring= false;
		FiringTimer=0;// we need that for guaranted shooting interval
		if(audio != null){
			audio.Stop();
			IsFiringAudioPlayed= false;
		}
	}
	//The same of above EnableFixedGunFiring
	public void StartTurretInterface(){
		IsFiring= true;
		FiringTimer=0;// we need that for guaranted shooting interval
		IsFiringAudioPlayed = false;
	}
	//The same of above DisableFixedGunFiring
	public void EnableTurretInterface(){
		IsFiring= false;
		FiringTimer=0;// we need that for guaranted shooting interval
		if(audio != null){
			audio.Stop();
			IsFiringAudioPlayed= false;
		}
	}

	/// <summary>
	/// Also swaps TargetObjectController, so later health checks read the second target.
	/// </summary>
	private void  EnableSecondTarget(){
		if(SecondTargetObject != null){
			SecondTargetIsInitialized=  true;
			FiringTarget= SecondTargetObject;
			TargetObjectController= FiringTarget.GetComponent<TargetController>();
		}
	}
	public void ProcessRadar(){
		// RadarEnabled latches, so entering range turns firing on only the first time. Leaving
		// range turns it and its sound off on every step.
		if(EnableIfInRadarRange && !RadarEnabled && Vector3.Distance(transform.position, FiringTarget.transform.position) <= RadarDistance){
			RadarEnabled= true;
			IsFiring= true;
		}
		// Both distance checks read FiringTarget, so a target must be set while either radar flag
		// is on. Out of range, DisableFixedGunFiring also resets the timer on each step.
		if(DisableIfOutOfRadarRange && Vector3.Distance(transform.position, FiringTarget.transform.position) > RadarDistance){
			DisableFixedGunFiring();
		}
	}
	/// <summary>
	/// Dropping SecondTargetObject means the automatic switch to a second target can no longer
	/// happen for this target.
	/// </summary>
	public void SetFiringTarget(GameObject NewTarget){
		FiringTarget= NewTarget;
		TargetObjectController= FiringTarget.GetComponent<TargetController>();
		SecondTargetObject= null;
	}

	/// <summary>
	/// Reached through the broadcast in EnemyLivingController.Destructor. It stops the sound first,
	/// then removes only this component and leaves the GameObject in place.
	/// </summary>
	public void FiringNodeDestructed(){
		if(audio != null){
			audio.Stop();
			IsFiringAudioPlayed= false;
		}
		Destroy(this);
	}

	public void Resume(bool p){
		play= p;
	}
}
