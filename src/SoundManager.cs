using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays music and sound effects from Resources/sound. One instance is made on first use and lives
/// across scene loads.
/// </summary>
public class SoundManager : MonoBehaviour {

	static SoundManager instance;

	Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
	AudioSource bgmSource;
	AudioSource sfxSource;

	public static SoundManager Instance{
		get{
			if(instance == null){
				GameObject go = new GameObject("SoundManager");
				instance = go.AddComponent<SoundManager>();
				DontDestroyOnLoad(go);
			}
			return instance;
		}
	}

	void Awake () {
		bgmSource = gameObject.AddComponent<AudioSource>();
		sfxSource = gameObject.AddComponent<AudioSource>();
	}

	public void LoadSounds(){
		foreach(Object clip in Resources.LoadAll("sound", typeof(AudioClip))){
			clips[clip.name] = (AudioClip)clip;
		}
	}

	/// <summary>
	/// Mutes the effects when the sound option that OptionManager loaded is off, and the music when
	/// the music option is.
	/// </summary>
	public void ApplySFXOption(){
		sfxSource.mute = !OptionManager.Instance.bSound;
		bgmSource.mute = !OptionManager.Instance.bMusic;
	}

	public void Play_Effect_Sound(string name, bool loop){
		sfxSource.PlayOneShot(clips[name]);
	}

	public void PlayBGM(string name, float volume){
		bgmSource.clip = clips[name];
		bgmSource.volume = volume;
		bgmSource.loop = true;
		bgmSource.Play();
	}
}
