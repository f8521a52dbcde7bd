/*
 * A singleton that holds the phrase table and the current language. The current language is read
 * once from PlayerPrefs "Language", falling back to a default, and is then cached. SetLanguage
 * stores the new language and raises the static change event. Lookups find a phrase by name and
 * then its translation for the current language, giving null if either is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TALVANIX
{
	public class Localization : Singleton<Localization>
	{
		/// <summary>
		/// The event is static, so subscribers are not tied to a particular instance.
		/// </summary>
		public static event Action OnLocalizationChanged;

		public List<LeanPhrase> Phrases = new List<LeanPhrase>();

		private string currentLanguage;

		public string CurrentLanguage
		{
			// The default language is worked out on the first read only; after that the cached
			// value is returned.
			get { return currentLanguage ?? (currentLanguage = PlayerPrefs.GetString("Language", DefaultLanguage())); }
		}

		// The system language where a phrase translates it, else the first phrase's first language.
		private string DefaultLanguage()
		{
			var system = Application.systemLanguage.ToString();
			// The system language is also returned when there are no phrases or the first phrase
			// has no translations, so the indexing below never meets an empty list. For example,
			// with "German" untranslated and English first in the first phrase, the result is
			// "English".
			if (Phrases.Exists(p => p.FindTranslation(system) != null) || Phrases.Count == 0 || Phrases[0].Translations.Count == 0)
			{
				return system;
			}
			return Phrases[0].Translations[0].Language;
		}

		/// <summary>
		/// The language is not checked against the phrases, so an unknown language makes every
		/// lookup return null.
		/// </summary>
		public void SetLanguage(string language)
		{
			currentLanguage = language;
			PlayerPrefs.SetString("Language", language);
			if (OnLocalizationChanged != null)
			{
				OnLocalizationChanged();
			}
		}

		public static LeanTranslation GetTranslation(string phraseName)
		{
			// If two phrases share a name, the first one in the list wins.
			var phrase = Instance.Phrases.Find(p => p.Name == phraseName);
			return phrase == null ? null : phrase.FindTranslation(Instance.CurrentLanguage);
		}

		public static string Get(string phraseName)
		{
			var translation = GetTranslation(phraseName);
			return translation == null ? null : translation.Text;
		}
	}
}
