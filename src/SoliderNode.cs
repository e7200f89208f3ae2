/*
 * Trigger waypoint that configures one soldier as it passes. When a collider whose name contains
 * the assigned soldier object's name enters, every setting on this node is copied onto that
 * soldier's SoliderController. The node then turns off its own trigger and turns on the trigger of
 * NextNodeObject, so a chain of nodes is armed one step at a time. With AutoDestruct set, the node
 * removes itself after use. It also removes itself once the assigned soldier object has been
 * destroyed.
 */
using UnityEngine;

[AddComponentMenu("AIEnemies/SoliderNode")]
public class SoliderNode : MonoBehaviour
{
    public GameObject SoliderObject;
    public GameObject NextNodeObject;

    public enum Transportation
    {
        Vehicle = 0,
        Helicopter = 1,
        AirPlan = 2,
        OpenVehicle = 3,
    }
    public Transportation TransportationType;

    public enum Weapon
    {
        RPG = 0,
        Rifle = 1,
    }
    public Weapon WeaponType = Weapon.Rifle;

    public enum SoliderAction
    {
        Moving = 0,
        MovingAndShooting = 1,
        StoppingAndShooting = 2,
    }
    public SoliderAction SoliderActionType;

    /// <summary>
    /// Set only in Start, so FixedUpdate can tell a soldier that was assigned and later destroyed
    /// from one that was never assigned.
    /// </summary>
    private bool HasSolider;
    public float Health = 0.01f;
    public float MovingSpeed = 2f;
    public float FallingSpeed = 2f;
    public float TargetingRotationSpeed = 140f;
    public float RifleRunningAnimationSpeed = 0.6f;
    public float MovingMinInterval = 4f;
    public float MovingMaxInterval = 10f;
    public float VoidingRifleMagazineMinInterval = 3f;
    public float VoidingRifleMagazineMaxInterval = 10f;
    public float MagazineBulletFiringInterval = 0.2f;
    public float VoidingMagazineWaitingMinInterval = 5f;
    public float VoidingMagazineWaitingMaxInterval = 10f;
    public float RPGRunningAnimationSpeed = 0.5f;
    public float RPGWaitingMaxInterval = 5f;
    public float RPGWaitingMinInterval = 8f;
    public int RPGProjectilesCountMin = 1;
    public int RPGProjectilesCountMax = 3;
    public float FacingAnimationSpeed = 0.2f;
    public bool AutoDestruct = true;

    private void Start()
    {
        if (SoliderObject != null)
        {
            HasSolider = true;
        }
    }
	
    private void FixedUpdate()
    {
        // A destroyed Unity object compares equal to null, so this fires once the assigned soldier
        // is gone. A node that had no soldier at Start is never removed here.
        if (HasSolider && SoliderObject == null)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider obj)
    {

        // The match is a name substring, so an instance named "Solider(Clone)" matches a soldier
        // object named "Solider". The settings are written to SoliderObject's controller, not to
        // the entering collider's object.
        if (SoliderObject != null && obj.name.Contains(SoliderObject.name))
        {
            // If SoliderObject has no SoliderController, this is null and the next assignment
            // throws.
            SoliderController controller = SoliderObject.GetComponent<SoliderController>();
            controller.Health = Health;
            controller.NextNode = NextNodeObject;
            controller.MovingSpeed = MovingSpeed;
            controller.FallingSpeed = FallingSpeed;
            controller.TargetingRotationSpeed = TargetingRotationSpeed;

            // These casts go by the underlying integer, so each value must line up with the
            // same-named enum in SoliderController. For example, Helicopter = 1 becomes whichever
            // member has value 1 there.
            controller.TransportationType = (SoliderController.Transportation)TransportationType;
            controller.WeaponType = (SoliderController.Weapon)WeaponType;
            controller.SoliderActionType = (SoliderController.SoliderAction)SoliderActionType;

            controller.RifleRunningAnimationSpeed = RifleRunningAnimationSpeed;
            controller.MovingMinInterval = MovingMinInterval;
            controller.MovingMaxInterval = MovingMaxInterval;
            controller.VoidingRifleMagazineMinInterval = VoidingRifleMagazineMinInterval;
            controller.VoidingRifleMagazineMaxInterval = VoidingRifleMagazineMaxInterval;
            controller.MagazineBulletFiringInterval = MagazineBulletFiringInterval;
            controller.VoidingMagazineWaitingMinInterval = VoidingMagazineWaitingMinInterval;
            controller.VoidingMagazineWaitingMaxInterval = VoidingMagazineWaitingMaxInterval;
            controller.RPGRunningAnimationSpeed = RPGRunningAnimationSpeed;
            controller.RPGWaitingMaxInterval = RPGWaitingMaxInterval;
            controller.RPGWaitingMinInterval = RPGWaitingMinInterval;
            controller.RPGProjectilesCountMin = RPGProjectilesCountMin;
            controller.RPGProjectilesCountMax = RPGProjectilesCountMax;
            controller.FacingAnimationSpeed = FacingAnimationSpeed;

            // Disabling this trigger stops the soldier from re-entering and applying the settings
            // again. Enabling the next node's collider makes that node the one that reacts next.
            collider.enabled = false;
            if (NextNodeObject != null)
            {
                NextNodeObject.collider.enabled = true;
            }
            // With AutoDestruct off, the node stays in the scene with its trigger disabled.
            if(AutoDestruct)
                Destroy(gameObject);
        }
    }
}
