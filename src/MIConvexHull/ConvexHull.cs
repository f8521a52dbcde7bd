/*
 * Builds convex hulls through static Create overloads that choose vertex and face types,
 * defaulting to DefaultVertex and DefaultConvexFace. All of them end in the generic Create, which
 * rejects null data and hands the list and config to ConvexHullInternal.GetConvexHull for the
 * computation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MIConvexHull
{
    public static class ConvexHull
    {
        public static ConvexHull<TVertex, TFace> Create<TVertex, TFace>(IList<TVertex> data, ConvexHullComputationConfig config = null)
            where TVertex : IVertex
            where TFace : ConvexFace<TVertex, TFace>, new()
        {
            return ConvexHull<TVertex, TFace>.Create(data, config);
        }

        public static ConvexHull<TVertex, DefaultConvexFace<TVertex>> Create<TVertex>(IList<TVertex> data, ConvexHullComputationConfig config = null)
            where TVertex : IVertex
        {
            return ConvexHull<TVertex, DefaultConvexFace<TVertex>>.Create(data, config);
        }

        public static ConvexHull<DefaultVertex, DefaultConvexFace<DefaultVertex>> Create(IList<double[]> data, ConvexHullComputationConfig config)
        {
            // ToArray copies each coordinate array, so changing the caller's arrays afterwards
            // does not move the vertices. A null list throws from Select before the generic null
            // check is reached.
            var vertices = data.Select(p => new DefaultVertex { Position = p.ToArray() }).ToList();
            return ConvexHull<DefaultVertex, DefaultConvexFace<DefaultVertex>>.Create(vertices, config);
        }
    }

    public class ConvexHull<TVertex, TFace>
        where TVertex : IVertex
        where TFace : ConvexFace<TVertex, TFace>, new()
    {
        /// <summary>
        /// Outside code cannot construct a hull directly and gets one from Create instead.
        /// </summary>
        internal ConvexHull()
        {
        }

        public IEnumerable<TVertex> Points { get; internal set; }

        public IEnumerable<TFace> Faces { get; internal set; }

        public static ConvexHull<TVertex, TFace> Create(IList<TVertex> data, ConvexHullComputationConfig config)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            return ConvexHullInternal.GetConvexHull<TVertex, TFace>(data, config);
        }
    }
}
