/*
 * Represents one of the two battle players: it finds its ship field among its children, places its
 * ships on Awake, and fires shots at the opponent's field. Ship data handed over under an
 * owner-based key is used for placement, and without it the field places the ships automatically.
 * The static Player1 and Player2 lookups pair the two components by Owner, and Opponent and
 * ActivePlayer are derived from them. Turn changes go through IsCurrentTurn, which raises
 * TurnBegin or TurnEnd only when the flag actually flips. A shot raises ShootingBegin first, then
 * either ShipHitted (plus ShipDestroyed when the last part falls) or ShotMissed, and plays the
 * matching SoundManager clip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALVANIX;
using UnityEngine;

namespace Altevel
{
    public class PlayerComponent : MonoBehaviour
    {
        /// <summary>
        /// Cached lookup results for the two players, filled on first access of Player1 or Player2.
        /// </summary>
        private static PlayerComponent player1;

        private static PlayerComponent player2;

        [SerializeField]
        private List<Ship> Ships { get { return Field.Ships; }}

        private bool isCurrentTurn;

        /// <summary>
        /// Found by scanning all loaded PlayerComponents for Owner == Player1, then cached. Unity's
        /// overloaded null check makes a destroyed cached instance count as null, so it is looked
        /// up again. First throws InvalidOperationException when no component has that owner.
        /// </summary>
        public static PlayerComponent Player1
        {
            get
            {
                if (player1 == null)
                {
                    player1 =
                        FindObjectsOfType<PlayerComponent>().First(i => i.Owner == TypeOfOwnership.Player1);
                }

                return player1;
            }
        }

        /// <summary>
        /// Same lazy lookup as Player1, for Owner == Player2.
        /// </summary>
        public static PlayerComponent Player2
        {
            get
            {
                if (player2 == null)
                {
                    player2 =
                        FindObjectsOfType<PlayerComponent>().First(i => i.Owner == TypeOfOwnership.Player2);
                }

                return player2;
            }
        }

        /// <summary>
        /// Player2 when its turn flag is set, otherwise Player1, so Player1 is also returned when
        /// neither flag is set.
        /// </summary>
        public static PlayerComponent ActivePlayer
        {
            get { return Player2.IsCurrentTurn ? Player2 : Player1; }
        }

        public event Action<PlayerComponent> TurnBegin;

        public event Action<PlayerComponent> TurnEnd;

        public event Action<PlayerComponent, Cell2D> ShootingBegin;

        public event Action<PlayerComponent, ShipPart> ShipHitted;

        public event Action<PlayerComponent, Ship> ShipDestroyed;

        public event Action<PlayerComponent> ShotMissed;

        public string Name = "Player";

        public bool IsFirstMoveWas;

        public int ShipsDestroyedInARow;

        [HideInInspector]
        public InputModule Input;

        /// <summary>
        /// Any component other than Player1 gets Player1 as its opponent, and Player1 gets Player2.
        /// </summary>
        public PlayerComponent Opponent
        {
            get { return this == Player1 ? Player2 : Player1; }
        }

        public TypeOfOwnership Owner;

        /// <summary>
        /// Setting the same value again is a no-op, so TurnBegin or TurnEnd fires once per actual
        /// change. The flag is updated before the event is raised, so handlers already see the new
        /// state.
        /// </summary>
        public bool IsCurrentTurn
        {
            get
            {
                return isCurrentTurn;
            }

            set
            {
                if (isCurrentTurn == value)
                {
                    return;
                }

                isCurrentTurn = value;

                if (value)
                {
                    OnTurnBegin(this);
                }
                else
                {
                    OnTurnEnd(this);
                }
            }
        }

        private SBField field;

        public SBField Field
        {
            get { return this.GetComponentInChildren(ref field); }
        }

        /// <summary>
        /// The transfer key is built from the owner enum's name, e.g. Owner Player1 gives
        /// "Player1Ships". With ship data present the field places those ships; when Pop yields
        /// null the field places ships automatically.
        /// </summary>
        protected virtual void Awake()
        {
            var key = Owner + "Ships";
            var shipsData = LevelDataTransferer.Pop<IList<ShipData>>(key);

            // Falls back to an InputModule on the same GameObject only when none was assigned in
            // the inspector.
            if (Input == null)
            {
                Input = GetComponent<InputModule>();
            }

            if (shipsData != null)
            {
                Field.PlaceShipsFromData(shipsData);
            }
            else
            {
                Field.AutoplaceShips();
            }
        }

        public void HideAllShips()
        {
            foreach (var ship in Ships)
            {
                ship.Hide();
            }
        }

        public void ShowAllShips()
        {
            foreach (var ship in Ships)
            {
                ship.Show();
            }
        }

        /// <summary>
        /// Makes up to 100 attempts, each with a fresh coin-flip orientation (Random.value &gt;
        /// 0.5) and a random free cell, and stops at the first placement the field accepts. If all
        /// 100 fail the method returns silently and the ship stays unplaced, which
        /// GetNotPlacedShips then reports.
        /// </summary>
        public void PlaceShipInRandomPosition(Ship ship)
        {
            const int maximumTriesCount = 100;
            var currentRetry = maximumTriesCount;

            while (currentRetry > 0)
            {
                ship.IsHorizontal = UnityEngine.Random.value > 0.5f;
                currentRetry--;
                var randomCell = Field.GetRandomFreeCell();

                if (Field.TryPlaceOnField(ship, randomCell))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// A ship counts as not placed when any of its parts has a null Position, the same test as
        /// Ship.IsPlaced. A ship with zero parts counts as placed.
        /// </summary>
        public List<Ship> GetNotPlacedShips()
        {
            var result = new List<Ship>();

            foreach (var ship in Ships)
            {
                var placed = true;

                foreach (var shipPart in ship.Parts)
                {
                    placed &= shipPart.Position != null;
                }

                if (!placed)
                {
                    result.Add(ship);
                }
            }

            return result;
        }

        /// <summary>
        /// Same test as GetNotPlacedShips, limited to ships whose Decks equals decksCount; a count
        /// no ship has gives an empty list.
        /// </summary>
        public List<Ship> GetNotPlacedShips(int decksCount)
        {
            var result = new List<Ship>();

            foreach (var ship in Ships)
            {
                if (ship.Decks != decksCount)
                {
                    continue;
                }

                var placed = true;

                foreach (var shipPart in ship.Parts)
                {
                    placed &= shipPart.Position != null;
                }

                if (!placed)
                {
                    result.Add(ship);
                }
            }

            return result;
        }

        public List<Ship> GetDestroyedShips()
        {
            return Ships.Where(i => i.IsDestroyed).ToList();
        }

        public List<Ship> GetAlivedShips()
        {
            return Ships.Where(i => i.IsAlive).ToList();
        }

        public List<Ship> GetAlivedShips(int decks)
        {
            return Ships.Where(i => i.IsAlive).Where(i => i.Decks == decks).ToList();
        }

        /// <summary>
        /// The cell is expected to lie on the opponent's field, since the cells around a destroyed
        /// ship are taken from Opponent.Field. ShootingBegin is raised even for a null cell, before
        /// the early return.
        /// </summary>
        public void Shoot(Cell2D cell)
        {
            OnShootingBegin(cell);

            if (cell == null)
            {
                return;
            }

            // The cell is marked hit whatever it holds; a cell holding anything other than a
            // ShipPart goes to the miss branch.
            var shipPart = cell.ContainmentObj as ShipPart;
            cell.IsHitted = true;

            if (shipPart != null)
            {
                OnShipHitted(shipPart);

                // When this hit finishes the ship, every cell around it on the opponent's field is
                // marked hit as well, and the ship is revealed before ShipDestroyed fires.
                if (shipPart.Ship.IsDestroyed)
                {
                    var cells = shipPart.Ship.GetShipCells();
                    var aroundCells = Opponent.Field.GetAroundCells(cells);

                    foreach (var around in aroundCells)
                    {
                        around.IsHitted = true;
                    }

                    shipPart.Ship.Show();
                    OnShipDestroyed(shipPart.Ship);
                    Singleton<SoundManager>.Instance.DestroySound.Play();
                }
                else
                {
                    Singleton<SoundManager>.Instance.HitSound.Play();
                }
            }
            else
            {
                Singleton<SoundManager>.Instance.MissSound.Play();
                OnShotMissed();
            }
        }

        /// <summary>
        /// Coordinates are checked against the opponent's field; out-of-range coordinates only log
        /// an error and raise no events.
        /// </summary>
        public void Shoot(int x, int y)
        {
            var isOnField = Opponent.Field.IsOnField(x, y);

            if (isOnField)
            {
                var cell = Opponent.Field[x, y];
                Shoot(cell);
            }
            else
            {
                KLogger.LogError("Bad cell to shot");
            }
        }

        /// <summary>
        /// Returns false without shooting when the cell holds a Miss marker or an already hit
        /// ShipPart. Empty cells, unhit parts and any other content are shot and give true. The
        /// cell must not be null, since IsEmpty is read first.
        /// </summary>
        public bool TryShoot(Cell2D cell)
        {
            if (cell.IsEmpty)
            {
                Shoot(cell);
                return true;
            }

            var go = cell.ContainmentObj;

            if (go is Miss)
            {
                return false;
            }

            if (go is ShipPart)
            {
                var shipPart = (ShipPart)go;

                if (shipPart.IsHitted)
                {
                    return false;
                }
            }

            Shoot(cell);
            return true;
        }

        /// <summary>
        /// Each raiser copies the delegate to a local first, so an unsubscribe between the null
        /// check and the call cannot leave it null; being virtual, they can be overridden by
        /// subclasses.
        /// </summary>
        protected virtual void OnShootingBegin(Cell2D args)
        {
            var handler = ShootingBegin;

            if (handler != null)
            {
                handler(this, args);
            }
        }

        protected virtual void OnShotMissed()
        {
            var handler = ShotMissed;

            if (handler != null)
            {
                handler(this);
            }
        }

        protected virtual void OnShipHitted(ShipPart args)
        {
            var handler = ShipHitted;

            if (handler != null)
            {
                handler(this, args);
            }
        }

        protected virtual void OnShipDestroyed(Ship args)
        {
            var handler = ShipDestroyed;

            if (handler != null)
            {
                handler(this, args);
            }
        }

        protected virtual void OnTurnBegin(PlayerComponent obj)
        {
            var handler = TurnBegin;

            if (handler != null)
            {
                handler(obj);
            }
        }

        protected virtual void OnTurnEnd(PlayerComponent obj)
        {
            var handler = TurnEnd;

            if (handler != null)
            {
                handler(obj);
            }
        }
    }
}
