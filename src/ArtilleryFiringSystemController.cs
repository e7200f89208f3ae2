/*
 * Fires enemy projectiles at FiringTarget after StartFiring has been called and the turret-opening
 * animation has finished, cycling through the muzzle objects in ShootingForwardList one shot at a
 * time. A non-empty FiringTargetTag replaces the target assigned in the inspector in Start.
 */
using UnityEngine;

public class ArtilleryFiringSystemController : MonoBehaviour {

	public float BetweenFiringInterval= 3;
	public GameObject[] ShootingForwardList;
	public GameObject ProjectileObject;
	public GameObject FiringTarget;
	public string FiringTargetTag;
	public GameObject AnimationObject;

	private int index;
	private float FiringTimer;
	private bool IsFiring;

	private bool play=true;

	void Start(){
		if(FiringTargetTag.Length > 0){
			FiringTarget= GameObject.FindGameObjectWithTag(FiringTargetTag);
		}
	}
	/// <summary>
	/// The timer works as a state flag. At zero or below it fires, then it is set to one step's
	/// time so the else branch counts up until it passes BetweenFiringInterval and is reset to 0.
	/// With the default 3, shots come a little over 3 seconds apart.
	/// </summary>
	public void FixedUpdate () {
		if(IsFiring && !AnimationObject.animation.IsPlaying(OpenTurretAnim)){
			if(FiringTimer <= 0 ){
				FiringTimer= Time.deltaTime;							
				ProjectileController ProjectileObjectController= ((GameObject)(GameObject.Instantiate(ProjectileObject))).GetComponent<ProjectileController>();
				ProjectileObjectController.SetDetectedObjectByRadar(FiringTarget);
				ProjectileObjectController.go(ProjectileController.ProjectileOwner.Enemy, ShootingForwardList[index].transform.forward, ShootingForwardList[index].transform.position);

				// Moves to the next muzzle and wraps to 0 after the last, so three muzzles fire in
				// the order 0, 1, 2, 0.
				index= (index+=1) > ShootingForwardList.Length-1 ? 0 : index;
			}else{
				FiringTimer += Time.deltaTime;
				if(FiringTimer > BetweenFiringInterval){
					FiringTimer= 0;
				}
			}
		}
	}
	public string OpenTurretAnim= "OpenTurret";
	public void StartFiring(){
		IsFiring= true;
		AnimationObject.animation.CrossFade(OpenTurretAnim);
	}

	public void StopTurretInterface(){
		IsFiring= false;
	}

	public void FiringNodeDestructed(){
		Destroy(this);
	}

	public void Resume(bool p){
		play= p;
	}
}
