/*
 * Forwards projectile hits on a sub-part of an enemy to the controller on MainObject, choosing the
 * controller type from MainObject's tag. It also turns this part's collider off or on when asked.
 */
using UnityEngine;

public class EnemyPart : MonoBehaviour {

	public GameObject MainObject;

	void Start () {
	}

	/// <summary>
	/// Tags are tested with Contains in a fixed order and the first match wins, so a tag containing
	/// two of these names goes to the earlier branch. A matching tag without the expected
	/// controller is silently ignored. An unmatched tag only logs a message, and a null MainObject
	/// does nothing.
	/// </summary>
	public void ProjectileHit(float power, Vector3 projectileForward){
		if(MainObject != null){
			if(MainObject.tag.Contains(Tags.TankTag)){
				TankController TankControllerObject= MainObject.GetComponent<TankController>();
				if(TankControllerObject != null){
					TankControllerObject.projectileHit(power, projectileForward);
				}
			}else if(MainObject.tag.Contains(Tags.AirCraftTag)){
				AirCraftController AirCraftControllerObject= MainObject.GetComponent<AirCraftController>();
				if(AirCraftControllerObject != null){
					AirCraftControllerObject.projectileHit(power, projectileForward);
				}
			}else if(MainObject.tag.Contains(Tags.NavyShipTag)){
				NavyShipController NavyShipControllerObject= MainObject.GetComponent<NavyShipController>();
				if(NavyShipControllerObject != null){
					NavyShipControllerObject.projectileHit(power, projectileForward);
				}
			}else if(MainObject.tag.Contains(Tags.TransportTag)){
				TransportController TransportControllerObject= MainObject.GetComponent<TransportController>();
				if(TransportControllerObject != null){
					TransportControllerObject.projectileHit(power, projectileForward);
				}
			}else if(MainObject.tag.Contains(Tags.SoliderTag)){
				SoliderController SoliderControllerObject= MainObject.GetComponent<SoliderController>();
				if(SoliderControllerObject != null){
					SoliderControllerObject.projectileHit(power, projectileForward);
				}
			}else if(MainObject.tag.Contains(Tags.ParachuteTag)){
				ParachuteController ParachuteControllerObject= MainObject.GetComponent<ParachuteController>();
				if(ParachuteControllerObject != null){
					ParachuteControllerObject.projectileHit(power, projectileForward);
				}
			}else if(MainObject.tag.Contains(Tags.EnemyLivingTag)){
				EnemyLivingController EnemyLivingControllerObject= MainObject.GetComponent<EnemyLivingController>();
				if(EnemyLivingControllerObject != null){
					EnemyLivingControllerObject.projectileHit(power, projectileForward);
				}
			}else if(MainObject.tag.Contains(Tags.RobotTag)){
				RobotController RobotControllerObject= MainObject.GetComponent<RobotController>();
				if(RobotControllerObject != null){
					RobotControllerObject.projectileHit(power, projectileForward);
				}
			}else{
				Debug.Log("Enemy part Wrong MainObject : tag");
			}
		}
	}

	/// <summary>
	/// Answers the StopEnemyColliders broadcast from EnemyLivingController.Destructor, so the parts
	/// of a destroyed enemy no longer collide.
	/// </summary>
	public void StopEnemyColliders(){
		collider.enabled= false;
	}

	public void EnableEnemyColliders(){
		collider.enabled= true;
	}
}
