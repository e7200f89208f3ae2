/*
 * Counts FlareTimer down by each frame's time in Update and switches every renderer under this
 * object off once it runs out.
 */
using UnityEngine;

/// <summary>
/// Muzzle flash: hidden, shown for FlareInterval after each FirieFlare.
/// </summary>
public class GunFiringFlare : MonoBehaviour
{
    private float FlareInterval = 0.05f;

    private float FlareTimer;

    void Start()
    {
        // Hidden at start unless FirieFlare already set the timer.
        Utilities.SetVisiblity(transform, FlareTimer > 0);
    }

    void Update()
    {
        if (FlareTimer > 0)
        {
            FlareTimer -= Time.deltaTime;
            if (FlareTimer <= 0)
            {
                Utilities.SetVisiblity(transform, false);
            }
        }
    }

    public void FirieFlare()
    {
        FlareTimer = FlareInterval;
        Utilities.SetVisiblity(transform, true);
    }
}
