/*
 * Stores a random Rank under OpponentRank as a string. Since the integer Range excludes its upper
 * bound, only enum values 1 to 4 occur. The stored value is logged at start and every frame.
 */
using UnityEngine;
using TALVANIX;
using Altevel;

public class GuiFakeAiRank : MonoBehaviour
{

    void Start()
    {
        var rank = (Rank)Random.Range(1, 5);

        LevelDataTransferer.Push("OpponentRank", rank.ToString());

        Debug.Log("OpponentRank: " + LevelDataTransferer.Peek<string>("OpponentRank"));
    }

    void Update()
    {
        Debug.Log("OpponentRank: " + LevelDataTransferer.Peek<string>("OpponentRank"));
    }
}
