using UnityEngine;

/// <summary>
/// The player's gun. While Fire1 is held, or a touch lies outside the touch scroller, it fires its
/// projectile from its own position along its forward, one shot per LoadingInterval and one
/// ammunition of its Type a shot.
/// </summary>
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

    private float LoadingTimer;

    private bool play = true;

    private TouchScroller touchScroller;

    void Start()
    {
        LoadingTimer = LoadingInterval;
        GameObject scroller = GameObject.FindGameObjectWithTag("TouchScroller");
        if (scroller != null)
        {
            touchScroller = scroller.GetComponent<TouchScroller>();
        }
    }

    void FixedUpdate()
    {
        if (play)
        {
            LoadingTimer = Mathf.Min(LoadingTimer + Time.deltaTime, LoadingInterval);
            if (LoadingTimer >= LoadingInterval && IsFiring() && FiredProjectilesCount() > 0)
            {
                Fire();
            }
        }
    }

    private bool IsFiring()
    {
        // A touch that the scroller holds aims the gun; any other touch fires.
        int aimingTouches = (touchScroller != null && touchScroller.containsTouch()) ? 1 : 0;
        return Input.GetButton("Fire1") || Input.touchCount > aimingTouches;
    }

    private void Fire()
    {
        LoadingTimer = 0;

        switch (Type)
        {
            case ProjectileType.Rocket:
                RocketAmmoCount--;
                break;
            case ProjectileType.MachineGun:
                MachineGunAmmoCount--;
                break;
            case ProjectileType.FlackBullet:
                FlackAmmoCount--;
                break;
        }

        GameObject projectile = (GameObject)Instantiate(ProjectileObject, transform.position, transform.rotation);
        projectile.GetComponent<ProjectileController>().go(ProjectileController.ProjectileOwner.Hero, transform.forward, transform.position);
    }

    /// <summary>
    /// The ammunition of this launcher's type left to fire.
    /// </summary>
    public int FiredProjectilesCount()
    {
        switch (Type)
        {
            case ProjectileType.Rocket:
                return RocketAmmoCount;
            case ProjectileType.MachineGun:
                return MachineGunAmmoCount;
            default:
                return FlackAmmoCount;
        }
    }

    /// <summary>
    /// 0 just after a shot, up to 1 when the next one is ready.
    /// </summary>
    public float ProjectileLoading()
    {
        return LoadingTimer / LoadingInterval;
    }

    public void Resume(bool r)
    {
        play = r;
    }
}
