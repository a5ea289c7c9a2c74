using UnityEngine;
using Steamworks;

public class SteamScript : MonoBehaviour {
	
	//Temporary bool variable to ease testing 
	public bool Check_It = false;
	
	private void Start(){
		// Same Steam gate as Utilities.UnlockAchivement.
		if (SteamManager.Initialized)
		{
		
		}
	} 
}
