/*
 * Shows how many opposing ships with Decks decks are still alive, and fires CountChanged when such
 * a ship is destroyed. It subscribes to every player's ShipDestroyed in Start and unsubscribes in
 * OnDestroy, but only if the battle controller still exists. Outside hotseat games, only events
 * raised by Player1 are counted, and the label stops refreshing while another player is active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Altevel;

[RequireComponent(typeof(Text))]
public class GuiAliveShipsCounter : MonoBehaviour {
	public UnityEvent CountChanged;
	public int Decks;

	private Text label;
	/// <summary>
	/// This starts at 0, so a first count of 0 leaves the label's text as it was.
	/// </summary>
	private int lastCount;

	private void Awake() {
		label = GetComponent<Text>();
	}

	private void Start() {
		var battle = TALVANIX.Singleton<BattleController>.Instance;
		foreach (var player in battle.Players) {
			player.ShipDestroyed += Player_ShipDestroyed;
		}
	}

	private void OnDestroy() {
		if (!TALVANIX.Singleton<BattleController>.IsExist())
			return;

		foreach (var player in TALVANIX.Singleton<BattleController>.Instance.Players) {
			if (player != null) {
				player.ShipDestroyed -= Player_ShipDestroyed;
			}
		}
	}

	private void Player_ShipDestroyed(PlayerComponent sender, Ship ship) {
		var battle = TALVANIX.Singleton<BattleController>.Instance;
		var type = battle.GameType;
		if (type != TypeOfGame.Hotseat && sender != PlayerComponent.Player1)
			return;

		if (ship.Decks == Decks) {
			CountChanged.Invoke();
		}
	}

	private void Update() {
		var battle = TALVANIX.Singleton<BattleController>.Instance;
		var type = battle.GameType;
		if (type != TypeOfGame.Hotseat && PlayerComponent.ActivePlayer != PlayerComponent.Player1)
			return;

		var newCount = PlayerComponent.ActivePlayer.Opponent.GetAlivedShips(Decks).Count;
		// The label text is rewritten only when the count changes.
		if (newCount != lastCount) {
			label.text = newCount.ToString();
			lastCount = newCount;
		}
	}
}
