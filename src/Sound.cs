/*
 * Plays a given clip on the required AudioSource, with optional looping, and records the caller's
 * id in soundID.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (AudioSource))]
public class Sound : MonoBehaviour {

	[HideInInspector] public int soundID;
	private AudioSource audioSource;


	void Awake () {
		audioSource = GetComponent<AudioSource>();
	}
	
	public void Play(int id, AudioClip clip, bool loop)
	{
		soundID = id;

		audioSource.clip = clip;
		audioSource.loop = loop;
		audioSource.Play();

	}

	public void Stop()
	{
		// Skips stopping when no source has been cached.
		if (audioSource != null)
			audioSource.Stop();
		


	}

}
