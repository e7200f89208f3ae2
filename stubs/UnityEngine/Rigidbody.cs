// Stand-in for Unity's Rigidbody: a non-kinematic body with gravity falls; forces change its
// velocity by force / mass. Not Unity's code; see README.md.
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
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.VelocityChange)
                velocity += force;
            else
                velocity += force / mass;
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
