/*
 * Rectangular board of Cell2D instances indexed [column, row], built from the Cell2D resource on
 * Awake or on first Cells access. The static queries work on a cell array and rely on
 * Cell2D.Distance, so the shared Cell2D.ConnectionType decides which cells count as surrounding,
 * neighbouring or contour. GetCorners gives the outline drawn in the editor and is overridden by
 * CanvasGrid2D.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Altevel {
    [System.Serializable]
    public class Grid2D : MonoBehaviour {
        Cell2D[,] cells;
        public Cell2D[,] Cells {
            get {
                if (cells == null) PopulateCells();
                return cells;
            }
        }

        public int Cols = 10;
        public int Rows = 10;
        public Vector2 GridSize = new Vector2(1, 1);
        /// <summary>
        /// Each cell's share of GridSize; GridSize (10,10) on a 10 by 10 grid gives (1,1).
        /// </summary>
        public Vector2 CellSize { get { return new Vector2(GridSize.x / Cols, GridSize.y / Rows); } }

        public Cell2D this[int x, int y] {
            get { return Cells[x, y]; }
        }

        protected virtual void Awake() {
            if (cells == null)
                PopulateCells();
        }

        protected virtual void OnDrawGizmos() {
            Vector2[] points = GetCorners();

            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(points[0], points[1]);
            Gizmos.DrawLine(points[1], points[2]);
            Gizmos.DrawLine(points[2], points[3]);
            Gizmos.DrawLine(points[3], points[0]);
        }

        /// <summary>
        /// Creates a child object named Cells and, row by row, instantiates Cols times Rows cells
        /// under it. Each cell gets Size and ParentGrid before Allocate, which needs both, and a
        /// name such as Cell_03_07.
        /// </summary>
        void PopulateCells() {
            cells = new Cell2D[Cols, Rows];

            int geoSize1 = cells.GetLength(0);
            int geoSize2 = cells.GetLength(1);

            Cell2D cellPart = Resources.Load<Cell2D>(Cell2D.Resource);

            GameObject cellContainer = new GameObject("Cells");
            cellContainer.transform.parent = transform;
            cellContainer.ResetTransforms();
            Transform parentOfCells = cellContainer.transform;

            for (int row = 0; row < geoSize2; row++)
                for (int col = 0; col < geoSize1; col++) {
                    Cell2D cell = Instantiate<Cell2D>(cellPart);
                    cell.Size = CellSize;
                    cell.name = string.Format("Cell_{0:00}_{1:00}", col, row);
                    cell.ParentGrid = this;
                    cell.transform.parent = parentOfCells;
                    cell.gameObject.ResetTransforms();
                    cell.Allocate(col, row);

                    cells[col, row] = cell;
                }
        }

        public bool IsOnField(int x, int y) {
            return IsOnField(this, x, y);
        }

        /// <summary>
        /// Draws random coordinates until an empty cell comes up, so it returns only once the board
        /// has at least one empty cell.
        /// </summary>
        public Cell2D GetRandomFreeCell() {
            while (true) {
                int cellX = Random.Range(0, Cols);
                int cellY = Random.Range(0, Rows);
                Cell2D cell = Cells[cellX, cellY];

                if (cell.IsEmpty)
                    return cell;
            }
        }

        public List<Cell2D> GetNeighbours(Cell2D center) {
            return GetNeighbours(center, Cells);
        }

        public List<Cell2D> GetAroundCells(IEnumerable<Cell2D> innerCells) {
            return GetAroundCells(this, innerCells);
        }

        /// <summary>
        /// Rectangle of GridSize centred on the transform position, in the same corner order as
        /// Cell2D.GetCorners.
        /// </summary>
        public virtual Vector2[] GetCorners() {
            Vector3 pos = transform.position;
            pos.x -= GridSize.x * 0.5f;
            pos.y -= GridSize.y * 0.5f;

            Vector2 corner1 = pos;
            Vector2 corner2 = new Vector2(pos.x, pos.y + GridSize.y);
            Vector2 corner3 = new Vector2(pos.x + GridSize.x, pos.y + GridSize.y);
            Vector2 corner4 = new Vector2(pos.x + GridSize.x, pos.y);
            return new Vector2[] { corner1, corner2, corner3, corner4 };
        }

        public static bool IsOnField(Grid2D grid, int x, int y) {
            return x >= 0 && x < grid.Cols && y >= 0 && y < grid.Rows;
        }

        /// <summary>
        /// The range-1 surrounding cells minus the centre itself.
        /// </summary>
        public static List<Cell2D> GetNeighbours(Cell2D center, Cell2D[,] cells) {
            List<Cell2D> neighbours = GetSurroundingCells(center, cells, 1);
            neighbours.Remove(center);
            return neighbours;
        }

        /// <summary>
        /// Scans the clamped square of side 2·range+1 and keeps the cells within range under the
        /// current metric, the centre included; a null centre returns null. With Cross and range 1
        /// at (0,0), it keeps (0,0), (1,0) and (0,1), while Square also keeps (1,1).
        /// </summary>
        public static List<Cell2D> GetSurroundingCells(Cell2D center, Cell2D[,] cells, int range) {
            if (center == null)
                return null;

            List<Cell2D> surroundingCells = new List<Cell2D>();
            int colsExtreme = cells.GetLength(0) - 1;
            int rowsExtreme = cells.GetLength(1) - 1;
            int colMin = Mathf.Clamp(center.X - range, 0, colsExtreme);
            int colMax = Mathf.Clamp(center.X + range, 0, colsExtreme);
            int rowMax = Mathf.Clamp(center.Y + range, 0, rowsExtreme);
            int rowMin = Mathf.Clamp(center.Y - range, 0, rowsExtreme);

            for (int row = rowMin; row <= rowMax; row++)
                for (int col = colMin; col <= colMax; col++) {
                    Cell2D cell = cells[col, row];
                    int dist = cell.Distance(center);
                    if (dist > range)
                        continue;
                    surroundingCells.Add(cells[col, row]);
                }

            return surroundingCells;
        }

        /// <summary>
        /// A cell is skipped only when its neighbour count equals the connection type's numeric
        /// value plus one; every other cell is returned.
        /// </summary>
        public static List<Cell2D> GetContour(IEnumerable<Cell2D> zone) {
            List<Cell2D> contours = new List<Cell2D>();
            int neighboursCountMax = (int)Cell2D.ConnectionType + 1;

            foreach (Cell2D cell in zone) {
                var neighbours = cell.Neighbours;
                if (neighbours.Count == neighboursCountMax)
                    continue;
                contours.Add(cell);
            }

            return contours;
        }

        /// <summary>
        /// Counts only the neighbours that lie inside the range-limited set, so a cell is skipped
        /// only when that inner count equals the connection type's numeric value plus one. The
        /// centre is never added.
        /// </summary>
        public static List<Cell2D> GetContour(Cell2D center, Cell2D[,] field, int range) {
            List<Cell2D> contour = new List<Cell2D>();
            List<Cell2D> surroundingCells = GetSurroundingCells(center, field, range);
            int neighboursCountMax = (int)Cell2D.ConnectionType + 1;

            foreach (Cell2D cell in surroundingCells) {
                if (cell == center)
                    continue;

                var neighbours = cell.Neighbours;
                int realNeighbourCount = 0;
                foreach (Cell2D neighbour in neighbours) {
                    if (surroundingCells.Contains(neighbour))
                        realNeighbourCount++;
                }

                if (realNeighbourCount == neighboursCountMax)
                    continue;

                contour.Add(cell);
            }

            return contour;
        }

        /// <summary>
        /// Every on-field cell in the inner cells' bounding box grown by one on each side, the
        /// inner cells included; cells at (2,3) and (2,4) give x 1..3 and y 2..5, twelve cells. An
        /// empty sequence yields an empty list because the loop bounds then cross.
        /// </summary>
        public static List<Cell2D> GetAroundCells(Grid2D grid, IEnumerable<Cell2D> innerCells) {
            List<Cell2D> aroundCells = new List<Cell2D>();

            int xMin, xMax, yMin, yMax;
            Cell2D.GetCellsCorners(innerCells, out xMin, out xMax, out yMin, out yMax);

            for (int x = xMin - 1; x <= xMax + 1; x++)
                for (int y = yMin - 1; y <= yMax + 1; y++) {
                    if (!grid.IsOnField(x, y))
                        continue;

                    aroundCells.Add(grid[x, y]);
                }

            return aroundCells;
        }
    }
}
