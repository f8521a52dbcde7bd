/*
 * Puts the translation's object into the AudioSource's clip, and an object that is not an
 * AudioClip becomes null. A null translation uses FallbackAudioClip only when AllowFallback is
 * set; otherwise the clip is left unchanged.
 */
using UnityEngine;

namespace TALVANIX
{
	[RequireComponent(typeof(AudioSource))]
	[AddComponentMenu("Lean/Localized Audio Source")]
	public class LeanLocalizedAudioSource : LeanLocalizedBehaviour
	{
		public bool AllowFallback;
		public AudioClip FallbackAudioClip;

		public override void UpdateTranslation(LeanTranslation translation)
		{
			var audioSource = GetComponent<AudioSource>();

			if (translation != null)
			{
				audioSource.clip = translation.Object as AudioClip;
			}
			else if (AllowFallback)
			{
				audioSource.clip = FallbackAudioClip;
			}
		}
	}
}
