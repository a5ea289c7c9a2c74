using UnityEngine;

/// <summary>
/// One step of the drawn path: the board cell (column, row) and the tile it stands on.
/// </summary>
public class PathObject : MonoBehaviour {
	
	public Vector2 position;
	public GameObject tile;
}
