/*
 * Simulates an opponent on the ready screen. After a random real-time delay drawn from WaitRange,
 * the opponent indicator flips from not ready to ready. Once the local player has also called
 * OnPlayerReady, Update saves the ship field and loads PlaySceneName. Because the delay uses real
 * time, it keeps running even when timeScale is zero.
 */
using TALVANIX;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Altevel {
    public class GuiFakeOpponentReady : MonoBehaviour {
        public GameObject Ready;
        public GameObject NotReady;

        public RangeF WaitRange = new RangeF(2, 6);
        public string PlaySceneName = "3.4_PlaySceneNetworkFake";

		private bool isPlayer1Ready;
		private bool isPlayer2Ready;
		private SBField field;

		private IEnumerator Start() {
			NotReady.SetActive(true);
			Ready.SetActive(false);

			field = FindObjectOfType<SBField>();

			float wait = UnityEngine.Random.Range(WaitRange.Min, WaitRange.Max);
			yield return new WaitForSecondsRealtime(wait);

			NotReady.SetActive(false);
			Ready.SetActive(true);
			isPlayer2Ready = true;
		}

		private void Update() {
			// The two flags can be set in either order; the scene loads on the first frame that
			// both hold.
			if (!isPlayer1Ready || !isPlayer2Ready) {
				return;
			}

			field.Save();
			SceneManager.LoadScene(PlaySceneName);
		}

		public void OnPlayerReady() {
			isPlayer1Ready = true;
		}
	}
}
