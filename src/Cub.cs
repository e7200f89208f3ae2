/*
 * A component whose lifecycle methods and public methods all have empty bodies.
 */
using UnityEngine;

public class Cub : MonoBehaviour {


	void Start () {
	
	}
	

	void Update () {
	
	}
	public void eshta1(){
	}
	public void eshta2(GameObject x){
	}
}
