/*
 * Cycles the game's language through the Languages list each time the button is clicked. It passes
 * the chosen entry's language name to the Localization singleton and shows its sprite in Ico. On
 * enable it syncs to the singleton's current language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TALVANIX
{
	[RequireComponent(typeof(Button))]
	public class GuiSelectLocalization : AutocacheBehaviour<Button>
	{
		public List<LanguageSettings> Languages = new List<LanguageSettings>();
		public Image Ico;

		private int currentIndex;

		void Start()
		{
			cachedComponent.onClick.AddListener(OnClick);
		}

		private void OnClick()
		{
			Next();
		}

		void OnEnable()
		{
			var language = Singleton<Localization>.Instance.CurrentLanguage;
			// The current language must appear in Languages, because Set(string) uses First, which
			// throws when nothing matches.
			Set(language);
		}

		public void Next()
		{
			// Next and Prev wrap around and need at least one entry. An entry missing from the
			// list leaves the index at -1, so Next then selects entry 0.
			currentIndex++;
			if (currentIndex >= Languages.Count)
			{
				currentIndex = 0;
			}
			Set(Languages[currentIndex]);
		}

		public void Prev()
		{
			currentIndex--;
			if (currentIndex < 0)
			{
				currentIndex = Languages.Count - 1;
			}
			Set(Languages[currentIndex]);
		}

		public void Set(string language)
		{
			var newlang = Languages.First(i => i.Language == language);
			Set(newlang);
		}

		public void Set(LanguageSettings language)
		{
			currentIndex = Languages.IndexOf(language);
			Singleton<Localization>.Instance.SetLanguage(language.Language);
			Ico.sprite = language.Sprite;
		}

		[Serializable]
		public class LanguageSettings
		{
			public string Language;
			public Sprite Sprite;
		}
	}
}
