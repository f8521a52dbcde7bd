/*
 * Triangulates a 2D polygon by ear clipping. A first pass records the vertices whose corner turn
 * sign is negative. A second pass cuts off positive-sign corners whose triangle strictly contains
 * none of the recorded vertices and returns the triangles as vertex triples at z 0. The input list
 * is consumed, because each clipped corner is removed from it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;

public static class Triangulation {
    
    public static List<Vector3> GetVertices(IList<Vector2> points)
    {
        var vertices = new List<Vector3>();
        var outerVertices = new List<Vector2>();
        // Each corner b is tested with its neighbours a and c, wrapping around at both ends. The
        // recorded set is built once from the original polygon and is not updated as corners are
        // removed.
        for (var i = points.Count - 1; i >= 0; i--)
        {
            var a = points[(i + points.Count - 1) % points.Count];
            var b = points[i];
            var c = points[(i + 1) % points.Count];
            var kClockWiseCoef = GetClockwiseCoef(a - b, c - b);
            if (kClockWiseCoef < 0.0f) {
                outerVertices.Add(b);
            }
        }
        for (var i = points.Count - 1; i >= 0; i--)
        {
            var a = points[(i + points.Count - 1) % points.Count];
            var b = points[i];
            var c = points[(i + 1) % points.Count];
            var kClockWiseCoef = GetClockwiseCoef(a - b, c - b);
            if (kClockWiseCoef > 0.0f)
            {
                if (!TriangleStrictlyAnyContains(a, b, c, outerVertices))
                {
                    vertices.AddRange(new []{new Vector3(a.x, a.y, 0), new Vector3(b.x, b.y, 0), new Vector3(c.x, c.y, 0)});
                    points.RemoveAt(i);
                    // After a clip, i is reset to the last index and the loop's decrement then
                    // runs, so scanning resumes at the second-to-last point of the shorter list.
                    // For example, with a square whose corners all have a positive sign, two clips
                    // leave two points. Each remaining corner then gives sign 0, the loop ends,
                    // and six vertices are returned.
                    i = points.Count - 1;
                }                
            }
        }
        return vertices;
    }
    
    
    private static float GetClockwiseCoef(Vector2 v1, Vector2 v2) {
        // Returns -1, 0 or 1 from the z of the 2D cross product; for example, v1 = (1,0) and v2 =
        // (0,1) give 1·1 − 0·0 = 1.
        return System.Math.Sign(v1.x * v2.y - v1.y * v2.x);
    }
    

    private static bool TriangleStrictlyAnyContains(Vector2 a, Vector2 b, Vector2 c, IList<Vector2> points)
    {
        if (points.Count == 0)
        {
            return false;
        }
        float e1 = b.y - a.y;
        float e2 = c.y - b.y;
        float e3 = a.y - c.y;
        float w1 = b.x - a.x;
        float w2 = c.x - b.x;
        float w3 = a.x - c.x;        
        for (int i = 0; i < points.Count; i++)
        {
            var p = points[i];
            float d1 = (a.x - p.x) * e1 - w1 * (a.y - p.y);
            float d2 = (b.x - p.x) * e2 - w2 * (b.y - p.y);
            float d3 = (c.x - p.x) * e3 - w3 * (c.y - p.y);
            // All three edge values share a sign only for points strictly inside the triangle,
            // whichever way it winds. A point on an edge gives a zero and is not counted.
            if (d1 < 0f && d2 < 0f && d3 < 0f || d1 > 0f && d2 > 0f && d3 > 0f)
            {
                return true;
            }
        }
        return false;      
    }
}
