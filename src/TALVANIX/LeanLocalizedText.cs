/*
 * Writes the translation's Text string into the Text component, or FallbackText when the
 * translation is null and AllowFallback is set; with neither, the text is left as it was.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALVANIX
{
	[RequireComponent(typeof(Text))]
	[AddComponentMenu("Lean/Localized Text")]
	public class LeanLocalizedText : LeanLocalizedBehaviour
	{
		public bool AllowFallback;
		public string FallbackText;

		public override void UpdateTranslation(LeanTranslation translation)
		{
			var text = GetComponent<Text>();

			if (translation != null)
			{
				text.text = translation.Text;
			}
			else if (AllowFallback)
			{
				text.text = FallbackText;
			}
		}
	}
}
