using System;

/// <summary>
/// Marker attribute for methods that can be applied repeatedly and is not inherited by overrides.
/// </summary>
[AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
public sealed class JsonRpcAttribute : Attribute
{
    public JsonRpcAttribute()
    {
    }
}
