using UnityEngine;

/// <summary>
/// A ragdoll part (rigidbody and collider) of a soldier; receives SoliderController's
/// SetRagDollPhysicsState broadcast.
/// </summary>
public class RagDollPart : MonoBehaviour
{
    void SetRagDollPhysicsState(RagDollPhysicsState state)
    {
        collider.enabled = state.EnableColliders;
        rigidbody.isKinematic = state.EnableKinematic;
        rigidbody.useGravity = state.EnableGravity;
    }
}
