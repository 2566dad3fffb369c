using System;
using System.Collections.Generic;

namespace Agilent.Apa
{
    /// <summary>
    /// The class which contains the math functions we need.
    /// </summary>
    public static class Math
    {
        /// <summary>
        /// Returns the sign of the provided value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int Sgn(double value)
        {
            int returnSgn = 0;
            // Zero counts as positive and returns 1, never 0. NaN fails this test and returns -1.
            if (value >= 0)
            {
                returnSgn = 1;
            }
            else
            {
                returnSgn = -1;
            }
            return returnSgn;
        }

        /// <summary>
        /// Determines and returns the standard max between two values.
        /// </summary>
        /// <param name="value1">The value to be tested as the max.</param>
        /// <param name="value2">The other value to be tested as the max.</param>
        /// <returns>Either value1 or value2, depending on which is greater.</returns>
        public static double MaxValue(double value1, double value2)
        {

            // On a tie, or when either value is NaN, value2 is returned.
            if (value1 > value2)
            {
                return value1;
            }
            else
                return value2;
        }

        /// <summary>
        /// Determines and returns the standard min between two values.
        /// </summary>
        /// <param name="value1">The value to be tested as the min.</param>
        /// <param name="value2">The other value to be tested as the min.</param>
        /// <returns>Either value1 or value2, depending on which is less.</returns>
        public static double MinValue(double value1, double value2)
        {

            // On a tie, or when either value is NaN, value2 is returned.
            if (value1 < value2)
            {
                return value1;
            }
            else
                return value2;
        }

        /// <summary>
        /// Determines and returns the value clipped between the specified bounds.
        /// </summary>
        /// <param name="value">The value to be evaluated for clipping.</param>
        /// <param name="lowerLimit">The lower limit of the range in which the value is to be bounded.</param>
        /// <param name="upperLimit">The upper limit of the range in which the value is to be bounded.</param>
        /// <returns>If the passed value lies within the lowerLimit and UpperLimit range, the value is returned, else either lowerlimit or upperlimit is returned.</returns>
        public static int Clip(int value, int lowerLimit, int upperLimit)
        {
            int returnValue = 0;
            // Equal limits are valid and always return that limit.
            if (lowerLimit > upperLimit)
            {
                // Invalid range: 0 is returned.
            }
            else if (value < lowerLimit)
            {
                returnValue = lowerLimit;
            }
            else if (value > upperLimit)
            {
                returnValue = upperLimit;
            }
            else
            {
                returnValue = value;
            }
            return returnValue;
        }


        /// <summary>
        /// Determines whether the passed in value is even.
        /// </summary>
        /// <param name="value">Value to test.</param>
        /// <returns>True if value is even, False otherwise.</returns>
        public static bool IsEven(int value)
        {
            // A negative odd value leaves a remainder of -1, which is still not 0, so negatives
            // are classified correctly.
            return (value % 2 == 0);
        }

        /// <summary>
        /// Determines the linear interpolation between two controlling points.
        /// </summary>
        /// <param name="X">X value on which to interpolate.</param>
        /// <param name="X1">Low X control point.</param>
        /// <param name="Y1">Low Y control point.</param>
        /// <param name="X2">High X control point.</param>
        /// <param name="Y2">High Y control point.</param>
        /// <returns></returns>
        public static double LinearInterpolate(double X, double X1, double Y1, double X2, double Y2)
        {
            double slope = 0;
            // Coincident control points would divide by zero, so Y1 is returned instead.
            if ((X2 - X1) == 0)
            {
                return Y1;
            }
            else
            {
                slope = (Y2 - Y1) / (X2 - X1);
            }//end if
            // X outside [X1, X2] is extrapolated along the same line, not clamped. Example: X = 2
            // between (0, 0) and (4, 8) gives a slope of 2 and a result of 4.
            return (Y1 + slope * (X - X1));
        }

        /// <summary>
        /// Evaluates a polynomial at the given point using Horner's method.
        /// </summary>
        /// <param name="polynomialCoefs">Table of polynomial coefficients.</param>
        /// <param name="evaluationPoint">"x" value to evaluate.</param>
        /// <param name="polynomialDegree">How many coeffcients to use for polynomial.</param>
        /// <returns>resulting "y" value.</returns>
        public static double EvaluatePolynomial(List<double> polynomialCoefs, double evaluationPoint, int polynomialDegree)
        {
            double ret;
            int index;
            // Coefficients are stored lowest order first, so the list needs at least
            // polynomialDegree + 1 entries; a shorter list or a negative degree throws
            // ArgumentOutOfRangeException. Example: coefficients {1, 2, 3}, x = 2, degree 2 gives
            // 3, then 2 + 2*3 = 8, then 1 + 2*8 = 17.
            ret = polynomialCoefs[polynomialDegree];

            index = (polynomialDegree - 1); 

            while (index >= 0)
            {
                ret = polynomialCoefs[index] + evaluationPoint * ret;
                index--;
            }
            return ret;
        }
    }
}
