/*
 * Compares two Color32 values channel by channel, taking the second by ref so the struct is not
 * copied.
 */
using UnityEngine;

public static class Color32Ext {

	public static bool IsSameColor(this Color32 l, ref Color32 r) 
	{
		return l.r == r.r && l.g == r.g && l.b == r.b && l.a == r.a;
	}
}
