/*
 * Mouse or touch aiming and firing for the owning player. Each frame it first checks that input is
 * enabled, time is not paused, no popup is open and it is the player's turn. Only then does it
 * pick the Field-layer cell under the pointer and fire at it with TryShoot on button release.
 */
using TALVANIX;
using UnityEngine;

namespace Altevel
{
    public class TouchInput : InputModule
    {

        public override bool IsAiming
        {
            get { return AimingCell != null && Input.GetMouseButton(0); }
        }

        protected virtual void Update()
        {
            if (!IsEnabled || Time.timeScale == 0)
            {
                return;
            }

            if (Singleton<ExitKeyQuit>.Instance.ShowedPopups.Count > 0)
            {
                return;
            }

            if (!Player.IsCurrentTurn)
            {
                return;
            }

            UpdateAiming();

            if (Input.GetMouseButtonUp(0) && AimingCell != null)
            {
                Player.TryShoot(AimingCell);
            }
        }

        private void UpdateAiming()
        {
            var mousePosition = Input.mousePosition;
            var aimObject = Physics2D.OverlapPoint(mousePosition, 1 << LayerMask.NameToLayer("Field"));

            if (aimObject != null)
            {
                var cell = aimObject.GetComponent<Cell2D>();

                // Only cells outside the player's own field are valid targets; anything else
                // clears the aim.
                if (cell != null && Player.Field != cell.ParentGrid)
                {
                    AimingCell = cell;
                    return;
                }
            }

            AimingCell = null;
        }
    }
}
