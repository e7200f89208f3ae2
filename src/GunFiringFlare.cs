using UnityEngine;

public class GunFiringFlare : MonoBehaviour
{
    public void FirieFlare()
    {
    }
}
