/*
 * Extends the hull configuration with a zero-volume cell tolerance that defaults to 1e-5.
 */
namespace MIConvexHull
{
    public class TriangulationComputationConfig : ConvexHullComputationConfig
    {
        public TriangulationComputationConfig()
        {
            ZeroCellVolumeTolerance = 1e-5;
        }

        public double ZeroCellVolumeTolerance { get; set; }
    }
}
