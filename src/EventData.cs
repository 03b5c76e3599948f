/*
 * One listener of EventManager: the GameObject that owns it and the action to run with the poster.
 * The action runs only while that GameObject exists and is active in the hierarchy, so pooled or
 * hidden objects hear nothing until they are shown again, and destroyed ones are dropped.
 */
using System;
using UnityEngine;

public class EventData
{
    public GameObject gameObject;
    public Action<Component> action;

    public EventData(GameObject gameObject, Action<Component> action)
    {
        this.gameObject = gameObject;
        this.action = action;
    }

    public bool IsGone => gameObject == null;

    public bool IsListening => !IsGone && gameObject.activeInHierarchy;
}
