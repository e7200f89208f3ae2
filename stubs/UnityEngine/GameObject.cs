// Stand-in for Unity's GameObject: tag, layer, components, lookup by tag and messages.
// Not Unity's code; see README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        public string tag = "Untagged";

        public int layer;

        internal readonly List<Component> components = new List<Component>();

        /// <summary>A prefab template: built by the host for a prefab field, never runs.</summary>
        internal bool isTemplate;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.Register(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>True for a template and everything under it.</summary>
        internal bool IsTemplate
        {
            get { return isTemplate || (transform.parent != null && transform.parent.gameObject.IsTemplate); }
        }

        internal bool Running
        {
            get { return !destroyed && !IsTemplate; }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            Cloner.SetSerializedDefaults(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T found)
                    return found;
            return null;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            var found = new List<T>();
            foreach (GameObject go in Descendants())
                foreach (Component c in go.components)
                    if (!c.destroyed && c is T t)
                        found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>This object and every descendant, depth first.</summary>
        internal IEnumerable<GameObject> Descendants()
        {
            if (destroyed)
                yield break;
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject go in child.gameObject.Descendants())
                    yield return go;
        }

        public bool CompareTag(string other)
        {
            return tag == other;
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public Collider collider { get { return GetComponent<Collider>(); } }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public Animation animation { get { return GetComponent<Animation>(); } }

        public Camera camera { get { return GetComponent<Camera>(); } }

        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws for an
        /// undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Host.RunningObjects())
                if (go.tag == tag)
                    return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject go in Host.RunningObjects())
                if (go.tag == tag)
                    found.Add(go);
            return found.ToArray();
        }

        /// <summary>
        /// Only an exact name match is found here, while Unity also accepts a path with slashes
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.RunningObjects())
                if (go.name == name)
                    return go;
            return null;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Messages.Send(new[] { this }, methodName, value, options);
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object value)
        {
            BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            Messages.Send(Descendants(), methodName, value, options);
        }
    }
}
