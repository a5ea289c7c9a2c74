/*
 * Carries one posted event: the sending component, the event name and an optional game object,
 * which is null when omitted.
 */
using UnityEngine;

public class Notification {
	
	public Component sender;
	public string name;
	public GameObject data;
	
	
	public Notification(Component sender, string name)
	{
		this.sender = sender;
		this.name = name;
		this.data = null;
	}
	
	public Notification(Component sender, string name, GameObject data)
	{
		this.sender = sender;
		this.name = name;
		this.data = data;
	}
}
