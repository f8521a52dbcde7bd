/*
 * Marker property attribute for enums or fields that carries no data; it takes effect through a
 * matching property drawer.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Enum | System.AttributeTargets.Field)]
public class EnumFlagsAttribute : PropertyAttribute
{
    public EnumFlagsAttribute()
    {
    }
}
