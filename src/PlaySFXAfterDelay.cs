/*
 * Plays the sfx clip once on this object's AudioSource, delayBeforeSound seconds after Start.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlaySFXAfterDelay : MonoBehaviour {
	
	public AudioClip sfx;
	public float delayBeforeSound;
	
	void Start () {
		//Invoke method "PlaySFX" after delayBeforeSound seconds
		Invoke("PlaySFX",delayBeforeSound);
	}
	
	void PlaySFX(){
		audio.PlayOneShot(sfx);
	}
}
