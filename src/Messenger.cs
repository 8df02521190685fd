/*
 * A global event bus keyed by string. Each name holds one multicast delegate: Delegate.Combine
 * adds listeners to it, Delegate.Remove takes them out, and the entry is dropped once empty.
 * Broadcast casts the entry to the callback type matching its argument count and types. When
 * nothing is stored or the types differ, that cast yields null and nothing is called. Listeners
 * run synchronously in the order they were added.
 */
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

/// <summary>
/// Global events by name: listeners are kept per event name and called by Broadcast.
/// </summary>
public static class Messenger
{
	/// <summary>
	/// Public, so other code can check for a name, as MiniGalleryController does before removing
	/// its listener.
	/// </summary>
	public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	//---------------------------------------------
	// Listener region
	private static void OnListenerAdding(string eventType, Delegate listener)
	{
		Delegate d;
		// When the name is absent, d stays null and Combine(null, listener) returns listener,
		// which starts the entry. Adding a listener of another delegate type under a used name
		// throws, since Combine needs equal types.
		eventTable.TryGetValue(eventType, out d);
		eventTable[eventType] = Delegate.Combine(d, listener);
	}

	private static void OnListenerRemoving(string eventType, Delegate listener)
	{
		Delegate d;
		if(!eventTable.TryGetValue(eventType, out d)) {
			return;
		}
		// Remove takes out only the last occurrence, so a listener added twice still runs once
		// after one removal.
		d = Delegate.Remove(d, listener);
		// Removing the last listener yields null; dropping the key then keeps ContainsKey false
		// for that name.
		if(d == null) {
			eventTable.Remove(eventType);
		} else {
			eventTable[eventType] = d;
		}
	}

	public static void AddListener(string eventType, Callback handler) { OnListenerAdding(eventType, handler); }
	public static void AddListener<T>(string eventType, Callback<T> handler) { OnListenerAdding(eventType, handler); }
	public static void AddListener<T, U>(string eventType, Callback<T, U> handler) { OnListenerAdding(eventType, handler); }
	public static void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler) { OnListenerAdding(eventType, handler); }

	public static void RemoveListener(string eventType, Callback handler) { OnListenerRemoving(eventType, handler); }
	public static void RemoveListener<T>(string eventType, Callback<T> handler) { OnListenerRemoving(eventType, handler); }
	public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler) { OnListenerRemoving(eventType, handler); }
	public static void RemoveListener<T, U, V>(string eventType, Callback<T, U, V> handler) { OnListenerRemoving(eventType, handler); }

	//---------------------------------------------
	// Broadcast region
	private static D Listeners<D>(string eventType) where D : class
	{
		Delegate d;
		eventTable.TryGetValue(eventType, out d);
		// as gives null on a type mismatch. For example, Broadcast<int>("X", 1) returns silently
		// when X holds a plain Callback.
		return d as D;
	}

	public static void Broadcast(string eventType)
	{
		var callback = Listeners<Callback>(eventType);
		if(callback != null) callback();
	}

	public static void Broadcast<T>(string eventType, T arg1)
	{
		var callback = Listeners<Callback<T>>(eventType);
		if(callback != null) callback(arg1);
	}

	public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
	{
		var callback = Listeners<Callback<T, U>>(eventType);
		if(callback != null) callback(arg1, arg2);
	}

	public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
	{
		var callback = Listeners<Callback<T, U, V>>(eventType);
		if(callback != null) callback(arg1, arg2, arg3);
	}
}
