/*
 * Tracks health for an enemy and runs Destructor on the first hit that takes it below zero.
 * Destructor tells child components to turn off their colliders and stop firing nodes, and spawns
 * a one-shot explosion sound. It then either attaches an explosion particle effect that is handed
 * this object, or asks the GameManager to fade the object out.
 */
using UnityEngine;

public class EnemyLivingController : MonoBehaviour {

	public bool HasGunTurret;
	public bool HasFixedGun;

	public float Health= 1;

	public AudioClip ExplosionSoundClip;
	public int ExplosionAudioPriority= 2;
	public GameObject GlobalSoundPref;
	public GameObject ExplosionPosition;
	public GameObject ExplosionParticleSystemPref;

	public float FadeInterval=2;

	private bool startDestruction;
	private bool IsDestroyed;

	public void Start(){
	}
	public void projectileHit(float explosionPower, Vector3 projectileForward){
		Health -= explosionPower;
		if(Health < 0 && !startDestruction){
			startDestruction= true;
			Destructor();
		}
	}
	public void Destructor(){
		IsDestroyed= true;

		// Sent down the hierarchy, where EnemyPart.StopEnemyColliders answers it. Without
		// DontRequireReceiver, Unity logs an error if no component receives the message.
		BroadcastMessage("StopEnemyColliders");
		if(HasGunTurret || HasFixedGun){
			// Reaches FiringNodeDestructed on components such as FixedGunTurretController and
			// ArtilleryFiringSystemController, which remove themselves. No receiver is required.
			BroadcastMessage("FiringNodeDestructed", SendMessageOptions.DontRequireReceiver);
		}

		if(audio !=null && ExplosionSoundClip != null && GlobalSoundPref != null){
			// The priority is set on this object's AudioSource before that source is passed to the
			// spawned sound object with the clip.
			audio.priority = ExplosionAudioPriority;
			GlobalSoundClip gSoundObject= ((GameObject)Instantiate(GlobalSoundPref, transform.position,
			                                                       Quaternion.LookRotation(transform.forward))).GetComponent<GlobalSoundClip>();
			gSoundObject.SetAudioSettingsForOneShoot(audio, ExplosionSoundClip);
		}

		if(ExplosionParticleSystemPref != null){
			GameObject ExplosionParticleSystemObject= (GameObject)Instantiate(ExplosionParticleSystemPref, ExplosionPosition.transform.position,
			                                  ExplosionPosition.transform.rotation);
			// The effect is parented to ExplosionPosition with zeroed local position and rotation,
			// so it stays on that point if the point moves.
			ExplosionParticleSystemObject.transform.parent= ExplosionPosition.transform;
			ExplosionParticleSystemObject.transform.localPosition= Vector3.zero;
			ExplosionParticleSystemObject.transform.localRotation= Quaternion.Euler(0,0,0);

			ParticleController ParticleControllerObject= ExplosionParticleSystemObject.GetComponent<ParticleController>();
			ParticleControllerObject.Go(gameObject);
		}else{
			// Without a particle effect prefab, the whole object is faded out over FadeInterval
			// seconds instead.
			GameManager GameManagerObject= GameObject.FindGameObjectWithTag(Tags.GameManagerTag).GetComponent<GameManager>();
			GameManagerObject.RemoveObjectWithFade(gameObject, FadeInterval);
		}
	}
	
}
