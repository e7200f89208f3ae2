using UnityEngine;

public class MobileSkyBox : MonoBehaviour
{

    void Start()
    {
#if UNITY_IPHONE || UNITY_ANDROID
                RenderSettings.skybox = null;
#endif
    }
}
