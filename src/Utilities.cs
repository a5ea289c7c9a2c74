using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static state shared across scenes, plus board and camera helpers and saved progress.
/// </summary>
public class Utilities {
	
	public static string currentGameMode = string.Empty;
	public static string currentGameLetter = string.Empty;
	public static string currentGameNumber = string.Empty;
	public static float levelTime = 0.0f;
	public static float levelTimeRemain = 0.0f;
	public static bool gameWon = false;
	
	// Load all sprites found on "Images/Sprites" directory
	public static Sprite[] tiles = Resources.LoadAll<Sprite>("Images/Sprites");
	
	// Levels in a group
	public static int levelsInGroup = 12;
	
	
	// Generate Background
	public static void GenerateBackground()
	{
		// For each column (-20x to 20x)
		for(int x=-20; x <= 20; x++)
		{
			// For each row (-20y to 20y)
			for(int y=-20; y <= 20; y++)
			{		
				// Create a tile
				GameObject tileObject = new GameObject("TileBackground");
				// A 41x41 grid with 2.05 spacing, spanning -41 to 41 units on each axis.
				tileObject.transform.position = new Vector3(x*2.05f, y*2.05f, 0.0f);
			
				tileObject.AddComponent<SpriteRenderer>();
				tileObject.GetComponent<SpriteRenderer>().sprite = tiles[17];
			}
		}
	}
	
	// Generate Board
	public static List<GameObject> GenerateBoard(string[,] board)
	{
		List<GameObject> gameObjects = new List<GameObject>();
		
		// For each column
		for(int x=0; x < board.GetLength(1); x++)
		{
			// For each row
			for(int y=0; y < board.GetLength(0); y++)
			{
				// Create a tile
				GameObject tileObject = new GameObject("Tile");
				
				// "   " (three spaces) is an empty cell. It still creates a bare GameObject, which
				// is not returned.
				if(board[y,x] != "   ")
				{
					// The board is indexed [row, column] and uses integer division. Width 4: x=0
					// gives -2.05, x=3 gives 4.1. Rows are flipped so row 0 is on top. Height 4,
					// y=0 gives 6.15.
					tileObject.transform.position = new Vector3((x-board.GetLength(1)/2) * 2.05f + 2.05f, (-y+board.GetLength(0)/2) * 2.05f + 2.05f, 0.0f);
						
					tileObject.AddComponent<SpriteRenderer>();
					tileObject.AddComponent<TileObject>();
					tileObject.AddComponent<BoxCollider>();
				}
				
				// Any other non-blank code gets components but no sprite, keeping the enum
				// defaults blue and normal.
				if(board[y,x] == "blu")
				{
					tileObject.GetComponent<SpriteRenderer>().sprite = tiles[4];
					tileObject.GetComponent<TileObject>().color = Colors.blue;
					tileObject.GetComponent<TileObject>().type = Types.normal;
				}
				else if(board[y,x] == "ora")
				{
					tileObject.GetComponent<SpriteRenderer>().sprite = tiles[5];
					tileObject.GetComponent<TileObject>().color = Colors.orange;
					tileObject.GetComponent<TileObject>().type = Types.normal;
				}
				else if(board[y,x] == "tel")
				{
					tileObject.GetComponent<SpriteRenderer>().sprite = tiles[6];
					tileObject.GetComponent<TileObject>().color = Colors.grey;
					tileObject.GetComponent<TileObject>().type = Types.teleport;
					
					GameObject iconObject = new GameObject("Icon-Teleport");
					// z = -1 puts the icon in front of its tile, because the camera sits at z =
					// -10.
					iconObject.transform.position = new Vector3((x-board.GetLength(1)/2) * 2.05f + 2.05f, (-y+board.GetLength(0)/2) * 2.05f + 2.05f, -1.0f);
					
					iconObject.AddComponent<SpriteRenderer>();
					iconObject.GetComponent<SpriteRenderer>().sprite = tiles[7];
				}
				else if(board[y,x] == "dou")
				{
					tileObject.GetComponent<SpriteRenderer>().sprite = tiles[6];
					tileObject.GetComponent<TileObject>().color = Colors.grey;
					tileObject.GetComponent<TileObject>().type = Types.doubleUse;
					
					GameObject iconObject = new GameObject("Icon-Double");
					iconObject.transform.position = new Vector3((x-board.GetLength(1)/2) * 2.05f + 2.05f, (-y+board.GetLength(0)/2) * 2.05f + 2.05f, -1.0f);
					
					iconObject.AddComponent<SpriteRenderer>();
					iconObject.GetComponent<SpriteRenderer>().sprite = tiles[8];
				}
				
				if(board[y,x] != "   ")
				{
					// Stored as (column, row), the reverse of the array order.
					tileObject.GetComponent<TileObject>().position = new Vector2(x, y);
					tileObject.GetComponent<BoxCollider>().size = new Vector3(2.05f, 2.05f, 1.0f);
					gameObjects.Add(tileObject);
				}
			}
		}
		
		return gameObjects;
	}
	
	// Generate Menu
	public static void GenerateMenu(GameObject[] buttons)
	{
	}
	
	// Set camera position and zoom
	public static void SetCamera(Vector2 boardSize)
	{
		Vector3 newPos = new Vector3(0.0f, 0.0f, -10.0f);
		
		// For 4x4: 2.05*4/2+2 = 6.1, times 1.25 = 7.625, margin 1.525. Position becomes x 1.025, y
		// 2.05+1.025+1.525 = 4.6.
		Camera.main.orthographicSize = 2.05f * boardSize.y/2.0f + 2.0f;
		Camera.main.orthographicSize *= 1.25f;
		float safeMargin = Camera.main.orthographicSize * 0.2f;
		
			
		if(boardSize.x % 2 == 0)
			newPos.x = 1.025f;
		else
			newPos.x = 2.05f;
			
		if(boardSize.y % 2 != 0)
			newPos.y = 2.05f + safeMargin;
		else
			newPos.y = 2.05f + 1.025f + safeMargin;
			
		
		Camera.main.transform.position = newPos;
	}
	
	
	// Check if a level is unlocked
	public static bool CanAccessLevel(int index)
	{
		// Requires the key to exist and the index to be below its length. A missing key yields ""
		// and indexing throws.
		string str = PlayerPrefs.GetString("levelAccess");
		
		if(str[index].ToString() == "0")
			return false;
			
		return true;
	}
	
	// Check if a level group is unlocked
	public static bool CanAccessLevelGroup(int index)
	{
		string str = PlayerPrefs.GetString("levelAccess");
		
		// First level of the group
		if(str[index * levelsInGroup].ToString() == "0")
			return false;
			
		return true;
	}
	
	// Check if a level is completed
	public static bool HasClearLevel(int index)
	{
		string str = PlayerPrefs.GetString("levelClear");
		
		if(str[index].ToString() == "0")
			return false;
			
		return true;
	}
	
	// Grant access to a level
	public static void GrantAccessLevel(int index)
	{
		string str = PlayerPrefs.GetString("levelAccess");
		
		// Remove and Insert together replace one character in place.
		str = str.Remove(index, 1);
		str = str.Insert(index, "1");
		PlayerPrefs.SetString("levelAccess", str);
		PlayerPrefs.Save();
	}
	
	// Flag a level as completed
	public static void SetClearLevel(int index)
	{
		string str = PlayerPrefs.GetString("levelClear");
		
		str = str.Remove(index, 1);
		str = str.Insert(index, "1");
		PlayerPrefs.SetString("levelClear", str);
		PlayerPrefs.Save();
	}
	
	// Sets a time recoord for specified level
	public static void SetLevelTime(int index, float time)
	{
		// Not saved here. It persists on the next PlayerPrefs.Save or on quit.
		PlayerPrefs.SetFloat("level-" + index, time);
	}
	
	// Gets the time record for specified level
	public static float GetLevelTime(int index)
	{
		// 0 means no record.
		return PlayerPrefs.GetFloat("level-" + index, 0.0f);
	}
	
	// Returns quantity of levels completed
	public static int LevelClearedSum(string gameMode)
	{
		string str = PlayerPrefs.GetString("levelClear");
		string str2;
		
		// The first 96 characters are normal mode and the next 96 are time mode. Any value other
		// than "normal" counts time mode.
		if(gameMode == "normal")
			str2 = str.Substring(0, 24 * 4);
			else
			str2 = str.Substring(24 * 4, 24 * 4);
		
		return CountStringOccurrences(str2, "1");
	}
	
	// Counts the quantity of occurences of a given pattern
	public static int CountStringOccurrences(string text, string pattern) {
	    // Loop through all instances of the string 'text'.
	    int count = 0;
	    int i = 0;
	    // Counts non-overlapping matches, moving past each one.
	    while((i = text.IndexOf(pattern, i)) != -1) {
	        i += pattern.Length;
	        count++;
	    }
	    return count;
	}
	
	// Verify if player got some achievement
	public static void CheckForAchievements()
	{
		// 10 levels of normal mode completed
		if(Utilities.LevelClearedSum("normal") == 10)
			UnlockAchivement("NEW_ACHIEVEMENT_1_0");
	
		// 25 levels of normal mode completed
		if(Utilities.LevelClearedSum("normal") == 25)
			UnlockAchivement("NEW_ACHIEVEMENT_1_1");
			
		// 50 levels of normal mode completed
		if(Utilities.LevelClearedSum("normal") == 50)
			UnlockAchivement("NEW_ACHIEVEMENT_1_2");
			
		// 96 levels of normal mode completed
		if(Utilities.LevelClearedSum("normal") == 96)
			UnlockAchivement("NEW_ACHIEVEMENT_1_3");
		
		// 10 levels of time mode completed
		if(Utilities.LevelClearedSum("time") == 10)
			UnlockAchivement("NEW_ACHIEVEMENT_1_4");
	
		// 25 levels of time mode completed
		if(Utilities.LevelClearedSum("time") == 25)
			UnlockAchivement("NEW_ACHIEVEMENT_1_5");
			
		// 50 levels of time mode completed
		if(Utilities.LevelClearedSum("time") == 50)
			UnlockAchivement("NEW_ACHIEVEMENT_1_6");
			
		// 96 levels of time mode completed
		if(Utilities.LevelClearedSum("time") == 96)
			UnlockAchivement("NEW_ACHIEVEMENT_1_7");
		
		// Every time mode level completed in less than 900 seconds in total
		float totalTime = 0;
		// Time-mode records are indices 96–191. A missing record adds 1000, so any unfinished
		// level keeps the total above 900.
		for(int i=0;i < 96; i++)
		{
			if(Utilities.GetLevelTime(i+96) == 0)
				totalTime += 1000;
				
			totalTime += Utilities.GetLevelTime(i+96);
		}
			
		if(totalTime < 900)
			UnlockAchivement("NEW_ACHIEVEMENT_1_8");
	}	
	
	
	// Unlock an achievement
	public static void UnlockAchivement(string id)
	{
		// Without an initialized Steam, achievements are silently skipped.
		if(SteamManager.Initialized) 
		{
			Steamworks.SteamUserStats.RequestCurrentStats();
			Steamworks.SteamUserStats.SetAchievement(id);
			Steamworks.SteamUserStats.StoreStats();
			
			Steamworks.SteamAPI.RunCallbacks();
		}
	}
}
