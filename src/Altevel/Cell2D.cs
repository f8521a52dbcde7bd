/*
 * A single board square that sits under a Grid2D, stores its column X and row Y, and holds at most
 * one TacticalObject. A shot arrives through IsHitted and spawns a hit effect for a ShipPart
 * occupant or a miss effect otherwise. The grid instantiates each cell, sets Size and ParentGrid,
 * then calls Allocate; Start later copies Size into the required BoxCollider2D. Static helpers
 * measure distance under the shared ConnectionType, which also decides what Grid2D counts as
 * neighbours.
 */
using System.Collections.Generic;
using UnityEngine;
using TALVANIX;

using Random = UnityEngine.Random;

namespace Altevel {
    [RequireComponent(typeof(BoxCollider2D))]
    public class Cell2D : MonoBehaviour {
        public enum TypeOfCellConnection {
            Cross = 4,
            Square = 8,
            Circle = 9
        }

        /// <summary>
        /// Shared by every cell; Distance, and through it the grid's neighbour and surrounding-cell
        /// searches, use this metric, and Grid2D.GetContour reads its numeric value.
        /// </summary>
        public static TypeOfCellConnection ConnectionType = TypeOfCellConnection.Square;
        public static string Resource = "[Resource]Cell2D";

        static Cell2D original;
        public static Cell2D Original {
            get {
                if (original == null) original = Resources.Load<Cell2D>(Resource);
                return original;
            }
        }

        public Grid2D ParentGrid;
        public TacticalObject ContainmentObj;
        public int X;
        public int Y;
        public Vector2 Size = new Vector2(1, 1);

        public List<Cell2D> Neighbours { get { return ParentGrid.GetNeighbours(this); } }

        BoxCollider2D cellCollider;
        public BoxCollider2D CellCollider {
            get { return this.GetComponent(ref cellCollider); }
        }

        public bool IsEmpty {
            get {
                return ContainmentObj == null;
            }
        }

        bool isHitted;
        public bool IsHitted {
            get { return isHitted; }
            // Latches: once true, further sets are ignored. Setting true from false runs
            // ProcessHit when the occupant is a ShipPart and ProcessMiss otherwise, an empty cell
            // included; setting false while false changes nothing.
            set {
                if (isHitted)
                    return;

                isHitted = value;

                if (!isHitted)
                    return;

                var ship = ContainmentObj as ShipPart;
                if (ship != null)
                    ProcessHit();
                else
                    ProcessMiss();
            }
        }

        /// <summary>
        /// Marks the ship part hit, takes a hit effect from the EffectController singleton and
        /// parents it to the ship without keeping its world position, so it follows the ship. The
        /// world position is assigned after the reset call, so the effect ends up on this cell.
        /// </summary>
        void ProcessHit() {
            ShipPart ship = (ShipPart)ContainmentObj;
            ship.IsHitted = true;

            var effectController = Singleton<EffectController>.Instance;

            Hit hitEffect = effectController.GetHitEffect();
            Transform hitTransform = hitEffect.transform;
            hitTransform.SetParent(ship.transform, false);
            hitTransform.gameObject.ResetTransforms();
            hitTransform.position = this.GetWorldSpacePosition();
        }

        /// <summary>
        /// Same pattern as ProcessHit, but the miss effect is told its cell and is parented to the
        /// grid rather than to an occupant.
        /// </summary>
        void ProcessMiss() {
            var effectController = Singleton<EffectController>.Instance;

            Miss miss = effectController.GetMissEffect();
            miss.Place(this);
            Transform trans = miss.transform;
            trans.SetParent(ParentGrid.transform, false);
            trans.gameObject.ResetTransforms();

            trans.position = this.GetWorldSpacePosition();
        }

        /// <summary>
        /// Grid2D assigns Size right after instantiation, before Start runs, so the collider
        /// matches the grid's cell size.
        /// </summary>
        protected virtual void Start() {
            CellCollider.size = Size;
        }

        /// <summary>
        /// World-space rectangle around the cell centre, sized by Size times the lossy scale;
        /// centre (5,5), Size (1,1), scale (2,2) gives (4,4), (4,6), (6,6), (6,4) in that order.
        /// </summary>
        public Vector2[] GetCorners() {
            Vector2 pos = this.GetWorldSpacePosition();

            Vector2 lossy = transform.lossyScale;
            Vector2 localScaledSize = Size.Mul(lossy);

            pos.x -= localScaledSize.x * 0.5f;
            pos.y -= localScaledSize.y * 0.5f;

            Vector2 corner0 = pos;
            Vector2 corner1 = new Vector2(pos.x, pos.y + localScaledSize.y);
            Vector2 corner2 = new Vector2(pos.x + localScaledSize.x, pos.y + localScaledSize.y);
            Vector2 corner3 = new Vector2(pos.x + localScaledSize.x, pos.y);
            return new Vector2[] { corner0, corner1, corner2, corner3 };
        }

        /// <summary>
        /// The same corners relative to the cell's own position, so the example above becomes
        /// (-1,-1) to (1,1).
        /// </summary>
        public Vector2[] GetLocalCorners() {
            Vector2[] corners = GetCorners();
            Vector3 pos = transform.position;

            for (int i = 0; i < corners.Length; i++) {
                corners[i].x -= pos.x;
                corners[i].y -= pos.y;
            }

            return corners;
        }

        /// <summary>
        /// Stores the logical coordinates unflipped but places the transform with the row index
        /// flipped against ParentGrid.Cols, at the centre of its slot. With Cols 10 and Size (1,1),
        /// Allocate(2, 0) stores X 2 and Y 0 and sets local position (2.5, 9.5).
        /// </summary>
        public void Allocate(int x, int y) {
            X = x;
            Y = y;
            y = ParentGrid.Cols - y - 1;

            Vector3 pos = transform.localPosition;
            pos.x = x * Size.x + Size.x * 0.5f;
            pos.y = y * Size.y + Size.y * 0.5f;
            transform.localPosition = pos;
        }

        /// <summary>
        /// Clears the object's previous cell and calls Free on the current occupant before letting
        /// the object place itself here.
        /// </summary>
        public void Place(TacticalObject obj) {
            if (obj.Position != null)
                obj.Position.Free();

            if (ContainmentObj != null)
                ContainmentObj.Free();

            obj.Place(this);
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        public bool TryPlace(TacticalObject obj) {
            Place(obj);
            return true;
        }

        public void Free() {
            ContainmentObj = null;
        }

        public Vector2 GetWorldSpacePosition() { return GetWorldSpacePosition(this); }
        public Vector2 GetGridSpacePosition() { return GetGridSpacePosition(this); }
        public int Distance(Cell2D other) { return Distance(this, other); }

        /// <summary>
        /// From (0,0) to (3,4), Cross gives 7, Square 4 and Circle 5; any other enum value falls
        /// back to Cross.
        /// </summary>
        public static int Distance(Cell2D from, Cell2D to) {
            switch (ConnectionType) {
                case TypeOfCellConnection.Cross:
                    return DistanceCrossApproximation(from, to);

                case TypeOfCellConnection.Square:
                    return DistanceSquareApproximation(from, to);

                case TypeOfCellConnection.Circle:
                    return DistanceCircleApproximation(from, to);
            }

            return DistanceCrossApproximation(from, to);
        }

        static int DistanceSquareApproximation(Cell2D from, Cell2D to) {
            int subX = Mathf.Abs(from.X - to.X);
            int subY = Mathf.Abs(from.Y - to.Y);
            int dist = subY > subX ? subY : subX;
            return dist;
        }

        /// <summary>
        /// Euclidean length truncated toward zero, so a diagonal step (1,1) measures 1 rather than
        /// 1.41.
        /// </summary>
        static int DistanceCircleApproximation(Cell2D from, Cell2D to) {
            int subX = Mathf.Abs(from.X - to.X);
            int subY = Mathf.Abs(from.Y - to.Y);
            int distSq = (int)Mathf.Sqrt(subX * subX + subY * subY);
            return distSq;
        }

        static int DistanceCrossApproximation(Cell2D from, Cell2D to) {
            int subX = Mathf.Abs(from.X - to.X);
            int subY = Mathf.Abs(from.Y - to.Y);
            int dist = subX + subY;
            return dist;
        }

        public static Rect GetCellBoundings() {
            return new Rect();
        }

        public static Vector2 GetWorldSpacePosition(Cell2D cell) {
            Vector3 pos = cell.transform.position;
            return pos;
        }

        /// <summary>
        /// Offset from the grid's transform in world units, not a cell index.
        /// </summary>
        public static Vector2 GetGridSpacePosition(Cell2D cell) {
            Vector3 pos = cell.transform.position - cell.ParentGrid.transform.position;
            return pos;
        }

        /// <summary>
        /// Allocate places the transform at the cell centre, so this is the world-space position.
        /// </summary>
        public static Vector2 GetWorldSpaceCenterPosition(Cell2D cell) {
            return GetWorldSpacePosition(cell);
        }

        /// <summary>
        /// Divides the raw position by the cell size and truncates toward zero, with no grid origin
        /// subtracted. With Size (1,1), (2.7, 1.2) gives (2, 1), and -0.5 also gives 0.
        /// </summary>
        public static void GetCellSpacePosition(
            Vector2 worldPosition, Cell2D cell,
            out int x, out int y) {

            x = (int)(worldPosition.x / cell.Size.x);
            y = (int)(worldPosition.y / cell.Size.y);
        }

        /// <summary>
        /// Bounding box of the cells' X and Y values; on an empty sequence the minimums stay
        /// int.MaxValue and the maximums stay int.MinValue.
        /// </summary>
        public static void GetCellsCorners(
            IEnumerable<Cell2D> cells,
            out int xMin,
            out int xMax,
            out int yMin,
            out int yMax) {

            xMin = int.MaxValue;
            xMax = int.MinValue;
            yMin = int.MaxValue;
            yMax = int.MinValue;
            foreach (var cell in cells) {
                int x = cell.X;
                int y = cell.Y;

                if (x < xMin)
                    xMin = x;
                if (x > xMax)
                    xMax = x;

                if (y < yMin)
                    yMin = y;
                if (y > yMax)
                    yMax = y;
            }
        }
    }
}
