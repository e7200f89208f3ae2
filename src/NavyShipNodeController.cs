using UnityEngine;

/// <summary>
/// This script represents the subpath that A navy ship follows till 
/// reach it's target
/// 
/// </summary>
public class NavyShipNodeController : MonoBehaviour {
	
	/// <summary>
	/// Each node is one step of a ship's path; its trigger hands the ship the settings below and
	/// the next node.
	/// </summary>
	public GameObject NextNode;
	public bool Done;
	public GameObject NavyShipObject;
	private bool HasNavyShip;
	public bool StartMoving = true;
	public float MoveSpeed = 20.0f;
	public float RotationSpeed = 30.0f;
	public bool AutoDestruct = true;
	public bool StartFiring=true;
	// Use this for initialization
	void Start () {
		// Only a node that had a ship at start removes itself later; a node given its ship through
		// SetNavyObject is never removed here.
		if (NavyShipObject!=null)
		{
			HasNavyShip = true;
		}
	}
	
	// destroy this node once its navy ship is gone
	void FixedUpdate () {
		// Unity's == null is also true for a destroyed object, so the node goes away once its ship
		// has been destroyed.
		if (HasNavyShip && NavyShipObject ==null)
		{
			Destroy(this.gameObject);
		}
	}
	
	// Called when object navy ship collide with this object
	public void OnTriggerEnter(Collider NavyShip) {
		// check if ship object name and tag are thos  for current navy ship object 
		if (NavyShip.name == NavyShipObject.name 
			&& NavyShip.tag == Tags.NavyShipTag) {
			NavyShipController navyShip = (NavyShipController)NavyShip.GetComponent
				(typeof(NavyShipController));
			// A Done node ends the path: the ship is told it has finished and gets no next node.
			if (Done){
				navyShip.Done();
				if(AutoDestruct)
				Destroy(this.gameObject);
				return;
			}
			
			// set ship next node 
			navyShip.MoveSpeed = MoveSpeed;
			navyShip.RotationSpeed = RotationSpeed;
			navyShip.NextNode = NextNode;
			navyShip.StartMoving = StartMoving;
			navyShip.EnableFiring(StartFiring);
			// Only one node of the chain takes triggers at a time: this one is switched off and
			// the next one switched on.
			GetComponent<Collider>().enabled = false;
			if (NextNode)
				NextNode.GetComponent<Collider>().enabled = true;
			if(AutoDestruct)
				Destroy(this.gameObject);
		}
	}
	// used to set navy ship who is following this path
	public void SetNavyObject (GameObject NavyShip){
		NavyShipObject = NavyShip;
	}
}
