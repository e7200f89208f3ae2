using UnityEngine;

/// <summary>
/// Flies along its direction at Speed, or toward the target a radar gave it. A hero's projectile
/// hits enemy parts and explosion objects, an enemy's one targets and explosion objects; it is
/// removed on a hit and passes through anything else.
/// </summary>
public class ProjectileController : MonoBehaviour
{
    public enum ProjectileOwner
    {
        Hero,
        Enemy
    }

    public float ProjectilePower = 1;

    public float Speed = 100;

    private ProjectileOwner Owner;

    private GameObject DetectedObject;

    private bool IsFlying;

    public void go(ProjectileOwner owner, Vector3 direction, Vector3 position)
    {
        Owner = owner;
        transform.position = position;
        transform.forward = direction;
        IsFlying = true;
    }

    public void SetDetectedObjectByRadar(GameObject target)
    {
        DetectedObject = target;
    }

    void FixedUpdate()
    {
        if (IsFlying)
        {
            if (DetectedObject != null)
            {
                transform.LookAt(DetectedObject.transform);
            }
            transform.position += transform.forward * Speed * Time.deltaTime;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        EnemyPart part = other.GetComponent<EnemyPart>();
        TargetController target = other.GetComponent<TargetController>();
        ExplosionObject explosionObject = other.GetComponent<ExplosionObject>();

        if (Owner == ProjectileOwner.Hero && part != null)
        {
            part.ProjectileHit(ProjectilePower, transform.forward);
        }
        else if (Owner == ProjectileOwner.Enemy && target != null)
        {
            target.projectileHit(ProjectilePower, transform.forward);
        }
        else if (explosionObject != null)
        {
            if (Owner == ProjectileOwner.Hero)
            {
                explosionObject.ProjectileHitFromHero(ProjectilePower);
            }
            else
            {
                explosionObject.ProjectileHitFromEnemy(ProjectilePower);
            }
        }
        else
        {
            return;
        }
        Destroy(gameObject);
    }
}
