/*
 * Holds one named phrase and its per-language translations. FindTranslation returns the first
 * entry whose language matches, or null. AddTranslation reuses that entry or appends a new one, so
 * two calls for one language add a single entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TALVANIX
{
	[Serializable]
	public class LeanPhrase
	{
		public string Name;
		public List<LeanTranslation> Translations = new List<LeanTranslation>();

		public LeanTranslation FindTranslation(string language)
		{
			return Translations.Find(t => t.Language == language);
		}

		public LeanTranslation AddTranslation(string language)
		{
			var translation = FindTranslation(language);

			if (translation == null)
			{
				translation      = new LeanTranslation();
				translation.Language = language;
				Translations.Add(translation);
			}

			return translation;
		}
	}

	/// <summary>
	/// Marker attribute with no data of its own.
	/// </summary>
	public class LeanPhraseNameAttribute : PropertyAttribute
	{
	}
}
