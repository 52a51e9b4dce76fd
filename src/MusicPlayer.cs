/*
 * Persistent audio singleton: a duplicate destroys its own object, and the first one survives
 * scene loads. The first AudioSource plays music and the second plays effects. Volumes are set
 * through a mixer loaded from Resources, using -80 for muted channels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;


public class MusicPlayer : MonoBehaviour {
	public AudioSource MusicSource;
	public AudioSource SFXSource;
	public static MusicPlayer instance;

	public AudioClip[] BackgroundMusic;
	public AudioClip TapSFX;
	public AudioClip ExplosionSFX;
	public AudioClip SendSFX;
	public AudioClip ReceiveSFX;
	public AudioClip PowerUpSFX;
	private static AudioMixer masterMixer = null;

	void Awake () {
		if (instance == null && instance != this){
			instance = this;
		} else {
			Destroy(gameObject);
		}
		MusicSource = GetComponents<AudioSource>()[0];
		SFXSource = GetComponents<AudioSource>()[1];

		masterMixer = Resources.Load("MasterMixer") as AudioMixer;

		if (PlayerPrefsManager.GetMusicMute()){
			SetMusicVolume(-80);
		} else {
			SetMusicVolume(PlayerPrefsManager.GetMusicVolume());
		}
		if(PlayerPrefsManager.GetSFXMute()){
			SetSFXVolume(-80);
		} else {
			SetSFXVolume(PlayerPrefsManager.GetSFXVolume());
		}
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		// Whenever music is not muted and the current track has ended, a random background clip
		// starts, so playback loops across tracks.
		if (!PlayerPrefsManager.GetMusicMute() && !MusicSource.isPlaying){
			int i = Random.Range(0,BackgroundMusic.Length);
			MusicSource.clip = BackgroundMusic[i];
			MusicSource.Play();
		}
	}

	public void StartMusic(){
		if (!MusicSource.isPlaying){
			MusicSource.Play();
		}
	}

	public void StopMusic(){
		if (MusicSource.isPlaying){
			MusicSource.Stop();
		}
	}
	internal void SetMusicVolume(float value){
		masterMixer.SetFloat("MusicVolume",value);
	}

	internal void SetSFXVolume(float value){
		masterMixer.SetFloat("SFXVolume",value);
	}

	public void PlayTap(){
		// Taps are skipped while any effect is still playing, so rapid clicks don't stack.
		if (!SFXSource.isPlaying){
			SFXSource.PlayOneShot(TapSFX);
		}
	}

	public void PlayExplosion(){
		SFXSource.PlayOneShot(ExplosionSFX);
	}

	public void PlaySend(){
		SFXSource.PlayOneShot(SendSFX);
	}

	public void PlayReceive(){
		SFXSource.PlayOneShot(ReceiveSFX);
	}

	public void PlayPowerUp(){
		SFXSource.PlayOneShot(PowerUpSFX);
	}
}
