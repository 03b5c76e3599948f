/*
 * Keeps a persistent, lazily created registry that maps event names to multicast delegates.
 * Listeners are added or removed per name, EventPost invokes the delegate stored for that name,
 * and RemoveEvent drops the name entirely. Once the component is disabled, the registry is cleared
 * and Instance returns null for the rest of the run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ObserverManager : MonoBehaviour
{
    // --------------------------------------
    /// <summary>
    /// Value Field and Properties
    /// </summary>
    // --------------------------------------

    public delegate void EventHandler(string eventName, Component eventPoster = null);


    Dictionary<string, EventHandler> eventHandlerDic = new Dictionary<string, EventHandler>();


    /// <summary>
    /// The instance.
    /// </summary>
    static ObserverManager instance;
    static bool isHasBeenDestroy = false;
    public static ObserverManager Instance
    {
        get
        {

            // Set in OnDisable and never reset, so after teardown callers get null instead of a
            // newly spawned manager.
            if (isHasBeenDestroy) return null;

            if (instance == null)
            {

                // Creates a fresh GameObject carrying this component; InstanceInit then registers
                // it and keeps it across scene loads.
                GameObject newGameobject = new GameObject("ObserverManager", typeof(ObserverManager));
                ObserverManager returnValue = newGameobject.GetComponent<ObserverManager>();
                returnValue.InstanceInit();
                return returnValue;
            }
            else
                return instance;
        }
    }

    public void InstanceInit()
    {
        if (instance)
            DestroyImmediate(gameObject);
        else
            instance = this;

        DontDestroyOnLoad(gameObject);
    }

    public void AddListener(string eventName, EventHandler handlingEvent)
    {
        if (!eventHandlerDic.ContainsKey(eventName))
        {
            // Each name starts with an empty default handler, so removing every added listener
            // still leaves a non-null delegate for EventPost to invoke.
            EventHandler newHandler = new EventHandler(DefaultEventHandler);
            eventHandlerDic.Add(eventName, newHandler);

            eventHandlerDic[eventName] += handlingEvent;
        }
        else eventHandlerDic[eventName] += handlingEvent;

    }
    void DefaultEventHandler(string eventName, Component eventPoster = null)
    { }

    public void RemoveListener(string eventName, EventHandler handlingEvent)
    {
        if (!eventHandlerDic.ContainsKey(eventName)) return;

        if (handlingEvent != null)
            eventHandlerDic[eventName] -= handlingEvent;
    }

    public void EventPost(string eventName, Component eventPoster = null)
    {
        if (!eventHandlerDic.ContainsKey(eventName)) return;

        // Handlers run synchronously in the order they were added, starting with the empty
        // default.
        eventHandlerDic[eventName](eventName, eventPoster);
    }



    public void RemoveEvent(string eventName)
    {
        if (!eventHandlerDic.ContainsKey(eventName)) return;

        eventHandlerDic.Remove(eventName);
    }

    private void OnDisable()
    {
        eventHandlerDic.Clear();
        isHasBeenDestroy = true;
    }

    /// <summary>
    /// Takes a single string parameter so it can be wired to a UnityEvent in the Inspector.
    /// </summary>
    public void EventPostFromInspector(string eventName)
    {
        EventPost(eventName);
    }



}
