using UnityEngine;

public class ProjectileController : MonoBehaviour
{
    public enum ProjectileOwner
    {
        Hero,
        Enemy
    }

    public float ProjectilePower = 1;

    public float Speed = 100;

    public void go(ProjectileOwner owner, Vector3 direction, Vector3 position)
    {
    }

    public void SetDetectedObjectByRadar(GameObject target)
    {
    }
}
