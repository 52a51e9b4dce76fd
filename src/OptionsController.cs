/*
 * Options screen that fills its controls from saved preferences, previews volume and quality
 * changes live through the MusicPlayer, and writes everything back only in SaveAndExit. Return
 * reloads the saved audio and graphics values into the controls before leaving.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsController : MonoBehaviour {
	public Slider musicVolumeSlider;
	public Toggle musicMuteToggle;
	public Slider sfxVolumeSlider;
	public Toggle sfxMuteToggle;
	public Dropdown graphicsDropDown;
	public Toggle interceptToggle;
	public Dropdown modeDropDown;
	public Dropdown difficultyDropDown;
	public LevelManager LevelManager;

	private MusicPlayer musicPlayer;

	// Use this for initialization
	void Start () {
		musicPlayer = FindObjectOfType<MusicPlayer>();

		musicMuteToggle.isOn = PlayerPrefsManager.GetMusicMute();
		musicVolumeSlider.value = PlayerPrefsManager.GetMusicVolume(); 
		// Muting disables the slider but keeps its saved value, so unmuting can restore it.
		if(PlayerPrefsManager.GetMusicMute()){
			musicVolumeSlider.enabled = false;
			musicPlayer.SetMusicVolume(-80f);
 		} else {
			musicVolumeSlider.enabled = true;
		}

		sfxVolumeSlider.value = PlayerPrefsManager.GetSFXVolume();	
		sfxMuteToggle.isOn = PlayerPrefsManager.GetSFXMute();
		if (PlayerPrefsManager.GetSFXMute()){
			sfxVolumeSlider.enabled = false;
			musicPlayer.SetSFXVolume(-80f);
		} else {
			sfxVolumeSlider.enabled = true;
		}

		graphicsDropDown.value = PlayerPrefsManager.GetGraphics();
		// Quality is applied from the saved index right away, not just shown.
		QualitySettings.SetQualityLevel(graphicsDropDown.value);

		interceptToggle.isOn = PlayerPrefsManager.GetIntercepts();

		modeDropDown.value = PlayerPrefsManager.GetMode();

		difficultyDropDown.value = PlayerPrefsManager.GetDifficulty();
	}

	public void SaveAndExit(){
		PlayerPrefsManager.SetMusicVolume(musicVolumeSlider.value);
		PlayerPrefsManager.SetMusicMute(musicMuteToggle.isOn);
		PlayerPrefsManager.SetSFXVolume(sfxVolumeSlider.value);
		PlayerPrefsManager.SetSFXMute(sfxMuteToggle.isOn);
		PlayerPrefsManager.SetGraphics(graphicsDropDown.value);
		PlayerPrefsManager.SetIntercepts(interceptToggle.isOn);
		PlayerPrefsManager.SetMode(modeDropDown.value);
		PlayerPrefsManager.SetDifficulty(difficultyDropDown.value);
	
		LevelManager.LoadLevel("01a Start Menu");
	}

	public void Return(){

		musicVolumeSlider.value = PlayerPrefsManager.GetMusicVolume();
		musicMuteToggle.isOn = PlayerPrefsManager.GetMusicMute();
		sfxVolumeSlider.value = PlayerPrefsManager.GetSFXVolume();
		sfxMuteToggle.isOn = PlayerPrefsManager.GetSFXMute();
		graphicsDropDown.value = PlayerPrefsManager.GetGraphics();


		LevelManager.LoadLevel("01a Start Menu");
	}
	public void SetMusicVolume(float val){
		musicPlayer.SetMusicVolume(val);
	}
	public void ToggleMusic(bool isMute){
		if (isMute){
			// Muting uses -80 and also stops the music, and MusicPlayer.Update does not restart it
			// while the saved mute preference is on.
			musicPlayer.SetMusicVolume(-80f);
			musicPlayer.StopMusic();
			musicVolumeSlider.enabled = false;
		} else {
			// Unmuting restores the volume saved in preferences, not the value the slider
			// currently shows.
			musicPlayer.SetMusicVolume(PlayerPrefsManager.GetMusicVolume());
			musicVolumeSlider.enabled = true;
		}
	}
	public void SetSFXVolume(float val){
		musicPlayer.SetSFXVolume(val);
	}

	public void ToggleSFX(bool isMute){
		if (isMute){
			musicPlayer.SetSFXVolume(-80f);
			sfxVolumeSlider.enabled = false;
		} else{
			// As with music, unmuting restores the saved volume rather than the slider's current
			// value.
			musicPlayer.SetSFXVolume(PlayerPrefsManager.GetSFXVolume());
			sfxVolumeSlider.enabled = true;
		}
	}

	public void SetQuality(int qualityIndex){
		QualitySettings.SetQualityLevel(qualityIndex);
	}
}
