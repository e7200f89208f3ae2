/*
 * Trigger attached to a carrier aircraft: when any other aircraft-tagged collider enters it, both
 * that aircraft and the Carrier start falling, so a collision downs both. The trigger collider is
 * forced back on every physics step.
 */
using UnityEngine;

public class AirCraftDestroyer : MonoBehaviour 
{
	public GameObject Carrier;
	
	public void FixedUpdate()
	{
		if(collider!=null)
			collider.enabled=true;
	}
	
	void OnTriggerEnter(Collider o)
	{
		// The Carrier comparison keeps the trigger from reacting to its own aircraft.
		if(o.tag== Tags.AirCraftTag && o.gameObject!= Carrier.gameObject )
		{
			audio.Play();
			
			AirCraftController airCraftControl= o.GetComponent<AirCraftController>();
			
			if(airCraftControl!=null)
			{
				airCraftControl.StartFalling();
			}
			
			AirCraftController airCraftController= Carrier.GetComponent<AirCraftController>();
			
			if(airCraftController!=null)
			{
				airCraftController.StartFalling();
			}
		}
	}
}
