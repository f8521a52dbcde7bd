/*
 * Pool marker attached to every pooled instance. It stores Original and IsInPool, and its
 * OnDisable sends any deactivation back to ObjectPool.ReturnPoolElement. Disposal through
 * OnDestroy, application quit or Destroy stops further returns.
 */
using UnityEngine;

namespace Altevel
{
	public class PoolElement : MonoBehaviour
	{
		bool isDisposed;

		public GameObject Original;

		internal bool IsInPool { get; set; }
		internal bool IsExternalDeactivation { get; set; }

		protected virtual void Awake()
		{
			IsInPool = true;
		}

		protected virtual void OnEnable()
		{
			IsInPool = false;
			IsExternalDeactivation = false;
		}

		protected virtual void OnDisable()
		{
			IsExternalDeactivation = false;
			ReturnToThePool();
		}

		protected virtual void OnDestroy()
		{
			isDisposed = true;
		}

		protected virtual void OnApplicationQuit()
		{
			isDisposed = true;
		}

		public void ReturnToThePool()
		{
			// Skips the return once the object is being destroyed or has been cleared, and when it
			// already sits in its stack.
			if (isDisposed || IsInPool)
				return;

			ObjectPool.ReturnPoolElement(this);
		}

		public void Destroy()
		{
			isDisposed = true;
		}
	}
}
