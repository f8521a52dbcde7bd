/*
 * Base component that applies the translation of its PhraseName whenever it is enabled and again
 * on every language change until it is disabled. Subclasses decide how to display the result in
 * UpdateTranslation.
 */
using UnityEngine;

namespace TALVANIX
{
	public abstract class LeanLocalizedBehaviour : MonoBehaviour
	{
		[LeanPhraseName]
		public string PhraseName;

		public void UpdateLocalization()
		{
			// The translation is null when the phrase or the current language's translation is
			// missing, so UpdateTranslation must accept null.
			UpdateTranslation(Localization.GetTranslation(PhraseName));
		}

		public abstract void UpdateTranslation(LeanTranslation translation);

		protected virtual void OnEnable()
		{
			Localization.OnLocalizationChanged += UpdateLocalization;
			UpdateLocalization();
		}

		protected virtual void OnDisable()
		{
			Localization.OnLocalizationChanged -= UpdateLocalization;
		}
	}
}
