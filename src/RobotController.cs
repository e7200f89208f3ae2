using UnityEngine;

/// <summary>
/// A robot (tagged Robot) that a launching base sends to its node. Hits reach it through EnemyPart;
/// once its health is below zero its colliders stop and GameManager fades it out.
/// </summary>
public class RobotController : MonoBehaviour
{
	public float Health= 1;
	public float MoveSpeed= 5;
	public float RotationSpeed= 30;
	public float FadeInterval= 2;
	public GameObject NextNode;
	public bool StartMoving;

	private bool startDestruction;
	private bool play=true;

	void FixedUpdate(){
		if(play && StartMoving && NextNode != null && !startDestruction){
			PathController.Motor(gameObject, NextNode, MoveSpeed, RotationSpeed);
		}
	}

	public void projectileHit(float power, Vector3 forward){
		Health -= power;
		// Strict comparison, as EnemyLivingController: Health of exactly 0 survives.
		if(Health < 0 && !startDestruction){
			startDestruction= true;
			BroadcastMessage("StopEnemyColliders");
			GameManager manager= GameObject.FindGameObjectWithTag(Tags.GameManagerTag).GetComponent<GameManager>();
			manager.RemoveObjectWithFade(gameObject, FadeInterval);
		}
	}

	/// <summary>
	/// Its launching base is destroyed: a hit that takes all its health.
	/// </summary>
	public void Destructor(){
		projectileHit(Health + 1, Vector3.zero);
	}

	public void LaunchingBaseInterface(GameObject node){
		NextNode= node;
		StartMoving= true;
	}

	public void Resume(bool p){
		play=p;
	}
}
