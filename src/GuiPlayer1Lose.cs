/*
 * On click, has the battle controller destroy all of Player1's ships at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Altevel;
using TALVANIX;

[RequireComponent(typeof(Button))]
public class GuiPlayer1Lose : MonoBehaviour{
	private void Awake() {
		var btn = GetComponent<Button>();
		btn.onClick.AddListener(OnClick);
	}

	private void OnClick() {
		Singleton<BattleController>.Instance.KillAllShipsInstant(PlayerComponent.Player1);
	}
}
