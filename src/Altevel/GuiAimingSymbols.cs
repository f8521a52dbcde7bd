/*
 * Highlights the row or column label that matches the cell the opponent is aiming at on this
 * player's grid. Each frame every label is reset to NormalColor first, so only the current index
 * can show ActiveColor. Nothing is highlighted while paused, or when the opponent is not the
 * active player or is not aiming.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TALVANIX;

namespace Altevel {
	public class GuiAimingSymbols : MonoBehaviour {
		public Color32 NormalColor = Color.blue;
		public Color32 ActiveColor = Color.red;
		public bool IsHorizontal;

		private List<Text> symbols = new List<Text>();
		private PlayerComponent player;

		protected virtual void Awake() {
			GetComponentsInChildren(symbols);
			player = GetComponentInParent<PlayerComponent>();
		}

		protected virtual void Update() {
			ResetColor();

			if (Time.timeScale == 0)
				return;

			var opponent = player.Opponent;
			if (PlayerComponent.ActivePlayer != opponent || !opponent.Input.IsAiming)
				return;

			// The aimed cell's X or Y indexes straight into the child labels, so their order must
			// match the grid order.
			var index = (IsHorizontal ? opponent.Input.AimingCell.X : opponent.Input.AimingCell.Y);
			symbols[index].color = ActiveColor;
		}

		private void ResetColor() {
			foreach (var symbol in symbols) {
				symbol.color = NormalColor;
			}
		}
	}
}
