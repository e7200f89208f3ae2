/*
 * Waits LifeTimeInterval seconds from Start and optionally spawns an explosion effect at the
 * object's current position and rotation. It then removes the object by fading or by immediate
 * destruction.
 */
using UnityEngine;
using System.Collections;
public class LifeTime : MonoBehaviour
{
    public GameObject DieWithExplosionParticleSystem;
    private int counter = 0;
    public float LifeTimeInterval = 10;
    public float FadeInterval;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(Main());
    }


    IEnumerator Main()
    {
        // Main waits until StartLifeTime, started here by name, has finished.
        yield return StartCoroutine("StartLifeTime");
    }
    IEnumerator StartLifeTime()
    {
        yield return new WaitForSeconds(LifeTimeInterval);
        if (DieWithExplosionParticleSystem != null)
        {
            Instantiate(DieWithExplosionParticleSystem, transform.position, transform.rotation);
        }
        // Only a positive FadeInterval fades the object; zero or a negative value destroys it
        // immediately.
        if (FadeInterval > 0)
        {
            GameManager manager = GameObject.FindGameObjectWithTag(Tags.GameManagerTag).GetComponent<GameManager>();
            manager.RemoveObjectWithFade(gameObject, FadeInterval);

        }
        else
        {
            Destroy(gameObject);
        }
    }
}
