/*
 * Pairs a GameObject with an interval and a timer; the constructor leaves timer at zero.
 */
using UnityEngine;

public class FadingObject
{
    public GameObject gameObject;

    public float interval;

    public float timer;

    public FadingObject(GameObject gameObject, float interval)
    {
        this.gameObject = gameObject;
        this.interval = interval;
    }
}
