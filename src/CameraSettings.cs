/*
 * Sets the main camera's far clip plane to FarClipPlane once the camera comes within Area of this
 * object, then destroys this object so the change happens only once.
 */
using UnityEngine;

public class CameraSettings : MonoBehaviour {

	public GameObject MainCam;
	public float FarClipPlane = 2000;
	public float Area= 50;

	void Start () {
		if(MainCam == null){
			MainCam= GameObject.FindGameObjectWithTag(Tags.MainCameraTag);
		}
	}
	

	void FixedUpdate () {
		if(MainCam != null){
			// With a parent, the switch also waits until the parent's collider is enabled.
			if(transform.parent != null){
				if(transform.parent.collider.enabled && MainCam != null && Vector3.Distance(transform.position, MainCam.transform.position) <= Area){			
					MainCam.camera.far= FarClipPlane;
					Destroy(gameObject);
				}
			}else if(Vector3.Distance(transform.position, MainCam.transform.position) <= Area){			
				MainCam.camera.far= FarClipPlane;
				Destroy(gameObject);
			}
		}
	}
}
