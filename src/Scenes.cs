using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// The game's scenes as the editor held them: each object named as the scripts find it, the public fields
/// set as the inspector would, and each button named after the method it calls. Application.LoadLevel
/// builds them through Build.
/// </summary>
public class Scenes {
	
	// The scene loaded first
	public static string firstScene = "Splash";
	
	// Build the named scene
	public static void Build(string sceneName)
	{
		if(sceneName == "Splash")
		{
			// Bootstrapper keeps itself and the Canvas across scenes
			GameObject bootstrapper = new GameObject("Bootstrapper");
			bootstrapper.AddComponent<AudioSource>().playOnAwake = false;
			bootstrapper.AddComponent<Bootstrapper>().soundtracks = Resources.LoadAll<AudioClip>("Sounds/Soundtracks");
			
			GameObject canvas = new GameObject("Canvas");
			Child(canvas, "SceneChangePanel").AddComponent<Image>().color = new Color(1, 1, 1, 0);
			Label(canvas, "SplashPanel", "Splash", true);
		}
		else if(sceneName == "Menu")
		{
			MenuScene menu = SceneScript<MenuScene>("MenuScene");
			Button(null, "ButtonNormalMode", menu.ButtonNormalMode);
			Button(null, "ButtonTimeMode", menu.ButtonTimeMode);
			Button(null, "ButtonSettings", menu.ButtonSettings);
			Button(null, "ButtonExit", menu.ButtonExit);
		}
		else if(sceneName == "Settings")
		{
			SettingsScene settings = SceneScript<SettingsScene>("SettingsScene");
			settings.buttonMusic = Button(null, "ButtonMusic", settings.ButtonMusic);
			settings.buttonSound = Button(null, "ButtonSound", settings.ButtonSound);
			settings.buttonBackground = Button(null, "ButtonBackground", settings.ButtonBackground);
			Label(settings.buttonMusic, "Text", string.Empty, true);
			Label(settings.buttonSound, "Text", string.Empty, true);
			Label(settings.buttonBackground, "Text", string.Empty, true);
			Button(null, "ButtonExit", settings.ButtonExit);
		}
		else if(sceneName == "BoardSelection")
		{
			BoardSelectionScene selection = SceneScript<BoardSelectionScene>("BoardSelectionScene");
			UnityAction[] actions = {selection.ButtonA, selection.ButtonB, selection.ButtonC, selection.ButtonD, selection.ButtonE, selection.ButtonF,
				selection.ButtonG, selection.ButtonH, selection.ButtonI, selection.ButtonJ, selection.ButtonK, selection.ButtonL};
			selection.buttons = new GameObject[actions.Length];
			
			// Buttons A to L, locked until the scene opens them
			for(int i = 0; i < actions.Length; i++)
			{
				string letter = ((char)('A' + i)).ToString();
				selection.buttons[i] = Button(null, "Button" + letter, actions[i]);
				selection.buttons[i].GetComponent<Button>().interactable = false;
				Label(selection.buttons[i], "Text", letter, true);
				Label(selection.buttons[i], "Description", string.Empty, true);
			}
			Button(null, "ButtonBack", selection.ButtonBack);
		}
		else if(sceneName == "Board")
		{
			BoardScene board = SceneScript<BoardScene>("BoardScene");
			board.levelTitle = Label(null, "LevelTitle", string.Empty, true);
			board.timerSlider = new GameObject("TimerSlider");
			board.timerSlider.AddComponent<Slider>();
			board.levelMap = Resources.Load("Images/LevelMap") as Texture2D;
			Button(null, "ButtonBack", board.ButtonBack);
			Button(null, "ButtonReset", board.ButtonReset);
		}
		else if(sceneName == "BoardResult")
		{
			BoardResultScene result = SceneScript<BoardResultScene>("BoardResultScene");
			result.winPanel = Label(null, "WinPanel", "Puzzle cleared!", false);
			result.losePanel = Label(null, "LosePanel", "Time is up!", false);
			result.newPuzzleText = Label(result.winPanel, "NewPuzzleText", "New puzzle unlocked!", false);
			result.newPuzzleGroupText = Label(result.winPanel, "NewPuzzleGroupText", "New puzzle group unlocked!", false);
			result.newBestTimeText = Label(result.winPanel, "NewBestTimeText", "New best time!", false);
			result.newPuzzleButton = Button(result.winPanel, "ButtonNextPuzzle", result.ButtonNextPuzzle);
			result.newPuzzleButton.GetComponent<Button>().interactable = false;
			Button(null, "ButtonRetryPuzzle", result.ButtonRetryPuzzle);
			Button(null, "ButtonMainMenu", result.ButtonMainMenu);
		}
	}
	
	// The scene's script, with the AudioSource it plays its sounds on
	static T SceneScript<T>(string name) where T : MonoBehaviour, new()
	{
		GameObject sceneObject = new GameObject(name);
		sceneObject.AddComponent<AudioSource>().playOnAwake = false;
		return sceneObject.AddComponent<T>();
	}
	
	// An object under a parent, or at the root for none
	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		if(parent != null)
			child.transform.parent = parent.transform;
		return child;
	}
	
	// An object showing a text
	static GameObject Label(GameObject parent, string name, string text, bool active)
	{
		GameObject label = Child(parent, name);
		label.AddComponent<Text>().text = text;
		label.SetActive(active);
		return label;
	}
	
	// A button calling a method when pressed
	static GameObject Button(GameObject parent, string name, UnityAction onClick)
	{
		GameObject button = Child(parent, name);
		button.AddComponent<Button>().onClick.AddListener(onClick);
		return button;
	}
}
