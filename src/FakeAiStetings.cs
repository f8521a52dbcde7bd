/*
 * On Start gives the sibling AiInput a random thinking-time range from the list and a coin-flip
 * Hard or Normal difficulty, overriding what Awake set.
 */
using UnityEngine;
using System.Collections.Generic;
using TALVANIX;

public class FakeAiStetings : MonoBehaviour
{
	public List<RangeF> ThinkingTimes = new List<RangeF>();

	void Start () {
		Altevel.AiInput aiInput = GetComponent<Altevel.AiInput>();
		var range = ThinkingTimes[Random.Range(0, ThinkingTimes.Count)];
		aiInput.ThinkingTime = range;

		aiInput.Difficulty = UnityEngine.Random.value > 0.5 ? TypeOfDifficulty.Hard : TypeOfDifficulty.Normal;
	}
}
