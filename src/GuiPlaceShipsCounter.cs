/*
 * Shows, every frame, how many ships with Decks decks the scene's field has not yet placed.
 */
using UnityEngine;
using UnityEngine.UI;
using Altevel;

public class GuiPlaceShipsCounter : MonoBehaviour {
	public int Decks;

	private Text label;
	private SBField field;

	private void Awake() {
		label = GetComponent<Text>();
		field = FindObjectOfType<SBField>();
	}

	private void Update() {
		label.text = field.GetNotPlacedShips(Decks).Count.ToString();
	}
}
