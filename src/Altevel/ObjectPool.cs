/*
 * Keeps a stack of inactive instances for each original GameObject, held by the singleton Instance
 * and keyed by the original reference. GetObject pops an instance, places it and optionally
 * activates it. It creates a pool of EXPANSION_SIZE on first use and grows an empty pool through
 * ExpandPoolPercents before retrying. New instances come from GetElement, which ensures each one
 * has a PoolElement whose Original points back to its stack key. Returning an instance marks it
 * pooled, deactivates it and pushes it onto that key's stack. The Clear methods call each
 * element's Destroy and drop the stacks.
 */
using System;
using System.Collections.Generic;
using TALVANIX;
using UnityEngine;

namespace Altevel
{
	public class ObjectPool : Singleton<ObjectPool>
	{
		/// <summary>
		/// Growth of an empty pool is count × 0.5 clamped to [4, 64]: 20 pooled gives 10, 0 gives
		/// 4, 200 gives 100 and then 64.
		/// </summary>
		public const float EXPANSION_PERCENTS = 0.5f;
		public const int EXPANSION_SIZE = 4;
		public const int EXPANSION_SIZE_MAX = 64;

		/// <summary>
		/// Values hold only instances waiting to be reused; instances handed out are not tracked
		/// here.
		/// </summary>
		readonly Dictionary<GameObject, Stack<PoolElement>> pool = new Dictionary<GameObject, Stack<PoolElement>>();

		public static Stack<PoolElement> CreatePool(GameObject original, int size, bool isPrewarmed = true)
		{
			if (original == null)
				throw new ArgumentNullException("original");

			// For an existing key no new stack is made, so calling CreatePool again adds size more
			// instances to the same stack.
			if (!Instance.pool.ContainsKey(original))
				Instance.pool.Add(original, new Stack<PoolElement>(size));

			var stack = ExpandPool(original, size, isPrewarmed);

			return stack;
		}

		public static Stack<PoolElement> CreatePool<T>(T originalComponent, int size, bool isPrewarmed) where T : Component
		{
			if (originalComponent == null)
				throw new ArgumentNullException("originalComponent");

			var stack = CreatePool(originalComponent.gameObject, size, isPrewarmed);
			return stack;
		}

		static void PrewarmObject<T>(T obj) where T : MonoBehaviour
		{
			obj.gameObject.SetActive(true);
			obj.gameObject.SetActive(false);
		}

		static void PrewarmObject(GameObject obj)
		{
			obj.SetActive(true);
			obj.SetActive(false);
		}

		public static Stack<PoolElement> ExpandPool(GameObject original, int count, bool isPrewarmed = true)
		{
			var pool = Instance;
			// The indexer throws KeyNotFoundException when original has no pool yet, so a pool
			// must exist before this is called.
			var stack = pool.pool[original];

			for (var i = 0; i < count; i++)
			{
				var element = GetElement(original, isPrewarmed);
				stack.Push(element);
			}

			return stack;
		}

		public static Stack<PoolElement> ExpandPoolPercents(GameObject original, float percents, bool isPrewarmed = true)
		{
			var pool = Instance;
			var stack = pool.pool[original];
			var currCount = stack.Count;
			var expCount = (int)Mathf.Clamp(currCount * percents, EXPANSION_SIZE, EXPANSION_SIZE_MAX);

			return ExpandPool(original, expCount, isPrewarmed);
		}

		static PoolElement GetElement(GameObject original, bool isPrewarmed)
		{
			var go = Instantiate(original);
			// The copy starts inactive so that it stays hidden while it waits in the pool.
			go.SetActive(false);

			// Prewarming switches the object on and off once, running its enable and disable
			// callbacks before first real use.
			if (isPrewarmed)
				PrewarmObject(go);

			var element = go.GetComponent<PoolElement>();
			if (element == null)
				element = go.AddComponent<PoolElement>();

			// Original is the key that ReturnPoolElement later uses to find the right stack.
			element.Original = original;

			return element;
		}

		public static GameObject GetObject(GameObject original, bool activateObject = true)
		{
			// The new instance takes the original's own world position and rotation.
			var t = original.transform;
			return GetObject(original, t.position, t.rotation, activateObject);
		}

		public static GameObject GetObject(GameObject original, Vector3 position, Quaternion rotation, bool activateObject = true)
		{
			Stack<PoolElement> stack;
			if (!Instance.pool.TryGetValue(original, out stack))
				stack = CreatePool(original, EXPANSION_SIZE);

			if (stack.Count > 0)
			{
				var element = stack.Pop();
				// Unity's overloaded == reports destroyed objects as null, so an instance
				// destroyed while pooled is dropped and the lookup retried.
				if (element == null)
					return GetObject(original, position, rotation, activateObject);

				// Set here because activateObject may be false, in which case OnEnable would not
				// run and clear the flag.
				element.IsInPool = false;

				var ty = element.transform;
				ty.position = position;
				ty.rotation = rotation;

				if (activateObject)
					element.gameObject.SetActive(true);

				return element.gameObject;
			}

			// An expansion always adds at least EXPANSION_SIZE instances, so the retry finds a
			// non-empty stack.
			ExpandPoolPercents(original, EXPANSION_PERCENTS);
			return GetObject(original, position, rotation, activateObject);
		}

		public static T GetComponent<T>(T component, bool activateObject = true, bool activateComponent = true) where T : MonoBehaviour
		{
			var t = component.transform;
			return GetComponent(component, t.position, t.rotation, activateObject, activateComponent);
		}

		public static T GetComponent<T>(T component, Vector3 position, Quaternion rotation, bool activateObject = true, bool activateComponent = true) where T : MonoBehaviour
		{
			var obj = GetObject(component.gameObject, position, rotation, activateObject);
			var retComponent = obj.GetComponent<T>();

			if (activateComponent)
				retComponent.enabled = true;

			return retComponent;
		}

		#region ReturnElementToPool
		public static void ReturnObject(GameObject instance)
		{
			ReturnPoolElement(instance.GetComponent<PoolElement>());
		}

		public static void ReturnComponent<T>(T instance, bool deactivateComponent = false) where T : MonoBehaviour
		{
			if (deactivateComponent)
				instance.enabled = false;

			var poolElement = instance.gameObject.GetComponent<PoolElement>();
			ReturnPoolElement(poolElement);
		}

		public static void ReturnPoolElement(PoolElement instance)
		{
			// Guards against a second push, since OnDisable also reaches this method through
			// ReturnToThePool.
			if (instance.IsInPool)
				return;

			// Set before SetActive(false), so the OnDisable callback that this triggers sees
			// IsInPool and does not push the instance twice.
			instance.IsInPool = true;

			if (instance.gameObject.activeSelf)
				instance.gameObject.SetActive(false);

			var original = instance.Original;

			// Instances with no original, or whose pool was cleared, are left deactivated but are
			// not stacked.
			if (original == null)
				return;

			if (!Instance.pool.ContainsKey(original))
				return;

			// Detaches the instance to the scene root so that it no longer follows its last
			// parent.
			instance.gameObject.transform.parent = null;
			Instance.pool[original].Push(instance);
		}
		#endregion

		#region Clear
		public static void ClearObjectPool<T>(T original) where T : MonoBehaviour
		{
			ClearObjectPool(original.gameObject);
		}

		public static void ClearObjectPool(GameObject original)
		{
			// Throws KeyNotFoundException if original has no pool.
			var pool = Instance.pool[original];
			foreach (var element in pool)
				element.Destroy();

			pool.Clear();

			Instance.pool.Remove(original);
		}

		public static void ClearObjectPool(PoolElement instance)
		{
			ClearObjectPool(instance.Original);
		}

		public static void Clear()
		{
			foreach (var gameObject in Instance.pool)
				foreach (var element in gameObject.Value)
					element.Destroy();

			Instance.pool.Clear();
		}
		#endregion
	}
}
