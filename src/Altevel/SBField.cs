/*
 * Holds the fleet for one grid and applies the placement rules. Ships are created on the first
 * read of Ships: one 4-deck, two 3-deck, three 2-deck and four 1-deck. A ship is placed by
 * stepping cell deltas from an anchor cell. Random placement, drops and rotation all check with
 * TryToPlaceAllParts that every deck cell and its neighbours are empty before calling the private
 * PlaceOnField. Restoring from ShipData places without that check. Save pushes the layout to
 * LevelDataTransferer under a key built from Owner, but only once every ship is placed.
 */
using System.Collections.Generic;
using System.Linq;
using TALVANIX;

namespace Altevel
{
    /// <summary>
    /// sb field extends standart field as it contains ships
    /// </summary>
    public class SBField : CanvasGrid2D
    {
        /// <summary>
        /// Null until Ships is first read or after Clear; the next read of Ships then allocates a
        /// fresh fleet.
        /// </summary>
        private List<Ship> ships;

        public List<Ship> Ships
        {
            get
            {
                if (ships == null)
                {
                    ships = AllocateShips();
                }

                return ships;
            }
        }

        public TypeOfOwnership Owner;

        public bool IsAllShipsPlaced
        {
            // True when no ship has a part without a cell.
            get { return GetNotPlacedShips().Count == 0; }
        }

        public void PlaceShipsFromData(IList<ShipData> data)
        {
            // Every ship is freed first. Each entry then takes the first still-unplaced ship with
            // its deck count, in Ships order, and places it without any neighbour check. For
            // example, two entries with Decks 3 fill both 3-deck ships.
            foreach (var ship in this.Ships)
            {
                ship.Free();
            }

            foreach (var shipData in data)
            {
                var shipsLookingForDeck = GetNotPlacedShips(shipData.Decks);
                // With no unplaced ship of that size left, this fails.
                var ship = shipsLookingForDeck.First();
                this.PlaceOnField(ship, shipData.X, shipData.Y, shipData.IsHorizontal);
            }
        }

        public List<ShipData> GetShipData()
        {
            var result = new List<ShipData>(this.Ships.Count);

            foreach (var s in this.Ships)
            {
                // One ShipData per ship in Ships order, whether placed or not.
                result.Add(s.ToData());
            }

            return result;
        }

        public void Clear()
        {
            if (ships != null)
            {
                // Each ship is freed and its game object destroyed. Dropping the list means the
                // next read of Ships allocates new ships.
                foreach (var ship in ships)
                {
                    ship.Free();
                    Destroy(ship.gameObject);
                }
            }

            ships = null;
        }

        public List<Ship> AllocateShips()
        {
            // Calling this destroys the current fleet, and the returned list is stored only when
            // the Ships getter calls it. A direct call therefore leaves ships null.
            Clear();

            var result = new List<Ship>();

            for (var deckCount = 4; deckCount > 0; deckCount--)
            {
                // The count per size is 5 minus decks: 4 decks gives 1, 3 gives 2, 2 gives 3 and 1
                // gives 4. That is ten ships, in order of decreasing size.
                for (var count = 5 - deckCount; count > 0; count--)
                {
                    var ship = Ship.Instantiate(deckCount);
                    ship.transform.parent = this.transform;
                    ship.gameObject.ResetTransforms();
                    result.Add(ship);
                }
            }

            return result;
        }

        public void PlaceShipFromData(IList<ShipData> data)
        {
            this.Clear();
            // Unlike PlaceShipsFromData, the fleet is rebuilt from the data itself, one ship per
            // entry, rather than reusing the standard ten.
            this.ships = new List<Ship>();

            foreach (var s in data)
            {
                this.ships.Add(Ship.Instantiate(this, s));
            }
        }

        /// <summary>
        /// Автоматически расстовляет корабли на игровом поле напрямую влияя на значение свойства "поля" класса.
        /// </summary>
        public void AutoplaceShips()
        {
            // All current cells are cleared so earlier positions do not block placement. Ships are
            // then placed in Ships order, largest first.
            this.Free();

            foreach (var ship in Ships)
            {
                this.PlaceShipInRandomPosition(ship);
            }
        }

        public void Free()
        {
            foreach (var ship in Ships)
            {
                ship.Free();
            }
        }

        public void HideShips()
        {
            foreach (var ship in Ships)
            {
                ship.Hide();
            }
        }

        /// <summary>
        /// Размещает корабль <paramref name="ship"/> в случайном месте на игровом поле,
        /// если это возможно.
        /// </summary>
        public void PlaceShipInRandomPosition(Ship ship)
        {
            const int MAX_ITERATIONS = 1000;
            var counter = MAX_ITERATIONS;

            // Pre-decrement gives 999 attempts. After that an error is logged and the ship stays
            // unplaced.
            while (--counter > 0)
            {
                // Each attempt picks a fresh orientation and a cell from GetRandomFreeCell.
                ship.IsHorizontal = (UnityEngine.Random.value > 0.5f);
                var cell = GetRandomFreeCell();

                if (this.TryPlaceOnField(ship, cell, ship.IsHorizontal))
                {
                    return;
                }
            }

            KLogger.LogError("Can't place ship in {0} iterations!", MAX_ITERATIONS);
        }

        public List<Ship> GetNotPlacedShips()
        {
            var result = new List<Ship>();

            foreach (var ship in Ships)
            {
                var isPlaced = true;

                foreach (var part in ship.Parts)
                {
                    // A ship counts as placed only if all its parts have a cell, so a partly
                    // placed ship counts as unplaced.
                    isPlaced &= (part.Position != null);
                }

                if (!isPlaced)
                {
                    result.Add(ship);
                }
            }

            return result;
        }

        public List<Ship> GetNotPlacedShips(int decksCount)
        {
            var result = new List<Ship>();

            foreach (var ship in this.Ships)
            {
                if (ship.Decks != decksCount)
                {
                    continue;
                }

                var isPlaced = true;

                foreach (var part in ship.Parts)
                {
                    isPlaced &= (part.Position != null);
                }

                if (!isPlaced)
                {
                    result.Add(ship);
                }
            }

            return result;
        }

        public void Save()
        {
            // Nothing is pushed for a partial layout. The key is the Owner value's name followed
            // by Ships.
            if (!this.IsAllShipsPlaced)
            {
                return;
            }

            var result = new List<ShipData>(this.Ships.Count);

            foreach (var s in this.Ships)
            {
                result.Add(s.ToData());
            }

            LevelDataTransferer.Push(this.Owner + "Ships", result);
        }

        /// <summary>
        /// Проверяет, доступна ли для постановки корабля клетка.
        /// </summary>
        /// <param name="x">столбец проверяемой клетки</param>
        /// <param name="y">строка проверяемой клетки</param>
        /// <returns>true, если клетка доступна</returns>
        public bool CheckCellForShipPlacing(int x, int y)
        {
            var cell = this[x, y];

            if (!cell.IsEmpty)
            {
                return false;
            }

            // The cell qualifies only if it and every cell in its Neighbours are empty, which
            // keeps ships apart as far as Neighbours reaches.
            foreach (var neigbour in cell.Neighbours)
            {
                if (!neigbour.IsEmpty)
                {
                    return false;
                }
            }

            return true;
        }

        public bool TryPlaceOnField(Ship ship, Cell2D cell)
        {
            // IsHorizontal changes only when a placement succeeds, because PlaceOnField sets it.
            var result = this.TryPlaceOnField(ship, cell, ship.IsHorizontal);

            if (result)
            {
                return true;
            }

            var isHorizontal = !ship.IsHorizontal;
            result = this.TryPlaceOnField(ship, cell, isHorizontal);

            return result;
        }

        public bool TryPlaceOnField(Ship ship, Cell2D cell, bool isHorizontal)
        {
            int dx;
            int dy;
            GetDeltasFromOrientation(isHorizontal, out dx, out dy);

            // Every deck cell is checked before anything changes, so a failed try leaves the ship
            // and the field untouched.
            var result = TryToPlaceAllParts(ship, cell, dx, dy);

            if (!result)
            {
                return false;
            }

            PlaceOnField(ship, cell, isHorizontal);

            return true;
        }

        private bool TryToPlaceAllParts(Ship ship, Cell2D cell, int dx, int dy)
        {
            for (var i = 0; i < ship.Parts.Count; i++)
            {
                var x = cell.X + dx * i;
                var y = cell.Y + dy * i;

                // Bounds come from Cols and Rows. For example, with Cols = 10 a horizontal 4-deck
                // ship at X=7 needs X 7..10, and 10 fails.
                if (x >= Cols || x < 0)
                {
                    return false;
                }

                if (y >= Rows || y < 0)
                {
                    return false;
                }

                var isPlacable = CheckCellForShipPlacing(x, y);

                if (!isPlacable)
                {
                    return false;
                }
            }

            return true;
        }

        public void PlaceOnField(Ship ship, Cell2D cell)
        {
            // Reuses the deltas stored by the last placement, keeping the direction even when it
            // was reversed.
            this.PlaceOnField(ship, cell, ship.Dx, ship.Dy);
        }

        public void PlaceOnField(Ship ship, Cell2D cell, bool isHorizontal)
        {
            int dx;
            int dy;
            GetDeltasFromOrientation(isHorizontal, out dx, out dy);
            ship.IsHorizontal = isHorizontal;

            this.PlaceOnField(ship, cell, dx, dy);
        }

        private void PlaceOnField(Ship ship, Cell2D cell, int dx, int dy)
        {
            ship.Dx = dx;
            ship.Dy = dy;

            var shipTransform = ship.transform;
            var shipEulers = shipTransform.eulerAngles;
            shipEulers.z = GetGraphicsRotationFromDeltas(dx, dy);
            shipTransform.eulerAngles = shipEulers;
            // The ship's transform sits on the anchor cell, with its rotation derived from the
            // deltas.
            shipTransform.position = cell.GetWorldSpacePosition();

            // With a negative delta the parts are filled from the last one. Parts[0] therefore
            // lands on the lowest-coordinate cell: 3 decks at (5,2) with dx=-1 cover x 5, 4 and 3,
            // with Parts[2] at 5 and Parts[0] at 3.
            var reverse = (dx < 0 || dy < 0);

            for (var i = 0; i < ship.Decks; i++)
            {
                var x = cell.X + i * dx;
                var y = cell.Y + i * dy;
                var partIndex = reverse ? ship.Decks - i - 1 : i;

                // No emptiness check happens here; the Try paths run TryToPlaceAllParts first.
                ship.Parts[partIndex].Place(this[x, y]);
            }

            ship.SetPartSize(this.CellSize);
            ship.Show();
        }

        public void PlaceOnField(Ship ship, int x, int y, bool isHorizontal)
        {
            var cell = this[x, y];
            this.PlaceOnField(ship, cell, isHorizontal);
        }

        /// <summary>
        /// Если получается, разворачивает корабль в нужную сторону.
        /// При невозможности возвращает false
        /// </summary>
        public bool TryRotateShip(Ship ship, Cell2D cell)
        {
            if (cell == null)
            {
                return false;
            }

            // The orientation flips, then the ship is tried growing forward from the cell and,
            // failing that, backward. For example, a 4-deck ship turned vertical at row 8 fails
            // forward (rows 8..11) and succeeds backward (rows 8..5) if those cells are free. The
            // ship's own parts still occupy their cells; ManualShipPlacer frees them on pickup
            // before calling this.
            var isHorizontal = !ship.IsHorizontal;

            int dx, dy;
            GetDeltasFromOrientation(isHorizontal, out dx, out dy);

            var result = TryToPlaceAllParts(ship, cell, dx, dy);

            if (!result)
            {
                dx = -dx;
                dy = -dy;
                result = TryToPlaceAllParts(ship, cell, dx, dy);
            }

            if (result)
            {
                PlaceOnField(ship, cell, dx, dy);
            }

            return result;
        }

        public static void GetDeltasFromOrientation(bool isHorizontal, out int dx, out int dy)
        {
            // Horizontal gives (1,0) and vertical gives (0,1); negative deltas come from
            // TryRotateShip negating these.
            dx = isHorizontal ? 1 : 0;
            dy = isHorizontal ? 0 : 1;
        }

        public static float GetGraphicsRotationFromDeltas(int dx, int dy)
        {
            // Maps a direction to the ship's z angle in degrees: +x gives 0, -x 180 and +y -90.
            // Anything else, meaning -y or zero deltas, gives 90.
            if (dx > 0)
            {
                return 0;
            }
            else if (dx < 0)
            {
                return 180;
            }
            else if (dy > 0)
            {
                return -90;
            }
            else
            {
                return 90;
            }
        }
    }
}
