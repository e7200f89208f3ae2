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
        SetVisible(FlareTimer > 0);
    }

    void Update()
    {
        if (FlareTimer > 0)
        {
            FlareTimer -= Time.deltaTime;
            if (FlareTimer <= 0)
            {
                SetVisible(false);
            }
        }
    }

    public void FirieFlare()
    {
        FlareTimer = FlareInterval;
        SetVisible(true);
    }

    private void SetVisible(bool visible)
    {
        foreach (Renderer rend in GetComponentsInChildren<Renderer>())
        {
            rend.enabled = visible;
        }
    }
}
