/*
 * Shows and toggles three saved preferences: music, sounds and background. Start reads each key
 * with the same default the toggles use, so the labels match what the other scenes read. Each
 * toggle flips the stored string, relabels its button and saves at once. ButtonExit plays the
 * click and posts OnLoadMenuScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScene : MonoBehaviour {
	
	public GameObject buttonMusic;
	public GameObject buttonSound;
	public GameObject buttonBackground;
	
	private AudioClip clickSound;
	private Vector2 boardSize = new Vector2(4, 4);
	
	// Initialization
	protected void Start()
	{
		// Generate tiles background texture
		Utilities.GenerateBackground();
		
		// Load pop sound
		clickSound = Resources.Load("Sounds/changed") as AudioClip;
		
		// Update buttons status
		if(PlayerPrefs.GetString("settings-music", "on") == "on")
			buttonMusic.GetComponentInChildren<Text>().text = "music: on";
		else
			buttonMusic.GetComponentInChildren<Text>().text = "music: off";
			
		if(PlayerPrefs.GetString("settings-sounds", "on") == "on")
			buttonSound.GetComponentInChildren<Text>().text = "sounds: on";
		else
			buttonSound.GetComponentInChildren<Text>().text = "sounds: off";
			
		// Any stored value other than light, not only dark, is labelled Dark. A missing key counts
		// as light.
		if(PlayerPrefs.GetString("settings-background", "light") == "light")
			buttonBackground.GetComponentInChildren<Text>().text = "Background: Light";
		else
			buttonBackground.GetComponentInChildren<Text>().text = "Background: Dark";
	}
	
	// Update
	protected void Update()
	{
		// Called every frame with the same fixed 4x4 size the menu scene uses, so the tiled
		// background is framed the same way.
		Utilities.SetCamera(boardSize);
	}
	
	// Switch music status
	public void ButtonMusic()
	{
		if(PlayerPrefs.GetString("settings-music", "on") == "on")
		{
			buttonMusic.GetComponentInChildren<Text>().text = "music: off";
			PlayerPrefs.SetString("settings-music", "off");
			
			// Stop music
			NotificationCenter.Default().PostNotification(this, "OnStopMusic");
			
		}
		else
		{
			// Turning music on posts nothing, because the Bootstrapper's Update starts a random
			// track once the setting reads on and its source is idle. Turning it off posts
			// OnStopMusic to stop the current track.
			buttonMusic.GetComponentInChildren<Text>().text = "music: on";
			PlayerPrefs.SetString("settings-music", "on");
		}
		PlayerPrefs.Save();
	}
	
	// Switch sound status
	public void ButtonSound()
	{
		if(PlayerPrefs.GetString("settings-sounds", "on") == "on")
		{
			buttonSound.GetComponentInChildren<Text>().text = "sounds: off";
			PlayerPrefs.SetString("settings-sounds", "off");
		}
		else
		{
			buttonSound.GetComponentInChildren<Text>().text = "sounds: on";
			PlayerPrefs.SetString("settings-sounds", "on");
		}
		PlayerPrefs.Save();
	}
	
	public void ButtonBackground()
	{
		if(PlayerPrefs.GetString("settings-background", "light") == "light")
		{
			buttonBackground.GetComponentInChildren<Text>().text = "Background: Dark";
			PlayerPrefs.SetString("settings-background", "dark");
		}
		else
		{
			buttonBackground.GetComponentInChildren<Text>().text = "Background: Light";
			PlayerPrefs.SetString("settings-background", "light");
		}
		PlayerPrefs.Save();
	}
	
	// Back to menu
	public void ButtonExit()
	{
		// Play sound
		PlayClickSound();
		
		// The Bootstrapper handles this event by clearing the current game letter and number
		// before fading to Menu.
		NotificationCenter.Default().PostNotification(this, "OnLoadMenuScene");
	}
	
	// Play click sound if allowed
	public void PlayClickSound()
	{
		// Play sound
		if(PlayerPrefs.GetString("settings-sounds", "on") == "on")
		{
			// Shares this object's AudioSource, so a click cuts off anything it was playing.
			GetComponent<AudioSource>().clip = clickSound;
			GetComponent<AudioSource>().Play();
		}
	}
}
