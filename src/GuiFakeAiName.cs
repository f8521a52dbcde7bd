/*
 * Picks one entry of Names at random in Start and stores it under OpponentName; Names must not be
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;
using TALVANIX;
using Altevel;

public class GuiFakeAiName : MonoBehaviour
{
    public List<string> Names = new List<string>();

    void Start()
    {
        var rndNmbr = Random.Range(0, Names.Count);

        var rndName = Names[rndNmbr];

        LevelDataTransferer.Push("OpponentName", rndName);
    }
}
