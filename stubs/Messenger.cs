// A stand-in for the Messenger event-hub script the game used.
using System;
using System.Collections.Generic;

// Listeners of one arity, by event name.
internal class MessengerTable<D> where D : class {
	private readonly Dictionary<string, List<D>> listeners = new Dictionary<string, List<D>>();

	public void Add(string eventType, D handler) {
		if (handler == null) {
			return;
		}
		List<D> list;
		if (!listeners.TryGetValue(eventType, out list)) {
			list = new List<D>();
			listeners[eventType] = list;
		}
		list.Add(handler);
	}

	public void Remove(string eventType, D handler) {
		List<D> list;
		if (listeners.TryGetValue(eventType, out list)) {
			list.Remove(handler);
		}
	}

	// A copy, so listeners may add or remove handlers while a broadcast runs.
	public D[] Snapshot(string eventType) {
		List<D> list;
		return listeners.TryGetValue(eventType, out list) ? list.ToArray() : new D[0];
	}

	public void Clear() {
		listeners.Clear();
	}
}

public static class Messenger {
	private static readonly MessengerTable<Action> table = new MessengerTable<Action>();
	private static readonly List<Action> clearActions = new List<Action>();

	public static void AddListener(string eventType, Action handler) {
		table.Add(eventType, handler);
	}

	public static void RemoveListener(string eventType, Action handler) {
		table.Remove(eventType, handler);
	}

	public static void Broadcast(string eventType) {
		foreach (Action handler in table.Snapshot(eventType)) {
			handler();
		}
	}

	// Removes the listeners of every arity.
	public static void Cleanup() {
		table.Clear();
		foreach (Action clear in clearActions.ToArray()) {
			clear();
		}
	}

	internal static void RegisterClear(Action clear) {
		clearActions.Add(clear);
	}
}

public static class Messenger<T> {
	private static readonly MessengerTable<Action<T>> table = new MessengerTable<Action<T>>();

	static Messenger() {
		Messenger.RegisterClear(table.Clear);
	}

	public static void AddListener(string eventType, Action<T> handler) {
		table.Add(eventType, handler);
	}

	public static void RemoveListener(string eventType, Action<T> handler) {
		table.Remove(eventType, handler);
	}

	public static void Broadcast(string eventType, T arg1) {
		foreach (Action<T> handler in table.Snapshot(eventType)) {
			handler(arg1);
		}
	}
}

public static class Messenger<T, U> {
	private static readonly MessengerTable<Action<T, U>> table = new MessengerTable<Action<T, U>>();

	static Messenger() {
		Messenger.RegisterClear(table.Clear);
	}

	public static void AddListener(string eventType, Action<T, U> handler) {
		table.Add(eventType, handler);
	}

	public static void RemoveListener(string eventType, Action<T, U> handler) {
		table.Remove(eventType, handler);
	}

	public static void Broadcast(string eventType, T arg1, U arg2) {
		foreach (Action<T, U> handler in table.Snapshot(eventType)) {
			handler(arg1, arg2);
		}
	}
}

public static class Messenger<T, U, V> {
	private static readonly MessengerTable<Action<T, U, V>> table = new MessengerTable<Action<T, U, V>>();

	static Messenger() {
		Messenger.RegisterClear(table.Clear);
	}

	public static void AddListener(string eventType, Action<T, U, V> handler) {
		table.Add(eventType, handler);
	}

	public static void RemoveListener(string eventType, Action<T, U, V> handler) {
		table.Remove(eventType, handler);
	}

	public static void Broadcast(string eventType, T arg1, U arg2, V arg3) {
		foreach (Action<T, U, V> handler in table.Snapshot(eventType)) {
			handler(arg1, arg2, arg3);
		}
	}
}
