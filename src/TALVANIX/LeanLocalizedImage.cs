/*
 * Sets the Image's sprite from the translation's object, and an object that is not a Sprite
 * becomes null. A null translation uses FallbackSprite only when AllowFallback is set. The Image
 * is cached in Awake, so updates need Awake to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALVANIX
{
	[RequireComponent(typeof(Image))]
	[AddComponentMenu("Lean/Localized Image")]
	public class LeanLocalizedImage : LeanLocalizedBehaviour
	{
		public bool AllowFallback;
		public Sprite FallbackSprite;

		private Image image;

		void Awake()
		{
			image = GetComponent<Image>();
		}

		public override void UpdateTranslation(LeanTranslation translation)
		{
			if (translation != null)
			{
				image.sprite = translation.Object as Sprite;
			}
			else if (AllowFallback)
			{
				image.sprite = FallbackSprite;
			}
		}
	}
}
