/*
 * Waypoint trigger for the aircraft path. When the aircraft named by AirCraftObject enters, it
 * sets the aircraft's speed, weapons, door, firing target and NextNode. It then either enables the
 * next node's collider right away or runs a timed release of carried objects. Switching colliders
 * in turn makes the nodes activate one at a time along the chain. A node marked Done hands the
 * aircraft to its fade-out instead, and any node destroys itself once its aircraft no longer
 * exists.
 */
using UnityEngine;

public class AirCraftNodeController : MonoBehaviour 
{
	public GameObject AirCraftObject;
	
	public float WaitingInterval=1;
	
	public float WaitForLastObjectInterval=2;
	
	public float MoveSpeed=25;
	
	public float RotationSpeed=30;
	
	private AirCraftController Controller;
	
	public GameObject NextNode;
	
	public string FiringTargetTag;
	
	public GameObject FiringTarget;
	
	public bool Waite;
	
	public int[] ReleaseObjectsIndexes;
	
	public bool EnableTurretAiming;

	public bool EnableTurretFiring;

	public bool EnableFixedGunFiring;
	
	public bool OpenTheDoorAnim;
	
	public bool AutoDestruct;
	
	public bool Done;
	
	public bool ExpandeRopeAnim;
	
	private bool HasAirCraft;
	
	private float WaitingTimer;
	
	private int Index;
	
	private bool StartReleasing;
	
	private float AirCraftStopTimer;
	
	private float AirCraftStopInterval=3;

	// Use this for initialization
	void Start () 
	{
		if(AirCraftObject!=null)
			HasAirCraft=true;
		
		// An empty FiringTargetTag skips the lookup and leaves any FiringTarget assigned in the
		// inspector.
		if( FiringTargetTag.Length >0)
			FiringTarget = GameObject.FindGameObjectWithTag( FiringTargetTag );
	}
	
	public void OnTriggerEnter(Collider AirCraft)
	{
		// Matching is by object name, so each tracked aircraft needs a unique name.
		if(  AirCraft.tag.Contains(Tags.AirCraftTag) && AirCraft.gameObject.name == AirCraftObject.name )
		{
			Controller= AirCraft.gameObject.GetComponent<AirCraftController>();
			
			if(Done)
			{
				Controller.Done();
				
				if(AutoDestruct)
					Destroy(gameObject);
				
				return;
			}
			
			
			// With exactly one index, that object is released as soon as the aircraft arrives,
			// without waiting.
			if(ReleaseObjectsIndexes.Length==1)
			{
				Controller.ReleaseCarriedObject(ReleaseObjectsIndexes[0]);
			}
			
			Controller.MoveSpeed=MoveSpeed;
			 
			
			Controller.RotationSpeed=RotationSpeed;
			 
			
			Controller.TurretFiring(EnableTurretFiring);
			Controller.TurretAiming(EnableTurretAiming);
			Controller.FixedGunFiring(EnableFixedGunFiring);
			
			Controller.NextNode=NextNode;
			 
			Controller.OpenTheDoor(OpenTheDoorAnim);
			
			if(FiringTarget !=null)
				AirCraft.BroadcastMessage("SetFiringTarget",FiringTarget,SendMessageOptions.DontRequireReceiver);
			
			if(Waite)
			{
				if(ReleaseObjectsIndexes.Length > 0)
				{
					StartReleasing=true;
					
					// The hover time covers the initial stop, one WaitingInterval per release and
					// a tail for the last object, for example 3+1×2+2 = 7 s for two releases.
					Controller.WaiteFor(WaitingInterval * ReleaseObjectsIndexes.Length + WaitForLastObjectInterval + AirCraftStopInterval);
				}
			}
			else
			{
				EnableNextCollider();
			}
			
			// Called last so the recorded parameters describe the NextNode that was just assigned.
			Controller.UpdateMotorParmsForNextNode();
		}
	}
	
	void EnableNextCollider()
	{
		// Turning this node off and the next one on means that only the upcoming node can respond
		// to the aircraft.
		collider.enabled=false;
		
		if(NextNode!=null)
		{
			NextNode.collider.enabled=true;
		}
		
		if(AutoDestruct)
			Destroy(gameObject);
		
	}
	
	public void FixedUpdate()
	{
		if(StartReleasing)
		{
			// Releases begin after AirCraftStopInterval (3 s). A release fires only while
			// WaitingTimer is 0, and the timer is reset once it passes WaitingInterval. With an
			// interval of 1 and three indexes, releases fall near 3, 4 and 5 s, and the next
			// collider opens near 6 s.
			if(AirCraftStopTimer >= AirCraftStopInterval)
			{
				if(WaitingTimer <= 0)
				{
					WaitingTimer+= Time.deltaTime;
				
					Controller.ReleaseCarriedObject(ReleaseObjectsIndexes[Index++]);
				}
				else
				{
					WaitingTimer+= Time.deltaTime;
					 
					if(WaitingTimer>WaitingInterval)
					{
						WaitingTimer=0;
						
						if(Index>=ReleaseObjectsIndexes.Length)
						{
							StartReleasing=false;
							EnableNextCollider();
						}
					}
				}
			}
			else
			{
				AirCraftStopTimer += Time.deltaTime;
			}
		}
		
		// HasAirCraft separates a missing assignment from an aircraft that was destroyed later;
		// only the latter removes the node.
		if( HasAirCraft && AirCraftObject == null )
				Destroy(gameObject);
	}
	
}
