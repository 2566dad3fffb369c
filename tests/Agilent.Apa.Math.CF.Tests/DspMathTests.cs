/*
 * Unit tests for DspMath: windows, the Bessel and factorial helpers, low-pass and band-pass
 * kernels, quadrature band-pass sizing, an IIR notch, decimation, a band-limited derivative, a
 * chirp prototype, amplitude and file output. Small cases are checked against hand-worked values.
 * Composite designs, such as the band-pass and windowed derivative, are checked against their own
 * building blocks. AssertClose comes from ArrayMathTests through using static.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using static Agilent.Apa.Tests.ArrayMathTests;

namespace Agilent.Apa.Tests
{
    public class DspMathTests
    {
        [Fact]
        public void WindowsBesselAndFactorial()
        {
            // The second argument scales the window: the Hamming ends are 0.54 - 0.46 = 0.08,
            // times 2 gives 0.16, and the centre is 2.
            AssertClose(new double[] { 0.16, 2, 0.16 }, DspMath.HammWindow(3, 2));
            // For N = 4 the inner points are 0.42 - 0.5 cos(2π/3) + 0.08 cos(4π/3) = 0.42 + 0.25 -
            // 0.04 = 0.63, and the ends are 0.42 - 0.5 + 0.08 = 0.
            AssertClose(new double[] { 0, 0.63, 0.63, 0 }, DspMath.BlackmanWindow(4, 1));

            // I0(2) = 2.2795853023360673; the window is Gain * I0(Beta * sqrt(1 - (2i/N)^2)) / I0(Beta).
            Assert.Equal(2.2795853023360673, DspMath.Bessel0(2, 16), 12);
            List<double> kaiser = DspMath.KaiserWindow(4, 3, 2);
            // For even N the centre is at index N/2. Index 0 is the edge, where the root term is 0
            // and the value is Gain / I0(Beta). Indices 1 and 3 mirror each other, and index 0 has
            // no mirror.
            Assert.Equal(3 / 2.2795853023360673, kaiser[0], 12);
            Assert.Equal(3, kaiser[2], 12);
            Assert.Equal(kaiser[1], kaiser[3], 12);

            Assert.Equal(1, DspMath.Factorial(0));
            Assert.Equal(120, DspMath.Factorial(5));
        }

        [Fact]
        public void LowPassKernels()
        {
            double onePi = 1 / System.Math.PI;
            // The centre is 2fc = 0.5. At ±1 the value is sin(π/2) / π = 1/π.
            AssertClose(new double[] { onePi, 0.5, onePi }, DspMath.Sinc(3, 0.25));
            AssertClose(new double[] { onePi, 0, onePi }, DspMath.HilbertSinc(3, 0.25));

            // The result is the Hamming window (0.16, 2, 0.16) times the sinc (1/π, 0.5, 1/π), so
            // the gain of 2 makes the centre 1.
            AssertClose(new double[] { 0.16 * onePi, 1, 0.16 * onePi }, DspMath.LowPassCoef("Hamming", 3, 0.25, 2));
            AssertClose(new double[] { 0, 1, 0 }, DspMath.LowPassCoef("Blackman", 3, 0.25, 2));
            Assert.Equal(1, DspMath.LowPassCoef("Kaiser", 3, 0.25, 2)[1], 12);
            // A window name that is not recognised gives an empty list rather than an exception.
            Assert.Empty(DspMath.LowPassCoef("Rectangular", 3, 0.25, 2));

            List<double> kernel = DspMath.BlackmanKaiserLP(5, 0.2, 3.95);
            // The kernel sums to 1, is symmetric, and peaks at its centre tap.
            Assert.Equal(1, kernel.Sum(), 12);
            AssertClose(kernel, Enumerable.Reverse(kernel).ToList());
            Assert.Equal(kernel.Max(), kernel[2]);

            AssertClose(new double[] { 0.5, -1.5 }, DspMath.Norm(new List<double> { 1, -3 }));
        }

        [Fact]
        public void BandPassDesign()
        {
            List<double> ones = ArrayMath.Ones(3);
            // The expected values equal 2cos(2π·0.25·i) and 2sin(2π·0.25·i) for i = 0, 1, 2.
            AssertClose(new double[] { 2, 0, -2 }, DspMath.TransformLPToBPCos(ones, 0.25));
            AssertClose(new double[] { 0, 2, 0 }, DspMath.TransformLPToBPSin(ones, 0.25));

            List<double> lowPass = DspMath.BlackmanKaiserLP(5, 0.15, 3.95);
            // The band-pass design is expected to equal the cosine or sine shift of a low-pass at
            // 0.2 - 0.05 = 0.15. The last flag selects the sine version.
            AssertClose(DspMath.TransformLPToBPCos(lowPass, 0.25), DspMath.BlackmanKaiserBP(5, 0.2, 0.05, 0.25, 3.95, false));
            AssertClose(DspMath.TransformLPToBPSin(lowPass, 0.25), DspMath.BlackmanKaiserBP(5, 0.2, 0.05, 0.25, 3.95, true));
        }

        [Fact]
        public void QuadBPCalcFilterLengthsAndGroupDelays()
        {
            // Defaults: transition 0.001 gives 4001 taps; the low-pass branch is taken.
            DspMath.QuadBPCalc(null, null, null, out List<double> bpi, out List<double> bpq, out int groupDelay);
            Assert.Equal(4001, bpi.Count);
            Assert.Equal(4001, bpq.Count);
            // The group delay is (taps - 1) / 2: (4001 - 1) / 2 = 2000, (65 - 1) / 2 = 32 and (33
            // - 1) / 2 = 16.
            Assert.Equal(2000, groupDelay);

            // Band-pass: 4 / 0.0625 = 64 taps, rounded up to 65.
            DspMath.QuadBPCalc(0.25, 0.125, 0.0625, out bpi, out bpq, out groupDelay);
            Assert.Equal(65, bpi.Count);
            Assert.Equal(32, groupDelay);
            Assert.Equal(0, bpq[0]);

            // Transition wider than the band: 8 / 0.125 taps; then the high-pass branch narrows the transition to 0.125: 33 taps.
            DspMath.QuadBPCalc(0.25, 0.125, 0.25, out bpi, out bpq, out groupDelay);
            Assert.Equal(33, bpi.Count);
            Assert.Equal(16, groupDelay);
        }

        [Fact]
        public void IIRNotchFollowsItsDifferenceEquationToTheLastSample()
        {
            double fc = 2 * System.Math.Cos(2 * System.Math.PI * 0.1);
            double a1 = -fc * 0.9, a2 = 0.81;
            double dcGain = 1 + a1 + a2;
            // The input is a constant series of ones, with a = 0.9 and a centre of 0.1. Here a1 =
            // -2cos(0.2π)·0.9 and a2 = 0.9².
            List<double> output = DspMath.ApplyIIRNotch(ArrayMath.Ones(20), 0.9, 0.1);
            Assert.Equal(20, output.Count);
            Assert.Equal(0, output[1]);
            Assert.Equal(dcGain, output[2], 12);
            for (int i = 3; i < 20; i++)
            {
                // The recurrence is checked through the last of the 20 samples.
                Assert.Equal(dcGain - a1 * output[i - 1] - a2 * output[i - 2], output[i], 12);
            }
        }

        [Fact]
        public void Decimation()
        {
            Assert.Equal(new List<double> { 0, 2, 4, 6 }, DspMath.Deci(new List<double> { 1, 2, 3, 4, 5, 6, 7, 8 }, 2));
            // Twenty samples decimated by 4 give five outputs.
            Assert.Equal(new List<double> { 0.5, 1, 1, 1, 1 }, DspMath.DeciAverage(ArrayMath.Ones(20), 4));
            // A step of 2 from offset 1 picks indices 1, 3 and 5.
            Assert.Equal(new List<double> { 2, 4, 6 }, DspMath.Deci2(new List<double> { 1, 2, 3, 4, 5, 6 }, 2, 1));
        }

        [Fact]
        public void BandLimitedDerivative()
        {
            // h[i] = fs * (w i cos(w i) - sin(w i)) / (pi i^2), w = 2 pi fc, for i = -N/2 .. N - N/2 - 1, and 0 at i = 0.
            double w = 2 * System.Math.PI * 0.1;
            double outer = (-2 * w * System.Math.Cos(2 * w) + System.Math.Sin(2 * w)) / (4 * System.Math.PI);
            double inner = (-w * System.Math.Cos(w) + System.Math.Sin(w)) / System.Math.PI;
            List<double> raw = DspMath.BWDigLimitDerivRaw(0.1, 2, 5);
            // N = 5 gives i = -2..2, so the kernel is odd-symmetric and 0 at its centre. The outer
            // taps are fs times the i = ±2 term: 2 * outer.
            AssertClose(new double[] { 2 * outer, 2 * inner, 0, -2 * inner, -2 * outer }, raw);

            // The windowed kernel is expected to be the raw one multiplied tap by tap by a Kaiser
            // window with gain 1 and beta 30.
            AssertClose(ArrayMath.MathOperation(raw, DspMath.KaiserWindow(5, 1, 30), '*'), DspMath.BWDigLimitDeriv(0.1, 2, 5));
        }

        [Fact]
        public void ChirpPrototypeIsTimeReversed()
        {
            // cos(2 pi (0 + 0.5 / 2 * i) * i) for i = 0..3 is 1, 0, 1, 0; it comes back reversed.
            AssertClose(new double[] { 0, 1, 0, 1 }, DspMath.ChirpPrototype(0.5, 0, 4));
        }

        [Fact]
        public void AmplitudeLinearAndLog()
        {
            List<double> q = new List<double> { 3 };
            List<double> i = new List<double> { 4 };
            // √(3² + 4²) = 5.
            Assert.Equal(5, DspMath.Amplitude(q, i, false)[0], 12);
            Assert.Equal(10 * System.Math.Log10(250), DspMath.Amplitude(q, i, true)[0], 12);
        }

        [Fact]
        public void WriteFilerWritesInReverseOrder()
        {
            string path = Path.GetTempFileName();
            try
            {
                // One value is written per line, last element first. The finally block deletes the
                // temp file even when the assertion fails.
                DspMath.writeFiler(new double[] { 1, 2, 3 }, path);
                Assert.Equal(new[] { "3", "2", "1" }, File.ReadAllLines(path));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
