/*
 * Abstract bases that give subclasses lazily cached component lookups for one to three component
 * types. Depending on CacheInChildren, each lookup searches the object itself or its children.
 * Each private cache field is passed by ref to the lookup helpers, so a found component can be
 * kept for later reads. AutocacheButton uses the single-type form to wire its Button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALVANIX
{
	public abstract class AutocacheBehaviour<T> : MonoBehaviour where T : Component
	{
		public bool CacheInChildren;

		T cache;

		/// <summary>
		/// CacheInChildren is read on every access, but once a component is stored in cache,
		/// changing the flag does not replace it.
		/// </summary>
		protected T cachedComponent { get { return CacheInChildren ? this.GetComponentInChildren<T>(ref cache, true) : this.GetComponent<T>(ref cache); } }
	}

	public abstract class AutocacheBehaviour<T1, T2> : MonoBehaviour where T1 : Component where T2 : Component
	{
		public bool CacheInChildren;

		T1 cache1;
		T2 cache2;

		protected T1 cachedComponent1 { get { return CacheInChildren ? this.GetComponentInChildren<T1>(ref cache1, true) : this.GetComponent<T1>(ref cache1); } }
		protected T2 cachedComponent2 { get { return CacheInChildren ? this.GetComponentInChildren<T2>(ref cache2, true) : this.GetComponent<T2>(ref cache2); } }
	}

	public abstract class AutocacheBehaviour<T1, T2, T3> : MonoBehaviour where T1 : Component where T2 : Component where T3 : Component
	{
		public bool CacheInChildren;

		T1 cache1;
		T2 cache2;
		T3 cache3;

		protected T1 cachedComponent1 { get { return CacheInChildren ? this.GetComponentInChildren<T1>(ref cache1, true) : this.GetComponent<T1>(ref cache1); } }
		protected T2 cachedComponent2 { get { return CacheInChildren ? this.GetComponentInChildren<T2>(ref cache2, true) : this.GetComponent<T2>(ref cache2); } }
		protected T3 cachedComponent3 { get { return CacheInChildren ? this.GetComponentInChildren<T3>(ref cache3, true) : this.GetComponent<T3>(ref cache3); } }
	}

	public abstract class AutocacheButton : AutocacheBehaviour<Button>
	{
		protected abstract void OnButtonClick();

		/// <summary>
		/// Subclasses that override Awake must call base.Awake, or OnButtonClick is never
		/// subscribed to the click event.
		/// </summary>
		protected virtual void Awake()
		{
			cachedComponent.onClick.AddListener(OnButtonClick);
		}
	}
}
