/*
 * Runs Player1's placement step in hotseat setup. Awake sets the field owner to Player1, and the
 * button works only once all ships are placed. Clicking saves that layout, switches to a cleared
 * field for Player2, and swaps this button for the Play button.
 */
using UnityEngine;
using UnityEngine.UI;
using Altevel;

[RequireComponent(typeof(Button))]
public class GuiHotseatPlayerReady : MonoBehaviour {
	public Button Play;

	private Button btn;
	private SBField field;

	private void Awake() {
		btn = GetComponent<Button>();
		btn.onClick.AddListener(OnReadyClick);

		field = FindObjectOfType<SBField>();
		field.Owner = TypeOfOwnership.Player1;
	}

	private void Update() {
		btn.interactable = field.IsAllShipsPlaced;
	}

	private void OnReadyClick() {
		field.Save();
		field.Owner = TypeOfOwnership.Player2;
		field.Clear();

		gameObject.SetActive(false);
		Play.gameObject.SetActive(true);
	}
}
