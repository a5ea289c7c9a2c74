/*
 * Drives a two-stage selection screen, with Utilities.currentGameLetter as the only state that
 * tells the stages apart. When it is empty, Start fills the first eight buttons with groups for
 * the current mode. When it holds a letter, Start fills the buttons with that group's levels.
 * SelectBoard and ButtonBack change the letter and then ask for this scene, the board scene or the
 * menu to load. So each stage is built fresh by Start on load, not changed in place.
 */
using UnityEngine;
using UnityEngine.UI;

// OnLoadMenuScene
// OnLoadBoardScene

public class BoardSelectionScene : MonoBehaviour
{
    //===============CLASS PUBLIC VARIABLES===============
    public GameObject[] buttons;
    /// <summary>
    /// A fixed 4 by 4 size, passed to Utilities.SetCamera each frame in place of a real board's
    /// columns and rows.
    /// </summary>
    private Vector2 boardSize = new Vector2(4,4);
    private AudioClip clickSound;

//###############################################
//DESC: Sets up the scene.
//PARA: None.
//RETURN: None.
//###############################################
    protected void Start()
    {
        Utilities.GenerateBackground();

        //Load the click sound
        clickSound = Resources.Load("Sounds/changed") as AudioClip;

		// offset shifts flat level indexes into the timed range (level view), and group shifts
		// group indexes the same way (group view); both stay 0 in normal mode.
		int offset = 0,group =0;
        
        // An empty letter means no group is picked yet, so the buttons show groups; otherwise they
        // show levels of the picked group.
        if(Utilities.currentGameLetter == string.Empty)
        {
			if(Utilities.currentGameMode == "time"){
				// Timed groups are stored as indexes 8-15, so the loop below reads those onto
				// buttons 0-7.
				group = 8;
			}
			// Only eight groups exist per mode, so the last four of the twelve buttons are hidden
			// in this stage.
			buttons[8].SetActive(false);
			buttons[9].SetActive(false);
			buttons[10].SetActive(false);
			buttons[11].SetActive(false);
			//Timer mode uses its own group letters
			if(Utilities.currentGameMode == "time"){
				// Only the labels change: these buttons still call ButtonA to ButtonH, so the
				// stored letter stays A-H, and BoardScene turns it into I-P in timed mode.
				buttons[0].transform.Find("Text").gameObject.GetComponent<Text>().text = "I";
				buttons[1].transform.Find("Text").gameObject.GetComponent<Text>().text = "J";
				buttons[2].transform.Find("Text").gameObject.GetComponent<Text>().text = "K";
				buttons[3].transform.Find("Text").gameObject.GetComponent<Text>().text = "L";
				buttons[4].transform.Find("Text").gameObject.GetComponent<Text>().text = "M";
				buttons[5].transform.Find("Text").gameObject.GetComponent<Text>().text = "N";
				buttons[6].transform.Find("Text").gameObject.GetComponent<Text>().text = "O";
				buttons[7].transform.Find("Text").gameObject.GetComponent<Text>().text = "P";
			}
            //Unlock levels based on user's progress
			for(int i = group; i < 8+group; i++){
	            if(Utilities.CanAccessLevelGroup(i)){
					buttons[i-group].GetComponent<Button>().interactable = true;
	            }
				// Counts cleared levels across the group's flat range, e.g. group 2 checks indexes
				// 2*levelsInGroup up to 3*levelsInGroup-1, and shows "CLEAR!" only when every one
				// is cleared.
				int clearedCount = 0;
				for(int j = 0; j < Utilities.levelsInGroup; j++){
					if(Utilities.HasClearLevel(j+i*Utilities.levelsInGroup)){
						clearedCount ++;
					}
				}
				if(clearedCount == Utilities.levelsInGroup){
					buttons[i-group].transform.Find("Description").gameObject.GetComponent<Text>().text = "CLEAR!";
				}else{
					buttons[i-group].transform.Find("Description").gameObject.GetComponent<Text>().text = clearedCount + "/" + Utilities.levelsInGroup;
				}
			}
        }
        else{
			if(Utilities.currentGameMode == "time"){
				offset = 96;
			}
			char letter = Utilities.currentGameLetter[0];
			// Turns the letter into a 0-based group index by subtracting the code of 'A', e.g. 'C'
			// gives 2.
			int currentGameLetterIndex = (char.ToUpper(letter) - 65);
			if(Utilities.currentGameMode == "time"){
				// i runs over the flat indexes offset to offset+levelsInGroup-1, while i-offset is
				// the button slot and i % levelsInGroup + 1 is the shown level number.
				for(int i = offset; i < Utilities.levelsInGroup+offset; i++){
					buttons[i-offset].transform.Find("Text").gameObject.GetComponent<Text>().text = ((i % Utilities.levelsInGroup) + 1) + string.Empty;
					buttons[i-offset].transform.Find("Description").gameObject.GetComponent<Text>().text = string.Empty;
	                // e.g. letter B with offset 96 makes the first button check index 96 +
	                // 1*levelsInGroup, the first level of the second timed group.
	                if(Utilities.CanAccessLevel(i+currentGameLetterIndex*Utilities.levelsInGroup)){
						buttons[i-offset].GetComponent<Button>().interactable = true;
	                } 
					if(Utilities.HasClearLevel(i+currentGameLetterIndex*Utilities.levelsInGroup)){
						// A cleared timed level shows its stored best time in place of a clear
						// mark.
						buttons[i-offset].transform.Find("Description").gameObject.GetComponent<Text>().text = Utilities.GetLevelTime(i+currentGameLetterIndex*Utilities.levelsInGroup) + " SEC";
	                } 
				}
			}else{
	            // With offset 0, i is both the button slot and the level's place in the group.
	            for(int i = offset; i < Utilities.levelsInGroup+offset; i++){
					buttons[i].transform.Find("Text").gameObject.GetComponent<Text>().text = (i+1) + string.Empty;
					buttons[i].transform.Find("Description").gameObject.GetComponent<Text>().text = string.Empty;
	                if(Utilities.CanAccessLevel(i+currentGameLetterIndex*Utilities.levelsInGroup)){
						buttons[i].GetComponent<Button>().interactable = true;
	                } 
					if(Utilities.HasClearLevel(i+currentGameLetterIndex*Utilities.levelsInGroup)){
						buttons[i-offset].transform.Find("Description").gameObject.GetComponent<Text>().text = "CLEAR!";
	                } 
	            }
			}
        }
    }
	
//###############################################
//DESC: Keeps the camera sized to the selection board
//PARA: None.
//RETURN: None.
//###############################################
    protected void Update()
    {
        Utilities.SetCamera(boardSize);
    }

//###############################################
//DESC: If any of the buttons are pressed call SelectBoard to process
//PARA: None..
//RETURN: None.
//###############################################
    public void ButtonA()
    {
        // Each handler passes its button's letter. In the group stage it becomes the group letter,
        // and in the level stage it stands for a level number.
        SelectBoard("A");
    }
    public void ButtonB()
    {
        SelectBoard("B");
    }
    public void ButtonC()
    {
        SelectBoard("C");
    }
    public void ButtonD()
    {
        SelectBoard("D");
    }
    public void ButtonE()
    {
        SelectBoard("E");
    }
    public void ButtonF()
    {
        SelectBoard("F");
    }
    public void ButtonG()
    {
        SelectBoard("G");
    }
    public void ButtonH()
    {
        SelectBoard("H");
    }
    public void ButtonI()
    {
        SelectBoard("I");
    }
    public void ButtonJ()
    {
        SelectBoard("J");
    }
    public void ButtonK()
    {
        SelectBoard("K");
    }
    public void ButtonL()
    {
        SelectBoard("L");
    }
    
//###############################################
//DESC: If the back button is pressed
//PARA: None.
//RETURN: None.
//###############################################
	public void ButtonBack()
    {
		PlayClickSound();
		// From the level stage, clearing the letter and reloading this scene returns to the group
		// stage rather than the menu.
		if(Utilities.currentGameLetter == string.Empty){
        	NotificationCenter.Default().PostNotification(this, "OnLoadMenuScene");
		}
		else{
			Utilities.currentGameLetter = string.Empty;
        	NotificationCenter.Default().PostNotification(this, "OnLoadBoardSelectionScene");
		}
    }

//###############################################
//DESC: Checks which button was pressed and sets up a board.
//PARA: buttonPressed -- String -- Button pressed that signifies difficulty selected
//RETURN: None.
//###############################################
    public void SelectBoard(string buttonPressed)
    {
		PlayClickSound();
		
        // First press picks the group and reloads this scene in its level stage, and a second
        // press picks the level.
        if(Utilities.currentGameLetter == string.Empty){
            Utilities.currentGameLetter = buttonPressed;
            NotificationCenter.Default().PostNotification(this, "OnLoadBoardSelectionScene");
        }
        else{
            
            //setup level number
            if(buttonPressed == "A"){
                // Buttons map in order to level numbers, A to "1" through L to "12", stored as
                // text as BoardScene later parses it with int.Parse.
                Utilities.currentGameNumber = "1";
            }
            else if(buttonPressed == "B"){
                Utilities.currentGameNumber = "2";
            }
            else if(buttonPressed == "C"){
                Utilities.currentGameNumber = "3";
            }
            else if(buttonPressed == "D"){
                Utilities.currentGameNumber = "4";
            }
            else if(buttonPressed == "E"){
                Utilities.currentGameNumber = "5";
            }
            else if(buttonPressed == "F"){
                Utilities.currentGameNumber = "6";
            }
            else if(buttonPressed == "G"){
                Utilities.currentGameNumber = "7";
            }
            else if(buttonPressed == "H"){
                Utilities.currentGameNumber = "8";
            }
            else if(buttonPressed == "I"){
                Utilities.currentGameNumber = "9";
            }
            else if(buttonPressed == "J"){
                Utilities.currentGameNumber = "10";
            }
            else if(buttonPressed == "K"){
                Utilities.currentGameNumber = "11";
            }
            else if(buttonPressed == "L"){
                Utilities.currentGameNumber = "12";
            }
            
            // Group letter and level number are now both set, which is what BoardScene reads when
            // it builds the board.
            NotificationCenter.Default().PostNotification(this, "OnLoadBoardScene");
        }
    }


//###############################################
//DESC: Checks if sound is on and plays the click sound
//PARA: None.
//RETURN: None.
//###############################################
	public void PlayClickSound()
	{
		//Play the click sound
		if(PlayerPrefs.GetString("settings-sounds","on") == "on"){
			// The clip is set before each Play because the same AudioSource can be given other
			// clips.
			GetComponent<AudioSource>().clip = clickSound;
			GetComponent<AudioSource>().Play();
		}
	}
}
