/*
 * The game's one event registry. Every key type (ConstValue's Event* ints, GameEvent,
 * Define.EventName, MessageCode, EventType, EventKey) is turned into its int value, so keys that
 * name the same happening share a value and meet here: a post reaches every listener of that
 * happening whichever key type it was registered with. Listeners run in the order they were added;
 * those whose GameObject is inactive are skipped and those whose GameObject is gone are dropped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventManager
{
    private static EventManager instance;
    public static EventManager Instance => instance ?? (instance = new EventManager());

    Dictionary<int, List<EventData>> listeners = new Dictionary<int, List<EventData>>();

    public void AddListener(int key, EventData eventData)
    {
        if (!listeners.ContainsKey(key))
            listeners.Add(key, new List<EventData>());
        listeners[key].Add(eventData);
    }

    public void AddListener<T>(T key, EventData eventData) where T : Enum
    {
        AddListener(Convert.ToInt32(key), eventData);
    }

    public void EventPost(int key, Component poster = null)
    {
        if (!listeners.ContainsKey(key))
            return;

        // A copy, so listeners added or dropped while posting don't disturb this round.
        List<EventData> eventDatas = listeners[key];
        eventDatas.RemoveAll(eventData => eventData.IsGone);
        foreach (EventData eventData in eventDatas.ToArray())
        {
            if (eventData.IsListening)
                eventData.action(poster);
        }
    }

    public void EventPost<T>(T key, Component poster = null) where T : Enum
    {
        EventPost(Convert.ToInt32(key), poster);
    }
}
