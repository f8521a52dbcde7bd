using System;
using UnityEngine;

/// <summary>
/// Make a field be serialized to show interface.
/// </summary>
public class SerializeInterfaceAttribute : PropertyAttribute
{
	public readonly Type PropertyType;

	/// <summary>
	/// The type that the assigned object must implement.
	/// </summary>
	public SerializeInterfaceAttribute(Type type)
	{
		this.PropertyType=type;
	}
}
