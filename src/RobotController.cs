using UnityEngine;

public class RobotController : MonoBehaviour
{
    public void projectileHit(float power, Vector3 forward)
    {
    }

    public void LaunchingBaseInterface(GameObject node)
    {
    }
}
