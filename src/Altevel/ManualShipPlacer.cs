/*
 * Lets the player arrange ships on an SBField with the mouse. A press on a placed ship lifts it
 * off the field, and a press on a pool slot takes an unplaced ship of that size. Held longer than
 * DRAG_CLICK_TIME, the ship follows the pointer while coloured marks preview its cells and border.
 * On release it drops at the pointer cell, falls back to its previous cell or returns to the pool.
 * A release within DRAG_CLICK_TIME instead tries to rotate the ship, and both release paths call
 * the field's Save.
 */
using System.Linq;
using TALVANIX;
using UnityEngine;
using UnityEngine.UI;

namespace Altevel
{
    public class ManualShipPlacer : MonoBehaviour
    {
        /// <summary>
        /// Seconds separating a click from a drag: longer counts as a drag, shorter as a click that
        /// rotates. At exactly 0.2 s neither test holds, so the release takes the drop path.
        /// </summary>
        public const float DRAG_CLICK_TIME = 0.2f;
        public Color RightColor = new Color(0, 1, 0, 0.3f);
        public Color WrongColor = new Color(1, 0, 0, 0.3f);
        public Image PlacingMark;

        /// <summary>
        /// Eighteen marks cover the largest footprint: a 4-deck ship plus a one-cell border spans 6
        /// by 3 cells.
        /// </summary>
        private readonly Image[] placingMarks = new Image[18];

        private Cell2D currentCell;
        private Ship selectedShip;
        /// <summary>
        /// Cell that Parts[0] of the lifted ship occupied. It is null when the ship came from the
        /// pool, so a failed drop or rotation cannot restore that ship.
        /// </summary>
        private Cell2D backupPosition;

        private SBField field;
        /// <summary>
        /// Time.time when the current ship was picked up; the drag and click tests measure from it.
        /// </summary>
        private float prevClickTime;

        private void Start()
        {
            CreateMarks();
        }

        public Cell2D CurrentCell
        {
            get
            {
                return this.currentCell;
            }
            set
            {
                // An equal cell is skipped, so PlaceMarks runs only when the pointer enters a
                // different cell.
                if (this.currentCell == value)
                {
                    return;
                }

                this.currentCell = value;
                this.PlaceMarks();
            }
        }

        public bool IsDragging
        {
            get
            {
                // Requires a held ship, so pressing on empty space never turns into a drag.
                return this.selectedShip != null && Time.time - this.prevClickTime > DRAG_CLICK_TIME;
            }
        }

        public bool IsShortClick
        {
            get { return Time.time - this.prevClickTime < DRAG_CLICK_TIME; }
        }

        private void Awake()
        {
            this.field = this.GetComponentInChildren<SBField>();
        }

        protected virtual void Update()
        {
            if (this.selectedShip == null)
            {
                // With nothing held, clearing the cell hides every mark through the setter.
                this.CurrentCell = null;
            }

            if (this.IsDragging)
            {
                this.FollowByMouse();
            }

            // While the exit popup is shown, presses and releases are ignored, though a ship
            // already being dragged still follows the pointer above.
            if (ExitKeyQuit.Instance.IsShowingPopup)
            {
                return;
            }

            // The timer restarts only when a ship was actually picked up; otherwise prevClickTime
            // keeps its old value.
            if (Input.GetMouseButtonDown(0) && TrySelectShip())
            {
                this.prevClickTime = Time.time;
            }

            // Both release paths clear selectedShip, so the next press starts a fresh selection.
            if (Input.GetMouseButtonUp(0))
            {
                if (IsShortClick)
                {
                    TryRotateShip();
                }
                else
                {
                    PlaceSelectedShip();
                }
            }
        }

        private void FollowByMouse()
        {
            if (this.selectedShip == null)
            {
                return;
            }

            this.selectedShip.transform.position = Input.mousePosition;
            // The cell under the pointer drives the preview marks through the CurrentCell setter.
            this.CurrentCell = GetCurrentCell();
        }

        private void PlaceSelectedShip()
        {
            if (this.selectedShip == null)
            {
                return;
            }

            // Tries the cell under the pointer first, then the ship's previous cell. Off the field
            // the previous cell is not tried, so the ship returns to the pool even if it had a
            // position.
            var currentCell = GetCurrentCell();

            var placed = false;

            if (currentCell != null)
            {
                placed = TryPlaceShip(currentCell);

                if (!placed && this.backupPosition != null)
                {
                    placed = TryPlaceShip(this.backupPosition);
                }
            }

            if (!placed)
            {
                ReturnShipToThePool(this.selectedShip);
            }

            // Called even when the ship went back to the pool; Save itself pushes nothing unless
            // every ship is placed.
            this.field.Save();
            this.selectedShip = null;
        }

        public void Autoplace()
        {
            // Replaces any manual layout with a random one and saves it.
            this.field.AutoplaceShips();
            this.field.Save();
        }

        private bool TryPlaceShip(Cell2D cell)
        {
            if (this.selectedShip == null)
            {
                return false;
            }

            // The two-argument overload tries the ship's current orientation, then the other one.
            return this.field.TryPlaceOnField(this.selectedShip, cell);
        }

        private bool TrySelectShip()
        {
            var cell = GetCurrentCell();

            if (cell != null)
            {
                var part = cell.ContainmentObj as ShipPart;

                if (part != null)
                {
                    this.selectedShip = part.Ship;
                    // Recorded before the parts are freed. Parts[0] sits on the ship's
                    // lowest-coordinate cell, so replaying the placement from it covers the same
                    // cells.
                    this.backupPosition = this.selectedShip.Parts[0].Position;

                    foreach (var p in this.selectedShip.Parts)
                    {
                        // Freeing the parts empties the old cells, so the ship's own cells do not
                        // block its drop or rotation next to them.
                        p.Free();
                    }

                    return true;
                }
            }

            // No ship part is under the pointer, so the pool slots are tried instead.
            return TryGetShipFromPool();
        }

        private bool TryRotateShip()
        {
            if (selectedShip == null)
            {
                return false;
            }

            // Rotation is tried around the pointer cell. On failure the ship is put back on its
            // old cells in its old orientation, without a check, since it just vacated them. A
            // ship taken from the pool has no old cell and is hidden, so a quick tap on a pool
            // slot shows the ship and then hides it.
            var result = field.TryRotateShip(selectedShip, GetCurrentCell());

            if (!result && backupPosition != null)
            {
                field.PlaceOnField(selectedShip, backupPosition, selectedShip.IsHorizontal);
                result = true;
            }

            if (!result)
            {
                selectedShip.Hide();
            }

            field.Save();
            selectedShip = null;
            return result;
        }

        private bool TryGetShipFromPool()
        {
            var position = Input.mousePosition;
            var collider = Physics2D.OverlapPoint(position, 1 << LayerMask.NameToLayer("ShipsPool"));

            if (collider != null)
            {
                var name = collider.name;

                // Slots are matched by collider name, checked from 1Deck up to 4Deck. Each match
                // takes the first unplaced ship with that many decks, or none when all of that
                // size are placed.
                if (name.Contains("1Deck"))
                {
                    selectedShip = field.GetNotPlacedShips(1).FirstOrDefault();
                }
                else if (name.Contains("2Deck"))
                {
                    selectedShip = field.GetNotPlacedShips(2).FirstOrDefault();
                }
                else if (name.Contains("3Deck"))
                {
                    selectedShip = field.GetNotPlacedShips(3).FirstOrDefault();
                }
                else if (name.Contains("4Deck"))
                {
                    selectedShip = field.GetNotPlacedShips(4).FirstOrDefault();
                }
            }

            if (selectedShip != null)
            {
                selectedShip.Show();
                selectedShip.transform.position = position;
            }

            // Pool ships have no previous cell, so a failed drop or rotation hides them again.
            backupPosition = null;

            return selectedShip != null;
        }

        private static void ReturnShipToThePool(Ship ship)
        {
            // Hiding the ship and freeing its non-null parts makes its cells count as empty again.
            ship.Hide();

            foreach (var part in ship.Parts)
            {
                if (part != null)
                {
                    part.Free();
                }
            }
        }

        private void CreateMarks()
        {
            // The inspector's PlacingMark becomes slot 0 and is deactivated before copying. Its 17
            // copies therefore start inactive and share its parent.
            this.placingMarks[0] = this.PlacingMark;
            this.PlacingMark.gameObject.SetActive(false);

            for (var i = 1; i < this.placingMarks.Length; i++)
            {
                var mark = Instantiate(this.PlacingMark);
                mark.transform.SetParent(this.PlacingMark.transform.parent, false);
                this.placingMarks[i] = mark;
            }
        }

        private void HideMarks()
        {
            foreach (var image in this.placingMarks)
            {
                image.gameObject.SetActive(false);
            }
        }

        private void PlaceMarks()
        {
            // currentCell is non-null only while a ship is held, because Update clears it
            // otherwise, so selectedShip is set below.
            if (this.currentCell == null)
            {
                this.HideMarks();
                return;
            }

            int dx, dy;
            Ship.GetDeltasFromOrientation(this.selectedShip.IsHorizontal, out dx, out dy);
            var decks = this.selectedShip.Decks;
            // The preview covers the ship plus a one-cell border. For example, a horizontal 3-deck
            // ship at (4,2) has dx=1 and dy=0, so x runs 3..7 and y runs 1..3, giving 15 cells.
            var minX = this.currentCell.X - 1;
            var minY = this.currentCell.Y - 1;
            var maxX = minX + 2 + (decks - 1) * dx;
            var maxY = minY + 2 + (decks - 1) * dy;

            var isShipOutOfField = false;

            // If any deck would leave the 10 by 10 grid, no marks are shown at all.
            for (var i = 0; i < decks; i++)
            {
                var deckX = this.currentCell.X + i * dx;
                var deckY = this.currentCell.Y + i * dy;

                if (deckX < 0 || deckX > 9 || deckY < 0 || deckY > 9)
                {
                    isShipOutOfField = true;
                    break;
                }
            }

            if (isShipOutOfField)
            {
                HideMarks();
                return;
            }

            var imageIndex = 0;

            for (var x = minX; x <= maxX; x++)
            {
                // Border cells beyond the edge are skipped, so a ship at a corner uses fewer
                // marks.
                if (x < 0 || x > 9)
                {
                    continue;
                }

                for (var y = minY; y <= maxY; y++)
                {
                    if (y < 0 || y > 9)
                    {
                        continue;
                    }

                    var cell = this.field[x, y];
                    this.placingMarks[imageIndex].gameObject.SetActive(true);
                    this.placingMarks[imageIndex].transform.position = cell.transform.position;
                    // Each field cell is coloured RightColor when empty and WrongColor when
                    // occupied.
                    this.placingMarks[imageIndex].color = cell.IsEmpty ? this.RightColor : this.WrongColor;
                    imageIndex++;
                }
            }

            // Marks left over from an earlier, larger preview are hidden.
            for (var i = imageIndex; i < this.placingMarks.Length; i++)
            {
                this.placingMarks[i].gameObject.SetActive(false);
            }
        }

        private static Cell2D GetCurrentCell()
        {
            var position = Input.mousePosition;
            // Returns the Cell2D under the pointer on the Field layer, or null when the pointer is
            // off the grid.
            var collider = Physics2D.OverlapPoint(position, 1 << LayerMask.NameToLayer("Field"));

            return collider != null ? collider.GetComponent<Cell2D>() : null;
        }
    }
}
