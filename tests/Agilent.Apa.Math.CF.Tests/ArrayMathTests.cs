/*
 * Unit tests for the ArrayMath list helpers: list builders, element-wise and precise arithmetic,
 * extremes and spread, search and interpolation, linear solving, polynomial fitting and LOESS
 * smoothing. Each test builds its own small inputs whose expected results can be worked by hand,
 * and compares them exactly with Assert.Equal or within a tolerance with AssertClose. AssertClose
 * is internal static so that DspMathTests can import it with using static.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Agilent.Apa.Tests
{
    public class ArrayMathTests
    {
        /// <summary>
        /// The counts are compared first, so a length mismatch fails before any index is read. Then
        /// each pair must differ by at most tolerance, which is absolute and inclusive, and the
        /// failure message names the offending index with both values.
        /// </summary>
        internal static void AssertClose(IList<double> expected, IList<double> actual, double tolerance = 1e-9)
        {
            Assert.Equal(expected.Count, actual.Count);
            for (int i = 0; i < expected.Count; i++)
            {
                Assert.True(System.Math.Abs(expected[i] - actual[i]) <= tolerance, $"[{i}]: expected {expected[i]}, got {actual[i]}");
            }
        }

        [Fact]
        public void ListBuilders()
        {
            // PositiveIntegerList(n) is expected to count from 0 up to n - 1, so its first element
            // is 0.
            Assert.Equal(new List<double> { 0, 1, 2 }, ArrayMath.PositiveIntegerList(3));
            Assert.Equal(new List<double> { 0, 0.5, 1 }, ArrayMath.IncrementFromZero(3, 0.5));
            // Exact equality is used on purpose: adding 0.1 three times in binary doubles gives
            // 0.30000000000000004, so this passes only if each step is formed without that
            // rounding.
            Assert.Equal(new List<double> { 0, 0.1, 0.2, 0.3 }, ArrayMath.PreciseIncrementFromZero(4, 0.1));
            Assert.Equal(new List<double> { 1, 1 }, ArrayMath.Ones(2));
            Assert.Equal(new List<double> { 0, 0 }, ArrayMath.Zeros(2));

            List<double> list = new List<double> { 9 };
            // With double arguments the three numbers act as start, step and last value,
            // inclusive, and the old content is replaced: the list {9} becomes 1, 1.5, 2.
            ArrayMath.DefaultArray(ref list, 1.0, 0.5, 2.0);
            Assert.Equal(new List<double> { 1, 1.5, 2 }, list);
            // A negative step counts down from 3 to 1.
            ArrayMath.DefaultArray(ref list, 3.0, -1.0, 1.0);
            Assert.Equal(new List<double> { 3, 2, 1 }, list);
            // A zero step yields the single start value rather than an endless list.
            ArrayMath.DefaultArray(ref list, 1.0, 0.0, 2.0);
            Assert.Equal(new List<double> { 1 }, list);
        }

        [Fact]
        public void DefaultArrayFillsRangeGrowsAndFillsWholeList()
        {
            List<int> list = new List<int> { 0, 0, 0, 0 };
            // With int arguments the numbers act as fill value, first index and last index,
            // inclusive, so indices 1 and 2 become 7 and the rest stay 0.
            ArrayMath.DefaultArray(ref list, 7, 1, 2);
            Assert.Equal(new List<int> { 0, 7, 7, 0 }, list);

            // The range 3..5 reaches past the four elements, so the list is expected to grow to
            // six, with index 3 overwritten and indices 4 and 5 added.
            ArrayMath.DefaultArray(ref list, 9, 3, 5);
            Assert.Equal(new List<int> { 0, 7, 7, 9, 9, 9 }, list);

            // With the value alone, every element is overwritten and the length of six is kept.
            ArrayMath.DefaultArray(ref list, 5);
            Assert.Equal(new List<int> { 5, 5, 5, 5, 5, 5 }, list);
        }

        [Fact]
        public void ElementWiseArithmetic()
        {
            List<double> a = new List<double> { 6, 8 };
            List<double> b = new List<double> { 2, 4 };
            // The operator is passed as a char and applied pairwise by index, for example 6 + 2
            // and 8 + 4.
            Assert.Equal(new List<double> { 8, 12 }, ArrayMath.MathOperation(a, b, '+'));
            Assert.Equal(new List<double> { 4, 4 }, ArrayMath.MathOperation(a, b, '-'));
            Assert.Equal(new List<double> { 12, 32 }, ArrayMath.MathOperation(a, b, '*'));
            Assert.Equal(new List<double> { 3, 2 }, ArrayMath.MathOperation(a, b, '/'));

            Assert.Equal(new List<double> { 9, 11 }, ArrayMath.MathOperationScalar(a, 3, '+'));
            Assert.Equal(new List<double> { 3, 5 }, ArrayMath.MathOperationScalar(a, 3, '-'));
            Assert.Equal(new List<double> { 18, 24 }, ArrayMath.MathOperationScalar(a, 3, '*'));
            Assert.Equal(new List<double> { 3, 4 }, ArrayMath.MathOperationScalar(a, 2, '/'));
            // '%' follows the C# remainder rule, where the sign comes from the dividend: -7 % 3 is
            // -1 and 7 % 3 is 1.
            Assert.Equal(new List<double> { -1, 1 }, ArrayMath.MathOperationScalar(new List<double> { -7, 7 }, 3, '%'));

            Assert.Equal(new List<double> { 18, 24 }, ArrayMath.Scale(a, 3));
            Assert.Equal(new List<double> { 216, 512 }, ArrayMath.Pow(a, 3));
            Assert.Equal(new List<double> { 1, 2 }, ArrayMath.AbsList(new List<double> { -1, 2 }));
        }

        [Fact]
        public void MathOperationRejectsDifferentLengthsAndUnknownOperators()
        {
            // Assert.Throws<Exception> passes only for the exact type System.Exception, not for a
            // subclass such as ArgumentException. The cases covered are a length mismatch and an
            // operator outside + - * / %.
            Assert.Throws<Exception>(() => ArrayMath.MathOperation(new List<double> { 1 }, new List<double> { 1, 2 }, '+'));
            Assert.Throws<Exception>(() => ArrayMath.MathOperation(new List<double> { 1 }, new List<double> { 2 }, '^'));
            Assert.Throws<Exception>(() => ArrayMath.MathOperationScalar(new List<double> { 1 }, 2, '^'));
            Assert.Throws<Exception>(() => ArrayMath.PreciseMathOperation(new List<double> { 1 }, new List<double> { 1, 2 }, '+'));
        }

        [Fact]
        public void PreciseArithmeticAvoidsBinaryRounding()
        {
            // In binary doubles 0.1 + 0.2 is 0.30000000000000004, so exact equality to 0.3 checks
            // that the precise variant avoids that error.
            Assert.Equal(new List<double> { 0.3, 0.9 }, ArrayMath.PreciseMathOperation(new List<double> { 0.1, 0.7 }, new List<double> { 0.2, 0.2 }, '+'));
            Assert.Equal(new List<double> { 0.1 }, ArrayMath.PreciseMathOperation(new List<double> { 0.3 }, new List<double> { 0.2 }, '-'));
            Assert.Equal(new List<double> { 0.06 }, ArrayMath.PreciseMathOperation(new List<double> { 0.3 }, new List<double> { 0.2 }, '*'));
            // Plain double division 0.3 / 0.1 gives 2.9999999999999996; here exactly 3 is
            // expected.
            Assert.Equal(new List<double> { 3 }, ArrayMath.PreciseMathOperation(new List<double> { 0.3 }, new List<double> { 0.1 }, '/'));

            List<double> values = new List<double> { 0.1, 0.7 };
            Assert.Equal(new List<double> { 0.3, 0.9 }, ArrayMath.PreciseMathOperationScalar(values, 0.2, '+'));
            Assert.Equal(new List<double> { -0.1, 0.5 }, ArrayMath.PreciseMathOperationScalar(values, 0.2, '-'));
            Assert.Equal(new List<double> { 0.3, 2.1 }, ArrayMath.PreciseMathOperationScalar(values, 3, '*'));
            Assert.Equal(new List<double> { 0.05, 0.35 }, ArrayMath.PreciseMathOperationScalar(values, 2, '/'));
            Assert.Equal(new List<double> { -1 }, ArrayMath.PreciseMathOperationScalar(new List<double> { -7 }, 3, '%'));
            Assert.Equal(new List<double> { 0.3 }, ArrayMath.PreciseScale(new List<double> { 3 }, 0.1));
        }

        [Fact]
        public void PreciseArithmeticReplacesInfinityAndNaN()
        {
            // The expectations fit each infinite operand being replaced by plus or minus Large and
            // each NaN by 0 before the operation. For example, +inf + -inf becomes Large - Large =
            // 0, and NaN + 1 becomes 1.
            const double Large = 7.922816E+28;
            Assert.Equal(new List<double> { 0, 1 }, ArrayMath.PreciseMathOperation(
                new List<double> { double.PositiveInfinity, double.NaN }, new List<double> { double.NegativeInfinity, 1 }, '+'));
            Assert.Equal(new List<double> { Large }, ArrayMath.PreciseMathOperationScalar(new List<double> { double.NaN }, double.PositiveInfinity, '+'));
            Assert.Equal(new List<double> { -Large }, ArrayMath.PreciseMathOperationScalar(new List<double> { 0 }, double.NegativeInfinity, '+'));
            Assert.Equal(new List<double> { -Large, 0 }, ArrayMath.PreciseScale(new List<double> { double.NegativeInfinity, double.NaN }, 1));
        }

        [Fact]
        public void ExtremesAndSpread()
        {
            List<double> values = new List<double> { 2, 4, 4, 4, 5, 5, 7, 9 };
            Assert.Equal(9, ArrayMath.MaxValue(values));
            Assert.Equal(2, ArrayMath.MinValue(values));
            // This is the population deviation. The mean is 5, the squared deviations sum to 32,
            // and 32 / 8 = 4 gives 2, whereas dividing by 7 would give about 2.138. The check is
            // to 12 decimal places.
            Assert.Equal(2, ArrayMath.CalculateStdDev(values), 12);
        }

        [Fact]
        public void SearchAndInterpolation()
        {
            List<double> x = new List<double> { 0, 1, 2, 3 };
            List<double> y = new List<double> { 0, 10, 40, 90 };
            // The expected result is the index i with x[i] <= value < x[i+1]: 1.5 gives 1, an
            // exact hit on 2 gives 2, and 4, past the last element, gives -1.
            Assert.Equal(1, ArrayMath.FindIndexLowerBound(x, 1.5));
            Assert.Equal(2, ArrayMath.FindIndexLowerBound(x, 2));
            Assert.Equal(-1, ArrayMath.FindIndexLowerBound(x, 4));
            // This is linear between (1, 10) and (2, 40): 10 + 0.5 * 30 = 25. The last argument is
            // the point count.
            Assert.Equal(25, ArrayMath.InterpolateArray(1.5, x, y, 4));
            // 0.5 gives 0 + 0.5 * 10 = 5, and 2.5 gives 40 + 0.5 * 50 = 65.
            Assert.Equal(new List<double> { 5, 65 }, ArrayMath.ResampleArray(x, y, new List<double> { 0.5, 2.5 }));
        }

        [Fact]
        public void InterpolateArrayExtrapolatesHandlesDescendingAndRejectsMismatch()
        {
            List<double> x = new List<double> { 0, 1, 2 };
            List<double> y = new List<double> { 0, 10, 40 };
            // Out-of-range values extend the end segments. The slope of the first segment is 10,
            // so -1 gives -10. The slope of the last segment is 30, so 3 gives 40 + 30 = 70.
            Assert.Equal(-10, ArrayMath.InterpolateArray(-1, x, y, 3));
            Assert.Equal(70, ArrayMath.InterpolateArray(3, x, y, 3));
            // The same points listed with x descending give the same 25.
            Assert.Equal(25, ArrayMath.InterpolateArray(1.5, new List<double> { 2, 1, 0 }, new List<double> { 40, 10, 0 }, 3));
            // y has two values where the count says three, which must throw.
            Assert.Throws<Exception>(() => ArrayMath.InterpolateArray(1, x, new List<double> { 0, 1 }, 3));
        }

        [Fact]
        public void ResampleLog10ScaleSamplesEvenlyInLogX()
        {
            // The expected abscissa steps by 0.5 in log10 from 1 to 100, giving five points. Since
            // y equals x at both ends, the expected ordinate equals the abscissa.
            ArrayMath.ResampleLog10Scale(new List<double> { 1, 100 }, new List<double> { 1, 100 }, 2,
                out List<double> abscissa, out List<double> ordinate);
            double[] expected = { 1, System.Math.Sqrt(10), 10, System.Math.Sqrt(1000), 100 };
            AssertClose(expected, abscissa);
            AssertClose(expected, ordinate);
        }

        [Fact]
        public void SolveLinearEquationsSwapsRowsAndDetectsSingularMatrix()
        {
            double[] solution = new double[2];
            // The first pivot is 0, so the solve succeeds only if rows are swapped. The system y =
            // 2, x + y = 3 gives x = 1, y = 2.
            Assert.True(ArrayMath.SolveLinearEquations(2, new double[,] { { 0, 1 }, { 1, 1 } }, new double[] { 2, 3 }, solution));
            AssertClose(new double[] { 1, 2 }, solution);

            // The second row is twice the first, so the matrix is singular and false is expected.
            Assert.False(ArrayMath.SolveLinearEquations(2, new double[,] { { 1, 2 }, { 2, 4 } }, new double[] { 1, 2 }, new double[2]));
        }

        [Fact]
        public void PolynomialCurvefitFindsTheCoefficients()
        {
            List<double> x = new List<double> { -1, 0, 1, 2, 3, 4 };
            List<double> y = x.Select(v => 1 - 2 * v + 0.5 * v * v).ToList();
            // The data lie exactly on the quadratic, so the fit must recover the coefficients,
            // constant term first: 1, -2, 0.5.
            Assert.True(ArrayMath.PolynomialCurvefit(x, y, 2, out List<double> coefs));
            AssertClose(new double[] { 1, -2, 0.5 }, coefs);
        }

        [Fact]
        public void PolynomialCurvefitRejectsBadInputAndFitsFlatData()
        {
            List<double> x = new List<double> { 0, 1, 2 };
            // The y list is shorter than x, so false is expected.
            Assert.False(ArrayMath.PolynomialCurvefit(x, new List<double> { 1, 2 }, 1, out _));
            // A degree of 0 is rejected.
            Assert.False(ArrayMath.PolynomialCurvefit(x, new List<double> { 1, 2, 4 }, 0, out _));
            // A degree of 3 with only three points is rejected, since four coefficients cannot be
            // fixed by three points.
            Assert.False(ArrayMath.PolynomialCurvefit(x, new List<double> { 1, 2, 4 }, 3, out _));
            // Constant data fit with zero higher-order terms: 5, 0, 0.
            Assert.True(ArrayMath.PolynomialCurvefit(x, new List<double> { 5, 5, 5 }, 2, out List<double> flat));
            Assert.Equal(new List<double> { 5, 0, 0 }, flat);
        }

        /// <summary>
        /// A local straight-line fit reproduces points that already lie on a line. In the
        /// three-point case, x = 2 takes the line through (1, 0) and (2, 3), which gives 3.
        /// </summary>
        [Fact]
        public void LoessSmoothingFitsTricubeWeightedLocalLines()
        {
            List<double> x = ArrayMath.PositiveIntegerList(10);
            List<double> y = x.Select(v => 2 * v + 1).ToList();
            AssertClose(y, ArrayMath.ApplyLoessSmoothing(x, y, 100, 0));

            // The farthest point of each window weighs 0, so the ends fit the line through their two nearest
            // points, and the middle point alone (no spread in x) gives its own value.
            AssertClose(new double[] { 0, 0, 3 }, ArrayMath.ApplyLoessSmoothing(new List<double> { 0, 1, 2 }, new List<double> { 0, 0, 3 }, 100, 0));
        }

        [Fact]
        public void LoessSmoothingApertureZeroAndRobustnessAgainstOutlier()
        {
            List<double> x = ArrayMath.PositiveIntegerList(10);
            List<double> y = x.Select(v => 2 * v + 1).ToList();
            // The outlier replaces the line value 9 with 100.
            y[4] = 100;
            // A window of 0 must return the input unchanged, which is checked with exact equality.
            Assert.Equal(y, ArrayMath.ApplyLoessSmoothing(x, y, 0, 2));

            double plainError = 0;
            double robustError = 0;
            // Without robustness iterations the outlier pulls its neighbours. Two iterations
            // should cut their total error by more than ten times. The outlier's own index is left
            // out of both sums.
            List<double> plain = ArrayMath.ApplyLoessSmoothing(x, y, 50, 0);
            List<double> robust = ArrayMath.ApplyLoessSmoothing(x, y, 50, 2);
            for (int i = 0; i < x.Count; i++)
            {
                if (i != 4)
                {
                    plainError += System.Math.Abs(plain[i] - (2 * x[i] + 1));
                    robustError += System.Math.Abs(robust[i] - (2 * x[i] + 1));
                }
            }
            Assert.True(robustError < plainError / 10, $"robust {robustError}, plain {plainError}");
            // The input list must not be changed by the smoothing.
            Assert.Equal(100, y[4]);
        }
    }
}
