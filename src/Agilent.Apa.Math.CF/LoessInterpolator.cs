using System;

namespace Agilent.Apa
{
    /// <summary>
    /// Robust locally weighted regression (LOWESS, or LOESS) of y on x.
    /// Each point is replaced by the value at its x of a straight line fitted, by weighted
    /// least squares, to its nearest neighbours; robustness iterations then lower the
    /// weight of the points with large residuals so that outliers pull the fit less.
    /// </summary>
    public class LoessInterpolator
    {
        private double bandwidth;
        private int robustnessIters;

        /// <summary>
        /// Creates a LOESS smoother.
        /// </summary>
        /// <param name="bandwidth">Fraction (0 to 1) of the points used in each local fit.</param>
        /// <param name="robustnessIters">Number of reweighted passes made to tame outliers.</param>
        public LoessInterpolator(double bandwidth, int robustnessIters)
        {
            this.bandwidth = bandwidth;
            this.robustnessIters = robustnessIters;
        }

        /// <summary>
        /// Smooths the points (xval, yval); xval must be sorted in ascending order.
        /// </summary>
        /// <param name="xval">X values, ascending.</param>
        /// <param name="yval">Y values, as many as the X values.</param>
        /// <returns>A new array of the smoothed Y values.</returns>
        public double[] smooth(double[] xval, double[] yval)
        {
            int n = xval.Length;
            // Window size in points: at least 2 and at most n. For example, bandwidth 0.25 with n
            // = 10 gives ceil(2.5) = 3 points.
            int bandwidthInPoints = System.Math.Min(n, System.Math.Max(2, (int)System.Math.Ceiling(bandwidth * n)));
            double[] result = new double[n];
            // The first pass weighs every point equally. Later passes replace these weights with
            // the bisquare weights computed from residuals.
            double[] robustnessWeights = ArrayMath.Ones(n).ToArray();

            // This runs robustnessIters + 1 passes: one plain fit, then one per robustness
            // iteration.
            for (int iteration = 0; iteration <= robustnessIters; iteration++)
            {
                // The window [left, right] of the nearest points slides along the sorted x values.
                int left = 0;
                int right = bandwidthInPoints - 1;
                for (int i = 0; i < n; i++)
                {
                    double x = xval[i];
                    // This requires ascending x. The window moves right only while the next point
                    // is strictly closer than the leftmost one, so ties keep it in place.
                    while (right + 1 < n && xval[right + 1] - x < x - xval[left])
                    {
                        left++;
                        right++;
                    }

                    // The farther window end sets the scale, so that end point gets distance 1 and
                    // tricube weight 0.
                    double maxDistance = System.Math.Max(x - xval[left], xval[right] - x);
                    double[] weights = new double[right - left + 1];
                    double sumWeights = 0, sumX = 0, sumY = 0;
                    for (int j = left; j <= right; j++)
                    {
                        // If every window point shares x, maxDistance is 0. Each point then gets
                        // tricube 1 and keeps only its robustness weight.
                        double distance = maxDistance > 0 ? System.Math.Abs(xval[j] - x) / maxDistance : 0;
                        double tricube = 1 - distance * distance * distance;
                        // Tricube weight times robustness weight. For example, distance 0.5 gives
                        // (1 - 0.125)^3 = 0.669921875.
                        weights[j - left] = tricube * tricube * tricube * robustnessWeights[j];
                        sumWeights += weights[j - left];
                        sumX += weights[j - left] * xval[j];
                        sumY += weights[j - left] * yval[j];
                    }

                    // This happens when the robustness weights in the window are all 0, apart from
                    // the zero-weighted far end.
                    if (sumWeights == 0)
                    {
                        // No neighbour carries weight: the point keeps its own value.
                        result[i] = yval[i];
                        continue;
                    }

                    double meanX = sumX / sumWeights;
                    double meanY = sumY / sumWeights;
                    double sumXX = 0, sumXY = 0;
                    for (int j = left; j <= right; j++)
                    {
                        sumXX += weights[j - left] * (xval[j] - meanX) * (xval[j] - meanX);
                        sumXY += weights[j - left] * (xval[j] - meanX) * (yval[j] - meanY);
                    }

                    // Where the weighted x values have no spread, the fit is their weighted mean.
                    double slope = System.Math.Sqrt(sumXX / sumWeights) <= 1e-12 * System.Math.Abs(meanX) ? 0 : sumXY / sumXX;
                    result[i] = meanY + slope * (x - meanX);
                }

                // The last pass keeps its fit and computes no new weights.
                if (iteration == robustnessIters)
                {
                    break;
                }

                double[] residuals = new double[n];
                for (int i = 0; i < n; i++)
                {
                    residuals[i] = System.Math.Abs(yval[i] - result[i]);
                }
                double[] sortedResiduals = (double[])residuals.Clone();
                Array.Sort(sortedResiduals);
                // Median of the absolute residuals. With even n it averages the two middle values,
                // e.g. indexes 1 and 2 for n = 4.
                double medianResidual = (sortedResiduals[(n - 1) / 2] + sortedResiduals[n / 2]) / 2;

                // The fit already goes through the points: nothing left to reweight.
                if (medianResidual == 0)
                {
                    break;
                }

                for (int i = 0; i < n; i++)
                {
                    // Bisquare weight with scale 6 times the median. For example, median 1 and
                    // residual 3 give arg 0.5 and weight 0.5625. A residual of 6 or more gets
                    // weight 0.
                    double arg = residuals[i] / (6 * medianResidual);
                    robustnessWeights[i] = arg >= 1 ? 0 : (1 - arg * arg) * (1 - arg * arg);
                }
            }

            return result;
        }
    }
}
