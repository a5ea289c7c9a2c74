using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// OnLoadMenuScene
// OnBoardWin
// OnTileClick
// OnTileDrag

public class BoardScene : MonoBehaviour
{
    //===============CLASS PUBLIC VARIABLES===============
    public string[,] board;
    /// <summary>
    /// Colour of the first tile in the path. Later tiles already this colour are not added.
    /// </summary>
    public Colors currentColor;
    /// <summary>
    /// Set once the board is won. This blocks further input and stops the countdown.
    /// </summary>
    public bool win;
	/// <summary>
	/// Guards against posting OnBoardLose more than once.
	/// </summary>
	public bool lose;
	public GameObject topMenu;
    public Color lineColor;
    public GameObject levelTitle,timerSlider;
    public Texture2D levelMap;
    public List<GameObject> tiles = new List<GameObject>();
    /// <summary>
    /// One PathObject per step, in drawing order. A double-use tile can appear twice.
    /// </summary>
    public List<GameObject> path = new List<GameObject>();

    //===============CLASS VARIABLES===============
    private AudioClip clickSound, winSound;
    private Sprite[] sprites;
    private Texture2D texture;

//###############################################
//DESC: Sets up the scene.
//PARA: None.
//RETURN: None.
//###############################################
    protected void Start()
    {
        // GetBoard reads levelMap and sets levelTime and levelTimeRemain, so it runs before the
        // timer setup below.
        board = GetBoard();
        
        //Load clicking and winning sounds
        clickSound = Resources.Load("Sounds/changed")  as AudioClip;
        winSound = Resources.Load("Sounds/cleared")  as AudioClip;
        
        //Load the sprites for tile graphics and animations
        sprites = Resources.LoadAll<Sprite>("Images/Sprites");
        
        //Generates the level graphic background
        Utilities.GenerateBackground();
        
        //Generates the tile game objects and populates the tiles list
        tiles = Utilities.GenerateBoard(board);

		// Texture used to draw the path lines
		texture = new Texture2D(1, 1);
		
		
		
		// Timed levels are selected with letters A-H. Here they are renamed to their timed group
		// I-P so the title and result index point at the timed levels. GetBoard already treats
		// each pair the same, so the order relative to it does not matter.
		if(Utilities.currentGameMode == "time"){
			if(Utilities.currentGameLetter == "A")
				Utilities.currentGameLetter = "I";
			else if(Utilities.currentGameLetter == "B")
				Utilities.currentGameLetter = "J";
			else if(Utilities.currentGameLetter == "C")
				Utilities.currentGameLetter = "K";
			else if(Utilities.currentGameLetter == "D")
				Utilities.currentGameLetter = "L";
			else if(Utilities.currentGameLetter == "E")
				Utilities.currentGameLetter = "M";
			else if(Utilities.currentGameLetter == "F")
				Utilities.currentGameLetter = "N";
			else if(Utilities.currentGameLetter == "G")
				Utilities.currentGameLetter = "O";
			else if(Utilities.currentGameLetter == "H")
				Utilities.currentGameLetter = "P";
		}
		
        //Set the title and box item according to the level description passed
        levelTitle.GetComponent<Text>().text = Utilities.currentGameLetter + "-" + Utilities.currentGameNumber + "-" + Utilities.currentGameMode;

        //Check which mode, timer or normal
        if(Utilities.currentGameMode == "normal"){
            //Hide the slider
            timerSlider.SetActive(false);
            
			//Set timers to 0
			Utilities.levelTime = 0;
			// Normal mode discards the times GetBoard set.
			Utilities.levelTimeRemain = 0;
        } else {
            //Initilize the slider
			timerSlider.GetComponent<Slider>().maxValue = Utilities.levelTime;
        }
        
        //Add observers for tile and drag clicking
        NotificationCenter.Default().AddObserver(this, "OnTileClick");
        NotificationCenter.Default().AddObserver(this, "OnTileDrag");
    }

    protected void Update()
    {
        // Resizes the camera view depending on board size
        Utilities.SetCamera(new Vector2(board.GetLength(1), board.GetLength(0)));
		
		//If countdown mode is active then decrements the timer by the elapsed time
        if(Utilities.currentGameMode == "time" && win == false){
            // The countdown stops once the board is won.
            Utilities.levelTimeRemain -= Time.deltaTime;
            
			//Update slider
            timerSlider.GetComponent<Slider>().value = Utilities.levelTimeRemain;
        
            // The lose flag makes the lose notification fire only on the first frame the time runs
            // out.
            if(Utilities.levelTimeRemain <= 0 && lose == false){
				lose = true;
                NotificationCenter.Default().PostNotification(this, "OnBoardLose");
            }
        }
    }

//###############################################
//DESC: Loops through the path to determine which lines to draw
//PARA: None.
//RETURN: None.
//###############################################
    protected void OnGUI()
    {
        // Each segment joins two consecutive path entries. A segment is skipped only when both
        // ends are teleport tiles, because that step is a jump.
        if(path.Count > 1){
            for(int i = 1; i < path.Count; i++){
                
                //If this isn't a teleport tile go get the lines to be drawn
                if(path[i-1].GetComponent<PathObject>().tile.GetComponent<TileObject>().type != Types.teleport
                || path[i].GetComponent<PathObject>().tile.GetComponent<TileObject>().type != Types.teleport){
                    // Convert world positions to screen position
                    Vector2 source      = Camera.main.WorldToScreenPoint(path[i-1].transform.position);
                    Vector2 destination = Camera.main.WorldToScreenPoint(path[i].transform.position);

                    // GUI coordinates run with the Y from top to bottom
                    source      = new Vector2(source.x - 5, source.y * -1 + Screen.height - 5);
                    // Screen space has Y upward from the bottom, while GUI space has Y downward
                    // from the top, so Y is flipped. Subtracting 5 centres the 10-pixel-thick line
                    // on the tile.
                    destination = new Vector2(destination.x - 5, destination.y * -1 + Screen.height - 5);

                    // Check if it should be drawn a outward rectangle or its upside down
                    //source y and destination y are the same
                    if(source.y == destination.y){
                        if(source.x > destination.x){
                            // Rect width must be positive, so the rect starts at the smaller X.
                            // The +10 extends it over the end tile's line width.
                            DrawQuad(new Rect(destination.x, destination.y, source.x -destination.x +10, 10));
                        }
                        else{
                            DrawQuad(new Rect(source.x, source.y, destination.x -source.x +10, 10));
                        }
                    }
                    else{
                        // Adjacency allows only horizontal or vertical steps, so unequal Y means a
                        // vertical segment.
                        if(source.y > destination.y){
                            DrawQuad(new Rect(destination.x, destination.y, 10, source.y -destination.y +10));
                        }
                        else{
                            DrawQuad(new Rect(source.x, source.y, 10, destination.y -source.y +10));
                        }
                    }

                }
            }
        }
		
		//Draws a line to indicate the last tile the player pressed
		if(path.Count != 0){
			Vector2 marker = Camera.main.WorldToScreenPoint(path[path.Count-1].transform.position);
			// A 30x30 marker is centred on the last path tile by offsetting 15 pixels.
			marker = new Vector2(marker.x - 15, marker.y * -1 + Screen.height - 15);
			DrawQuad(new Rect(marker.x, marker.y, 30, 30));
		}
    }

//###############################################
//DESC: When a tile is clicked called the TryDrawLine to add it to the path and draw the line if user selected a valid path
//PARA: None.
//RETURN: None.
//###############################################
    public void OnTileClick(Notification notification)
    {
        if(win == false){
            TryDrawLine(notification.data);
        }
    }

//###############################################
//DESC: When a tile is dragged over called the TryDrawLine to add it to the path and draw the line if user selected a valid path
//PARA: None.
//RETURN: None.
//###############################################
    public void OnTileDrag(Notification notification)
    {
        if(win == false){
            TryDrawLine(notification.data);
        }
    }
	
//###############################################
//DESC: If the back button is pressed
//PARA: None.
//RETURN: None.
//###############################################
	public void ButtonBack()
	{
		PlayClickSound();
        NotificationCenter.Default().PostNotification(this, "OnLoadMenuScene", gameObject);
	}
	
//###############################################
//DESC: If the reset button is pressed
//PARA: None.
//RETURN: None.
//###############################################
	public void ButtonReset()
	{
		PlayClickSound();
        NotificationCenter.Default().PostNotification(this, "OnLoadBoardScene", gameObject);
	}

//###############################################
//DESC: Checks the board tiles if they all match the user's color and post the OnBoardWin notification
//PARA: None.
//RETURN: None.
//###############################################
    public void CheckForWin()
    {
        win = true;
        
        foreach(GameObject element in tiles){
            if(element.GetComponent<TileObject>().color != currentColor && element.GetComponent<TileObject>().color != Colors.grey){
                win = false;
            }
        }
        if(win){
            
            PlayWinSound();
            
			//Rotate the tiles for game win animation
            foreach(GameObject element in tiles){
                element.GetComponent<TileObject>().targetRotation = Quaternion.Euler(0,0,180);
            }
            
            NotificationCenter.Default().PostNotification(this, "OnBoardWin");
        }
    }

//################################################
//DESC: Adds the tile to the path and calls for the line to be drawn if user selected a path
//PARA: tileGameObject -- GameObject -- Tile to check
//RETURN: None.
//###############################################
    public void TryDrawLine(GameObject tileGameObject)
    {
        // The first tile sets the colour. Every later tile must differ in colour from it (or be
        // grey), must not exceed its allowed visits, and must be 4-way adjacent to the last path
        // entry.
        TileObject tileObject = tileGameObject.GetComponent<TileObject>();
		
		//If the user hasn't drawn anything 
        if(path.Count == 0)
		{
			//Can't start in a teleport tile
            if(tileObject.type == Types.normal){
				DrawLine(tileGameObject);
				UpdateTile(tileGameObject);
                currentColor = tileObject.color;
				
				//Set color of lines
				if(tileObject.color == Colors.orange){
					lineColor = new Vector4(1f,0.71f,0.28f,1f);
				}
				else{
					lineColor = new Vector4(0.28f,0.57f,1f,1f);
				}
				// The single-pixel texture is the fill for every GUI.Box drawn in DrawQuad.
				texture.SetPixel(0, 0, lineColor);
				texture.Apply();
            }
			
        }
        //Check that the tile isn't already the user's color or is grey
        else if(tileObject.color != currentColor || tileObject.color == Colors.grey)
        {
			//Check if the tile is already in the list
			int occurence = 0;
			foreach(GameObject element in path){
				// Tiles are matched by world position. Regular and teleport tiles may appear once,
				// double-use tiles twice.
				if(element.GetComponent<PathObject>().tile.transform.position == tileGameObject.transform.position)
					occurence++;
			}
			
			//If we've already drawn a line on it or it's a teleport if so we're not going to add it
			if(((tileObject.type == Types.normal) && (occurence == 0)) ||
                ((tileObject.type == Types.teleport) && (occurence == 0)) || 
                ((tileObject.type == Types.doubleUse) && (occurence < 2)))
            {
				//Make sure the new tile is directly adjacent to the previous tile
                if((path[path.Count-1].GetComponent<PathObject>().position.y == tileObject.position.y && path[path.Count-1].GetComponent<PathObject>().position.x - 1 == tileObject.position.x) ||
					(path[path.Count-1].GetComponent<PathObject>().position.y == tileObject.position.y && path[path.Count-1].GetComponent<PathObject>().position.x + 1 == tileObject.position.x) ||
					(path[path.Count-1].GetComponent<PathObject>().position.x == tileObject.position.x && path[path.Count-1].GetComponent<PathObject>().position.y - 1 == tileObject.position.y) ||
                    (path[path.Count-1].GetComponent<PathObject>().position.x == tileObject.position.x && path[path.Count-1].GetComponent<PathObject>().position.y + 1 == tileObject.position.y))
                {
                    //Don't let the user go back over the tile they just drew on
                    if(path.Count > 2){
                        // Rejects stepping straight back onto the tile before the last one.
                        if(path[path.Count-2].GetComponent<PathObject>().tile.GetComponent<TileObject>().position != tileGameObject.GetComponent<TileObject>().position){
                            
                            DrawLine(tileGameObject);
                            UpdateTile(tileGameObject);
							
							//Update the second teleport tile because you only touch just one
							if(tileObject.type == Types.teleport){
								foreach(GameObject element in tiles){
									if(element.GetComponent<TileObject>().type == Types.teleport){
										if(tileObject.position != element.GetComponent<TileObject>().position){
											DrawLine(element);
											UpdateTile(element);
										}
									}
								}
							}
                        }
                    }
                    else{
                        
                        DrawLine(tileGameObject);
                        UpdateTile(tileGameObject);
						
						//Update the second teleport tile because you only touch just one
						if(tileObject.type == Types.teleport){
							foreach(GameObject element in tiles){
								if(element.GetComponent<TileObject>().type == Types.teleport){
									if(tileObject.position != element.GetComponent<TileObject>().position){
										DrawLine(element);
										UpdateTile(element);
									}
								}
							}
						}
                    }
                }
            }
        }
        
        // Runs after every input, even when the tile was rejected.
        CheckForWin();
    }

//################################################
//DESC: Draws the lines on screen
//PARA: position -- Rect -- Screen area of the graphic to be drawn
//RETURN: None.
//###############################################
	public void DrawQuad(Rect position)
	{
        // This sets the shared skin's box background, which affects every GUI.Box drawn
        // afterwards.
        GUI.skin.box.normal.background = texture;
        GUI.Box(position, GUIContent.none);
	}

//###############################################
//DESC: Creates a path object for the tile and adds it to the path list
//PARA: tileGameObject -- GameObject -- TileObject we need to create a path from
//RETURN: None.
//###############################################
    public void DrawLine(GameObject tileGameObject)
    {
        TileObject tile = tileGameObject.GetComponent<TileObject>();
        GameObject newPath = new GameObject("Path");
		
        // The path object sits at the tile's world position, which OnGUI projects to screen space.
        newPath.transform.position = tile.gameObject.transform.position;
		
        newPath.AddComponent<PathObject>();
        newPath.GetComponent<PathObject>().position = tile.position;
        newPath.GetComponent<PathObject>().tile = tileGameObject;
		
        path.Add(newPath);
    }

//###############################################
//DESC: Update the tile to be either orange or blue
//PARA: tileGameObject -- GameObject -- Tile to check
//RETURN: None.
//###############################################
    public void UpdateTile(GameObject tileGameObject)
    {
        TileObject tile = tileGameObject.GetComponent<TileObject>();
		PlayClickSound();
		
		//If it's a regular tile we change the sprite object representation and the color
        if(tile.type == Types.normal){
            // Only regular tiles change colour: grey becomes orange, orange becomes blue, and blue
            // stays blue. The sprite indices depend on the order LoadAll returns.
            if(tile.color == Colors.grey){
                tile.color = Colors.orange;
                tileGameObject.GetComponent<SpriteRenderer>().sprite = sprites[5];
            }
            else if(tile.color == Colors.orange){
                tile.color = Colors.blue;
                tileGameObject.GetComponent<SpriteRenderer>().sprite = sprites[4];
            }
        }
        
        //Instructs the tile to go into a rotation animation
        tile.rotate();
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

//###############################################
//DESC: Checks if sound is on and plays the win sound
//PARA: None.
//RETURN: None.
//###############################################
	public void PlayWinSound()
	{
		//Play the win sound
		if(PlayerPrefs.GetString("settings-sounds","on") == "on"){
			GetComponent<AudioSource>().clip = winSound;
			GetComponent<AudioSource>().Play();
		}
	}

//###############################################
//DESC: Gets the level map from the assets texture and returns a 2D array board with colors wrtten
//PARA: None.
//RETURN: String -- A 2D board grid
//###############################################
    public string[,] GetBoard()
    {
		int i = 0, j = 0;
        string[,] tmpBoard = new string[0,0];
		int imageOffset = 0;	
		// Each level occupies a 20-pixel-wide strip of the map. Level 1 starts at x = 1 and level
		// 2 at x = 21.
		int xOffset = (int.Parse(Utilities.currentGameNumber)*20)-19; // Determines where to start reading in the x
		// Determines where to start reading in the y
		if(Utilities.currentGameLetter == "A" || Utilities.currentGameLetter == "I"){
			Utilities.levelTime = 10; // level time
			Utilities.levelTimeRemain = 10;
			imageOffset  = 0;
			tmpBoard = new string[4, 6];
		}
		else if(Utilities.currentGameLetter == "B" || Utilities.currentGameLetter == "J"){
			Utilities.levelTime = 12; // level time
			Utilities.levelTimeRemain = 12;
			imageOffset  = 14;
			tmpBoard = new string[6, 6];
		}
		else if(Utilities.currentGameLetter == "C" || Utilities.currentGameLetter == "K"){
			Utilities.levelTime = 14; // level time
			Utilities.levelTimeRemain = 14;
			imageOffset  = 28;
			tmpBoard = new string[6, 8];
		}
		else if(Utilities.currentGameLetter == "D" || Utilities.currentGameLetter == "L"){
			Utilities.levelTime = 16; // level time
			Utilities.levelTimeRemain = 16;
			imageOffset  = 42;
			tmpBoard = new string[8, 10];
		}
		else if(Utilities.currentGameLetter == "E" || Utilities.currentGameLetter == "M"){
			Utilities.levelTime = 18; // level time
			Utilities.levelTimeRemain = 18;
			imageOffset  = 56;
			tmpBoard = new string[8, 12];
		}
		else if(Utilities.currentGameLetter == "F" || Utilities.currentGameLetter == "N"){
			Utilities.levelTime = 20; // level time
			Utilities.levelTimeRemain = 20;
			imageOffset  = 70;
			tmpBoard = new string[10, 14];
		}
		else if(Utilities.currentGameLetter == "G" || Utilities.currentGameLetter == "O"){
			Utilities.levelTime = 25; // level time
			Utilities.levelTimeRemain = 25;
			imageOffset  = 84;
			tmpBoard = new string[10, 16];
		}
		else if(Utilities.currentGameLetter == "H" || Utilities.currentGameLetter == "P"){
			Utilities.levelTime = 30; // level time
			Utilities.levelTimeRemain = 30;
			imageOffset  = 98;
			tmpBoard = new string[12, 18];
		}
		
		for(i = 0; i < tmpBoard.GetLength(1); i++){
			for(j = 0; j < tmpBoard.GetLength(0); j++){
				// Row j is read downward from y = 124 - imageOffset. Example: group C reads row 0
				// at y = 96. Colours must match exactly; any other pixel becomes a blank "   "
				// cell.
				if(levelMap.GetPixel(i+xOffset, 125-j-imageOffset-1) == new Color(0f/255,102f/255,255f/255,255f/255)){
					tmpBoard[j, i] = "blu";
				}
				else if(levelMap.GetPixel(i+xOffset, 125-j-imageOffset-1) == new Color(255f/255,153f/255,0f/255,255f/255)){
					tmpBoard[j, i] = "ora";
				}
				else if(levelMap.GetPixel(i+xOffset, 125-j-imageOffset-1) == new Color(255f/255,0f/255,0f/255,255f/255)){
					tmpBoard[j, i] = "tel";
				}
				else if(levelMap.GetPixel(i+xOffset, 125-j-imageOffset-1) == new Color(204f/255,0f/255,255f/255,255f/255)){
					tmpBoard[j, i] = "dou";
				}
				else{
					tmpBoard[j, i] = "   ";
				}
			}
		}
		// Timed levels reuse the normal map turned 180 degrees. Cell (j, i) takes cell (rows-1-j,
		// cols-1-i).
		if(Utilities.currentGameMode == "time"){
			string[,] rotatedBoard = new string[tmpBoard.GetLength(0), tmpBoard.GetLength(1)];
			for(i = 0; i < tmpBoard.GetLength(1); i++){
				for(j = 0; j < tmpBoard.GetLength(0); j++){
					rotatedBoard[j,i] = tmpBoard[tmpBoard.GetLength(0)-j-1, tmpBoard.GetLength(1)-i-1];
				}
			}
			tmpBoard = rotatedBoard;
		}
		
		return tmpBoard;
    }
}
