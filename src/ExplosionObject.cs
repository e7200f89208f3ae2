using UnityEngine;

public class ExplosionObject : MonoBehaviour {

	public GameObject ExplosionParticleSystem;

	public float Health= 0.2f;

	void Start () {
	}

	/// <summary>
	/// Hero and enemy hits count the same. The effect spawns once, on the hit that takes Health to 0
	/// or below.
	/// </summary>
	private void Explode(float ProjectilePower){
		Health -= ProjectilePower;
		if(Health <= 0 && Health + ProjectilePower > 0){
			Instantiate(ExplosionParticleSystem, transform.position, transform.rotation);
			if(audio != null){
				audio.Play();
			}
		}
	}

	public void ProjectileHitFromEnemy(float ExplosionPower){
		Explode(ExplosionPower);
	}

	public void ProjectileHitFromHero(float ExplosionPower){
		Explode(ExplosionPower);
	}
}
