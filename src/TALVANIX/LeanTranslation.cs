/*
 * One language's entry for a phrase, holding a text string and an asset reference.
 */
using System;
using UnityEngine;

namespace TALVANIX
{
	[Serializable]
	public class LeanTranslation
	{
		public string         Language;
		public string         Text;
		public UnityEngine.Object Object;
	}
}
