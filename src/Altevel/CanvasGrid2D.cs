/*
 * Grid2D variant sized from a UI RectTransform: its sizeDelta is copied into GridSize on Awake and
 * again on each GetCorners call, and the pixel helpers derive from that width.
 */
using UnityEngine;
using TALVANIX;

namespace Altevel {
    public class CanvasGrid2D : Grid2D {
        RectTransform gridRectTransform;

        public RectTransform GridRectTransform {
            get { return this.GetComponent(ref gridRectTransform); }
        }

        /// <summary>
        /// Width floored to whole pixels; with a width of 500 and Cols 10, FieldToPixels gives 50
        /// and CellHalfSizeInPixels gives 25.
        /// </summary>
        public int FieldSizeIsPixels { get { return Mathf.FloorToInt(GridSize.x); } }
        public float CellHalfSizeInPixels { get { return GridSize.x / (2*Cols); } }
        public float FieldToPixels { get { return (float)FieldSizeIsPixels / (float)Cols; } }

        protected override void Awake() {
            base.Awake();

            GridSize = GridRectTransform.sizeDelta;
        }

        public override Vector2[] GetCorners() {
            GridSize = GridRectTransform.sizeDelta;

            // Unlike the base grid, the transform position is taken as the minimum-x, minimum-y
            // corner, and the rectangle extends by sizeDelta times the lossy scale.
            Vector2 pos = transform.position;
            Vector3 s = GridRectTransform.lossyScale;
            Vector2 size = GridRectTransform.sizeDelta;

            Vector2 corner0 = pos;
            Vector2 corner1 = new Vector2(pos.x, pos.y + size.y * s.y);
            Vector2 corner2 = new Vector2(pos.x + size.x * s.x, pos.y + size.y * s.y);
            Vector2 corner3 = new Vector2(pos.x + size.x * s.x, pos.y);
            return new Vector2[] { corner0, corner1, corner2, corner3 };
        }
    }
}
