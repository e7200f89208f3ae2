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

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (explosionRadius > 0 && distance > explosionRadius)
                return;
            float falloff = explosionRadius > 0 ? 1 - distance / explosionRadius : 1;
            AddForce(away.normalized * explosionForce * falloff);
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
