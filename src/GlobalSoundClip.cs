using UnityEngine;

public class GlobalSoundClip : MonoBehaviour
{
    public void SetAudioSettingsForOneShoot(AudioSource source, AudioClip clip)
    {
    }
}
