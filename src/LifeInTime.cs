/*
 * Removes its object after DestructionInterval seconds of fixed updates. Removal happens at once,
 * or through GameManager's fade when FadingInterval is nonzero.
 */
using UnityEngine;
public class LifeInTime : MonoBehaviour
{
    public float DestructionInterval = 120;
    public GameObject[] IgnoredObjects;
    public float FadingInterval;
    private float DestructionTimer;
    private bool Leaving;
    public GameObject AnotherLayer;
    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        // The removal block runs only once: after the timer passes the interval, this outer check
        // fails and the timer stops.
        if (DestructionTimer <= DestructionInterval)
        {
            DestructionTimer += Time.deltaTime;
            if (DestructionTimer > DestructionInterval)
            {
                // Detaching the ignored objects first keeps them alive when this object is
                // destroyed or faded.
                foreach (GameObject obj in IgnoredObjects)
                {
                    obj.transform.parent = null;
                }

                if (FadingInterval == 0)
                {
                    Destroy(gameObject);
                }
                else
                {
                    GameManager manager = GameObject.FindGameObjectWithTag(Tags.GameManagerTag).GetComponent<GameManager>();
                    manager.RemoveObjectWithFade(gameObject, FadingInterval);
                }

                // AnotherLayer is destroyed immediately, whether or not this object fades.
                if (AnotherLayer != null)
                {
                    Destroy(AnotherLayer);
                }
            }
        }
    }
}
