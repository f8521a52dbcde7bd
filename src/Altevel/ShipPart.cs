/*
 * One deck of a Ship, found through a parent component lookup, carrying its own hit flag. IsHitted
 * raises Hitted only on a change from not hit to hit; clearing the flag or setting the same value
 * again is silent.
 */
using System;
using UnityEngine;
using TALVANIX;

namespace Altevel
{
    [Serializable]
    public class ShipPart : TacticalObject
    {
        private Ship ship;
        private bool isHitted;

        public TALVANIX.UEvent<ShipPart> Hitted = new TALVANIX.UEvent<ShipPart>();

        public Ship Ship
        {
            get { return this.GetComponentInParent(ref ship); }
        }

        public bool IsHitted
        {
            get
            {
                return isHitted;
            }

            set
            {
                if (isHitted == value)
                {
                    return;
                }

                isHitted = value;

                if (isHitted)
                {
                    Hitted.Invoke(this);
                }
            }
        }
    }
}
