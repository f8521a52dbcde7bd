/*
 * Marker attribute for methods with no data; one method may carry several.
 */
using System;

namespace Swift.Eternity
{
	[AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
	public sealed class JsonRpcAttribute : Attribute
	{ }
}
