using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lives across scenes and owns the music and the fade-out/fade-in around every scene change. Other
/// scenes reach it only through notifications.
/// </summary>
public class Bootstrapper : MonoBehaviour {

	private static float guiAlpha = 0.0f;
	private static Color guiColor = new Color(1, 1, 1, guiAlpha);
	
	private GameObject canvas;
	private GameObject sceneChangePanel;
	private GameObject splashPanel;
	private GameObject topMenuPanel;
	private GameObject resetButton;
	private GameObject backButton;
	
	private float sceneChangePanelFadeSpeed = 2.0f;
	private float sceneChangePanelTargetAlpha = 0.0f;
	private float sceneChangePanelCurrentAlpha = 0.0f;
	
	private string targetSceneName = string.Empty;
	private Texture2D quadTexture;
	
	public AudioClip[] soundtracks;
	
	// Initialization
	protected void Start()
	{
		// Find objects
		canvas = GameObject.Find("Canvas");
		sceneChangePanel = GameObject.Find("SceneChangePanel");
		splashPanel = GameObject.Find("SplashPanel");
		resetButton = GameObject.Find("ButtonReset");
		topMenuPanel = GameObject.Find("TopMenuPanel");
		backButton = GameObject.Find("ButtonBack");
		
		// Dont destroy root objects
		DontDestroyOnLoad(this);
		DontDestroyOnLoad(canvas);
		
		// Play music if allowed
		if(PlayerPrefs.GetString("settings-music", "on") == "on" && !GetComponent<AudioSource>().playOnAwake)
		{
			// Random.Range with ints excludes the max, so the index stays in range. An empty
			// soundtracks array throws here.
			GetComponent<AudioSource>().clip = soundtracks[Random.Range(0, soundtracks.Length)];
			GetComponent<AudioSource>().Play();
		}
		
		// Load Menu scene in 2 seconds
		Invoke("EndSplash", 2.0f);
		
		// Generate player data
		if(!PlayerPrefs.HasKey("levelAccess"))
		{
			// One character per level, '1' meaning set, covering both modes. Only the starting
			// levels begin unlocked.
			PlayerPrefs.SetString("levelAccess", "100000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000100000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000");
			PlayerPrefs.SetString("levelClear", "000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000");
			// Both keys are written together, so checking levelAccess alone is enough.
			PlayerPrefs.Save();
		}
		
		// Events that requires scene transition
		NotificationCenter.Default().AddObserver(this, "OnLoadMenuScene");
		NotificationCenter.Default().AddObserver(this, "OnLoadSettingsScene");
		NotificationCenter.Default().AddObserver(this, "OnLoadBoardSelectionScene");
		NotificationCenter.Default().AddObserver(this, "OnLoadBoardScene");
		NotificationCenter.Default().AddObserver(this, "OnBoardWin");
		NotificationCenter.Default().AddObserver(this, "OnBoardLose");
		
		// Events from the board that are recycled 
		NotificationCenter.Default().AddObserver(this, "OnStopMusic");
	}
	
	
	// Update
	protected void Update()
	{
		// Start random music if music on
		if(PlayerPrefs.GetString("settings-music", "on") == "on" && !GetComponent<AudioSource>().isPlaying)
		{
			// Starts a new random track whenever the source is idle, so music keeps cycling.
			// Turning music off works only because this reads the setting each frame.
			GetComponent<AudioSource>().clip = soundtracks[Random.Range(0, soundtracks.Length)];
			GetComponent<AudioSource>().Play();
		}
		
		// Check going vs coming alpha
		if(sceneChangePanelTargetAlpha != sceneChangePanel.GetComponent<Image>().color.a)
		{
			// At 2 alpha per second a full fade takes 0.5 s. Clamp01 lands exactly on 0 or 1, so
			// the equality test above can end.
			if(sceneChangePanelTargetAlpha > sceneChangePanel.GetComponent<Image>().color.a)
				sceneChangePanelCurrentAlpha += (sceneChangePanelFadeSpeed * Time.deltaTime);
			else if(sceneChangePanelTargetAlpha < sceneChangePanel.GetComponent<Image>().color.a)
				sceneChangePanelCurrentAlpha -= (sceneChangePanelFadeSpeed * Time.deltaTime);
			
			sceneChangePanelCurrentAlpha = Mathf.Clamp01(sceneChangePanelCurrentAlpha);
			sceneChangePanel.GetComponent<Image>().color = new Color(1, 1, 1, sceneChangePanelCurrentAlpha);
			
			// Only a finished fade-out triggers the second ChangeScene call, which does the load.
			if(sceneChangePanelTargetAlpha == sceneChangePanel.GetComponent<Image>().color.a && sceneChangePanelTargetAlpha == 1.0f)
				ChangeScene(targetSceneName);
		}
		
		// Set alpha from canvas
		guiAlpha = sceneChangePanelCurrentAlpha;
	}
	
	// OnGUI
	protected void OnGUI()
	{
		if(guiAlpha != 0.0f)
		{
			guiColor = new Color(1, 1, 1, guiAlpha);
			GUI.color = guiColor;
			DrawQuad(new Rect(0, 0 , Screen.width, Screen.height), guiColor);
		}
	}
	
	// Draw a quad
	public void DrawQuad(Rect position, Color color)
	{
		// A 1x1 texture that GUI.Box stretches to fill the given rect, made once and recoloured.
		if(quadTexture == null) quadTexture = new Texture2D(1, 1);
        quadTexture.SetPixel(0,0,color);
        quadTexture.Apply();
        GUI.skin.box.normal.background = quadTexture;
        GUI.Box(position, GUIContent.none);
	}
	
	// On end splash, load menu
	public void EndSplash()
	{
		// Invoked 2 seconds after Start, so the splash stays up that long.
		ChangeScene("Menu");
	}
	
	// Fade scene in
	public void FadeSceneIn()
	{
		sceneChangePanelTargetAlpha = 0.0f;
	}
	
	// Fade scene out
	public void FadeSceneOut()
	{
		sceneChangePanelTargetAlpha = 1.0f;
	}
	
	// Change scene
	public void ChangeScene(string sceneName)
	{
		// Two phases. The first call stores the target and starts fading out. The call made once
		// the fade-out is complete loads the scene it is given and fades in. A second request
		// during the fade-out is ignored.
		if(targetSceneName == string.Empty)
		{
			// Tell the target scene name
			targetSceneName = sceneName;
			
			// Fade out
			FadeSceneOut();
		}
		else if(sceneChangePanelCurrentAlpha == 1.0f)
		{
			// Reset target scene
			targetSceneName = string.Empty;
			
			// Disable splash panel
			splashPanel.active = false;
			
			// Load the scene
			Application.LoadLevel(sceneName);
			
			// Fade new scene in
			FadeSceneIn();
		}
	}
	
	
	
	// Event Callbacks
	
	// Scene transition callbacks
	public void OnLoadMenuScene()
	{
		// Clears the level selection when returning to the menu.
		Utilities.currentGameLetter = string.Empty;
		Utilities.currentGameNumber = string.Empty;
		ChangeScene("Menu");
	}
	public void OnLoadSettingsScene() { ChangeScene("Settings"); }
	public void OnLoadBoardSelectionScene() { ChangeScene("BoardSelection"); }
	public void OnLoadBoardScene() { ChangeScene("Board"); }
	
	// Recycled: From board to BoardResult
	public void OnBoardWin() 
	{ 
		// Set before the transition so the value is ready when BoardResult loads.
		Utilities.gameWon = true;
		ChangeScene("BoardResult"); 
	}
	public void OnBoardLose() 
	{ 
		Utilities.gameWon = false;
		ChangeScene("BoardResult"); 
	}
	public void OnStopMusic()
	{
		// Update restarts music next frame unless the setting already reads "off".
		GetComponent<AudioSource>().Stop();
	}
}
