/*
 * Component that reads and writes one value of type T in LevelDataTransferer's shared store under
 * Key.
 */
using TALVANIX;
using UnityEngine;

namespace Altevel {
public class LevelDataMatcher<T> : MonoBehaviour
{
    public string Key;

    public T GetValue()
    {
        return LevelDataTransferer.Peek<T>(Key);
    }

    public void SetValue(T value)
    {
        LevelDataTransferer.Push(Key, value);
    }
}
}
