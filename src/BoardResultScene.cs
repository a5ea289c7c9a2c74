using UnityEngine;
using UnityEngine.UI;

// OnLoadBoardScene
// OnLoadMenuScene

public class BoardResultScene : MonoBehaviour
{
    //===============CLASS PUBLIC VARIABLES===============
    public GameObject winPanel,losePanel;
	public GameObject newPuzzleButton,newPuzzleText,newPuzzleGroupText,newBestTimeText;
    
	//===============CLASS VARIABLES===============
    private AudioClip clickSound;

    public int levelIndexSum;

//###############################################
//DESC: Sets up the scene.
//PARA: None.
//RETURN: None.
//###############################################
    protected void Start()
    {
        Utilities.GenerateBackground();

        char letter = Utilities.currentGameLetter[0];
        int currentGameLetterIndex = (char.ToUpper(letter) - 65);
        int gameNumber = int.Parse(Utilities.currentGameNumber);

        // Flat level index, zero-based, 12 levels per group. Example: group C (index 2), level 5
        // gives 5 + 2*12 - 1 = 28.
        levelIndexSum = gameNumber + currentGameLetterIndex * Utilities.levelsInGroup - 1;

        //Load the click sound
        clickSound = Resources.Load("Sounds/changed") as AudioClip;
        
        //Load proper endgame panel to activate
        if(Utilities.gameWon == true){
			//Activate the win panel
			winPanel.SetActive(true);
			
			// 191 is the last index, group P level 12 (12 + 15*12 - 1). Every other level offers the
			// next puzzle.
			if(levelIndexSum != 191){
				newPuzzleButton.GetComponent<Button>().interactable = true;
			}
			
			// Elapsed time is levelTime minus what remains, rounded to hundredths. Example: 12 -
			// 4.567 = 7.433, then 743.3 rounds to 743, giving 7.43.
			if(Utilities.currentGameMode == "time"){
				if(Utilities.HasClearLevel(levelIndexSum)){
					// Only overwrite a stored time when the new elapsed time is strictly lower.
					if(Utilities.GetLevelTime(levelIndexSum) > Mathf.Round(((Utilities.levelTime - Utilities.levelTimeRemain)*100))/100 ){
						Utilities.SetLevelTime(levelIndexSum,Mathf.Round(((Utilities.levelTime - Utilities.levelTimeRemain)*100))/100);
						newBestTimeText.SetActive(true);
					}
				}
				else{
					// The first clear in timed mode always records the time.
					Utilities.SetLevelTime(levelIndexSum,Mathf.Round(((Utilities.levelTime - Utilities.levelTimeRemain)*100))/100);
					newBestTimeText.SetActive(true);
				}
			}
			
			//Mark the level as cleared and unlock the next one
			if((levelIndexSum != 191) || (levelIndexSum != 95)){
				// Clearing and unlocking happen once per level, so a replay does not show the
				// new-puzzle text again.
				if(Utilities.HasClearLevel(levelIndexSum)==false){
					Utilities.SetClearLevel(levelIndexSum);
					// Unlocks the next flat index. From the last level of a group this is the
					// first level of the following group; the last level of each mode opens nothing.
					if(levelIndexSum != 191 && levelIndexSum != 95) Utilities.GrantAccessLevel(levelIndexSum + 1);
					newPuzzleText.SetActive(true);
				}
			}
            
            //Check for win all puzzles in a group
            if((Utilities.LevelClearedSum(Utilities.currentGameMode) % 8 == 0)){
                // Group unlocks are only considered when the cleared count in this mode is a
                // multiple of 8.
                if(Mathf.Floor(Utilities.LevelClearedSum(Utilities.currentGameMode)/Utilities.levelsInGroup) != 8){
					bool grantedGroup = false;
					
					//Normal mode
					if(Utilities.currentGameMode == "normal"){
						// Normal groups are 0-7 and timed groups are 8-15. At most one locked
						// group, the lowest, is granted per win. i*levelsInGroup is that group's first
						// level index.
						for(int i = 0; i < 8; i++){
							if(!Utilities.CanAccessLevelGroup(i) && !grantedGroup){
								Utilities.GrantAccessLevel(i*Utilities.levelsInGroup);
								grantedGroup = true;
							}
						}
					}
					else{
						for(int i = 8; i < 16; i++){
							if(!Utilities.CanAccessLevelGroup(i) && !grantedGroup){
								Utilities.GrantAccessLevel(i*Utilities.levelsInGroup);
								grantedGroup = true;
							}
						}
					}
					
					if(grantedGroup){
						newPuzzleGroupText.SetActive(true);
					}
                }
            }
        }
        // This level is lost
		else{
			//Activate the lose panel
			losePanel.SetActive(true);
        }
        
        //Check for any recently got achievements
        Utilities.CheckForAchievements();
    }
	
//###############################################
//DESC: Called every frame.
//PARA: None.
//RETURN: None.
//###############################################
    protected void Update()
    {
        
    }
	
//###############################################
//DESC: If the user presses the button to go to the next board button
//PARA: None.
//RETURN: None.
//###############################################
    public void ButtonNextPuzzle()
    {
		PlayClickSound();

        //Determines which mode to send the user to based on the index sum
        if((levelIndexSum+1) < 96){
            Utilities.currentGameMode = "normal";
            
        } else {

            Utilities.currentGameMode = "time";
        }


		//Level to go to next 
		if(Mathf.Floor((levelIndexSum+1)/Utilities.levelsInGroup) == 0){
			Utilities.currentGameLetter = "A";
		}
		else if(Mathf.Floor((levelIndexSum+1)/Utilities.levelsInGroup) == 1){
			Utilities.currentGameLetter = "B";
		}
		else if(Mathf.Floor((levelIndexSum+1)/Utilities.levelsInGroup) == 2){
			Utilities.currentGameLetter = "C";
		}
		else if(Mathf.Floor((levelIndexSum+1)/Utilities.levelsInGroup) == 3){
			Utilities.currentGameLetter = "D";
		}
		else if(Mathf.Floor((levelIndexSum+1)/Utilities.levelsInGroup) == 4){
			Utilities.currentGameLetter = "E";
		}
		else if(Mathf.Floor((levelIndexSum+1)/Utilities.levelsInGroup) == 5){
			Utilities.currentGameLetter = "F";
		}
		else if(Mathf.Floor((levelIndexSum+1)/Utilities.levelsInGroup) == 6){
			Utilities.currentGameLetter = "G";
		}
		else if(Mathf.Floor((levelIndexSum+1)/Utilities.levelsInGroup) == 7){
			Utilities.currentGameLetter = "H";
		}
		else if(Mathf.Floor((levelIndexSum+1)/Utilities.levelsInGroup) == 8){
			Utilities.currentGameLetter = "I";
		}
		else if(Mathf.Floor((levelIndexSum+1)/Utilities.levelsInGroup) == 9){
			Utilities.currentGameLetter = "J";
		}
		else if(Mathf.Floor((levelIndexSum+1)/Utilities.levelsInGroup) == 10){
			Utilities.currentGameLetter = "K";
		}
		else if(Mathf.Floor((levelIndexSum+1)/Utilities.levelsInGroup) == 11){
			Utilities.currentGameLetter = "L";
		}
		else if(Mathf.Floor((levelIndexSum+1)/Utilities.levelsInGroup) == 12){
			Utilities.currentGameLetter = "M";
		}
		else if(Mathf.Floor((levelIndexSum+1)/Utilities.levelsInGroup) == 13){
			Utilities.currentGameLetter = "N";
		}
		else if(Mathf.Floor((levelIndexSum+1)/Utilities.levelsInGroup) == 14){
			Utilities.currentGameLetter = "O";
		}
		else if(Mathf.Floor((levelIndexSum+1)/Utilities.levelsInGroup) == 15){
			Utilities.currentGameLetter = "P";
		}
		// Level number is 1-12 within the group. Example: 29 % 12 + 1 = 6.
		Utilities.currentGameNumber = ((levelIndexSum+1) % Utilities.levelsInGroup + 1) + string.Empty; 
		
        // BoardScene reads currentGameLetter, currentGameNumber and currentGameMode, so they must
        // be set before this post.
        NotificationCenter.Default().PostNotification(this, "OnLoadBoardScene", gameObject);
    }

//###############################################
//DESC: If the retry button is pressed
//PARA: None.
//RETURN: None.
//###############################################
    public void ButtonRetryPuzzle()
    {
		PlayClickSound();
        NotificationCenter.Default().PostNotification(this, "OnLoadBoardScene", gameObject);
    }
	
//###############################################
//DESC: If the main menu button is pressed
//PARA: None.
//RETURN: None.
//###############################################
	public void ButtonMainMenu()
	{
		PlayClickSound();
        NotificationCenter.Default().PostNotification(this, "OnLoadMenuScene", gameObject);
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
			GetComponent<AudioSource>().clip = clickSound;
			GetComponent<AudioSource>().Play();
		}
	}
}
