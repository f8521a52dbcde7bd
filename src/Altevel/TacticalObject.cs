/*
 * Base for objects that occupy one Cell2D. Each instance is in the static TacticalObjects list
 * from Awake to OnDestroy. Place moves the object into a cell, frees its previous cell and records
 * itself as the cell's ContainmentObj. PlacingBegin fires before the occupancy check, and Placed
 * fires only after success.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Altevel
{
    public class TacticalObject : MonoBehaviour
    {
        /// <summary>
        /// Tactical object is some entity (e.g. ship, cannon, tower) that can be "placed" in cell.
        /// </summary>
        public static readonly List<TacticalObject> TacticalObjects = new List<TacticalObject>();

        public Cell2D Position { get; private set; }

        public event Action<TacticalObject, Cell2D> PlacingBegin;

        public event Action<TacticalObject, Cell2D> Placed;

        protected virtual void Awake()
        {
            TacticalObjects.Add(this);
        }

        protected virtual void OnDestroy()
        {
            TacticalObjects.Remove(this);
        }

        public void Place(Cell2D cell)
        {
            // Listeners hear PlacingBegin even when the placement then throws.
            OnPlacingBegin(cell);

            // An occupied target throws before the old cell is freed, so the object keeps its cell.
            if (!cell.IsEmpty && cell != this.Position)
            {
                throw new ObjectPlacingException();
            }

            if (this.Position != null)
            {
                this.Position.Free();
            }

            this.Position = cell;
            cell.ContainmentObj = this;

            OnPlaced(cell);
        }

        public void Free()
        {
            // With no cell this only keeps Position null.
            if (this.Position != null)
            {
                this.Position.Free();
            }

            this.Position = null;
        }

        protected virtual void OnPlacingBegin(Cell2D args)
        {
            if (this.PlacingBegin != null)
            {
                this.PlacingBegin(this, args);
            }
        }

        protected virtual void OnPlaced(Cell2D args)
        {
            if (this.Placed != null)
            {
                this.Placed(this, args);
            }
        }

        public class ObjectPlacingException : Exception
        {
            public ObjectPlacingException() : base() { }
        }
    }
}
