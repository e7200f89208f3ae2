/*
 * Drives a vehicle along a chain of nodes through a VehicleMotorController built in Start, running
 * or stopping its motor each frame while play is set. Projectile hits lower Health. Node and
 * launching-base callbacks change the next node and the speeds.
 */
using UnityEngine;

public class DPVController : MonoBehaviour {

	public GameObject NextTankNode;
	public float Health= 1;
	public float RotationSpeed=.01f;
	public float MovingSpeed=10;
	public bool StartMoving= true;
	
	private VehicleMotorController Controller;	
	private bool startDestruction;

	private bool play=true;

	void Start () {
		Controller= new VehicleMotorController(gameObject, RotationSpeed, MovingSpeed, Tags.FrontWheelTag, Tags.BackWheelTag);		
		Controller.NextTankNode= NextTankNode;
	}

	void Update () {
		if(play){
			if(StartMoving){
				Controller.Motor();
			}else{
				Controller.Stop();
			}
		}
	}

	public void projectileHit(float explosionPower, Vector3 projectileForward){
		Health -= explosionPower;
		// Destruction runs only once, on the first hit that takes Health below zero. A Health of
		// exactly zero does not trigger it.
		if(Health < 0 && !startDestruction){
			startDestruction= true;
			Destruction();
		}
	}

	void Destruction(){
	}

	/// <summary>
	/// The floats are also written to Controller, which received its own copies of the speeds in
	/// Start and would otherwise keep the old values.
	/// </summary>
	public void NodeInterface(float RotationSpeed, float MovingSpeed, GameObject NextTankNode, bool StartMoving){
		this.StartMoving= StartMoving;
		this.NextTankNode= NextTankNode;
		this.RotationSpeed= RotationSpeed;
		this.MovingSpeed= MovingSpeed;

		Controller.RotationSpeed= RotationSpeed;
		Controller.MovingSpeed= MovingSpeed;
		Controller.NextTankNode= NextTankNode;
	}
	public void LaunchingBaseInterface(GameObject NextNode){
		StartMoving= true;
		NextTankNode= NextNode;
		Controller.NextTankNode= NextTankNode;
	}

	public void Resume(bool p){
		play=p;
	}
}
