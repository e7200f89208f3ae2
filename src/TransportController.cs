/*
 * Component whose start, update, hit and launching methods do nothing. Only Destructor acts, by
 * telling this object and its children to stop colliders and stop turret firing.
 */
using UnityEngine;

[AddComponentMenu("AIEnemies/TransportController")]
public class TransportController : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    public void projectileHit(float explosionPower, Vector3 projectileForward)
    {
    }

    public void LaunchingBaseInterface(GameObject NextNode)
    {
    }

    public void Destructor()
    {
        // These broadcasts require a receiver, so Unity reports an error if nothing in the
        // hierarchy handles the message.
        BroadcastMessage("StopEnemyColliders");
        BroadcastMessage("StopTurretInterface");
    }
}
