/*
 * Generic base that caches the sibling component of type T on Awake and reads or writes the one
 * EncryptedPrefs entry named by Key. Subclasses that override Awake must call base.Awake before
 * they use component.
 */
using TALVANIX;
using UnityEngine;

public class PrefsMatcher<T> : MonoBehaviour
{
    public string Key;
    protected T component;

    protected virtual void Awake()
    {
        component = GetComponent<T>();
    }

    protected TData GetData<TData>()
    {
        // With nothing stored, this returns default(TData): null for strings, 0 for int, false for
        // bool.
        return EncryptedPrefs.Get(Key, default(TData));
    }

    protected TData GetData<TData>(TData defaultValue)
    {
        return EncryptedPrefs.Get(Key, defaultValue);
    }
    
    protected void SetData<TData>(TData data)
    {
        EncryptedPrefs.Set(Key, data);
    }

}
