/*
 * Damaging part of a falling aircraft. Its trigger stays off until StartFalling broadcasts
 * EnableSoliderKillingParts. From then on, soldiers it touches die with their flame explosion
 * power, and targets take FallingOnObjectsHittingPower. The DestroyedOnGround broadcast from
 * IsFalling removes the part once the wreck lands.
 */
using UnityEngine;

public class AirCraftSoliderkillingPartController : MonoBehaviour 
{
	public float FallingOnObjectsHittingPower=1;
	
	private bool IsFalling;
	
	public void Start()
	{
		collider.enabled=false;
	}
	
	
	
	public void EnableSoliderKillingParts()
	{
		
		collider.enabled=true;			
		
		IsFalling=true;
	}
	
	public void DestroyedOnGround()
	{
		Destroy(gameObject);
	}
	
	public void OnTriggerEnter(Collider obj)
	{
		if(IsFalling)
		{
			// The soldier check is a substring match, while the target tags must match exactly.
			if(obj.tag.Contains(Tags.SoliderTag) )
			{
				SoliderController soliderController= obj.gameObject.GetComponent<SoliderController>();
				
				if(soliderController!=null)
				{
					soliderController.HitPower=soliderController.FlameExplosionPower;
					soliderController.StartDying();
				}
			}
			else if(obj.tag==Tags.TargetGunTag || obj.tag==Tags.TargetTag)
			{
				obj.GetComponent<TargetController>().projectileHit(FallingOnObjectsHittingPower,Vector3.zero);
			}
		}
	}
}
