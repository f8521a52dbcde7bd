/*
 * On awake, pops the LevelDataTransferer entry stored under Key.
 */
using TALVANIX;
using UnityEngine;

public class DataCleaner : MonoBehaviour
{
    public string Key;

    void Awake()
    {
        LevelDataTransferer.Pop<object>(Key);
    }
}
