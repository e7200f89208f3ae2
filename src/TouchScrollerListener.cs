/// <summary>
/// Plain class, not a MonoBehaviour; all three methods are empty.
/// </summary>
public class TouchScrollerListener
{
    void Start()
    {
    }

    void Update()
    {
    }

    public void scrollerTouch(float horiztonalSpeed, float verticalSpeed)
    {
    }
}
