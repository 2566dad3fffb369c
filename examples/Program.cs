using System;
using System.Collections.Generic;
using Agilent.Apa;

// Fit y = 1 - 2x + 0.5x^2 on eleven points.
List<double> x = ArrayMath.IncrementFromZero(11, 1.0);
List<double> y = new List<double>();
foreach (double xi in x)
{
    y.Add(1 - 2 * xi + 0.5 * xi * xi);
}
ArrayMath.PolynomialCurvefit(x, y, 2, out List<double> coefficients);
Console.WriteLine("Fitted coefficients: " + string.Join(", ", coefficients.ConvertAll(c => c.ToString("F4"))));

// Smooth a line with alternating noise.
List<double> noisy = new List<double>();
for (int i = 0; i < x.Count; i++)
{
    noisy.Add(x[i] + (i % 2 == 0 ? 0.3 : -0.3));
}
List<double> smoothed = ArrayMath.ApplyLoessSmoothing(x, noisy, 50, 2);
Console.WriteLine("Smoothed values: " + string.Join(", ", smoothed.ConvertAll(v => v.ToString("F3"))));

// A 21-tap low-pass kernel with cut-off at a tenth of the sampling rate.
List<double> kernel = DspMath.BlackmanKaiserLP(21, 0.1, 3.95);
Console.WriteLine("Low-pass kernel: " + string.Join(", ", kernel.ConvertAll(k => k.ToString("F5"))));
