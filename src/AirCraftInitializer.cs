using UnityEngine;

/// <summary>
/// Passes the firing target on to all children of this aircraft
/// </summary>
public class AirCraftInitializer : MonoBehaviour {
	// target the aircraft fires at 
	private GameObject FiringTarget;

	// called by message to set the firing target 
	private void SetFiringTarget (GameObject Target){
		// Receives the target through SendMessage, which is why it is private and takes a single
		// GameObject.
		FiringTarget = Target;
	}

	// hands the firing target over to the children 
	private void Initialize (){
		// DontRequireReceiver lets children without SetFiringTarget be skipped without an error.
		BroadcastMessage ("SetFiringTarget", FiringTarget, SendMessageOptions.DontRequireReceiver);
	}
}
