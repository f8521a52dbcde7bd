/*
 * Two dictionaries that Unity can serialize. UListDictionary keeps its data as parallel keys and
 * values lists, and UPairDictionary as one list of Pair entries. The first call to any member
 * builds a Dictionary from these lists through CheckDictionary, then sets the lists to null. Every
 * later read and write goes to that Dictionary alone. Pair is the plain serializable key-value
 * holder, and IPair is its read interface.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using Logger = KLogger;

namespace TALVANIX
{
    [Serializable]
    public class UListDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {

        /// <summary>
        /// Null until first use. Once built it is the only store, and changes are never copied back
        /// into keys and values.
        /// </summary>
        private Dictionary<TKey, TValue> dictionary;
        [SerializeField]
        public List<TKey> keys = new List<TKey>();

        [SerializeField]
        public List<TValue> values = new List<TValue>();

        public TValue this[TKey key]
        {
            get
            {
                CheckDictionary();
                // A missing key throws KeyNotFoundException, as Dictionary does. Use TryGetValue
                // or GetOrAdd to avoid that.
                return dictionary[key];
            }
            set
            {
                CheckDictionary();
                dictionary[key] = value;
            }
        }

        public void Add(TKey key, TValue value)
        {
            CheckDictionary();
            // Adding a key already present throws ArgumentException.
            dictionary.Add(key, value);
        }

        public TValue GetOrAdd(TKey key, TValue defaultValue = default(TValue))
        {
            CheckDictionary();
            // Example: on an empty map, GetOrAdd("a", 3) stores and returns 3. A later
            // GetOrAdd("a", 7) returns 3 without overwriting it.
            if (dictionary.ContainsKey(key))
                return dictionary[key];
            dictionary.Add(key, defaultValue);
            return dictionary[key];
        }

        public void SetOrAdd(TKey key, TValue value)
        {
            // Unlike Add, this never throws on an existing key; it replaces that key's value.
            CheckDictionary();
            if (!dictionary.ContainsKey(key))
                dictionary.Add(key, value);
            else
                dictionary[key] = value;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            CheckDictionary();
            return dictionary.TryGetValue(key, out value);
        }

        public bool Remove(TKey key)
        {
            CheckDictionary();
            return dictionary.Remove(key);
        }

        public int Count
        {
            get
            {
                CheckDictionary();
                return dictionary.Count;
            }
        }

        public bool ContainsKey(TKey key)
        {
            CheckDictionary();
            return dictionary.ContainsKey(key);
        }

        public void Clear()
        {
            CheckDictionary();
            dictionary.Clear();
        }

        private void CheckDictionary()
        {
            if (dictionary != null) return;

            var built = new Dictionary<TKey, TValue>(keys.Count);

            // The dictionary is assigned only once built, so after a throw later calls throw too.
            if (keys.Count != values.Count)
            {
                throw new ArgumentOutOfRangeException("Keys and Values pairs must have the same size!");
            }
            for (var i = 0; i < keys.Count; i++)
            {
                // A key that appears twice in keys makes Add throw ArgumentException.
                built.Add(keys[i], values[i]);
            }

            dictionary = built;
            // Dropping the lists here means the serialized fields no longer reflect the contents.
            values = null;
            keys = null;
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            CheckDictionary();
            return dictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            CheckDictionary();
            return dictionary.GetEnumerator();
        }
    }

    public interface IPair<TKey, TValue>
    {
        TKey GetKey();
        TValue GetValue();
    }

    [Serializable]
    public class Pair<TKey, TValue> : IPair<TKey, TValue>
    {
        /// <summary>
        /// Public fields of a Serializable class, so Unity serializes Key and Value directly.
        /// </summary>
        public TKey Key;

        public TValue Value;

        public TKey GetKey()
        {
            return Key;
        }

        public TValue GetValue()
        {
            return Value;
        }
    }

    [Serializable]
    public class UPairDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {

        /// <summary>
        /// Built on first use from pairs. After that, pairs is null and holds none of the later
        /// changes.
        /// </summary>
        private Dictionary<TKey, TValue> dictionary;
        [SerializeField]
        public List<Pair<TKey, TValue>> pairs = new List<Pair<TKey, TValue>>();

        public int Count
        {
            get
            {
                CheckDictionary();
                return dictionary.Count;
            }
        }

        public void Add(TKey key, TValue value)
        {
            CheckDictionary();
            // Throws ArgumentException when the key is already present.
            dictionary.Add(key, value);
        }

        public TValue this[TKey key]
        {
            get
            {
                CheckDictionary();
                return dictionary[key];
            }
            set
            {
                CheckDictionary();
                dictionary[key] = value;
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            CheckDictionary();
            return dictionary.TryGetValue(key, out value);
        }

        public bool Remove(TKey key)
        {
            CheckDictionary();
            return dictionary.Remove(key);
        }

        public bool ContainsKey(TKey key)
        {
            CheckDictionary();
            return dictionary.ContainsKey(key);
        }

        public void Clear()
        {
            CheckDictionary();
            dictionary.Clear();
        }
        private void CheckDictionary()
        {
            if (dictionary != null) return;
            var built = new Dictionary<TKey, TValue>(pairs.Count);
            foreach (var pair in pairs)
            {
                // Each pair's key goes through Dictionary.Add, so two pairs with the same key
                // throw ArgumentException. In that case dictionary stays null and pairs is kept.
                built.Add(pair.GetKey(), pair.GetValue());
            }
            dictionary = built;
            pairs = null;
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            CheckDictionary();
            // Enumerates the built Dictionary, so changing the map during a foreach throws
            // InvalidOperationException.
            return dictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            CheckDictionary();
            return dictionary.GetEnumerator();
        }
    }
}
