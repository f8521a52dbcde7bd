/*
 * Shows either the aimed coordinate, while the active player is aiming, or the seconds left in the
 * turn. The text turns Red once less than WarningTime remains. The coordinate uses a localized
 * column letter and a 1-based row number.
 */
using UnityEngine;
using UnityEngine.UI;
using TALVANIX;

namespace Altevel {
	public class GuiAimingText : MonoBehaviour {
		public Color Red;
		public Color Blue;
		public float WarningTime = 5;

		private Text aimText;

		/// <summary>
		/// These are localization keys for columns 0 to 9, so a cell X must fall in that range.
		/// </summary>
		private string[] simbols = new string[] { "LetterA", "LetterB", "LetterC", "LetterD", "LetterE", "LetterF", "LetterG", "LetterH", "LetterI", "LetterJ" };

		public Text AimText {
			get { return TALVANIX.Extensions.GetComponent(this, ref aimText); }
		}

		protected virtual void Update() {
			var battle = Singleton<BattleController>.Instance;

			if (battle.TurnTimeLeft < WarningTime) {
				AimText.color = Red;
			} else {
				AimText.color = Blue;
			}

			AimText.text = GetLocalPlayerString();
		}

		private string GetTimeString() {
			// The time is rounded to whole seconds and padded to two digits; for example, 7.6
			// shows as 08.
			return Mathf.RoundToInt(Singleton<BattleController>.Instance.TurnTimeLeft).ToString("00");
		}

		private string GetLocalPlayerString() {
			var input = PlayerComponent.ActivePlayer.Input;
			if (input.IsAiming) {
				return GetCoordString(input.AimingCell);
			}

			return GetTimeString();
		}

		private string GetCoordString(Cell2D cell) {
			// For example, cell X 2, Y 4 gives the localized LetterC in bold, then a colon, then
			// 5.
			return string.Format("<b>{0}</b>:{1}", Localization.Get(simbols[cell.X]), cell.Y + 1);
		}
	}
}
