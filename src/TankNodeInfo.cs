/// <summary>
/// Settings holder with the same defaults as TankNode's turret fields.
/// </summary>
public class TankNodeInfo
{
    public float TurretSpeed = 15f;
    public float ProjectileShootingInterval = 2f;
    public bool StartAiming = true;
    public bool StartFiring = true;
}
