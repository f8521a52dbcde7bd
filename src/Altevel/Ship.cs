/*
 * A ship built from Decks ShipPart components on its own GameObject, created lazily on first
 * access to Parts. Prefabs are loaded from Resources by deck count and cached in a static
 * dictionary; Instantiate clones one, hides it, and can hand it to an SBField for placement from
 * ShipData. Orientation is kept as a unit step (Dx, Dy) between consecutive parts. Hit state lives
 * on the parts: the ship is destroyed once all parts are hit, and Break raises Hitted and, on the
 * finishing hit, Destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALVANIX;
using UnityEngine;
using UnityEngine.UI;

namespace Altevel
{
    public class Ship : MonoBehaviour
    {
        public static string GetShipReourceName(int decksCount)
        {
            return "[Resource]Ship_" + decksCount + "Deck";
        }

        /// <summary>
        /// Prefab cache keyed by deck count; a null load result is cached as well, so a missing
        /// resource is not retried.
        /// </summary>
        private static readonly Dictionary<int, Ship> originalShips = new Dictionary<int, Ship>(4);

        private Image shipImage;
        private List<ShipPart> parts;
        public TALVANIX.UEvent<Ship> Destroyed = new TALVANIX.UEvent<Ship>();
        public TALVANIX.UEvent<Ship, ShipPart> Hitted = new TALVANIX.UEvent<Ship, ShipPart>();

        public int Decks;

        /// <summary>
        /// True only when every part has a Position; with no parts it stays true.
        /// </summary>
        public bool IsPlaced {
            get {

                bool placed = true;

                foreach (var part in Parts)
                {
                    placed &= part.Position != null;
                }

                return placed;
            }
        }

        public static Ship GetOriginalShip(int decksCount)
        {
            if (originalShips.ContainsKey(decksCount))
            {
                return originalShips[decksCount];
            }

            var result  = Resources.Load<Ship>(GetShipReourceName(decksCount));
            originalShips.Add(decksCount, result);

            return result;
        }

        public static string ExplosionResource = "Hit";

        private static Hit explosion;
        public static Hit Explosion
        {
            get
            {
                if (explosion == null)
                {
                    explosion = Resources.Load<Hit>(ExplosionResource);
                }

                return explosion;
            }
        }

        public Image ShipImage
        {
            get { return this.GetComponentInChildren(ref shipImage); }
        }

        public RectTransform ShipRectTransform
        {
            get { return ShipImage.rectTransform; }
        }

        /// <summary>
        /// The parts are added to the ship's own GameObject, so ShipPart.Ship finds this ship
        /// through its parent lookup, which includes the object itself. Decks is read only on first
        /// access; changing it later does not resize the list.
        /// </summary>
        public List<ShipPart> Parts
        {
            get
            {
                if (parts == null)
                {
                    parts = new List<ShipPart>(Decks);

                    for (var i = 0; i < Decks; i++)
                    {
                        parts.Add(gameObject.AddComponent<ShipPart>());
                    }
                }

                return parts;
            }

        }

        /// <summary>
        /// Starts at (1, 0), so a new ship is horizontal until IsHorizontal is set.
        /// </summary>
        private int deltaX = 1;

        private int deltaY;

        /// <summary>
        /// Any nonzero Dx reads as horizontal; the setter always writes either (1, 0) or (0, 1).
        /// </summary>
        public bool IsHorizontal
        {
            get { return deltaX != 0; }
            set { GetDeltasFromOrientation(value, out deltaX, out deltaY); }
        }

        public int Dx { get { return deltaX; } set { deltaX = value; } }

        public int Dy { get { return deltaY; } set { deltaY = value; } }

        public bool IsDestroyed
        {
            get { return Parts.All(i => i.IsHitted); }
        }

        public bool IsAlive
        {
            get { return !IsDestroyed; }
        }

        void Start()
        {
            foreach (var part in Parts)
            {
                part.Hitted.Add(OnHitted);
            }
        }

        void OnHitted(ShipPart part)
        {
            Hitted.Invoke(this, part);
        }

        public void Hide()
        {
            ShipImage.enabled = false;
        }

        public void Show()
        {
            ShipImage.enabled = true;
        }

        /// <summary>
        /// Already hit parts are ignored, so repeated hits on one part raise nothing. Destroyed
        /// fires only on the call that leaves no unhit part.
        /// </summary>
        public void Break(ShipPart part)
        {
            if (part.IsHitted)
            {
                return;
            }

            part.IsHitted = true;
            Hitted.Invoke(this, part);

            if (IsDestroyed)
            {
                Destroyed.Invoke(this);
            }
        }

        /// <summary>
        /// Resets the ship for reuse: the ship is hidden, and each part is freed and un-hit.
        /// Clearing IsHitted raises no event, because ShipPart fires only on becoming hit.
        /// </summary>
        public void Free()
        {
            Hide();

            foreach (var part in Parts)
            {
                part.Free();
                part.IsHitted = false;
            }
        }

        /// <summary>
        /// Marks every part hit, raising each part's Hitted event but not this ship's Destroyed.
        /// </summary>
        public void Kill()
        {
            foreach (var part in Parts)
            {
                part.IsHitted = true;
            } 
        }

        public ShipData ToData()
        {
            return new ShipData(this);
        }

        /// <summary>
        /// Order follows Parts, and a part not yet placed adds a null entry.
        /// </summary>
        public List<Cell2D> GetShipCells()
        {
            var result = new List<Cell2D>(Decks);

            foreach (var part in Parts)
            {
                result.Add(part.Position);
            }

            return result;
        }

        /// <summary>
        /// The single-part size is passed through Mul with factors Parts.Count and 1, e.g. 3 and 1
        /// for a 3-deck ship.
        /// </summary>
        public void SetPartSize(Vector2 size)
        {
            var rt = ShipRectTransform;

            rt.sizeDelta = size.Mul(Parts.Count, 1);
        }

        public static void GetDeltasFromOrientation(bool isHorizontal, out int dx, out int dy)
        {
            dx = isHorizontal ? 1 : 0;
            dy = isHorizontal ? 0 : 1;
        }

        public static Ship Instantiate(SBField field, ShipData data)
        {
            var ship = Instantiate(data.Decks);
            field.PlaceOnField(ship, data.X, data.Y, data.IsHorizontal);
            return ship;
        }

        /// <summary>
        /// The clone's "(Clone)" suffix becomes "_" plus the deck count, e.g. "X(Clone)" with 4
        /// decks becomes "X_4", and the ship starts hidden.
        /// </summary>
        public static Ship Instantiate(int decks)
        {
            var ship = Instantiate(GetOriginalShip(decks));
            ship.name = ship.name.Replace("(Clone)", "_" + decks);
            ship.Hide();
            return ship;
        }

    }
}
