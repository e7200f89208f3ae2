using UnityEngine;

/// <summary>
/// Turret of a tank, ship or aircraft. While aiming it turns toward FiringTarget (up and down too,
/// as an aircraft's turret aims at the ground) at TurretSpeed degrees a second; while firing it
/// shoots its projectile template from ShootingForward, along the way the muzzle points, every
/// ProjectileShootingInterval. TankNode sets the four settings; the carriers switch it with the
/// messages below.
/// </summary>
public class GunTurretController : MonoBehaviour
{
    public float TurretSpeed = 15f;
    public float ProjectileShootingInterval = 2f;
    public bool StartAiming = true;
    public bool StartFiring = true;
    public GameObject ProjectileObject;
    public GameObject ShootingForward;
    public GameObject FiringTarget;
    private float FiringTimer;
    private bool play = true;

    void FixedUpdate()
    {
        if (!play || FiringTarget == null)
        {
            return;
        }
        if (StartAiming)
        {
            Vector3 direction = FiringTarget.transform.position - transform.position;
            if (direction != Vector3.zero)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(direction), TurretSpeed * Time.deltaTime);
            }
        }
        if (StartFiring)
        {
            FiringTimer += Time.deltaTime;
            if (FiringTimer >= ProjectileShootingInterval)
            {
                FiringTimer = 0f;
                ProjectileController projectile = ((GameObject)Instantiate(ProjectileObject)).GetComponent<ProjectileController>();
                projectile.go(ProjectileController.ProjectileOwner.Enemy, ShootingForward.transform.forward, ShootingForward.transform.position);
            }
        }
    }

    public void EnableTurretFiring()
    {
        StartFiring = true;
        FiringTimer = 0f;
    }

    public void DisableTurretFiring()
    {
        StartFiring = false;
    }

    public void EnableTurretAiming()
    {
        StartAiming = true;
    }

    public void DisableTurretAiming()
    {
        StartAiming = false;
    }

    public void SetFiringTarget(GameObject NewTarget)
    {
        FiringTarget = NewTarget;
    }

    /// <summary>
    /// NavyShipController starts and stops its turrets' firing with these two.
    /// </summary>
    public void EnableTurretInterface()
    {
        EnableTurretFiring();
    }

    public void StopTurretInterface()
    {
        DisableTurretFiring();
    }

    public void FiringNodeDestructed()
    {
        Destroy(this);
    }

    public void Resume(bool p)
    {
        play = p;
    }
}
