/*
 * Unit tests for the scalar helpers of Agilent.Apa.Math. The unqualified name Math resolves to
 * that class because the test namespace lies inside Agilent.Apa.
 */
using System.Collections.Generic;
using Xunit;

namespace Agilent.Apa.Tests
{
    public class MathTests
    {
        [Fact]
        public void ScalarHelpers()
        {
            // Sgn(0) is expected to be 1, not 0.
            Assert.Equal(1, Math.Sgn(0));
            Assert.Equal(-1, Math.Sgn(-2.5));
            Assert.Equal(2, Math.MaxValue(1, 2));
            Assert.Equal(1, Math.MinValue(1, 2));
            Assert.Equal(3, Math.Clip(5, 0, 3));
            Assert.Equal(0, Math.Clip(-1, 0, 3));
            Assert.Equal(2, Math.Clip(2, 0, 3));
            Assert.Equal(0, Math.Clip(2, 3, 0));
            Assert.True(Math.IsEven(4));
            Assert.False(Math.IsEven(3));
            Assert.Equal(15, Math.LinearInterpolate(1.5, 1, 10, 2, 20));
            // Equal x coordinates return the first y, 10, with no division by zero.
            Assert.Equal(10, Math.LinearInterpolate(1.5, 1, 10, 1, 20));
        }

        [Fact]
        public void EvaluatePolynomialUsesTheGivenDegree()
        {
            List<double> coefs = new List<double> { 1, 2, 3 };
            // 1 + 2·2 + 3·2² = 17. At degree 1 only 1 + 2·2 = 5 is summed.
            Assert.Equal(17, Math.EvaluatePolynomial(coefs, 2, 2));
            Assert.Equal(5, Math.EvaluatePolynomial(coefs, 2, 1));
        }
    }
}
