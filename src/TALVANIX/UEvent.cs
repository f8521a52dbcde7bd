/*
 * Events with zero to four arguments, each holding a set of Action delegates kept by UEventBase.
 * Invoke marks the event as invoking, takes SyncRoot, calls each non-null listener in turn and
 * then clears the flag. While the flag is set, UEventBase refuses Add and Remove, so the set
 * cannot change during the foreach. The generic forms add + and - operators that subscribe and
 * unsubscribe.
 */
using System;

namespace TALVANIX
{
    public class UEvent : UEventBase<Action>
    {
        /// <summary>
        /// If a listener throws, isInvoking is still reset, so later Add and Remove calls work.
        /// </summary>
        public void Invoke()
        {
            // The flag is set before locking. Because the lock is reentrant on one thread, a
            // listener calling Add or Remove would otherwise alter the set mid-enumeration and
            // make the foreach throw.
            isInvoking = true;

            try
            {
                lock (SyncRoot)
                {
                    // Listeners come from a HashSet, so a delegate added twice runs once, and the
                    // calling order is not tied to the order of Add. A listener that throws stops
                    // the ones after it.
                    foreach (var listener in Listeners)
                    {
                        if (listener != null)
                            listener();
                    }
                }
            }
            finally
            {
                isInvoking = false;
            }
        }
    }

    /// <summary>
    /// One-argument form. The value passed to Invoke reaches every listener unchanged.
    /// </summary>
    public class UEvent<T> : UEventBase<Action<T>>
    {
        public void Invoke(T arg)
        {
            isInvoking = true;

            try
            {
                lock (SyncRoot)
                {
                    foreach (var listener in Listeners)
                    {
                        if (listener != null)
                            listener(arg);
                    }
                }
            }
            finally
            {
                isInvoking = false;
            }
        }

        public static UEvent<T> operator +(UEvent<T> left, Action<T> right)
        {
            // Mutates left and returns the same object, so e = e + h subscribes h to e itself. A
            // null left throws NullReferenceException.
            left.Add(right);
            return left;
        }

        public static UEvent<T> operator -(UEvent<T> left, Action<T> right)
        {
            // Removing a listener that was never added does nothing. During Invoke, the removal is
            // refused and logged.
            left.Remove(right);
            return left;
        }
    }


    /// <summary>
    /// Two-argument form, following the same invoke and subscription rules as the one-argument
    /// event.
    /// </summary>
    public class UEvent<T0, T1> : UEventBase<Action<T0, T1>>
    {
        public void Invoke(T0 arg0, T1 arg1)
        {
            isInvoking = true;

            try
            {
                lock (SyncRoot)
                {
                    foreach (var listener in Listeners)
                    {
                        if (listener != null)
                            listener(arg0, arg1);
                    }
                }
            }
            finally
            {
                isInvoking = false;
            }
        }

        public static UEvent<T0, T1> operator +(UEvent<T0, T1> left, Action<T0, T1> right)
        {
            left.Add(right);
            return left;
        }

        public static UEvent<T0, T1> operator -(UEvent<T0, T1> left, Action<T0, T1> right)
        {
            left.Remove(right);
            return left;
        }
    }

    /// <summary>
    /// Three-argument form, following the same invoke and subscription rules.
    /// </summary>
    public class UEvent<T0, T1, T2> : UEventBase<Action<T0, T1, T2>>
    {
        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            isInvoking = true;

            try
            {
                lock (SyncRoot)
                {
                    foreach (var listener in Listeners)
                    {
                        if (listener != null)
                            listener(arg0, arg1, arg2);
                    }
                }
            }
            finally
            {
                isInvoking = false;
            }
        }

        public static UEvent<T0, T1, T2> operator +(UEvent<T0, T1, T2> left, Action<T0, T1, T2> right)
        {
            left.Add(right);
            return left;
        }

        public static UEvent<T0, T1, T2> operator -(UEvent<T0, T1, T2> left, Action<T0, T1, T2> right)
        {
            left.Remove(right);
            return left;
        }
    }

    /// <summary>
    /// Four-argument form. Invoke and the operators follow the same rules as the smaller forms.
    /// </summary>
    public class UEvent<T0, T1, T2, T3> : UEventBase<Action<T0, T1, T2, T3>>
    {
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            isInvoking = true;

            try
            {
                lock (SyncRoot)
                {
                    foreach (var listener in Listeners)
                    {
                        if (listener != null)
                            listener(arg0, arg1, arg2, arg3);
                    }
                }
            }
            finally
            {
                isInvoking = false;
            }
        }

        public static UEvent<T0, T1, T2, T3> operator +(UEvent<T0, T1, T2, T3> left, Action<T0, T1, T2, T3> right)
        {
            left.Add(right);
            return left;
        }

        public static UEvent<T0, T1, T2, T3> operator -(UEvent<T0, T1, T2, T3> left, Action<T0, T1, T2, T3> right)
        {
            left.Remove(right);
            return left;
        }
    }
}
