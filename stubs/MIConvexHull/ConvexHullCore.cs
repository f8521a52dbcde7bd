// Stand-in for the parts of the MIConvexHull library the project does not keep: not that library's code;
// computes the convex hull of 2-D points (monotone chain) and supports nothing else.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MIConvexHull
{
    public interface IVertex
    {
        double[] Position { get; }
    }

    public class DefaultVertex : IVertex
    {
        public double[] Position { get; set; }
    }

    public abstract class ConvexFace<TVertex, TFace> where TVertex : IVertex where TFace : ConvexFace<TVertex, TFace>
    {
        public TVertex[] Vertices { get; set; }
    }

    public class DefaultConvexFace<TVertex> : ConvexFace<TVertex, DefaultConvexFace<TVertex>> where TVertex : IVertex
    {
    }

    public class ConvexHullComputationConfig
    {
    }

    public static class ConvexHullInternal
    {
        // The result type ConvexHull<,> lives in the game's assembly, so it is built by reflection and returned as dynamic.
        public static dynamic GetConvexHull<TVertex, TFace>(IList<TVertex> data, ConvexHullComputationConfig config)
            where TVertex : IVertex where TFace : ConvexFace<TVertex, TFace>, new()
        {
            // The config argument is ignored here, whereas MIConvexHull reads its tolerance
            // settings from it.
            if (data.Any(v => v.Position.Length != 2)) throw new NotSupportedException("The MIConvexHull stand-in only computes hulls of 2-D points.");
            List<TVertex> p = data.OrderBy(v => v.Position[0]).ThenBy(v => v.Position[1]).ToList();
            int n = p.Count, k = 0;
            TVertex[] h = new TVertex[2 * n];
            for (int i = 0; i < n; i++)
            {
                while (k >= 2 && Cross(h[k - 2], h[k - 1], p[i]) <= 0) k--;
                h[k++] = p[i];
            }
            for (int i = n - 2, t = k + 1; i >= 0; i--)
            {
                while (k >= t && Cross(h[k - 2], h[k - 1], p[i]) <= 0) k--;
                h[k++] = p[i];
            }
            List<TVertex> hull = h.Take(n > 1 ? k - 1 : n).ToList();
            List<TFace> faces = hull.Count < 2 ? new List<TFace>() : hull.Select((v, i) => new TFace { Vertices = new[] { v, hull[(i + 1) % hull.Count] } }).ToList();
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("MIConvexHull.ConvexHull`2")).First(x => x != null).MakeGenericType(typeof(TVertex), typeof(TFace));
            object result = Activator.CreateInstance(type, true);
            type.GetProperty("Points").SetValue(result, hull);
            type.GetProperty("Faces").SetValue(result, faces);
            return result;
        }

        static double Cross(IVertex o, IVertex a, IVertex b)
        {
            return (a.Position[0] - o.Position[0]) * (b.Position[1] - o.Position[1]) - (a.Position[1] - o.Position[1]) * (b.Position[0] - o.Position[0]);
        }
    }
}
