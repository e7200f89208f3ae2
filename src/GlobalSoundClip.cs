using UnityEngine;

/// <summary>
/// The script of the sound template (an object with an AudioSource): a clone plays one clip with
/// the settings of the source that asked for it, and removes itself once the clip has played, so
/// the sound goes on after that source's object is gone.
/// </summary>
public class GlobalSoundClip : MonoBehaviour
{
    private bool started;

    public void SetAudioSettingsForOneShoot(AudioSource source, AudioClip clip)
    {
        audio.volume = (source != null ? source.volume : 1);
        audio.pitch = (source != null ? source.pitch : 1);
        audio.priority = (source != null ? source.priority : 128);
        audio.PlayOneShot(clip);
        started = true;
    }

    private void Update()
    {
        if (started && !audio.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
