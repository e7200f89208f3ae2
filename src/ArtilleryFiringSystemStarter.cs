/*
 * A trigger that starts the linked artillery system firing when an object whose name contains that
 * system's name enters it, then removes itself.
 */
using UnityEngine;

public class ArtilleryFiringSystemStarter : MonoBehaviour {

	public GameObject ArtilleryFiringSystem;
	private bool HasSystem;
	void Start(){
		if(ArtilleryFiringSystem != null){
			HasSystem= true;
		}
	}
	/// <summary>
	/// HasSystem stops an unassigned field from causing this. Once an assigned system is destroyed,
	/// there is nothing left to start, so the trigger removes itself.
	/// </summary>
	void Update(){
		if(ArtilleryFiringSystem == null && HasSystem){
			Destroy(gameObject);
		}
	}
	void OnTriggerEnter(Collider CollidedObject){
		if(ArtilleryFiringSystem != null && CollidedObject.name.Contains(ArtilleryFiringSystem.name)){
			ArtilleryFiringSystemController ArtilleryFiringSystemControllerObject= ArtilleryFiringSystem.GetComponent<ArtilleryFiringSystemController>();
			ArtilleryFiringSystemControllerObject.StartFiring();
			Destroy(gameObject);
		}
	}
}
