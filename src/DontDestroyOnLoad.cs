/*
 * Keeps a single object per GameObject name across scene loads; a later object whose name is
 * already registered destroys itself in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
	public static readonly List<string> DontDestroyable = new List<string>();

	protected virtual void Awake()
	{
		if (DontDestroyable.Contains(gameObject.name))
		{
			Destroy(gameObject);

			return;
		}

		if (transform.parent != null)
			KLogger.LogError("DontDestroy object root is not 'null' for '{0}", this);

		DontDestroyable.Add(gameObject.name);
		DontDestroyOnLoad(this);
	}
}
