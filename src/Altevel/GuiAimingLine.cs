/*
 * Moves an aiming-line image over the grid cell the active player is aiming at. It hides the image
 * while its own player is the one taking the turn, or when nobody is aiming. The owner is found
 * once among the parents in Awake. LateUpdate then places or hides the image each frame and skips
 * all work while timeScale is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TALVANIX;

namespace Altevel {
	public class GuiAimingLine : MonoBehaviour {
		public bool IsHorizontal;

		private Image aimingImage;
		private PlayerComponent owner;

		public Image AimingImage {
			get { return TALVANIX.Extensions.GetComponent(this, ref aimingImage); }
		}

		private void Awake() {
			owner = GetComponentInParent<PlayerComponent>();
		}

		private void LateUpdate() {
			if (Time.timeScale == 0)
				return;

			if (PlayerComponent.ActivePlayer == owner) {
				Hide();
				return;
			}

			var input = PlayerComponent.ActivePlayer.Input;
			if (input.IsAiming) {
				ShowAt(input.AimingCell);
			}
			else {
				Hide();
			}
		}

		public void Hide() {
			AimingImage.enabled = false;
		}

		public void ShowAt(Cell2D cell) {
			var cellPos = cell.GetWorldSpacePosition();
			var myPos = transform.position;

			// Reparenting to the aimed cell's grid keeps the line attached to that grid; the world
			// position is set afterwards.
			transform.SetParent(cell.ParentGrid.transform);

			// Y is always static because aiming line is horizontal
			// X depends on cell because aing line is not symmetric
			if (IsHorizontal) {
				myPos.y = cellPos.y;
				// For a horizontal line, X is column 4's position plus half its scaled width, so
				// it does not follow the aimed column.
				var centerCell = cell.ParentGrid[4, cell.Y];
				myPos.x = centerCell.GetWorldSpacePosition().x + centerCell.Size.x * centerCell.transform.lossyScale.x * 0.5f;
			}
			else {
				myPos.x = cellPos.x;
			}

			transform.position = myPos;
			AimingImage.enabled = true;
		}
	}
}
