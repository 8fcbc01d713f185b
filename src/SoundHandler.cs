/*
 * Keeps one static SoundHandler that plays music on its own AudioSource and spawns one prefab
 * object per sound effect. PlaySound loads the clip from Resources/Sound, gives it the next id and
 * tracks it. Non-looping sounds are stopped and destroyed after the clip's length, while looping
 * ones stay until StopSound is called with their id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class SoundHandler : MonoBehaviour {

	public static SoundHandler instance;
	public GameObject soundPrefab;
	[HideInInspector]
	public AudioSource audioMusic;
	[HideInInspector]
	public int currentID;
	[HideInInspector]
	public List<Sound> audioSounds = new List<Sound>();

	void Awake () {
	// A second handler logs and returns before fetching its AudioSource, leaving instance
	// unchanged and its own audioMusic unset.
	if(instance != null){
		Debug.Log("There is already an instance of Sound Handle!");
		return;
	}
	instance = this;
		audioMusic = GetComponent<AudioSource>();
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	public int PlaySound(string clipName, bool loop){
		AudioClip audioClip = Resources.Load<AudioClip>("Sound/" + clipName);

		GameObject soundGameObject = Instantiate(soundPrefab);
		soundGameObject.transform.parent = transform;
		Sound s = soundGameObject.GetComponent<Sound>();
		
		currentID ++;
		s.Play(currentID, audioClip, loop);
		audioSounds.Add(s);

		if(!loop){
			StartCoroutine(StopSoundCouroutine(s, audioClip.length));
		}
		return currentID;
	}

	public void StopSound(int id){
		foreach(Sound s in audioSounds){
			
			if(s.soundID == id){
					s.Stop();
					// Returning right after Remove keeps the foreach from advancing over a
					// modified list, which would throw.
					audioSounds.Remove(s);
					Destroy(s.gameObject);
					return;
			}
		}
	}

	IEnumerator StopSoundCouroutine(Sound s, float duration){
		yield return new WaitForSeconds(duration);
		s.Stop();
		audioSounds.Remove(s);
		if(s != null){
			Destroy(s.gameObject);
		}
		
	}

	public void PlayMusic(string clipName, bool isloop, ulong delay){
		AudioClip audioClip = Resources.Load<AudioClip>("Music/" + clipName);

		audioMusic.clip = audioClip;
		audioMusic.loop = isloop;
		audioMusic.Play(delay);
	}



}
