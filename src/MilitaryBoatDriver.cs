/*
 * Handles the StopEnemyColliders message that NavyShipController broadcasts by playing a random
 * dying animation and clip. If AutoDestruct is set, it also fades the object out through
 * GameManager.
 */
using UnityEngine;
public class MilitaryBoatDriver : MonoBehaviour {

    public string[] DyingAnimations;
    public  AudioClip[] DyingAudioClips;
    public bool AutoDestruct;
    public float FadingInterval = 5;
	public void StopEnemyColliders()
	{
		// Random.Range with int arguments excludes the upper bound, so any array index can be
		// picked.
		animation.Play( DyingAnimations[Random.Range(0, DyingAnimations.Length)]);
        audio.PlayOneShot(DyingAudioClips[Random.Range(0,DyingAudioClips.Length)]);
        if (AutoDestruct)
         {
             GameManager manager = GameObject.FindGameObjectWithTag(Tags.GameManagerTag).GetComponent<GameManager>();
              manager.RemoveObjectWithFade(gameObject, FadingInterval);
         }
	}
}
