using System;
using System.Collections.Generic;
using UnityEngine;

namespace TALVANIX
{
	public class Localization : Singleton<Localization>
	{
		public static event Action OnLocalizationChanged;

		public List<LeanPhrase> Phrases = new List<LeanPhrase>();

		private string currentLanguage;

		public string CurrentLanguage
		{
			get { return currentLanguage ?? (currentLanguage = PlayerPrefs.GetString("Language", Application.systemLanguage.ToString())); }
		}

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
