/*
 * Draws a chain of line segments through consecutive points with Unity's Gizmos, optionally
 * closing it back to the first point. One overload takes 3D points, the other 2D points shifted by
 * an offset. Both set Gizmos.color before drawing, so that color stays set for later gizmo calls.
 */
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace TALVANIX
{
    public static class GizmoDrawer
    {
        public static void DrawPolyline(IList<Vector3> points, Color color, bool isClosed = false)
        {
            // Fewer than two points cannot form a segment, so it logs an error and draws nothing.
            if (points.Count < 2)
            {
                Debug.LogError("Can't draw polyline! Points count < 2");
                return;
            }

            Gizmos.color = color;
            for (int i = 0; i < points.Count - 1; i++)
            {
                Gizmos.DrawLine(points[i], points[i + 1]);
            }

            if (isClosed)
            {
                // For a closed shape this adds the last-to-first edge; for example, three points
                // give three edges instead of two.
                Gizmos.DrawLine(points[points.Count - 1], points[0]);
            }
        }

        public static void DrawPolyline(IList<Vector2> points, Color color, bool isClosed, Vector2 offset)
        {
            if (points.Count < 2)
            {
                Debug.LogError("Can't draw polyline! Points count < 2");
                return;
            }

            Gizmos.color = color;
            for (int i = 0; i < points.Count - 1; i++)
            {
                // Each Vector2 sum converts implicitly to a Vector3 with z 0, so the outline lies
                // in the XY plane.
                Gizmos.DrawLine(points[i] + offset, points[i + 1] + offset);
            }

            if (isClosed)
            {
                Gizmos.DrawLine(points[points.Count - 1] + offset, points[0] + offset);
            }
        }
    }
}
