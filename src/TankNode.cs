/*
 * Waypoint for a tank and its turret. When a matching turret collider enters, the node copies its
 * aiming and firing settings onto the turret's GunTurretController. When a matching tank collider
 * enters, the node disables its own trigger, arms the next node and sends route and speed to the
 * tank's TankController or DPVController. With BroadcastCarriers set, it also sends enable or
 * disable messages to the tank's hierarchy. The two auto-destruct flags decide whether the node
 * removes itself after the turret, after the tank or after both. It also removes itself once an
 * assigned tank or turret object is destroyed.
 */
using UnityEngine;

[AddComponentMenu("AIEnemies/TankNode")]
public class TankNode : MonoBehaviour
{
    public GameObject NextTankNode;
    public GameObject TankTurretObject;
    public bool AutoDestructAfterTankCollision;
    public bool AutoDestructAfterTurretCollision;
    public GameObject TankControllerObject;
    /// <summary>
    /// HasTurret and HasTank are set once in Start, so FixedUpdate can tell a destroyed object from
    /// one that was never assigned.
    /// </summary>
    private bool HasTurret;
    private bool HasTank;
    private bool isTurret;
    /// <summary>
    /// isTurret and isTank stay set across trigger events, so a node waiting for both can see them
    /// enter in separate events.
    /// </summary>
    private bool isTank;
    public bool BroadcastCarriers;
    public bool StartAiming = true;
    public bool StartFiring = true;
    public float ProjectileShootingInterval = 2f;
    public float TurretSpeed = 15f;
    public float RotationSpeed = 0.01f;
    public float MovingSpeed = 15f;
    public bool StartMoving = true;

    void Start()
    {
        if (TankTurretObject != null)
        {
            HasTurret = true;
        }
        if (TankControllerObject != null)
        {
            HasTank = true;
        }
    }
	
    void FixedUpdate()
    {
        if (HasTank && TankControllerObject == null)
        {
            Destroy(gameObject);
        }

        if (HasTurret && TankTurretObject == null)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider obj)
    {
		
        // Both checks are substring matches. A clone named "X(Clone)" matches an assigned object
        // named "X", and any tag containing "Turret" passes.
        if (TankTurretObject != null && obj.name.Contains(TankTurretObject.name) && obj.tag.Contains(Tags.TurretTag))
        {
            collidedWithTurret(obj.gameObject);
            isTurret = true;
        }

        if (TankControllerObject != null && obj.name.Contains(TankControllerObject.name) && obj.tag.Contains(Tags.TankTag))
        {
            // Only the tank's entry disables this trigger and enables the next node's trigger.
            collider.enabled = false;

            if (NextTankNode != null)
            {
                NextTankNode.collider.enabled = true;
            }

            collidedWithTankController(obj.gameObject);
            isTank = true;
        }

        // The flags resolve as follows: only the turret flag means destroy after the turret; only
        // the tank flag means after the tank; both flags mean after both have entered; neither
        // flag means the node is never destroyed here.
        if (isTurret && AutoDestructAfterTurretCollision && !AutoDestructAfterTankCollision)
        {
            Destroy(gameObject);
        }
        if (isTank && AutoDestructAfterTankCollision && !AutoDestructAfterTurretCollision)
        {
            Destroy(gameObject);
        }
        if (isTank && isTurret && AutoDestructAfterTurretCollision && AutoDestructAfterTankCollision)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerExit(Collider obj)
    {
    }

    private void collidedWithTurret(GameObject obj)
    {
        GunTurretController controller = obj.GetComponent<GunTurretController>();
        if (controller != null)
        {
            controller.StartAiming = StartAiming;
            controller.StartFiring = StartFiring;
            controller.TurretSpeed = TurretSpeed;
            controller.ProjectileShootingInterval = ProjectileShootingInterval;
        }
    }

    private void collidedWithTankController(GameObject obj)
    {
        // The tagged tank object must carry a TankController, or a DPVController for a DPV.
        TankController controller = obj.GetComponent<TankController>();
        if (controller != null)
        {
            controller.NodeInterface(RotationSpeed, MovingSpeed, NextTankNode, StartMoving);
        }
        else
        {
            // If the object has neither a TankController nor a DPVController, GetComponent returns
            // null and this call throws.
            obj.GetComponent<DPVController>().NodeInterface(RotationSpeed, MovingSpeed, NextTankNode, StartMoving);
        }
        if (BroadcastCarriers)
        {
            // Each broadcast sends the enable or the disable message depending on the node's
            // flags. The turret messages reach every GunTurretController in the tank's hierarchy.
            obj.BroadcastMessage(StartFiring ? "EnableFixedGunFiring" : "DisableFixedGunFiring", SendMessageOptions.DontRequireReceiver);
            obj.BroadcastMessage(StartFiring ? "EnableTurretFiring" : "DisableTurretFiring", SendMessageOptions.DontRequireReceiver);
            obj.BroadcastMessage(StartAiming ? "EnableTurretAiming" : "DisableTurretAiming", SendMessageOptions.DontRequireReceiver);
        }
    }
}
