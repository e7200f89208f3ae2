/*
 * Tracks the health of the player's target. Each hit subtracts damage, vibrates the device when
 * the hit is strong enough and vibration is enabled, and then calls Destructor. The first time
 * Health is below zero, Destructor stops enemy colliders in the hierarchy, plays the audio and
 * spawns the explosion; it does this only if a game-over menu prefab is set and debug mode is off.
 * FixedUpdate then waits GameOverInterval seconds and spawns the game-over menu once. The getter
 * methods and addHelpHealth let other code read health and add to it.
 */
using UnityEngine;

[AddComponentMenu("AIEnemies/TargetController")]
public class TargetController : MonoBehaviour
{
    public float Health = 1f;
    private float FullHealth;
    public float ProjectilePowerToVibrate = 0.1f;
    private bool Destroyed;
    public GameObject ExplosionPosition;
    public GameObject ExplosionParticleSystem;
    public GameObject GameOverMenuPref;
    public bool IsDebug;
    private float GameOverTimer;
    public float GameOverInterval = 3f;
    public GameObject HealthListener;

    void Start()
    {
        // FullHealth is captured only at Start, so later changes through SetTargetHealth or
        // addHelpHealth never change it.
        FullHealth = Health;
    }

    public void projectileHit(float explosionPower, Vector3 projectileForward)
    {
        Health -= explosionPower;

        if (explosionPower >= ProjectilePowerToVibrate && SettingsController.VibrationEnabled)
        {
            Handheld.Vibrate();
        }

        Destructor();
    }

    public void Destructor()
    {
        // Every hit calls this, but the body runs only once because Destroyed is set. With
        // GameOverMenuPref unset, negative health never triggers it.
        if (Health < 0f && GameOverMenuPref != null && !Destroyed && !IsDebug)
        {
            Destroyed = true;
            Health = 0f;

            BroadcastMessage("StopEnemyColliders", SendMessageOptions.DontRequireReceiver);
            if (audio != null)
            {
                audio.Play();
            }

            if (ExplosionParticleSystem != null)
            {
                GameObject go = (GameObject)Object.Instantiate(ExplosionParticleSystem);
                // ExplosionPosition must be set whenever ExplosionParticleSystem is set.
                go.transform.parent = ExplosionPosition.transform;
                go.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                go.transform.localPosition = Vector3.zero;
            }
        }
    }

    public float getFullHealth()
    {
        return FullHealth;
    }

    public bool IsNeedHealth()
    {
        return Health < FullHealth;
    }

    public float getCurrentHealth()
    {
        return Health;
    }

    public void addHelpHealth(float newHealth)
    {
        // There is no upper limit, so Health can go above FullHealth. Only HealthListener's
        // hierarchy is told the new value.
        Health += newHealth;
        if(HealthListener!=null)
		    HealthListener.BroadcastMessage("SetHealth",Health, SendMessageOptions.DontRequireReceiver);
    }

    public void SetTargetHealth(float NewHealth)
    {
        // The new value applies only when this object has no collider attached.
        if (collider == null)
        {
            Health = NewHealth;
        }
    }

    private void TargetDied()
    {
    }

    void FixedUpdate()
    {
        // For example, with GameOverInterval 3 the timer grows each step, the menu spawns on the
        // step where it reaches 3, and the condition is then false for good, so the menu spawns
        // once.
        if (Destroyed && !IsDebug && GameOverTimer < GameOverInterval)			
        {
            GameOverTimer += Time.deltaTime;
            if (GameOverTimer >= GameOverInterval)
            {
                Instantiate(GameOverMenuPref, transform.position, transform.rotation);
            }
        }
    }
}
