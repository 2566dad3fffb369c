/*
 * Designs and applies simple digital filters and related signal helpers, with every frequency
 * given in cycles per sample, as used in cos(2π·i·F). QuadBPCalc is the main path. It picks a tap
 * count from the bandwidths, builds a low-pass prototype with BlackmanKaiserLP, and modulates it
 * into in-phase and quadrature taps with TransformLPToBPCos and TransformLPToBPSin.
 * BlackmanKaiserLP chains BlackmanWindow, Sinc and KaiserWindow, then Norm. KaiserWindow relies on
 * Bessel0, which reads the static factorial table, the only shared state. DeciAverage and Deci pad
 * the caller's own list in place before picking samples.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;

namespace Agilent.Apa
{
    public static class DspMath
    {

        /// <summary>
        /// Write Const Coef file.
        /// </summary>
        public static void writeFiler(double[] data, string fileName)
        {

            // FileMode.Create replaces any existing file of that name, so each call starts the
            // file fresh.
            FileStream streamCheck = new FileStream(fileName, FileMode.Create);

            StreamWriter writerCheck = new StreamWriter(streamCheck);

            // Walks from the last element to the first, so the file holds the values in reverse
            // order, one per line, formatted with the current culture.
            for (int i = data.Length - 1; i > -1; i--)
            {
                writerCheck.WriteLine(string.Format("{0}", data[i]));            
            }
            // The writer buffers text, so it has to be flushed before the stream is closed or the
            // tail of the data would not reach the file.
            writerCheck.Flush();
            streamCheck.Flush();
            streamCheck.Close();

        }



        /// <summary>
        /// Builds two FIR tap lists from one windowed low-pass prototype: BPI is modulated by
        /// cosine and BPQ by sine. Group_Delay is the position of the centre tap in samples.
        /// </summary>
        public static void QuadBPCalc(double? CenterFreq_Dig, double? BW_Dig, double? SixdBTransBW_Dig, 
                                             out List<double> BPI, out List<double> BPQ, out int Group_Delay)
        {
            int FilterLength;

            // Default BPF passes low IF.
            if (CenterFreq_Dig == null)
                CenterFreq_Dig = 0.25;

            List<double> bpIdeal;
            double halfWidth;
            // If either width is missing, both are replaced, so a supplied BW_Dig is discarded
            // when the transition width is null. With the defaults, 4/0.001 gives 4000 taps before
            // rounding.
            if ((BW_Dig == null) || (SixdBTransBW_Dig == null))
            {
                // Default bandwidth and transition bandwidth.
                SixdBTransBW_Dig = 0.001;
                FilterLength = (int)System.Math.Ceiling(4.0 / SixdBTransBW_Dig.Value);
                BW_Dig = 0.498;
            }
            else if (SixdBTransBW_Dig > BW_Dig)
                FilterLength = (int)System.Math.Ceiling(8.0 / BW_Dig.Value);
            else
                FilterLength = (int)System.Math.Ceiling(4.0 / SixdBTransBW_Dig.Value);
            // An even count goes up by one and an odd count is kept, so 4000 becomes 4001 and 4001
            // stays 4001. An odd length gives a whole-sample centre tap.
            FilterLength = (FilterLength / 2) * 2 + 1;     // Round up to an odd number.
            
            // With the defaults, 0.498 + 0.001 = 0.499. The prototype cutoff used below is half of
            // this widened value.
            BW_Dig = BW_Dig + SixdBTransBW_Dig;  // The bandwidth incl. trans. band.
            // For example, 4001 taps give a delay of 2000 samples.
            Group_Delay = (FilterLength - 1) / 2; 

            // Initialize Output.
            BPI = new List<double>();
            BPQ = new List<double>();

            // True when the lower band edge, less twice the transition width, stays at or above
            // zero, so the band fits above DC. The prototype is then moved straight to
            // CenterFreq_Dig. With the defaults, 0.25 − 0.2495 − 0.002 = −0.0015, so this branch
            // is skipped.
            if (BW_Dig != null && (CenterFreq_Dig - (BW_Dig / 2)) - (2 * SixdBTransBW_Dig) >= 0)
            {
                bpIdeal = BlackmanKaiserLP(FilterLength, (double)BW_Dig / 2, 3.95);
                BPI = TransformLPToBPCos(bpIdeal, (double)CenterFreq_Dig);
                BPQ = TransformLPToBPSin(bpIdeal, (double)CenterFreq_Dig);
                
            }
            else if (CenterFreq_Dig > 2 * SixdBTransBW_Dig)	// Low-pass.
            {

                // The band would reach below DC, so the prototype is centred at BW_Dig/2 +
                // 2·SixdBTransBW_Dig instead of the requested centre. That puts its lower edge
                // just above DC. With the defaults this is 0.2495 + 0.002 = 0.2515.
                bpIdeal = BlackmanKaiserLP(FilterLength, (double)BW_Dig / 2, 3.95);
                BPI = TransformLPToBPCos(bpIdeal, ((double)BW_Dig / 2) + 2 * (double)SixdBTransBW_Dig);
                BPQ = TransformLPToBPSin(bpIdeal, ((double)BW_Dig / 2) + 2 * (double)SixdBTransBW_Dig);
            }
            else  // High-pass.
            {
                // Reached only when CenterFreq_Dig ≤ 2·SixdBTransBW_Dig, so halfWidth ≥ 0. The
                // bandwidth grows and the transition shrinks by the same amount, and the length
                // and delay are recomputed. For example, centre 0.001 and transition 0.001 give
                // halfWidth 0.0005, a transition of 0.0005 and 8001 taps.
                halfWidth = (double)(2 * SixdBTransBW_Dig - CenterFreq_Dig) / 2;
                BW_Dig = BW_Dig + halfWidth;
                SixdBTransBW_Dig = SixdBTransBW_Dig - halfWidth;
                FilterLength = (int)System.Math.Ceiling(4.0 / SixdBTransBW_Dig.Value);
                FilterLength = (FilterLength / 2) * 2 + 1;     // Round up to an odd number.
                Group_Delay = (FilterLength - 1) / 2;
                bpIdeal = BlackmanKaiserLP(FilterLength, (double)BW_Dig / 2, 3.95);
                BPI = TransformLPToBPCos(bpIdeal, ((double)BW_Dig / 2) + 2 * (double)SixdBTransBW_Dig);
                BPQ = TransformLPToBPSin(bpIdeal, ((double)BW_Dig / 2) + 2 * (double)SixdBTransBW_Dig);
            }
        }






        /// <summary>
        ///  BlackmanKaiserLP
        /// </summary>
        public static List<double> BlackmanKaiserLP(int M, double Fcut, double Beta)
        {
            List<double> kerneltemp;

            // Windowed-sinc design. The sinc with cutoff Fcut is shaped by both a Blackman and a
            // Kaiser window of length M, each combined through ArrayMath.MathOperation with '*'.
            // Norm then scales the taps to sum to ±1.
            kerneltemp = ArrayMath.MathOperation( BlackmanWindow(M, 1.0), Sinc(M, Fcut), '*');
            kerneltemp = ArrayMath.MathOperation(kerneltemp, KaiserWindow(M, 1.0, 3.95), '*');  
                                                                            // Beta is fixed at 3.95.
            return Norm(kerneltemp);
        }




        /// <summary>
        ///  BlackmanKaiserBP
        /// </summary>
        public static List<double> BlackmanKaiserBP(int M, double BW, double TransBW, double Fc, double Beta, bool Quadrature)
        {
            List<double> LP, BP;

            // The prototype cutoff is half the bandwidth plus the whole transition width.
            // Quadrature then selects the sine-modulated copy instead of the cosine one.
            LP = BlackmanKaiserLP(M, (BW / 2) + TransBW, Beta);
            if (Quadrature == true)
                BP = TransformLPToBPSin(LP, Fc);
            else
                BP = TransformLPToBPCos(LP, Fc);
            return BP;
        }



        /// <summary>
        ///  IIR Two Pole
        /// </summary>
        public static List<double> ApplyIIRNotch(List<double> data, double radius, double F_Dig)
        {
            double Fc, R;
            List<double> filtered = ArrayMath.Zeros(data.Count);
            List<double> a, b;
            double scale;

            // The zeros b = {1, −2cos(2πF), 1} lie on the unit circle at ±F_Dig, so that frequency
            // is removed. The poles sit at the same angle with magnitude radius. Fc here holds
            // 2cos(2πF), not a frequency.
            Fc = 2.0 * System.Math.Cos(2.0 * System.Math.PI * F_Dig);
            R = System.Math.Pow(radius, 2);

            a = new List<double> { 1, -Fc * radius, R };
            b = new List<double> { 1, -Fc, 1 };

            // Scaling b by sum(a)/sum(b) sets the response at DC to 1. For example, F_Dig 0.25
            // gives Fc ≈ 0, b = {1,0,1}, a = {1,0,r²} and scale (1+r²)/2.
            scale = a.Sum() / b.Sum();
            b = ArrayMath.Scale(b, scale);

            // Starts at index 2 because each output reads two past inputs and two past outputs.
            // The first two outputs stay zero, and input shorter than three samples returns all
            // zeros.
            for (int i = 2; i < data.Count; i++)
                filtered[i] = (b[0] * data[i]) + (b[1] * data[i - 1]) + (b[2] * data[i - 2]) -
                             (a[1] * filtered[i - 1]) - (a[2] * filtered[i - 2]);

            return filtered;
        }



        /// <summary>
        ///  Deci
        /// </summary>
        public static List<double> DeciAverage(List<double> deciData, int factor)
        {

            // The count is taken before padding, so the loop bound below ignores the inserted
            // zeros.
            int length = deciData.Count;

            // Start index.
            for (int i = 0; i < (factor + 1) / 2; i++)
            {
                // Inserts (factor+1)/2 zeros at the front of the caller's list itself, so that
                // list is longer after the call. For factor 4 that is two zeros.
                deciData.Insert(0, 0.0);

            }

            int gd = length / factor;
            double sum = 0;
            var deci_data = new List<double>();
            // Each pass averages factor consecutive padded samples into one output. For example,
            // factor 4 with 10 samples gives a bound of 10−1−2 = 7, so i = 0 and 4 yield two
            // outputs. The first is (0+0+x0+x1)/4.
            for (int i = 0; i < length - 1 - ((factor + 1) / 2); i += factor)
            {
                for (int k = 0; k < factor; k++)
                {
                    sum += deciData[i + k];
                }

                deci_data.Add(sum / factor);
                sum = 0;
            }

            return deci_data;
            
        }   





        /// <summary>
        ///  Deci
        /// </summary>
        public static List<double> Deci(List<double> deciData, int factor)
        {

            // Start index.
            for (int i = 0; i < (factor + 1) / 2; i++)
            {
                // Same front padding as DeciAverage, and it also changes the caller's list.
                deciData.Insert(0, 0.0);
            }

            int length = deciData.Count;
            int gd = length / factor;

            var deci_data = new List<double>();
            // Here the length includes the padding. For example, factor 3 with 9 samples pads to
            // 11 with a bound of 9. That picks padded indices 0, 3 and 6, which are 0, x1 and x4.
            for (int i = 0; i < length - ((factor + 1) / 2); i += factor)
            {
                deci_data.Add(deciData[i]);
            }

            return deci_data;
        }      



        /// <summary>
        ///  Deci2 startPoint index
        /// </summary>
        public static List<double> Deci2(List<double> deciData, int factor, int startPoint)
        {
            int length = deciData.Count;

            // If you use factor you can use startPoint = 0 without issue or up to (length - factor)

            int gd = length / factor;

            var deci_data = new List<double>();
            // No padding, and the input list is left as is. startPoint must not be negative, and a
            // value at or past Count returns an empty list. For example, factor 4, start 1 and 10
            // samples pick indices 1, 5 and 9.
            for (int i = startPoint; i < length; i += factor)            
                deci_data.Add(deciData[i]);

            return deci_data;
        }      




        /// <summary>
        ///  BWDigLimitDeriv
        /// </summary>
        public static List<double> BWDigLimitDeriv(double dig_freq_cutoff, double sampling_freq, int N)
        {

            List<double> dig_freq_limit_deriv = BWDigLimitDerivRaw(dig_freq_cutoff, sampling_freq, N);

            // The larger the Kaiser beta, the smaller the preceding frequencies going to zero.
            double beta = 30;
            // The taper has the same length N as the raw kernel and is combined with it through
            // ArrayMath.MathOperation with '*'.
            List<double> KaiserPostWindow = KaiserWindow(N, 1.0, beta);

            dig_freq_limit_deriv = ArrayMath.MathOperation(dig_freq_limit_deriv, KaiserPostWindow, '*');

            return dig_freq_limit_deriv;
        }




        /// <summary>
        ///  BWDigLimitDerivRaw
        /// </summary>
        public static List<double> BWDigLimitDerivRaw(double dig_freq_cutoff, double sampling_freq, int N)
        {
            Double[] dig_freq_limit_deriv = new Double[N];

            double ang_freq_cutoff = 0;

            // Converts the cutoff from cycles per sample to radians per sample.
            ang_freq_cutoff = 2 * System.Math.PI * dig_freq_cutoff;

            // Positions run from −N/2 to N−N/2−1, so index i+N/2 covers 0..N−1. N=5 gives −2..2
            // and N=4 gives −2..1.
            for (int i = -N / 2; i < N - (N / 2); i++)
            {

                // This is sampling_freq times the derivative of sin(w·t)/(π·t) at t = i, where w
                // is the angular cutoff: (w·t·cos(w·t) − sin(w·t)) / (π·t²).
                dig_freq_limit_deriv[i + (N / 2)] = sampling_freq * ((ang_freq_cutoff * i * System.Math.Cos(ang_freq_cutoff * i)) - System.Math.Sin(ang_freq_cutoff * i)) / (System.Math.PI * System.Math.Pow(i, 2));
                // At i = 0 the expression is 0/0 and gives NaN. The function being differentiated
                // is even, so its slope there is zero and 0 replaces the NaN.
                if (i == 0)
                    dig_freq_limit_deriv[i + (N / 2)] = 0;

            }

            return dig_freq_limit_deriv.ToList<double>();
        }







        /// <summary>
        ///  Shift
        /// </summary>
        private static List<double> Shift(List<double> data, int shifter)
        {
            List<double> zeros;

            // A positive shifter puts count zeros in front and drops the last count samples. A
            // negative one removes the first count samples and appends zeros. The length is kept,
            // |shifter| above data.Count makes GetRange throw, and zero returns the same list
            // object.
            if (shifter != 0)
            {
                int count = System.Math.Abs(shifter);
                zeros = ArrayMath.Zeros(count);

                if (shifter > 0)
                {
                    zeros.AddRange(data.GetRange(0, data.Count - count));
                    data = zeros;
                }
                else if (shifter < 0)
                {
                    data = data.GetRange(count, data.Count - count);
                    data.AddRange(zeros);
                }
            }
            return data;
        }





        /// <summary>
        ///  ChirpPrototype
        /// </summary>
        public static List<double> ChirpPrototype(double chirpRate_Dig, double Fstart_Dig, int chirpLength)
        {
            var waveform = new List<double>();
            double arg = 0;

            for (int i = chirpLength - 1; i > -1; i--)
            {
                // The phase 2π(Fstart·i + chirpRate·i²/2) gives an instantaneous frequency of
                // Fstart + chirpRate·i. The loop counts i down, so the chirp comes out in
                // time-reversed order.
                arg = 2.0 * System.Math.PI * (Fstart_Dig + ((chirpRate_Dig) / 2) * i) * i;
                waveform.Add(System.Math.Cos(arg));
            }
            return waveform;
        }







        /// <summary>
        ///  Amplitude
        /// </summary>
        public static List<double> Amplitude(List<double> qd, List<double> id, bool logScale)
        {
            // The output is sized by qd, so id needs at least as many entries.
            double[] outData = new double[qd.Count()];

            // Calc amplitude.
            if (logScale)
            {
                // 10·log10(10·P) equals 10 + 10·log10(P) dB with P = q² + i². For example, q=1 and
                // i=0 give 10, and zero power gives negative infinity.
                for (int i = 0; i < qd.Count(); i++)
                    outData[i] = 10 * System.Math.Log10(10 * (System.Math.Pow(qd[i], 2) + System.Math.Pow(id[i], 2)));
            }
            else
            {
                for (int i = 0; i < qd.Count(); i++)
                    outData[i] = System.Math.Sqrt(System.Math.Pow(qd[i], 2) + System.Math.Pow(id[i], 2));
            }

            return outData.ToList<double>();
        }





        /// <summary>
        ///  TransformLPToBPCos
        /// </summary>
        public static List<double> TransformLPToBPCos(List<double> x, double Fc)
        {
            double[] bpI = new double[x.Count()];

            // Multiplying by 2·cos copies the low-pass response to ±Fc, and the factor 2 keeps
            // each copy's passband gain near the prototype's. Phase is counted from tap 0, not the
            // centre tap.
            for (int i = 0; i < x.Count(); i++)
                bpI[i] = x[i] * 2 * System.Math.Cos(2 * System.Math.PI * i * Fc);
            return bpI.ToList<double>();
        }



        /// <summary>
        ///  TransformLPToBPSin
        /// </summary>
        public static List<double> TransformLPToBPSin(List<double> x, double Fc)
        {
            double[] bpQ = new double[x.Count()];

            // Uses the same index reference as the cosine version, so the two outputs form an
            // equal-length quadrature pair.
            for (int i = 0; i < x.Count(); i++)
                bpQ[i] = x[i] * 2 * System.Math.Sin(2 * System.Math.PI * i * Fc);
            return bpQ.ToList<double>();
        }





        /// <summary>
        ///  Norm
        /// </summary>
        public static List<double> Norm(List<double> FILTER)
        {
            Double x = 0.0;
            Double[] H = new Double[FILTER.Count()];

            // The absolute value is used, so the taps sum to +1 or −1 and keep their sign. A zero
            // sum makes the divisions give infinities or NaN.
            x = System.Math.Abs(FILTER.Sum());

            for (int i = 0; i < FILTER.Count(); i++)
                H[i] = FILTER[i] / x;

            return H.ToList<double>();
        }








        /// <summary>
        ///  HammWindow
        /// </summary>
        public static List<double> HammWindow(int N, double Gain)
        {
            Double[] H = new Double[N];

            // Fills both halves at once, with i from 0 to N/2 and its mirror at N−i−1. The formula
            // equals 0.54 − 0.46·cos(2πi/N). For N=4 the taps come out 0.08, 1, 1, 0.08 times
            // Gain, because the pass with i = N/2 writes both centre taps.
            for (int i = 0; i < ((N / 2) + 1); i++)
                H[i] = H[N - i - 1] = Gain * (0.54 + (0.46 * System.Math.Cos(2.0 * System.Math.PI * ((i / (double)N) - 0.5))));

            // Add symetry.
            if (N % 2 == 1)
                H[N / 2] = Gain * 1;

            return H.ToList<double>();
        }




        /// <summary>
        ///  BlackmanWindow
        /// </summary>
        public static List<double> BlackmanWindow(int N, double Gain)
        {
            Double[] H = new Double[N];

            // With x = i/(N−1) this is 0.42 − 0.5cos(2πx) + 0.08cos(4πx), so the end taps are 0.
            // For odd N the centre has x = 0.5 and gives exactly 1, matching the override below.
            for (int i = 0; i < ((N / 2) + 1); i++)
                H[i] = H[N - i - 1] = Gain * (0.42 + (0.50 * System.Math.Cos(2.0 * System.Math.PI * ((i / (N - 1.0)) - 0.5))) +
                                         (0.08 * System.Math.Cos(2.0 * 2.0 * System.Math.PI * ((i / (N - 1.0)) - 0.5))));

            // Add symetry.
            if (N % 2 == 1)
                H[N / 2] = Gain * 1;

            return H.ToList<double>();
        }






        /// <summary>
        ///  KaiserWindow
        /// </summary>
        public static List<double> KaiserWindow(int N, double Gain, double Beta)
        {
            Double[] H = new Double[N];
            // The normaliser I0(β) uses 16 series terms and each tap uses 18. Both stay within the
            // 21 terms the factorial table allows.
            Double IZero = Bessel0(Beta, 16);
            Double QZero = 0.0;

            for (int i = -N / 2; i < N - (N / 2); i++)
            {
                // For even N the first position, i = −N/2, makes 2i/N = −1, so that tap is
                // Gain/I0(β). The tap at i = 0 is Gain.
                QZero = System.Math.Sqrt(1 - System.Math.Pow(2 * i / ((double)N), 2));
                H[i + (N / 2)] = Gain * Bessel0(Beta * QZero, 18) / IZero;
            }
            return H.ToList<double>();
        }





        /// <summary>
        ///  LowPassCoef
        /// </summary>
        public static List<double> LowPassCoef(string Window, int M, double Fcut, double Gain)
        {
            List<double> kerneltemp = new List<double>();

            // The name match is case-sensitive, and an unknown name returns an empty list. Kaiser
            // uses beta 3.95, and no Norm is applied to the result.
            switch (Window)
            {
                case "Kaiser":
                    kerneltemp = ArrayMath.MathOperation(KaiserWindow(M, Gain, 3.95), Sinc(M, Fcut), '*');
                    break;

                case "Hamming":
                    kerneltemp = ArrayMath.MathOperation(HammWindow(M, Gain), Sinc(M, Fcut), '*');
                    break;

                case "Blackman":
                    kerneltemp = ArrayMath.MathOperation(BlackmanWindow(M, Gain), Sinc(M,Fcut), '*');
                    break;

                default:
                    break;
            }            

            return kerneltemp;
        }





        /// <summary>
        /// Holds n! for n = 0..20. 20! is the largest factorial that fits in Int64.
        /// </summary>
        private static Int64[] factorials64 = new Int64[] { 
                                                1,
                                                1,
                                                2,
                                                6,
                                                24,
                                                120,
                                                720,
                                                5040,
                                                40320,
                                                362880,
                                                3628800,
                                                39916800,
                                                479001600,
                                                6227020800,
                                                87178291200,
                                                1307674368000,
                                                20922789888000,
                                                355687428096000,
                                                6402373705728000,
                                                121645100408832000,
                                                2432902008176640000
                                            };

        /// <summary>
        ///  Factorial
        /// </summary>
        public static Int64 Factorial(int factor)
        {
            // Indexes the table directly, so factor outside 0..20 throws IndexOutOfRangeException.
            return factorials64[factor];
        }






        // Series evaluation of the zeroth-order modified Bessel function I0.
        public static double Bessel0(double x, int N)
        {
            // Sums ((x/2)^i / i!)² for i from 0 to N−1, with the i = 0 term as the starting 1. N
            // must be at most 21 for Factorial to succeed. For example, x=2 and N=3 give 1 + 1 +
            // 0.25 = 2.25.
            double tempResult = 1;
            double tempFactor;
            for (int i = 1; i < N; i++)
            {
                tempFactor = System.Math.Pow(x / 2.0, i) / Factorial(i);
                tempResult += System.Math.Pow(tempFactor, 2.0);
            }
            return tempResult;
        }




        /// <summary>
        ///  Sinc
        /// </summary>
        public static List<double> Sinc(int N, double Fc)
        {
            double[] H = new double[N];
            double arg = 0;
            int mid = N / 2;
            int n = 0;

            // For odd N the centre takes the limit 2Fc of 2Fc·sin(a)/a. Even N has no centre
            // sample, and n=1 moves every position by half a sample.
            if ((N % 2) == 0) n = 1;      // Handle center of sync separately.
            else H[N / 2] = 2.0 * Fc;

            for (int i = 1; i < (N / 2) + 1; i++)
            {
                arg = 2.0 * System.Math.PI * Fc * (i - 0.5 * n);
                // Writes a mirror pair each pass. For N=5 (mid 2), i=1 fills H[3] and H[1] at t=1.
                // For N=4, i=1 fills H[2] and H[1] at t=0.5, and i=2 fills H[3] and H[0] at t=1.5.
                H[mid + i - n] = H[mid - i] = 2.0 * Fc * System.Math.Sin(arg) / arg;
            }
            return H.ToList<double>();
        }






        /// <summary>
        ///  HilbertSinc
        /// </summary>
        public static List<double> HilbertSinc(int N, double Fc)
        {
            double[] H = new double[N];
            double arg = 0;
            int mid = N / 2;
            int n = 0;

            if ((N % 2) == 0) n = 1;      // Handle center of sync separately.
            else H[N / 2] = 0;

            for (int i = 1; i < (N / 2) + 1; i++)
            {
                arg = 2.0 * System.Math.PI * Fc * (i - 0.5 * n);
                // Uses the same layout and half-sample handling as Sinc with 2Fc(1−cos a)/a,
                // giving both sides the same sign. The odd-N centre is 0, the limit as a goes to
                // 0.
                H[mid + i - n] = H[mid - i] = 2.0 * Fc * (1.0 - System.Math.Cos(arg)) / arg;
            }
            return H.ToList<double>();
        }


        




    }
}
