/*
 * Sets the SpriteRenderer's sprite from the translation's object, and an object that is not a
 * Sprite becomes null. A null translation uses FallbackSprite only when AllowFallback is set. The
 * renderer is looked up again on each call.
 */
using UnityEngine;

namespace TALVANIX
{
	[RequireComponent(typeof(SpriteRenderer))]
	[AddComponentMenu("Lean/Localized Sprite Renderer")]
	public class LeanLocalizedSpriteRenderer : LeanLocalizedBehaviour
	{
		public bool AllowFallback;
		public Sprite FallbackSprite;

		public override void UpdateTranslation(LeanTranslation translation)
		{
			var spriteRenderer = GetComponent<SpriteRenderer>();

			if (translation != null)
			{
				spriteRenderer.sprite = translation.Object as Sprite;
			}
			else if (AllowFallback)
			{
				spriteRenderer.sprite = FallbackSprite;
			}
		}
	}
}
