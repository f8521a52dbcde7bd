/*
 * Runs an action on the calling thread, on a ThreadPool thread, or through MonoSync's update
 * queue, which is the default. ActionHelper runs the optional callback right after the action on
 * the same thread. If anything throws, it logs only the exception message and skips the callback.
 */
using System;
using System.Threading;
using TALVANIX;

namespace TALVANIX
{
	public static class Sheduller
	{
		public enum TypeOfThread
		{
			Current, Pool, Mono
		}
		private class ActionHelper
		{
			readonly Action action;
			readonly Action callback;

			public ActionHelper(Action action, Action callback = null)
			{
				this.action = action;
				this.callback = callback;
			}

			public void Invoke()
			{
				try
				{
					action();

					if (callback != null)
						callback();
				}
				catch (Exception ex)
				{
					KLogger.LogError(ex.Message);
				}
			}
		}

		public static void Do(Action action, TypeOfThread threadType = TypeOfThread.Mono, Action onActionDone = null)
		{
			var helper = new ActionHelper(action, onActionDone);

			switch (threadType)
			{
				case TypeOfThread.Current:
					helper.Invoke();
					break;
				case TypeOfThread.Pool:
					ThreadPool.QueueUserWorkItem(r => helper.Invoke());
					break;
				case TypeOfThread.Mono:
					// Each call wraps a new helper in a new lambda, so MonoSync's duplicate
					// removal never merges two Do calls; on the mono thread it runs immediately.
					MonoSync.DoOnUpdate(() => helper.Invoke());
					break;
			}
		}
	}
}
