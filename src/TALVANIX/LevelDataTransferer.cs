/*
 * A static key-value store of objects that any code can read and write until it is cleared. Peek
 * reads a value, Pop reads and removes it, and Push inserts or overwrites it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TALVANIX {
public static class LevelDataTransferer
{
    private static readonly Dictionary<string, object> vault = new Dictionary<string, object>();

    public static T Pop<T>(string key)
    {
        if (!vault.ContainsKey(key))
        {
            return default(T);
        }
        object result = vault[key];
        Remove(key);
        // The cast throws InvalidCastException when the stored value is not a T.
        return (T) result;
    }

    public static T Peek<T>(string key)
    {
        // A missing key gives default(T), so it looks the same as a stored null or zero unless
        // Contains is checked.
        return vault.ContainsKey(key) ? (T) vault[key] : default(T);
    }

    public static void Push(string key, object value)
    {
        if (vault.ContainsKey(key))
        {
            vault[key] = value;
        }
        else
        {
            vault.Add(key, value);
        }
    }

    public static void Remove(string key)
    {
        if (vault.ContainsKey(key))
        {
            vault.Remove(key);
        }
    }

    public static void Clear()
    {
        vault.Clear();
    }

    public static bool Contains(string key)
    {
        return vault.ContainsKey(key);
    }
}
}
