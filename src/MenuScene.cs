using UnityEngine;

/// <summary>
/// Main menu. Each button picks a mode or a scene and asks Bootstrapper to switch through a
/// notification.
/// </summary>
public class MenuScene : MonoBehaviour {
	
	private AudioClip clickSound;
	private Vector2 boardSize = new Vector2(4, 4);
	
	// Initialization
	protected void Start()
	{
		// Generate tiles background texture
		if(PlayerPrefs.GetString("settings-background", "light") == "dark")
		{
		}
		
		Utilities.GenerateBackground();
		
		// Load sound
		clickSound = Resources.Load("Sounds/changed") as AudioClip;
	}
	
	// Update
	protected void Update()
	{
		// Fixed 4x4 size keeps the menu framed the same as a 4x4 board.
		Utilities.SetCamera(boardSize);
	}
	
	// Start game in normal mode
	public void ButtonNormalMode()
	{
		// Play sound
		PlayClickSound();
		
		// The mode must be set before posting, because the scenes loaded next read it.
		Utilities.currentGameMode = "normal";
		NotificationCenter.Default().PostNotification(this, "OnLoadBoardSelectionScene");
	}
	
	// Start game in time mode
	public void ButtonTimeMode()
	{
		// Play sound
		PlayClickSound();
		
		Utilities.currentGameMode = "time";
		NotificationCenter.Default().PostNotification(this, "OnLoadBoardSelectionScene");
	}
	
	// Load settings
	public void ButtonSettings()
	{
		// Play sound
		PlayClickSound();
		
		NotificationCenter.Default().PostNotification(this, "OnLoadSettingsScene");
	}
	
	// Exit game
	public void ButtonExit()
	{
		// Play sound
		PlayClickSound();
		
		// Application.Quit is ignored in the editor.
		Application.Quit();
	}
	
	// Play click sound if allowed
	public void PlayClickSound()
	{
		// Play sound
		if(PlayerPrefs.GetString("settings-sounds", "on") == "on")
		{
			GetComponent<AudioSource>().clip = clickSound;
			GetComponent<AudioSource>().Play();
		}
	}
}
