/*
 * Mirrors a Toggle into an Animator bool. Awake copies the starting state of the Toggle on the
 * same object, which must be present, and SetBool applies values passed in later.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALVANIX {
	public class AnimatorBoolSetter : MonoBehaviour {
		public string BoolName;

		private Animator animator;
		private bool IsPreStart;

		public Animator Animator {
			get { return Extensions.GetComponent(this, ref animator); }
		}

		public void Awake() {
			IsPreStart = GetComponent<Toggle>().isOn;
			Animator.SetBool(BoolName, IsPreStart);
		}

		public void SetBool(bool value) {
			Animator.SetBool(BoolName, value);
		}
	}
}
