/*
 * Dictionary helpers for get-or-create and insert-or-replace, plus object-to-string formatting
 * with a format provider.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public static class Extensions
{
    public static TValue GetSafe<TKey, TValue>(
       this Dictionary<TKey, TValue> dictionary, TKey key)
    {
        if (!dictionary.ContainsKey(key))
        {
            // A missing key gets a new default-constructed value, stored before returning.
            // Activator needs a public parameterless constructor, so a string TValue throws.
            TValue element = Activator.CreateInstance<TValue>();
            dictionary.Add(key, element);
        }

        return dictionary[key];
    }

    public static void SetSafe<TKey, TValue>(
        this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        if (!dictionary.ContainsKey(key))
        {
            dictionary.Add(key, value);
        }
        else
        {
            dictionary[key] = value;
        }
    }

    public static String ToString(this object obj, IFormatProvider format)
    {
        // Formats through {0}, so IFormattable values use the provider: 1.5 becomes "1.5" under
        // invariant culture rather than "1,5".
        return string.Format(format, "{0}", obj);
    }

    public static String ToStringInvariant(this object obj)
    {
        return obj.ToString(CultureInfo.InvariantCulture);
    }
}
