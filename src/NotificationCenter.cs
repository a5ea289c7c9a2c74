using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands notifications to the observers of their name through SendMessage. An observer whose object was
/// destroyed with its scene is dropped.
/// </summary>
public class NotificationCenter {
	
	private static NotificationCenter defaultCenter;
	private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();
	
	// The one instance
	public static NotificationCenter Default()
	{
		if(defaultCenter == null)
			defaultCenter = new NotificationCenter();
		
		return defaultCenter;
	}
	
	// Add an observer of a notification name
	public void AddObserver(Component observer, string name)
	{
		if(!observers.ContainsKey(name))
			observers[name] = new List<Component>();
		
		observers[name].Add(observer);
	}
	
	// Post a notification without data
	public void PostNotification(Component sender, string name)
	{
		PostNotification(sender, name, null);
	}
	
	// Post a notification to every observer of its name
	public void PostNotification(Component sender, string name, GameObject data)
	{
		if(!observers.ContainsKey(name))
			return;
		
		Notification notification = new Notification(sender, name, data);
		
		// A copy, because a receiver may load a scene or add observers
		foreach(Component observer in observers[name].ToArray())
		{
			// Destroyed objects compare equal to null
			if(observer == null)
				observers[name].Remove(observer);
			else
				observer.SendMessage(name, notification);
		}
	}
}
