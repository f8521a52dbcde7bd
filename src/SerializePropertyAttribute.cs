using UnityEngine;

/// <summary>
/// Links a serialized field to a property by name so a drawer can route edits through the property.
/// </summary>
public class SerializePropertyAttribute : PropertyAttribute
{
	public readonly string Name;
	public readonly bool ExecuteInEditMode;

	/// <summary>
	/// Will make a property serializable.
	/// </summary>
	/// <param name="propertyName">Property name.</param>
	public SerializePropertyAttribute(string propertyName)
	{
		this.Name=propertyName;
		// Defaults to running the getter in the editor as well.
		this.ExecuteInEditMode=true;
	}

	/// <summary>
	/// Will make a property serializable.
	/// </summary>
	/// <param name="propertyName">Property name.</param>
	/// <param name="executeInEditMode">Execute property getter in editor.</param>
	public SerializePropertyAttribute(string propertyName, bool executeInEditMode)
	{
		this.Name=propertyName;
		this.ExecuteInEditMode=executeInEditMode;
	}
}
