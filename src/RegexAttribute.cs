using System;
using UnityEngine;

/// <summary>
/// Validate String property with Regular Expressions.
/// </summary>
public class RegexAttribute : PropertyAttribute
{
	public readonly string Pattern;
	public readonly string HelpMessage;

	/// <summary>
	/// Stores the pattern and the message that a drawer shows on mismatch.
	/// </summary>
	public RegexAttribute(string pattern, string helpMessage)
	{
		this.Pattern=pattern;
		this.HelpMessage=helpMessage;
	}
}
