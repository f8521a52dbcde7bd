/*
 * Skips manual ship placement in hotseat setup. For each player still to place, ships are
 * auto-placed, hidden and saved, and then the play scene loads. From Player1 it fills both sides
 * by switching the field's owner between saves; from Player2 it fills only that side. Any other
 * owner loads the scene with nothing saved.
 */
using UnityEngine;
using UnityEngine.UI;
using Altevel;
using UnityEngine.SceneManagement;

public class GuiHotseatFastStart : MonoBehaviour {
	public string SceneToLoad = "3.3_PlaySceneHotSeat";

	private Button button;
	private SBField field;

	private void Awake() {
		field = FindObjectOfType<SBField>();
		button = GetComponent<Button>();
		button.onClick.AddListener(OnClick);
	}

	private void OnClick() {
		if (field.Owner == TypeOfOwnership.Player1) {
			field.AutoplaceShips();
			field.HideShips();
			field.Save();

			field.Owner = TypeOfOwnership.Player2;
			field.AutoplaceShips();
			field.HideShips();
			field.Save();
		}
		else if (field.Owner == TypeOfOwnership.Player2) {
			field.AutoplaceShips();
			field.HideShips();
			field.Save();
		}

		SceneManager.LoadScene(SceneToLoad);
	}
}
