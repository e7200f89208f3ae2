/*
 * Turns this object to face the main camera on every physics step, billboard-style.
 */
using UnityEngine;

public class FastProjectileFlare : MonoBehaviour {

	GameObject MainCam;

	void Start () {
		MainCam= GameObject.FindGameObjectWithTag(Tags.MainCameraTag);
	}

	void FixedUpdate () {
		transform.rotation= Quaternion.LookRotation(MainCam.transform.position- transform.position);
	}
}
