using UnityEngine;

public class ProjectileLanuncher : MonoBehaviour
{
    public enum ProjectileType
    {
        Rocket,
        MachineGun,
        FlackBullet
    }

    public ProjectileType Type;

    public GameObject ProjectileObject;

    public float LoadingInterval = 0.1f;

    public int RocketAmmoCount;

    public int MachineGunAmmoCount;

    public int FlackAmmoCount;

    public int FiredProjectilesCount()
    {
        return 0;
    }

    public float ProjectileLoading()
    {
        return 1;
    }

    public void Resume(bool r)
    {
    }
}
