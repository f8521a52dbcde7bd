/*
 * Listener store shared by every UEvent form: a HashSet of delegates guarded by SyncRoot, plus an
 * isInvoking flag that Invoke sets. Add and Remove return after logging while that flag is set.
 */
using System.Collections.Generic;

namespace TALVANIX
{
    public abstract class UEventBase<T>
    {
        public int SubscribersCount
        {
            get { return Listeners.Count; }
        }

        protected bool isInvoking;

        protected readonly object SyncRoot = new object();
        /// <summary>
        /// A HashSet, so adding the same delegate twice keeps one entry, and removing an absent one
        /// is a no-op.
        /// </summary>
        protected readonly HashSet<T> Listeners = new HashSet<T>();

        public void Add(T listener)
        {
            // A listener added during Invoke is dropped, not queued, so it must be added again
            // after Invoke returns.
            if (isInvoking)
            {
                KLogger.Log("Add listener while Invoke Event");
                return;
            }
            lock (SyncRoot)
            {
                Listeners.Add(listener);
            }
        }

        public void Remove(T listener)
        {
            if (isInvoking)
            {
                KLogger.Log("Remove listener while Invoke Event");
                return;
            }
            lock (SyncRoot)
            {
                Listeners.Remove(listener);
            }
        }

        /// <summary>
        /// Like Add and Remove, Clear is refused during Invoke.
        /// </summary>
        public void Clear()
        {
            if (isInvoking)
            {
                KLogger.Log("Clear listeners while Invoke Event");
                return;
            }
            lock (SyncRoot)
            {
                Listeners.Clear();
            }
        }
    }
}
