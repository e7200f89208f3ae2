/*
 * Spawns Objects[i] at Transforms[i] when the time since level load reaches TimeLine[i]. It
 * consumes the three lists together from the front and destroys itself when none are left. The
 * lists must be the same length and sorted in ascending time order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("AIEnemies/TimeLineCreator")]
public class TimeLineCreator : MonoBehaviour
{
    private bool FirstNode = true;
    public GameObject[] FiringTargets;
    public List<float> TimeLine;
    public List<GameObject> Objects;
    public List<Transform> Transforms;

    void Start()
    {
        StartCoroutine(Main());
    }

    IEnumerator Main()
    {
        while (Objects.Count > 0)
        {
            yield return StartCoroutine("PauseForInterval");

            Instantiate(Objects[0], Transforms[0].position, Transforms[0].rotation);
            TimeLine.RemoveAt(0);
            Objects.RemoveAt(0);
            Transforms.RemoveAt(0);
        }
        Destroy(gameObject);
    }

    IEnumerator PauseForInterval()
    {
        // The wait is the target time minus the time already elapsed. With TimeLine {5, 12}, it
        // waits about 5 s and then about 7 s. A time already past gives a zero or negative wait,
        // which resumes at once.
        yield return new WaitForSeconds(TimeLine[0] - Time.timeSinceLevelLoad);
    }
}
