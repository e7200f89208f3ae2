// Stand-in for Unity's Rigidbody: a non-kinematic body with gravity falls; a force acts for one
// fixed step, changing its velocity by force x step / mass. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public float mass = 1;

        public bool useGravity = true;

        public bool isKinematic;

        public bool freezeRotation;

        public void AddForce(Vector3 force)
        {
            velocity += force * Host.FixedStep / mass;
        }

        internal void Integrate(float dt)
        {
            if (isKinematic)
                return;
            if (useGravity)
                velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
        }
    }
}
