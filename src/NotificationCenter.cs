using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Message hub of a scene: observers register for a name, and a post sends that name as a message
/// to each of them with a Notification. It lives on a scene object, so a scene load clears it.
/// </summary>
public class NotificationCenter : MonoBehaviour
{
    private static NotificationCenter defaultCenter = null;

    public static NotificationCenter DefaultCenter
    {
        get
        {
            if (null == defaultCenter)
            {
                GameObject notificationObject = new GameObject("Default Notification Center");
                defaultCenter = notificationObject.AddComponent<NotificationCenter>();
            }
            return defaultCenter;
        }
    }

    Dictionary<string, List<Component>> notifications = new Dictionary<string, List<Component>>();

    public void AddObserver(Component observer, string name)
    {
        List<Component> observers;
        if (!notifications.TryGetValue(name, out observers))
        {
            observers = new List<Component>();
            notifications[name] = observers;
        }
        // An observer is registered once per name, so a post reaches it once.
        if (!observers.Contains(observer))
        {
            observers.Add(observer);
        }
    }

    public void PostNotification(Component aSender, string aName)
    {
        PostNotification(aSender, aName, null);
    }

    public void PostNotification(Component aSender, string aName, Hashtable aData)
    {
        PostNotification(new Notification(aSender, aName, aData));
    }

    public void PostNotification(Notification aNotification)
    {
        List<Component> observers;
        if (!notifications.TryGetValue(aNotification.name, out observers))
        {
            return;
        }

        // Destroyed observers are dropped; the rest get the message from a copy of the list, so
        // an observer may add observers while it handles it.
        observers.RemoveAll(observer => null == observer);
        List<Component> receivers = new List<Component>(observers);
        for (int i = 0; i < receivers.Count; i++)
        {
            if (null != receivers[i])
            {
                receivers[i].SendMessage(aNotification.name, aNotification);
            }
        }
    }

    public class Notification
    {
        public Component sender;
        public string name;
        public Hashtable data;

        public Notification(Component aSender, string aName, Hashtable aData)
        {
            sender = aSender;
            name = aName;
            data = aData;
        }
    }
}
