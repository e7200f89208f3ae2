/// <summary>
/// The physics of a soldier's ragdoll parts, broadcast by SoliderController: off (colliders off,
/// kinematic, no gravity) while it is carried or runs on its CharacterController, on when it dies.
/// RagDollPart applies it to each part.
/// </summary>
public class RagDollPhysicsState
{
    public bool EnableColliders;

    public bool EnableKinematic;

    public bool EnableGravity;

    public RagDollPhysicsState(bool enableColliders, bool enableKinematic, bool enableGravity)
    {
        EnableColliders = enableColliders;
        EnableKinematic = enableKinematic;
        EnableGravity = enableGravity;
    }
}
