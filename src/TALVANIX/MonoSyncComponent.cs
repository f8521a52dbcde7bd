/*
 * Unity singleton that forwards its Awake, Update and FixedUpdate to MonoSync, making its own
 * thread MonoSync's thread; it also runs in edit mode.
 */
using TALVANIX;

namespace TALVANIX
{
	[UnityEngine.ExecuteInEditMode]
	[SingletonPrefab("[Resource]MonoSync")]
	public class MonoSyncComponent : Singleton<MonoSyncComponent>
	{
		protected override void Awake()
		{
			base.Awake();

			MonoSync.Awake();
		}

		void Update()
		{
			MonoSync.Update();
		}

		void FixedUpdate()
		{
			MonoSync.FixedUpdate();
		}
	}
}
