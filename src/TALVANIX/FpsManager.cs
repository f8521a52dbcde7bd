/*
 * Measures frames per second over windows of at least one unscaled second and draws the result as
 * an IMGUI label. Awake first applies the target frame rate and the sleep setting. It then turns
 * the object off outside debug builds and the editor.
 */
using UnityEngine;

namespace TALVANIX
{
	public class FpsManager : MonoBehaviour
	{
		public float CurrentFps;
		public int TargetFps = 30;
		public Rect FpsViewRect = new Rect(0, 0, 100, 20);

		private float lastSnapshotTime;
		private int frames;
		public bool AllowDeviceToSleep;

		protected virtual void Awake()
		{
			Application.targetFrameRate = TargetFps;
			if (!AllowDeviceToSleep)
			{
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}

			if ((Debug.isDebugBuild == false)
				&& (Application.isEditor == false))
			{
				gameObject.SetActive(false);
			}
		}

		protected virtual void Update()
		{
			frames++;

			var currentTime = Time.unscaledTime;
			var elapsedTime = currentTime - lastSnapshotTime;
			if (elapsedTime < 1) return;

			// Example: 45 frames over 1.5 s give 30; the label truncates, so 29.9 shows as 29.
			CurrentFps = frames / elapsedTime;
			frames = 0;
			lastSnapshotTime = currentTime;
		}

		protected virtual void OnGUI()
		{
			// A zero width or height hides the label.
			if ((FpsViewRect.width == 0)
				|| (FpsViewRect.height == 0))
			{
				return;
			}
			GUI.Label(FpsViewRect, "FPS: " + (int)CurrentFps);
		}
	}
}
