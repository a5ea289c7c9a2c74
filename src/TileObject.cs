/*
 * Holds a tile's colour, kind and grid cell. It posts OnTileClick on a press and OnTileDrag on a
 * hover with the left button held, and it turns toward the rotation that rotate sets.
 */
using UnityEngine;

public class TileObject : MonoBehaviour {
	
	public Colors color;
	public Types type;
	public Vector2 position;
	public Quaternion targetRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
	
	// Initialization
	protected void Start()
	{
		
	}
	
	// Update
	protected void Update()
	{
		Quaternion rotation = transform.rotation;
		// Compares only the quaternion z values. For 90 degrees the target is about 0.707. Below
		// that the tile spins at 1000 degrees per second, and past it the tile snaps to the
		// target.
		if(rotation.z < targetRotation.z)
			transform.Rotate(0.0f, 0.0f, 1000.0f * Time.deltaTime);
		else if(transform.rotation.z > targetRotation.z)
			transform.rotation = targetRotation;
	}
	
	// Notify tile over
	protected void OnMouseOver()
	{
		if(Input.GetMouseButton(0))
			NotificationCenter.Default().PostNotification(this, "OnTileDrag", gameObject);
	}
	
	// Notify tile click
	protected void OnMouseDown()
	{
		NotificationCenter.Default().PostNotification(this, "OnTileClick", gameObject);
	}
	
	// Rotates the tile
	public void rotate()
	{
		targetRotation = Quaternion.Euler(0.0f, 0.0f, 90.0f);
	}
}
