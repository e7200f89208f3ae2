/*
 * Destroys its object once it has come within Distance of a watched object and then moved farther
 * away again. For example, with Distance 500, an object first seen at 800 is left alone, becomes
 * in range at 450, and is destroyed once the gap grows past 500.
 */
using UnityEngine;

public class LifeInDistance : MonoBehaviour
{
    public GameObject WatchedObject;
    public float Distance = 500f;
    private bool InRange = false;
    void Start()
    {
        if (WatchedObject == null)
        {
            // If nothing is assigned or found by tag, FixedUpdate does nothing and the object is
            // never removed.
            WatchedObject = GameObject.FindGameObjectWithTag(Tags.LifeInDistanceWatchedTag);
        }
    }

    void FixedUpdate()
    {
        if (WatchedObject != null)
        {
            if (InRange)
            {
                if (Vector3.Distance(transform.position, WatchedObject.transform.position) > Distance)
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                if (Vector3.Distance(transform.position, WatchedObject.transform.position) <= Distance)
                {
                    InRange = true;
                }
            }

        }
    }
}
