using UnityEngine;
using System.Collections;
/// <summary>
///  This class used to control particles effect like flying objects after explosion 
/// </summary>
public class ParticleController : MonoBehaviour {
	
	public bool StartManually;
	// the object the aircraft has hit 
	private GameObject ExplodedObject;
	
	public bool AutoDestruct;
	// the force the will be applied on each object after aircraft has hit 
	
	public float ExplosionForce = 500.0f;
	
	// destory cresting (flying object )
	public bool DestroyCreator = true;
	
	// wait this interval before fading out flying objects 
	public float StartFadingDelay  = 3.0f;
	
	// the delay needed to wait till the flying object is completely faded 
	public float FadingInterval = 3.0f;
	
	private float StartFadingDelayTimer ; // timer 
	
	// a list to hold particle effect scripts 
	private ArrayList ParticleSystems = new ArrayList() ;
	
	private bool play = true;
	
	public void Go(GameObject ExplodedObject ){
		
		this.ExplodedObject = ExplodedObject;
		// The pieces are pushed at once, before any fading starts.
		ExplodeFlyingObjects(transform);
		// because we have to wait for the object to be visible we must disable these options 
		this.DestroyCreator = true;
		this.AutoDestruct = false;
	}
	
	void Start () {
		// Collected once: only children and their descendants are searched, not this object
		// itself.
		FindParticleSystems (transform);
		if (StartManually){
			// Go(null) pushes the pieces, but with no exploded object, nothing is faded.
			Go (null);
		}
	}
	// gather all ParticleSystems attached to the current object 
	private void FindParticleSystems ( Transform childs){
		foreach (Transform child in childs){
			if (child.GetComponent<ParticleSystem>() != null){
				ParticleSystems.Add (child.GetComponent<ParticleSystem>());
			}
			if (child.childCount > 0){
				FindParticleSystems (child.transform);
			}
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		// With no particle systems found, end stays true and the object is destroyed on the first
		// Update.
		if (AutoDestruct){
			bool end = true;
			for (int ParticleSystemIndex = 0;
			     ParticleSystemIndex < ParticleSystems.Count ; ParticleSystemIndex ++ ){
				if (((ParticleSystem)ParticleSystems[ParticleSystemIndex]).IsAlive()){
					end = false;
				}
			}
			if (end){
				Destroy (this.gameObject);
			}
		}
		
		if (DestroyCreator && ExplodedObject != null 
		    && StartFadingDelayTimer <= StartFadingDelay) {
			StartFadingDelayTimer += Time.deltaTime;
			if (StartFadingDelayTimer >= StartFadingDelay) {
				GameManager g =GameObject.FindGameObjectWithTag (Tags.GameManagerTag).GetComponent<GameManager>();
				g.RemoveObjectWithFade (ExplodedObject , FadingInterval);
                
			}
		}
	}
	
	
	// Exploding flying object 
	public void ExplodeFlyingObjects (Transform childs){
		foreach (Transform child in childs ){
		
			if (child.rigidbody != null && child.collider != null){
				Rigidbody rigidbodyChild = child.rigidbody;
                // The push points from this object toward the child; a child exactly at the center
                // gets a zero vector and no push.
                rigidbodyChild.AddForce(( this.transform.position - child.transform.position)
                                                  .normalized * -1 * ExplosionForce);
			}
			if (child.childCount > 0){
				ExplodeFlyingObjects (child.transform);
			}
		}
	}
    public  void Resume(bool p){
        play = p;
    }
}
