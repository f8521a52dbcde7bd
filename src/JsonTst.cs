/*
 * Holds a serializable class with a prefilled int list; Start does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class JsonTst : MonoBehaviour
{
	[System.Serializable]
	public class xz
	{
		public List<int> ints = new List<int> { 1, 2, 3, 4, 5 };
	}

	// Use this for initialization
	void Start()
	{
	}
}
