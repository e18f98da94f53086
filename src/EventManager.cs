using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands each raised event to the listeners of its type, in the order they were added. It lives
/// on Main, so a reloaded scene starts with a new manager and no listeners.
/// </summary>
public class EventManager : GenericSingleton<EventManager> {

	public delegate void EventDelegate<T>(T e) where T : GameEventType.GameEvent;

	private Dictionary<Type, List<Action<GameEventType.GameEvent>>> listeners = new Dictionary<Type, List<Action<GameEventType.GameEvent>>>();

	public void AddListener<T>(EventDelegate<T> handler) where T : GameEventType.GameEvent {
		List<Action<GameEventType.GameEvent>> list;
		if(!listeners.TryGetValue(typeof(T), out list)) {
			list = new List<Action<GameEventType.GameEvent>>();
			listeners[typeof(T)] = list;
		}
		list.Add(e => handler((T)e));
	}

	public void TriggerEvent(GameEventType.GameEvent e) {
		List<Action<GameEventType.GameEvent>> list;
		if(listeners.TryGetValue(e.GetType(), out list)) {
			// A copy, so a listener added while the event runs waits for the next one.
			foreach(Action<GameEventType.GameEvent> listener in list.ToArray()) {
				listener(e);
			}
		}
	}
}
