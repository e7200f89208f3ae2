using UnityEngine;

/// <summary>
/// Turret script with the same defaults as TankNode's turret fields.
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
}
