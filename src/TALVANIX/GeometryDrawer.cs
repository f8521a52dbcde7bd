/*
 * Uploads the inspector's Points as the outline path once, at Start, after the base Awake has
 * created the material.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TALVANIX
{
    public class GeometryDrawer : GeometryOutline
    {
        public List<Vector2> Points;

        void Start()
        {
            SetData(Points);
        }
    }
}
