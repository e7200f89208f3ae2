using UnityEngine;

public class Test : MonoBehaviour 
{
	private int counter;
	
	
	// Use this for initialization
	void Start () 
	{
		
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Logs a frame counter and both input axes every frame.
		Debug.Log("counter :"+ counter++ +"h axis :"+ Input.GetAxis("Horizontal")+ " v axis:"+ Input.GetAxis("Vertical"));
	}
}
