using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maintains a queue of actions to be performed in the main thread.
/// If created, it will have the name Loom.
/// </summary>
public class Loom : MonoBehaviour
{
	/// <summary>
	/// Caps RunAsync work items in flight. Callers wait while the cap is reached.
	/// </summary>
	public static int maxThreads = 4;
	static int numThreads;

	private static Loom instance;
	/// <summary>
	/// Created on first access during play. Outside play mode this returns null.
	/// </summary>
	public static Loom Instance { get { Initialize(); return instance; } }

	public delegate void WWWCallback (Result<string> result);

	public static void Download (string url, IEnumerable<KeyValuePair<string, string>> parameters, WWWCallback callback) {
		Instance.StartCoroutine (Instance.DownloadIEnumerator (url, parameters, callback));
	}

	IEnumerator DownloadIEnumerator (string url, IEnumerable<KeyValuePair<string, string>> parameters, WWWCallback callback) {
		WWWForm form = null;

		if (parameters != null) {
			form = new WWWForm ();
			foreach (var parameter in parameters) {
				form.AddField (parameter.Key, parameter.Value);
			}
		}

		// Parameters become a POST form. With no parameters the request is a plain GET.
		var www = form == null ? new WWW(url) : new WWW(url, form);

		yield return www;

		if (!www.isDone) {
			Handle (null, "cancelled", callback);
		} else {
			Handle (www.text, www.error, callback);
		}
	}

	static void Handle (string response, string error, WWWCallback callback) {
		if (callback == null)
			return;

		// A non-empty error wins even if a body arrived, so callers get either a value or an
		// error, never both.
		if (!string.IsNullOrEmpty (error)) {
			callback (new Result<string> (null, error));
			return;
		}

		callback (new Result<string> (response, null));
	}

	private readonly List<Action> actions = new List<Action>();
	private int count = 0;	

	/// <summary>
	/// Register routine to the main thread to handle action/code on the main thread.
	/// </summary>
	/// <param name="action">Action.</param>
	public static void QueueOnMainThread (Action action)
	{
		// Locked because worker threads may queue actions while Update drains the list.
		lock(Instance.actions)
		{
			Instance.actions.Add (action);
		}
	}

	/// <summary>
	/// Run in thread. Will start Action a in thread.
	/// </summary>
	/// <param name="a">Action to run.</param>
	public static Thread RunAsync (Action a)
	{
		Initialize();
		// Blocks the calling thread, the main thread included, until a slot frees up.
		while (numThreads >= maxThreads) {
			Thread.Sleep(1);
		}
		Interlocked.Increment(ref numThreads);
		ThreadPool.QueueUserWorkItem(RunAction, a);
		return null;
	}

	/// <summary>
	/// Run Action
	/// </summary>
	/// <param name="action">Action.</param>
	private static void RunAction (object action)
	{
		try {   
			((Action)action)( );
		} finally {
			// Decremented in finally so that an action that throws still frees its slot.
			Interlocked.Decrement(ref numThreads);
		}	
	}

	/// <summary>
	/// Initializes Loom.
	/// </summary>
	private void Awake ()
	{
		// A Loom already present in a scene claims the singleton when it wakes.
		Loom.instance = this;
		initialized = true;
	}

	private static bool initialized;

	/// <summary>
	/// Initializes the Loom if it hasn't been initialized.
	/// </summary>
	private static void Initialize()
	{
		if(initialized)
			return;
		if(!Application.isPlaying)
			return;
		
		initialized = true;
		var g = new GameObject("Loom");
		instance = g.AddComponent<Loom>();
	}

	/// <summary>
	/// Disable Loom
	/// </summary>
	void OnDisable()
	{
		if(instance == this) {
			instance = null;
			// The next use makes a new Loom.
			initialized = false;
		}
	}

	/// <summary>
	/// Update this instance every frame. Invoke queued actions.
	/// </summary>
	void Update()
	{
		// Copies and clears under the lock, then runs the actions without holding it. Actions
		// queued during the run wait for the next frame.
		var actions = new List<Action>();
		lock(this.actions)
		{
			actions.AddRange (this.actions);
			this.actions.Clear ();
		}
		foreach (var item in actions)
			item();
	}
}
