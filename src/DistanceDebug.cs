/*
 * Logs a running count and the distance to MonitoredObject every frame while MonitoredObject is
 * assigned.
 */
using UnityEngine;

public class DistanceDebug : MonoBehaviour {

	public GameObject MonitoredObject;

	private int counter;

	void Start () {
	
	}
	

	void Update () {
		if(MonitoredObject != null){
			Debug.Log("( "+(counter++)+" )Distance :"+(Vector3.Distance(transform.position, MonitoredObject.transform.position)) );
		}
	}
}
