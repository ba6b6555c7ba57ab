// Stands in for the plug-ins' native callbacks: a hidden object that raises their events on the game's main loop.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The plug-ins answer later, as their native sides would: what they post here runs in a later
/// Update of one hidden, kept-across-levels object, so every event reaches the game on its main
/// loop. Post may be called from any thread; Ensure and After only from the main loop.
/// </summary>
internal sealed class PluginLoop : MonoBehaviour
{
	static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
	// Main loop only: actions waiting a number of frames.
	static readonly List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();
	static PluginLoop instance;

	/// <summary>Makes the hidden object if there is none (or it was destroyed).</summary>
	internal static void Ensure()
	{
		if (instance != null)
			return;

		GameObject go = new GameObject("Plug-in Callbacks");
		go.hideFlags = HideFlags.HideAndDontSave;
		DontDestroyOnLoad(go);
		instance = go.AddComponent<PluginLoop>();
	}

	/// <summary>Runs the action in the next Update. Safe from any thread.</summary>
	internal static void Post(Action action)
	{
		posted.Enqueue(action);
	}

	/// <summary>Runs the action in the Update that comes <paramref name="frames"/> frames from now (at least one).</summary>
	internal static void After(int frames, Action action)
	{
		Ensure();
		later.Add(new KeyValuePair<int, Action>(Math.Max(1, frames), action));
	}

	void Update()
	{
		// Only what was posted before this frame runs now; what the handlers post waits a frame.
		int count = posted.Count;
		Action action;
		for (int i = 0; i < count && posted.TryDequeue(out action); i++)
			Run(action);

		if (later.Count == 0)
			return;

		List<Action> due = new List<Action>();
		for (int i = 0; i < later.Count; i++)
		{
			int left = later[i].Key - 1;
			if (left <= 0)
			{
				due.Add(later[i].Value);
				later.RemoveAt(i);
				i--;
			}
			else
			{
				later[i] = new KeyValuePair<int, Action>(left, later[i].Value);
			}
		}
		foreach (Action a in due)
			Run(a);
	}

	/// <summary>When the engine is reset the pending answers go with the object.</summary>
	void OnDestroy()
	{
		if (!ReferenceEquals(instance, this))
			return;
		instance = null;
		later.Clear();
		Action dropped;
		while (posted.TryDequeue(out dropped))
		{
		}
	}

	static void Run(Action action)
	{
		try
		{
			action();
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}
}
