// Stand-in for Unity's CharacterController: Move moves the object and isGrounded tells whether a
// solid collider lies just under its box. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            isGrounded = Physics.GroundUnder(this);
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }

    }
}
