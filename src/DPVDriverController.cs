/*
 * Controls a vehicle's driver and optional shooter. When the vehicle's TankController health
 * reaches zero, it plays their dying animations and stops the linked fixed gun turret. Otherwise
 * it moves the vehicle only while the target is at least FiringDistance away. Projectile triggers
 * lower the driver's own Health, and killing the driver plays its dying animation and halts the
 * vehicle.
 */
using UnityEngine;

public class DPVDriverController : MonoBehaviour {

	public GameObject FixedGunTurretObject;
	public GameObject TankObject;
	public GameObject DPVSoliderShooter;

	public float Health= 0.1f;

	public string FiringTargetTag;
	public GameObject FiringTarget;

	public float FiringDistance;

	private TankController tankController;
	private bool IsDead;
	private bool IsDriverDyingAnimPlayed;

	public string DPVDriverDying= "DPVDriverDying";
	public string DPVShooterDying= "DPVShooterDying";

	private bool play=true;

	void Start () {
		if(FiringTargetTag.Length > 0){
			FiringTarget= GameObject.FindGameObjectWithTag(FiringTargetTag);
		}
		tankController= TankObject.GetComponent<TankController>();
	}

	void Update () {
		if(play){
			// IsDead makes this branch run once, even though the vehicle's health stays at or
			// below zero afterwards.
			if(tankController.Health <= 0 && !IsDead){
				if(!IsDriverDyingAnimPlayed){
					animation.CrossFade(DPVDriverDying);
				}
				if(DPVSoliderShooter != null){
					DPVSoliderShooter.animation.CrossFade(DPVShooterDying);
				}
				IsDead= true;
				IsDriverDyingAnimPlayed= true;

				FixedGunTurretController FiringControllerObject= FixedGunTurretObject.GetComponent<FixedGunTurretController>();
				if(FiringControllerObject != null){
					FiringControllerObject.IsFiring= false;
				}
			}else if(!IsDriverDyingAnimPlayed && FiringDistance > 0){
				// With FiringDistance 50, the vehicle moves at 60 away and stops at 40, so it
				// closes to firing range and holds there.
				if(Vector3.Distance(transform.position, FiringTarget.transform.position) >= FiringDistance){
					tankController.StartMoving= true;
				}else{
					tankController.StartMoving= false;
				}
			}
		}
	}

	public void OnTriggerEnter(Collider obj){
		if(obj.tag.Contains(Tags.ProjectileTag)){
			ProjectileController ProjectileControllerObject= obj.gameObject.GetComponent<ProjectileController>();
			Health -= ProjectileControllerObject.ProjectilePower;

			// The flag and the animation check together make the dying animation start only once,
			// however many more projectiles arrive.
			if(Health <= 0 && !IsDriverDyingAnimPlayed && !animation.IsPlaying(DPVDriverDying)){
				animation.CrossFade(DPVDriverDying);
				IsDriverDyingAnimPlayed= true;
				tankController.StartMoving= false;
			}
		}
	}
	public void Resume(bool p){
		play= p;
	}
}
