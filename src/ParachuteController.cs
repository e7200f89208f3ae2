using UnityEngine;
/// <summary>
/// This class represents parachute that falls  when than parachute was open
/// </summary>
public class ParachuteController : MonoBehaviour {
	// this object is used to cast ray to ground .this ray used to measure the distance between
	// parachute and the ground 
	public GameObject ContactPointObject;

	public GameObject CarriedObject; // the carried object 

	// low will the object fall before selting off
	public float JumpingDistance = 6.0f; 
	// how low will carried object be carried with the assumption that it was falling 
	// within fallin with carried object 
	public float FallindWithCarriedObjectDisattachingDistance = 10.0f; // 
	// the distance required to cause the player to die
	public float DeadlyFallingDistance = 10.0f;  
	
	// health 
	public float Health = 0.1f;

	private Vector3 defaultForward; // initial local forward direction 
	private Vector3 defaultPosition; // initial position  

	// distance from ground to parachute   in wich parachte animation takes a place
	public float TouchAnimationStartDistance = 1.5f; 

	private bool IsParachuteOpened ;

	private float EnableTimer ;

	private bool isAboutToTouch ;

	private bool IsOpening ;

	private bool isAttached = true;


	private Vector3 StartedPosition;

	private int counter = 0;

	public int TerrainLayerId = 8;
	// wait before parachute is opened 
	public float EnableInterval = 1.0f; 

	public float FadeInterval = 4.0f;
	// animation name when falling 
	public string FallingAnim = "Falling";

	public string TouchingGroundAnim = "TouchGround";

	public string OpenAnim = "Open";

	private bool FallingWithCarriedObject;

	private bool isGround;
	
	private bool IsGo;
	
	private bool isDestructed;
	
	private bool play = true;
	// Use this for initialization
	void Start () {
		
		// Copy of the start direction; Disattach and FallWithCarriedObject turn the parachute back
		// to it.
		defaultForward = new Vector3 (transform.forward.x,transform.forward.y,
		                              transform.forward.z);
		// save position 
		defaultPosition = new Vector3 (transform.position.x ,transform.position.y ,
		                                    transform.position.z);
		// Physics runs but gravity is off, so the parachute does not fall until Disattach or
		// FallWithCarriedObject turns gravity on.
		rigidbody.isKinematic = false;
		rigidbody.useGravity = false;
		// disenable parachte collider 
		collider.enabled = false;

	}
	
	// Update is called once per frame
	void Update () {
		
		// Go sets IsOpening; after EnableInterval seconds (1 by default) the open animation plays,
		// and IsOpening is cleared so it never repeats.
		if (play && IsOpening) {
			// if it's about time to open parachute 
			
			EnableTimer += Time.deltaTime;
			if (EnableTimer >= EnableInterval) {
				// start oppning animation 
				// reduce animation speed 
				animation[OpenAnim].speed = 0.7f;
				// 0.7 plays the open animation at 70% of its normal speed.
				animation.CrossFade (OpenAnim);

				// display parachte , the object will aware of it's new position 
				// after the animation has occured 
				SetVisibility (true);
				collider.enabled = true;
				IsOpening = false;
				IsParachuteOpened = true;
			}
		}
		
		
		
	}
	
	// Called every 20 ms 
	void FixedUpdate(){
		// Once the parachute has landed and detached, nothing more is checked.
		if (isGround && !isAttached)
			return ;
		
		if (IsGo){

			// wait for collision if no collision the parashute will move to crash 
			var distance = GroundDistance ();
			// if need to diattach another object 
			if (distance <= ( FallingWithCarriedObject ? FallindWithCarriedObjectDisattachingDistance : JumpingDistance) 
			    && isAttached){
			    if (CarriedObject != null){
	        		// The carried object must have a SoliderController here, unlike in
	        		// projectileHit, which checks the tag first.
	        		SoliderController soldier = CarriedObject.GetComponent<SoliderController>();
	        		soldier.ParachuteDisattached (false);
			    }
				Disattach ();
			}
			// if parachute is about to touch ground 
			// start touching animation 
			if (distance <= TouchAnimationStartDistance && !isAboutToTouch){
				animation[TouchingGroundAnim].speed = 1.0f;
				animation.CrossFade (TouchingGroundAnim);
				isAboutToTouch = true;
			}
			// if touchdowned the ground 
			// start touching ground animation 
			if (distance <= 0.2 ){
				collider.enabled = false;
				rigidbody.useGravity = false;
				rigidbody.isKinematic = false;
				isGround = true;
				BroadcastMessage ("StopEnemyColliders");
			}
		}
		
	}
	
	/// <summary>
	/// Unlike Disattach, this keeps isAttached true and requests no fade-out, so FixedUpdate can
	/// still release at the larger distance.
	/// </summary>
	public void FallWithCarriedObject (){
		FallingWithCarriedObject = true;
		transform.forward = defaultForward;
		transform.parent = null;
		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;
		collider.enabled = false;
		BroadcastMessage ("StopEnemyColliders");

	}
	
	// Disattach the parachute object , this is caused by parachute destructor 
	// methhod or when the parachgute reaches the ground
	// we stop the threat controller becaue we want to control the object after disconnecting it 
	// from parachute 
	public void Disattach () {
		// The fade-out is requested only on the first detach; later calls only reset physics and
		// direction.
		if (isAttached){
			// Needs an object tagged as the game manager that carries a GameManager component.
			GameManager g = GameObject.FindGameObjectWithTag (Tags.GameManagerTag).GetComponent<GameManager>();
			g.RemoveObjectWithFade (this.gameObject , FadeInterval);
		}
		transform.forward = defaultForward;
		isAttached = false;
		transform.parent = null;
		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;
		collider.enabled = false;
        BroadcastMessage("StopEnemyColliders");
	}
	
	
	public void SetVisibility (bool visible){
		Utilities.SetVisiblity (transform , visible);
	}
	// Measure distance from this parachte to the ground 
	public float GroundDistance () {
		RaycastHit hit;
		// only hit objects on the terrain layer 
		int mask = 1 << TerrainLayerId;
		if (Physics.Raycast(new Ray( ContactPointObject.transform.position, Vector3.down), out hit, 
			Mathf.Infinity,mask))
		{
			return hit.distance;
		}
        // No hit gives 0, the same value as touching the ground.
        return 0.0f;
	}
	
	public void Go () {
		IsGo = true; // start flying in physical manner 
		EnableTimer = 0.0f;
		// Restarts the open timer; Update plays the open animation once EnableInterval has passed.
		IsOpening = true;
		// disable collider 
		collider.enabled = false;
		rigidbody.isKinematic = false;
		rigidbody.useGravity  = false;
		
	}
	
	public void projectileHit(float projectilePower, Vector3 projectileForward){
		// Health is 0.1 by default, so a single hit of power 0.1 or more destroys the parachute.
		Health -= projectilePower;	
		if (Health <= 0) {
			if (CarriedObject != null && CarriedObject.tag == Tags.SoliderTag){
				var soldier = CarriedObject.GetComponent<SoliderController>();
				// The flag is true when DeadlyFallingDistance (10 by default) or more is left
				// below the parachute.
				soldier.ParachuteDisattached ((GroundDistance() >= DeadlyFallingDistance)?true:false);
			}
			StartDestructor ();
		}
	}
	
	// starts the parachute destructuion procedures , so the collider are disabled 
	// ,rolling code , 
	private void StartDestructor (){
		isDestructed = true;
		Disattach (); // stop the parachute attabste to falling object and start rolling 
	}
    public void Resume (bool p){
    	play = p;
    }
}
