/*
 * Extension methods that forward to ObjectPool, so callers can write prefab.GetFromPool() or
 * instance.ReturnToPool(). A component returned this way keeps its enabled state, because the
 * deactivateComponent default is false.
 */
using UnityEngine;

namespace Altevel
{
	public static class ObjectPoolExt
	{
		public static GameObject GetFromPool(this GameObject original, bool activateObject = true)
		{
			return ObjectPool.GetObject(original, activateObject);
		}

		public static T GetFromPool<T>(this T component, bool activateObject = true, bool activateComponent = true) where T : MonoBehaviour
		{
			return ObjectPool.GetComponent(component, activateObject, activateComponent);
		}

		public static void ReturnToPool(this GameObject instance)
		{
			ObjectPool.ReturnObject(instance);
		}

		public static void ReturnToPool<T>(this T component) where T : MonoBehaviour
		{
			ObjectPool.ReturnComponent(component);
		}
	}
}
