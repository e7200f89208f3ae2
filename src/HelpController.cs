using UnityEngine;

public class HelpController : MonoBehaviour
{
    public void Go()
    {
    }
}
