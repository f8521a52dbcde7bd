/*
 * Marker attribute for inspector fields; it carries no data or behavior of its own.
 */
using UnityEngine;

namespace TALVANIX
{
	public class LeanLanguageNameAttribute : PropertyAttribute
	{
	}
}
