/*
 * Runs actions on the thread that called Awake, which MonoSyncComponent drives from its Unity
 * callbacks. Calls made on that thread run at once. Calls from other threads are queued under a
 * lock and run during the next Update or FixedUpdate, after which the MonoUpdate or
 * MonoFixedUpdate event is raised.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TALVANIX;

public static class MonoSync
{
	static readonly object updateSync = new object();
	static readonly object fixedSync = new object();
	static readonly List<Action> updateQueue = new List<Action>(16);
	static readonly List<Action> fixedUpdateQueue = new List<Action>(16);

	static Thread monoThread;

	public static string DataPath { get; private set; }
	public static string StreamingAssetsPath { get; private set; }

	public static bool IsInitialized { get { return monoThread != null; } }

	public static event Action MonoUpdate;
	public static event Action MonoFixedUpdate;

	internal static void Awake()
	{
		DataPath = UnityEngine.Application.dataPath;
		StreamingAssetsPath = UnityEngine.Application.streamingAssetsPath;

		// Before this runs, monoThread is null and IsCallFromMonoThread is false on every thread,
		// so all tasks are queued.
		monoThread = Thread.CurrentThread;
	}

	internal static void Update()
	{
		Action[] arr;

		lock (updateSync)
		{
			// The queue is copied and cleared under the lock and run outside it, so a running
			// action can queue more work without blocking; that work waits until the next frame.
			arr = updateQueue.ToArray();
			updateQueue.Clear();
		}

		foreach (var action in arr)
			action();

		OnMonoUpdate();
	}

	internal static void FixedUpdate()
	{
		Action[] arr;

		lock (fixedSync)
		{
			arr = fixedUpdateQueue.ToArray();
			fixedUpdateQueue.Clear();
		}

		foreach (var action in arr)
			action();

		OnMonoFixedUpdate();
	}

	public static void DoOnUpdate(Action task, bool qeueOnlySingleTask = true)
	{
		if (task == null)
			return;

		if (IsCallFromMonoThread())
		{
			task();
		}
		else
		{
			lock (updateSync)
			{
				// A delegate equal to one already queued is moved to the end, so it runs once
				// rather than twice.
				if (qeueOnlySingleTask)
					updateQueue.Remove(task);

				updateQueue.Add(task);
			}
		}
	}

	public static void DoOnFixedUpdate(Action task, bool qeueOnlySingleTask = true)
	{
		if (task == null)
			return;

		if (IsCallFromMonoThread())
		{
			task();
		}
		else
		{
			lock (fixedSync)
			{
				if (qeueOnlySingleTask)
					fixedUpdateQueue.Remove(task);

				fixedUpdateQueue.Add(task);
			}
		}
	}

	public static bool IsCallFromMonoThread()
	{
		return Thread.CurrentThread == monoThread;
	}

	static void OnMonoUpdate()
	{
		var h = MonoUpdate;
		if (h != null)
			h();
	}

	static void OnMonoFixedUpdate()
	{
		var h = MonoFixedUpdate;
		if (h != null)
			h();
	}
}
