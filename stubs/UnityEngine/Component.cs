// Stand-in for Unity's Component: the shortcuts to its object's parts and messages.
// Not Unity's code; see README.md.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return gameObject.GetComponentsInChildren<T>(); }

        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }

        public bool CompareTag(string other) { return gameObject.tag == other; }

        public Renderer renderer { get { return gameObject.renderer; } }

        public Collider collider { get { return gameObject.collider; } }

        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }

        public AudioSource audio { get { return gameObject.audio; } }

        public Animation animation { get { return gameObject.animation; } }

        public Camera camera { get { return gameObject.camera; } }

        public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }

        public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }

        public void BroadcastMessage(string methodName) { gameObject.BroadcastMessage(methodName); }

        public void BroadcastMessage(string methodName, object value) { gameObject.BroadcastMessage(methodName, value); }

        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, value, options); }

        public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }

        /// <summary>Deep-copies what a plain field copy would share; called on a clone.</summary>
        internal virtual void AfterClone()
        {
        }

        /// <summary>Advances the component's own clock by one frame (animation, sound).</summary>
        internal virtual void Tick(float deltaTime)
        {
        }
    }
}
