using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.Apa.MfgTools;

namespace Agilent.Apa
{
    /// <summary>
    /// A collection of array / math operation utility functions.  
    /// </summary>
    public static class ArrayMath
    {
        /// <summary>
        /// Creates a list [0..(N-1)].
        /// </summary>
        /// <param name="N">Specifies the length of the positive integer list to create/returns.</param>
        /// <returns> A list of positve integers [0..N-1].</returns>
        public static List<double> PositiveIntegerList(int N)
        {
            List<double> arrayOfPositiveIntegers = new List<double>();
            // N of zero or less gives an empty list.
            for (int i = 0; i < N; i++)
            {
                arrayOfPositiveIntegers.Add(i);
            }

            return arrayOfPositiveIntegers;
        }

        /// <summary>
        /// Takes in an array. Returns the same array but with all elements replaced with their
        /// absolute value.
        /// </summary>
        public static List<double> AbsList(List<double> ListIn)
        {
            // The list is changed in place, and the same instance is returned.
            for (int i = 0; i < ListIn.Count; i++)
            {
                ListIn[i] = System.Math.Abs(ListIn[i]);
            }
            return ListIn;
        }

        /// <summary>
        /// Creates a list = [0, dt, (2*dt), ..., ((N-1)*dt)] of length N, specified by a user, and begining at 0.
        /// </summary>
        /// <param name="N">Specifies the length of the positive increment list to create/returns.</param>
        /// <param name="dt">Specifies the value of the positive incrementer to create/return.</param>
        /// <returns>A list of positive increments from zero, incremented by dt for N steps.</returns>
        public static List<double> IncrementFromZero(int N, double dt)
        {
            // first make a list of positive integers from 0 to (N-1)
            List<double> posNumList = PositiveIntegerList(N);

            // now scale each value of that list by dt 
            posNumList = Scale(posNumList, dt);

            // Example: N = 4 and dt = 0.5 give [0, 0.5, 1, 1.5]. Scale builds a new list, so the
            // integer list is discarded.
            return posNumList;
        }


        /// <summary>
        ///  Finds and returns the maximum value in a list.
        /// </summary>
        /// <param name="list">List of numbers to find the maximum value of</param>
        /// <returns>The maximum value found in the list specified</returns>
        public static double MaxValue(List<double> list)
        {
            // An empty list throws ArgumentOutOfRangeException here.
            double maxValue = list[0];
            int index = 1;
            while (index < list.Count)
            {
                if (list[index] > maxValue)
                {
                    maxValue = list[index];
                }
                index = index + 1;
            }
            return maxValue;
        }


        /// <summary>
        /// Finds and returns the minimum value in an array of values.
        /// </summary>
        /// <param name="array">Array to find the minimum value of</param>
        /// <returns>The minimum value found in the array specified</returns>
        public static double MinValue(List<double> array)
        {
            // An empty list throws ArgumentOutOfRangeException here.
            double minValue = array[0];
            int index = 1;

            while (index < array.Count)
            {
                if (array[index] < minValue)
                {
                    minValue = array[index];
                }
                index = index + 1;
            }

            return minValue;
        }


        /// <summary>
        /// Uses linear interpolation to determine the value of the function described
        /// by indexArray and valueArray at indexFreq.  Does not resample the function at each
        /// point in indexFreq, but returns one Y value at the specified x valueof indexFreq.
        /// </summary>
        /// <remarks>
        /// If indexFreq is out of range, the value is extrapolated linearly from the first two
        /// or the last two points of the function.
        /// </remarks>
        /// <param name="indexFreq">An x-axis value to interpolate a y value at.</param>
        /// <param name="indexArray">List of independent (x) values of a function</param>
        /// <param name="valueArray">List of dependent (y) values of a function</param>
        /// <param name="numArrayElements">Total number of elements int the arrays</param>
        /// <returns>The interpolated Y value at the x value</returns>
        public static double InterpolateArray(double indexFreq, List<double> indexArray, List<double> valueArray, int numArrayElements)
        {
            // Outside the x range the result is a straight-line extrapolation; inside, it is a
            // linear interpolation between the bracketing pair. numArrayElements is used as the
            // point count for the upper limit and for the last-point lookups.
            int lowerIndex = 0;
            double value = 0.0;
            bool ascending = false;
            double bias, m, b;

            if ((indexArray.Count == valueArray.Count) && indexArray.Count > 0)
            {
                if (indexArray.Count < 2)
                {
                    // A single point gives that value for every x.
                    value = valueArray[0];
                    return value;
                }


                // ascending sweep, interpolating within limits
                ascending = (indexArray[1] >= indexArray[0]);
                // if ascending and indexFreq is below first val, or
                //  if not ascending & indexFreq is above first val
                if ((ascending && (indexFreq <= indexArray[0])) || (!ascending && (indexFreq >= indexArray[0])))
                {
                    // lowest value - special case iif first 2 values are NOT duplicates
                    if (indexArray.Count >= 2 && valueArray.Count >= 2)
                    {
                        // Direction comes only from the first two x values, and equal values count
                        // as ascending. Below the range, the line through the first two points is
                        // extended from the first point. A zero rise leaves the slope at 0 without
                        // dividing, so a flat start gives a flat extension.
                        bias = valueArray[1] - valueArray[0];
                        m = 0.0;
                        if (bias != 0.0)
                        {
                            m = bias / (indexArray[1] - indexArray[0]);
                        }
                        b = valueArray[0];
                        value = ((indexFreq - indexArray[0]) * m) + b;

                    }

                }
                else
                {
                    // ascending & indexFreq is more than upper limit, or
                    //  not ascending & indexFreq is less than top value
                    if ((ascending && (indexFreq >= indexArray[numArrayElements - 1])) || (!ascending && (indexFreq <= indexArray[numArrayElements - 1])))
                    {
                        // highest value - special case iif indexArray has at least 2 elements.
                        if (indexArray.Count >= 2 & valueArray.Count >= 2)
                        {

                            // Above the range, the line through the last two points is extended
                            // from the next-to-last point. Example: x = [0,1,2], y = [0,10,30] at
                            // x = 3 gives slope 20 and (3 - 1) * 20 + 10 = 50.
                            bias = valueArray[numArrayElements - 1] - valueArray[numArrayElements - 2];



                            m = 0.0;
                            if (bias != 0.0)
                            {
                                m = bias / (indexArray[numArrayElements - 1] - indexArray[numArrayElements - 2]);
                            }
                            b = valueArray[numArrayElements - 2];
                            value = ((indexFreq - indexArray[numArrayElements - 2]) * m) + b;

                        }

                    }
                    else
                    {
                        // ascending sweep, search for neighbors
                        if (ascending)
                        {
                            // FindIndexLowerBound returns -1 when no bracketing pair is found,
                            // which falls through to the first value below.
                            lowerIndex = ArrayMath.FindIndexLowerBound(indexArray, indexFreq);
                        }
                        else
                        {
                            // For descending x, the last index whose value is still at or above x
                            // is the left neighbor. Example: x = [10,8,6] at 7 gives index 1, so
                            // the result lies between the points at 8 and 6.
                            lowerIndex = indexArray.FindLastIndex(v => v >= indexFreq);
                        }

                        // if lowerIndex is the next-to-last point, need Value(N-1) from lowerIndex, Value(N-1) from Higher
                        // else only need Value(lowerindex) and value(lowerindex+1)
                        if (lowerIndex < numArrayElements - 1)
                        {
                            if (lowerIndex >= 0 && indexArray.Count > 1)
                            { // no interpolation if only 1 measured point or if at lowest point
                                value = Math.LinearInterpolate(indexFreq,
                                    indexArray[lowerIndex], valueArray[lowerIndex],
                                    indexArray[lowerIndex + 1], valueArray[lowerIndex + 1]);
                            }
                            else
                            {
                                value = valueArray[0];
                            }
                        }
                        else
                        {
                            // A left neighbor at the last point has no right neighbor, so the last
                            // value is returned.
                            value = valueArray[numArrayElements - 1];
                        }
                    }

                } // else
            }
            else
            {
                // Lists of different length, or empty lists, are rejected here before any
                // indexing.
                throw new Exception("InterpolateArray: Index and Value array must be the same (non-zero) length.");
            }
            return value;
        }


        /// <summary>
        /// Resamples a List containing pairs of points in an ordered sequence (i.e. x-axis need not 
        /// have linear scaling) and returns a resampled List of data points.
        /// </summary>
        /// <param name="originalSamplePoints"> A list of the independent variables of a function.  Does not
        /// need to be uniformly increasing or decreasing.</param>
        /// <param name="values">A list of the dependent varibles of a function.  Does not need to be uniformly 
        /// increasing or decreasing</param>
        /// <param name="newSamplePoints"> A list of the independent variables for data points to be 
        /// calculated.</param>
        /// <returns>resampledList: List of resampled points interpolated from the original function.</returns>
        public static List<double> ResampleArray(List<double> originalSamplePoints, List<double> values, List<double> newSamplePoints)
        {
            List<double> resampledList = new List<double>();
            double value;

            foreach (double samplePoint in newSamplePoints)
            {
                // Each new point is interpolated on its own, and points outside the original range
                // are extrapolated. Both lists must have the same length or every call throws.
                value = InterpolateArray(samplePoint, originalSamplePoints, values, values.Count); // interpolate between orig data points
                resampledList.Add(value);                                   // save new data point to resampled list
            }

            return resampledList;
        }


        /// <summary>
        /// Sets a List to specific value inclusively between specific indexes.
        /// </summary>
        /// <param name="array">List to modify</param>
        /// <param name="value">Value to set it to.</param>
        /// <param name="startIndex">Index to begin at</param>
        /// <param name="stopIndex">Index to end at</param>
        public static void DefaultArray<T>(ref List<T> array, T value, int startIndex, int stopIndex)
        {
            int orig = array.Count;
            // When startIndex lies beyond the end, filling starts at the current end, so the gap
            // is set to value as well and the list ends at least stopIndex + 1 long. Example: a
            // list of 3 with startIndex 5 and stopIndex 6 gets indexes 3 to 6 set to value.
            for (int i = System.Math.Min(startIndex, orig); i <= stopIndex; i++)
            {
                if (i >= array.Count)
                    array.Add(default(T));
                array[i] = value;
            }
        }


        /// <summary>
        /// Sets a List to a single value inclusively from the first to last index.
        /// </summary>
        /// <param name="array">List to modify.</param>
        /// <param name="value">Value to set it to.</param>
        public static void DefaultArray<T>(ref List<T> array, T value)
        {
            // An empty list gives stopIndex -1, so nothing is set.
            ArrayMath.DefaultArray<T>(ref array, value, 0, array.Count - 1);
        }

        /// <summary>
        /// Returns a list of values with each value retuned is equal to the value stored in
        /// the corresponding element in the List given, raised to the power specified by the 
        /// user.
        /// </summary>
        /// <param name="array">List of values to be raised to a power.</param>
        /// <param name="power">Value specifiying the power the list values should be raised to.</param>
        /// <returns>A list of the values raised to the power specified.</returns>
        public static List<double> Pow(List<double> array, int power)
        {
            // Starting from ones makes power 0 return all ones, even for zero elements. A negative
            // power also returns all ones, since the loop does not run.
            List<double> products = ArrayMath.Ones(array.Count);

            // The power is applied by repeated multiplication, one pass over the list per unit of
            // power.
            for (int k = 0; k < power; k++)
            {
                for (int i = 0; i < array.Count; i++)
                {
                    products[i] = products[i] * array[i];
                }
            }
            return products;
        }

        /// <summary>
        /// Creates an list of values with each value equal 1.
        /// </summary>
        /// <param name="size">The number of elements to be added to the list.</param>
        /// <returns> A list of doubles corresponding to 1.0.</returns>
        public static List<double> Ones(int size)
        {
            List<double> onesArray = new List<double>();

            for (int i = 0; i < size; i++)
            {
                onesArray.Add(1d);
            }

            return onesArray;
        }

        /// <summary>
        /// Creates a list of values with each value equal 0.
        /// </summary>
        /// <param name="size"> The number of elements to be added to the list.</param>
        /// <returns> A list of doubles corresponding to 0.0.</returns>
        public static List<double> Zeros(int size)
        {
            List<double> zerosList = new List<double>();

            for (int i = 0; i < size; i++)
            {
                zerosList.Add(0d);
            }

            return zerosList;
        }


        /// <summary>
        /// Creates a list of increasing or decreasing values, starting at 'start', 
        /// and progressing to 'stop' by an amount 'step'.
        /// </summary>
        public static void DefaultArray(ref List<double> array, double start, double step, double stop)
        {
            // The list is cleared first, so the caller's contents are replaced.
            array.Clear();
            double tempValue = start;
            // The do-while always adds start, even when it is already past stop.
            do
            {
                array.Add(tempValue);
                // Values come from repeated addition, so rounding accumulates. For example, 0 to 1
                // by 0.1 ends at a value just below 1 rather than 1.
                tempValue += step;
            } while ((Math.Sgn(step) < 0 && tempValue >= stop) || (step > 0 && tempValue <= stop));
        }

        /// <summary>
        /// Creates an list = [0, dt, (2*dt), ..., ((N-1)*dt)] of length N, specified by a user, and begining at 0.
        /// This function is more precise than the first in that doubles are converted to decimals before 
        /// multiplication causing less rounding and more accuracy.
        /// </summary>
        /// <param name="N">Specifies the length of the positive increment list to create/return.</param>
        /// <param name="dt">Specifies the value of the positive incrementer to create/return.</param>
        /// <returns>A list of positive increments from zero, incremented by dt for N steps.</returns>
        public static List<double> PreciseIncrementFromZero(int N, double dt)
        {
            // first make a list of positive integers from 0 to (N-1)
            List<double> posNumList = PositiveIntegerList(N);

            // now scale each value of that list by dt 
            posNumList = PreciseScale(posNumList, dt);

            // Example: N = 4 and dt = 0.1 give a last value of 0.3, where IncrementFromZero gives
            // 0.30000000000000004.
            return posNumList;
        }

        /// <summary>
        /// Carries out basic integer operations between a list of doubles and a scalar value.  
        /// </summary>
        /// <param name="array1">Array of (1st) operand.</param>
        /// <param name="value">(2nd) operand value.</param>
        /// <param name="operation">String specifying mathematical operation to perform.</param>
        /// <returns>An array of doubles after the operator has completed its request.</returns>
        public static List<double> PreciseMathOperationScalar(List<double> array1, double value, char operation)
        {
            List<double> productArray = new List<double>();

            // if Positive Infinity changed to arbitrairly large positive value.
            // if Negative Infinity changed to arbitrairly large negative value.
            if (Double.IsInfinity(value))
            {
                // Convert.ToDecimal throws OverflowException on infinity and NaN, so an infinite
                // operand is replaced by a large finite value first.
                if (Double.IsNegativeInfinity(value))
                    value = -7.922816E+28;
                else
                    value = 7.922816E+28;
            }
            decimal dec_value = Convert.ToDecimal(value);

            // if NaN in array1 values, zero them
            // if Negative Infinity in array1 values changed to arbitrairly large negative value.
            // if Positive Infinity in array1 values changed to arbitrairly large positve value.
            for (int i = 0; i < array1.Count; i++)
            {
                // The replacements are written back into array1, so the caller's list is changed
                // in place.
                if (Double.IsInfinity(array1[i]) == true || Double.IsNaN(array1[i]) == true)
                    if (Double.IsNegativeInfinity(array1[i]))
                        array1[i] = -7.922816E+28;
                    else if (Double.IsPositiveInfinity(array1[i]))
                        array1[i] = 7.922816E+28;
                    else
                        array1[i] = 0;

            }

            switch (operation)
            {
                // Addition.
                case '+':
                    for (int i = 0; i < array1.Count; i++)
                    {
                        // Convert.ToDecimal keeps at most 15 significant digits of the double,
                        // which rounds away binary noise. For example, 0.1 plus 0.2 gives exactly
                        // 0.3 here, where double addition gives 0.30000000000000004. A result
                        // outside the decimal range throws OverflowException.
                        productArray.Add(Convert.ToDouble(Convert.ToDecimal(array1[i]) + dec_value));
                    }
                    break;

                // Subtraction.
                case '-':
                    for (int i = 0; i < array1.Count; i++)
                    {
                        productArray.Add(Convert.ToDouble(Convert.ToDecimal(array1[i]) - dec_value));
                    }
                    break;

                //Multiplication.
                case '*':
                    for (int i = 0; i < array1.Count; i++)
                    {
                        productArray.Add(Convert.ToDouble(Convert.ToDecimal(array1[i]) * dec_value));                       
                    }
                    break;

                //Division.
                case '/':
                    for (int i = 0; i < array1.Count; i++)
                    {
                        // Decimal division by zero throws DivideByZeroException instead of giving
                        // infinity.
                        productArray.Add(Convert.ToDouble(Convert.ToDecimal(array1[i]) / dec_value));
                    }
                    break;
                // Modulus by specifed integer value.
                case '%':
                    for (int i = 0; i < array1.Count; i++)
                    {
                        // Modulus stays in double arithmetic, and the result takes the sign of the
                        // element. For example, -7 with value 3 gives -1, and an element of 0
                        // gives 0.
                        productArray.Add((System.Math.Sign(array1[i]) * (System.Math.Abs(array1[i]) % value)));
                    }
                    break;
                default:
                    throw new Exception(Convert.ToString(operation) + " operation not valid in ArrayMath.MathOperation");
            }
            return productArray;
        }

        /// <summary>
        /// Returns a list of values with each value in the range scaled by 'scaleValue'.
        /// This results in precise scaling because doubles are converted to decimals before 
        /// multiplication.
        /// </summary>
        /// <param name="list">The list to modify</param>
        /// <param name="scaleValue">The value to multiply each element of list by.</param>
        /// <returns>A list of doubles scaled by the value specified.</returns>
        public static List<double> PreciseScale(List<double> list, double scaleValue)
        {
            // if NaN in list, zero them
            // if Negative Infinity in list changed to arbitrairly large negative value.
            // if Positive Infinity in list changed to arbitrairly large positve value.
            for (int i = 0; i < list.Count; i++)
            {
                // Replacements are written back into the caller's list.
                if (Double.IsInfinity(list[i]) == true || Double.IsNaN(list[i]) == true)
                    if (Double.IsNegativeInfinity(list[i]))
                        list[i] = -7.922816E+28;
                    else if (Double.IsPositiveInfinity(list[i]))
                        list[i] = 7.922816E+28;
                    else
                        list[i] = 0;

            }

            List<double> scaledList = new List<double>();
            decimal scale = Convert.ToDecimal(scaleValue);

            for (int i = 0; i < list.Count; i++)
            {
                // Example: 3 scaled by 0.1 gives 0.3 here, where double multiplication gives
                // 0.30000000000000004.
                scaledList.Add(Convert.ToDouble(Convert.ToDecimal(list[i]) * scale));
            }

            return scaledList;
        }

        /// <summary>
        /// Returns a list of values with each value in the range scaled by 'scaleValue'.
        /// </summary>
        /// <param name="list">The list to modify</param>
        /// <param name="scaleValue">The value to multiply each element of list by.</param>
        /// <returns>A list of doubles scaled by the value specified.</returns>
        public static List<double> Scale(List<double> list, double scaleValue)
        {
            // A new list is returned, and the input is not changed.
            List<double> scaledList = new List<double>();

            for (int i = 0; i < list.Count; i++)
            {
                scaledList.Add(list[i] * scaleValue);
            }

            return scaledList;
        }

        /// <summary>
        /// Carries out basic integer operations between two lists and returns a new list.  
        /// </summary>
        /// <param name="array1">Array of (1st) operand.</param>
        /// <param name="array2">Array of (2nd) operand.</param>
        /// <param name="operation">String specifying mathematical operation to perform.</param>
        /// <returns>An array of doubles after the operator has completed its request.</returns>
        public static List<double> MathOperation(List<double> array1, List<double> array2, char operation)
        {
            List<double> productArray = new List<double>();

            // The size check comes first, so mismatched lists throw even when the operator is
            // invalid.
            if (array1.Count != array2.Count)
            {
                throw new Exception("Error trying to perform math operation on Lists of different sizes in ArrayMath.MathOperation");
            }

            switch (operation)
            {
                // Addition.
                case '+':
                    for (int i = 0; i < array1.Count; i++)
                    {
                        productArray.Add(array1[i] + array2[i]);
                    }
                    break;

                // Subtraction.
                case '-':
                    for (int i = 0; i < array1.Count; i++)
                    {
                        productArray.Add(array1[i] - array2[i]);
                    }
                    break;


                //Multiplication.
                case '*':
                    for (int i = 0; i < array1.Count; i++)
                    {
                        productArray.Add(array1[i] * array2[i]);
                    }
                    break;


                //Division.
                case '/':
                    for (int i = 0; i < array1.Count; i++)
                    {
                        // Double division by zero yields infinity or NaN rather than throwing.
                        productArray.Add(array1[i] / array2[i]);
                    }
                    break;

                default:
                    throw new Exception(Convert.ToString(operation) + " operation not valid in ArrayMath.MathOperation");
            }
            return productArray;
        }

        /// <summary>
        /// Carries out basic integer operations between a list of doubles and a scalar value.  
        /// </summary>
        /// <remarks>
        /// The '%' operation keeps the sign of each element of array1.
        /// </remarks>
        /// <param name="array1">Array of (1st) operand.</param>
        /// <param name="value">(2nd) operand value.</param>
        /// <param name="operation">String specifying mathematical operation to perform.</param>
        /// <returns>An array of doubles after the operator has completed its request.</returns>
        public static List<double> MathOperationScalar(List<double> array1, double value, char operation)
        {
            List<double> productArray = new List<double>();

            switch (operation)
            {
                // Addition.
                case '+':
                    for (int i = 0; i < array1.Count; i++)
                    {
                        productArray.Add(array1[i] + value);
                    }
                    break;

                // Subtraction.
                case '-':
                    for (int i = 0; i < array1.Count; i++)
                    {
                        productArray.Add(array1[i] - value);
                    }
                    break;

                //Multiplication.
                case '*':
                    for (int i = 0; i < array1.Count; i++)
                    {
                        productArray.Add(array1[i] * value);
                    }
                    break;

                //Division.
                case '/':
                    for (int i = 0; i < array1.Count; i++)
                    {
                        productArray.Add(array1[i] / value);
                    }
                    break;
                // Modulus by specifed integer value.
                case '%':
                    for (int i = 0; i < array1.Count; i++)
                    {
                        // Example: -7 % 3 gives -1, and a value of 0 gives NaN.
                        productArray.Add((System.Math.Sign(array1[i]) * (System.Math.Abs(array1[i]) % value)));
                    }
                    break;
                default:
                    throw new Exception(Convert.ToString(operation) + " operation not valid in ArrayMath.MathOperation");
            }
            return productArray;
        }

        /// <summary>
        /// Carries out basic integer operations between two lists and returns a new list.  
        /// </summary>
        /// <remarks>
        /// This function has proved to yield more precise results due to the fact that
        /// doubles are converted to decimal format at the time/locale of operation.
        /// </remarks>
        /// <param name="array1">Array of (1st) operand.</param>
        /// <param name="array2">Array of (2nd) operand.</param>
        /// <param name="operation">String specifying mathematical operation to perform.</param>
        /// <returns>An array of doubles after the operator has completed its request.</returns>
        public static List<double> PreciseMathOperation(List<double> array1, List<double> array2, char operation)
        {
            List<double> productArray = new List<double>();
            // The size check runs before any element is replaced, so mismatched lists are left
            // unchanged.
            if (array1.Count != array2.Count)
            {
                throw new Exception("Error trying to perform math operation on Lists of different sizes in ArrayMath.MathOperation");
            }

            for (int i = 0; i < array1.Count; i++)
            {
                // Both input lists are rewritten in place, with NaN becoming 0 and infinities
                // becoming large finite values.
                if (Double.IsInfinity(array1[i]) == true || Double.IsNaN(array1[i]) == true)
                    if (Double.IsNegativeInfinity(array1[i]))
                        array1[i] = -7.922816E+28;
                    else if (Double.IsPositiveInfinity(array1[i]))
                        array1[i] = 7.922816E+28;
                    else
                        array1[i] = 0;

            }
            for (int i = 0; i < array2.Count; i++)
            {
                if (Double.IsInfinity(array2[i]) == true || Double.IsNaN(array2[i]) == true)
                    if (Double.IsNegativeInfinity(array2[i]))
                        array2[i] = -7.922816E+28;
                    else if (Double.IsPositiveInfinity(array2[i]))
                        array2[i] = 7.922816E+28;
                    else
                        array2[i] = 0;
            }

            switch (operation)
            {
                // Addition.
                case '+':
                    for (int i = 0; i < array1.Count; i++)
                    {
                        productArray.Add(Convert.ToDouble((Convert.ToDecimal(array1[i]) + Convert.ToDecimal(array2[i]))));
                    }
                    break;

                // Subtraction.
                case '-':
                    for (int i = 0; i < array1.Count; i++)
                    {
                        productArray.Add(Convert.ToDouble((Convert.ToDecimal(array1[i]) - Convert.ToDecimal(array2[i]))));
                    }
                    break;


                //Multiplication.
                case '*':
                    for (int i = 0; i < array1.Count; i++)
                    {
                        productArray.Add(Convert.ToDouble((Convert.ToDecimal(array1[i]) * Convert.ToDecimal(array2[i]))));
                    }
                    break;


                //Division.
                case '/':
                    for (int i = 0; i < array1.Count; i++)
                    {
                        productArray.Add(Convert.ToDouble((Convert.ToDecimal(array1[i]) / Convert.ToDecimal(array2[i]))));
                    }
                    break;

                default:
                    throw new Exception(Convert.ToString(operation) + " operation not valid in ArrayMath.MathOperation");
            }
            return productArray;
        }


        /// <summary>
        /// Finds the index (starting at 0) of the first value equal to, or less than, the value specified. 
        /// </summary>
        /// <remarks>
        /// The list is assumed to be increasing (e.g, ascending order).
        /// </remarks>
        /// <param name="array">List to search.</param>
        /// <param name="value">The Value to find the lower bound index of.</param>
        public static int FindIndexLowerBound(List<double> array, double value)
        {
            // Returns the index of a point at or below value whose next point is at or above it.
            // Returns -1 when value lies outside the searched range or the list has fewer than two
            // elements. The list must be ascending.
            int indexLowerBound = 0;
            int indexUpperBound = array.Count - 1;
            int midIndex = 0;
            int searchIndex = array.Count;

            // binary search for lower bound of list
            if (array.Count > 1)
            {
                // Trailing points equal to the last value are dropped from the search range, so a
                // value matching that flat tail resolves to the point before it. Example:
                // [1,2,3,3,3] with value 3 narrows the upper bound to index 2 and returns 1.
                while (array[indexUpperBound - 1] == array[indexUpperBound] && indexLowerBound < indexUpperBound - 1)
                {
                    indexUpperBound--;
                }

                do
                {
                    midIndex = (indexUpperBound + indexLowerBound) / 2;
                    if (array[midIndex] == value)
                    {
                        // An exact hit closes the range to [mid, mid+1], which ends the loop with
                        // mid as the result.
                        indexLowerBound = midIndex;
                        indexUpperBound = midIndex + 1;
                    }
                    else
                    {
                        if (array[midIndex] <= value)
                        {
                            indexLowerBound = midIndex;
                        }
                        else
                        {
                            indexUpperBound = midIndex;
                        }
                    }
                } while (indexLowerBound + 1 < indexUpperBound);

                // The final pair must bracket value. This rejects values below the first point or
                // above the last point kept in range.
                if ((array[indexLowerBound] <= value) && (array[indexUpperBound] >= value))
                {
                    searchIndex = indexLowerBound;	// Still successful search, retun indexLowerBound    
                }
                else
                {
                    searchIndex = -1;        // Unsuccesful search, retun -1.        
                }
            }
            else
            {
                searchIndex = -1;
            }

            return searchIndex;
        }


        /// <summary>
        /// Given the independent variables ("XData"), dependent variables ("YData"), and 
        /// polynomial degree, find the best polynomial fit for the data.
        /// </summary>
        /// <remarks>
        /// Once values are found for "polynomialCoefs", the polynomial is written as:
        /// 
        /// polyCoef[0] + polyCoef[1]*(t) + polyCoef[2]*(t)^2 + ... + polyCoef[degree]*(t)^(degree)
        /// 
        /// The size of "xData" and "yData" must be the same.  "xData" must not have all the same
        /// values.  The number of elements in "xData" and "yData" must be greater than the
        /// "degree" of the polynomial.
        /// 
        /// This function works well with the MathOperation function to determine errors 
        /// between polynomial function and actual data points.
        /// </remarks>
        /// <param name="xData">List of the independent variables.</param>
        /// <param name="yData">List of the dependent variables.</param>
        /// <param name="degree">Degree of the polynomial.</param>
        /// <param name="polynomialCoefs">The polynomial coefficients found.</param>
        /// <returns>boolean: True if polynomial coefficiets calculated.</returns>
        public static bool PolynomialCurvefit(List<double> xData, List<double> yData, int degree, out List<double> polynomialCoefs)
        {
            const string strFunctionName = "MiscUtils.polynomialCurvefit";

            string strTemp;
            bool returnValue = false;

            int i = 0;
            int j = 0;
            int k = 0;
            int size;
            double[,] aArray;
            double[] bArray, cArray, dArray;

            double t, error;
            double valueToFit, minOrdinate, maxOrdinate, scaleOrdinate, minAbscissa, maxAbscissa, scaleAbscissa;


            // cArray starts at zero and is returned on every path, so a failed fit still yields
            // degree + 1 coefficients.
            aArray = new double[degree + 1, degree + 1];
            bArray = new double[degree + 1];
            dArray = new double[2 * (degree + 1)];
            cArray = new double[degree + 1];

            // Min and max read element 0, so both lists must be non-empty. These reads happen
            // before the count check below.
            minAbscissa = ArrayMath.MinValue(xData);
            maxAbscissa = ArrayMath.MaxValue(xData);
            minOrdinate = ArrayMath.MinValue(yData);
            maxOrdinate = ArrayMath.MaxValue(yData);
            scaleAbscissa = maxAbscissa - minAbscissa;
            scaleOrdinate = maxOrdinate - minOrdinate;



            size = xData.Count;
            if (xData.Count != yData.Count)
            {
                strTemp = "xData and yData must have the same number of elements.";
                MfgUtils.LoggingUtils.logErrorMessage(strFunctionName, strTemp);
            }
            else if (maxOrdinate == minOrdinate)
            {
                // Constant y is accepted before the degree and point-count checks. The fit is the
                // constant alone in coefficient 0, and every other coefficient stays 0.
                cArray[0] = minOrdinate;
                returnValue = true;
            }
            else if (maxAbscissa == minAbscissa)
            {
                strTemp = "No Solution Possible.";
                MfgUtils.LoggingUtils.logErrorMessage(strFunctionName, strTemp);
            }
            else if (degree < 1)
            {
                strTemp = "Degree must be greater than 0.";
                MfgUtils.LoggingUtils.logErrorMessage(strFunctionName, strTemp);
            }
            else if (size < degree + 1)
            {
                strTemp = "Not enough data points for requested degree.";
                MfgUtils.LoggingUtils.logErrorMessage(strFunctionName, strTemp);
            }
            else
            {
                // y is mapped into [0,1] by subtracting its minimum and dividing by its range,
                // while x is only divided by its range, without shifting. bArray[j] accumulates
                // the sum of y' * x'^j for j = 0..degree.
                for (i = 1; i <= size; i++)
                {
                    // Calculate best bArray by Least-Squares method */
                    valueToFit = 1;
                    for (j = 1; j <= degree + 1; j++)
                    {
                        bArray[j - 1] = bArray[j - 1] + ((yData[i - 1] - minOrdinate) / scaleOrdinate) * valueToFit;
                        valueToFit = valueToFit * xData[i - 1] / scaleAbscissa;
                    }
                }

                /* Make and solve system of Least-Squares equations */
                dArray[0] = size;
                // dArray[p] holds the sum of x'^p for p = 0..2*degree, and index 0 is the point
                // count.
                for (i = 1; i <= size; i++)
                {
                    valueToFit = xData[i - 1] / scaleAbscissa;
                    for (j = 1; j <= (2 * degree); j++)
                    {
                        dArray[j] = dArray[j] + valueToFit;
                        valueToFit = valueToFit * xData[i - 1] / scaleAbscissa;
                    }
                }

                // The system and the fit table are only written at DETAIL verbosity and do not
                // change the result.
                MfgUtils.LoggingUtils.WriteTextBasedOnVerbosity(MfgUtils.LogVerbosityEnum.DETAIL, "\nLeast-Squares Linear system of Equations AC = B");
                for (j = 1; j <= (degree + 1); j++)
                {
                    strTemp = "";
                    for (k = 1; k <= (degree + 1); k++)
                    {
                        // The normal matrix is constant along each anti-diagonal: A[j][k] is the
                        // power sum for p = j + k.
                        aArray[j - 1, k - 1] = dArray[j + k - 2];
                        strTemp += string.Format("{0,12:g11}{1}", aArray[j - 1, k - 1], "  ");
                    }
                    strTemp += string.Format("{0}{1,12:g11}", " = ", bArray[j - 1]);
                    MfgUtils.LoggingUtils.WriteTextBasedOnVerbosity(MfgUtils.LogVerbosityEnum.DETAIL, strTemp);
                }

                // On a singular system the solver leaves cArray untouched. The scaling below then
                // runs on zeros, so the output is minOrdinate alone and false is returned.
                returnValue = ArrayMath.SolveLinearEquations(degree + 1, aArray, bArray, cArray);

                /* Normalize cArray */
                valueToFit = 1;
                for (i = 0; i <= degree; i++)
                {
                    // Undo the scaling: coefficient i is multiplied by the y range and divided by
                    // the x range raised to i, then the y minimum is added back to the constant
                    // term. Example: x = [0,2], y = [1,5], degree 1 gives scaled coefficients
                    // [0,1], then 0*4 + 1 = 1 and 1*4/2 = 2, so y = 1 + 2x.
                    cArray[i] = (cArray[i] * scaleOrdinate) / valueToFit;
                    valueToFit = valueToFit * scaleAbscissa;
                }
                cArray[0] = cArray[0] + minOrdinate;



                strTemp = string.Format("\n\n{0,3}{1,13}", "Deg", "polyCoef[i]");
                MfgUtils.LoggingUtils.WriteTextBasedOnVerbosity(MfgUtils.LogVerbosityEnum.DETAIL, strTemp);

                for (i = 0; i <= degree; i++)
                {
                    strTemp = string.Format("{0,3:d}{1}{2,12:g11}", i, "  ", cArray[i]);
                    MfgUtils.LoggingUtils.WriteTextBasedOnVerbosity(MfgUtils.LogVerbosityEnum.DETAIL, strTemp);
                }

                strTemp = string.Format("\n\n{0,3}{1,13}{2,13}{3,13}{4,13}", "pt", "xData[i]",
                    "yData[i]", "Result", "Error");
                MfgUtils.LoggingUtils.WriteTextBasedOnVerbosity(MfgUtils.LogVerbosityEnum.DETAIL, strTemp);
                for (i = 0; i < size; i++)
                {
                    t = Math.EvaluatePolynomial(new List<double>(cArray), xData[i], degree);
                    error = yData[i] - t;
                    strTemp = string.Format("{0,3:d}{1}{2,12:g11}{3}{4,12:g11}{5}{6,12:g11}{7}{8,12:g11}",
                        i, "  ", xData[i], "  ", yData[i], "  ", t, "  ", error);
                    MfgUtils.LoggingUtils.WriteTextBasedOnVerbosity(MfgUtils.LogVerbosityEnum.DETAIL, strTemp);
                }
            }

            polynomialCoefs = new List<double>(cArray);
            return returnValue;
        }


        /// <summary>
        /// Calculate the standard deviation of a list of values.
        /// </summary>
        /// <param name="values">The values for which to calculate the standard deviation.</param>
        /// <returns>The standard deviation.</returns>
        /// <remarks>This is the population standard deviation.</remarks>
        public static double CalculateStdDev(List<double> values)
        {
            //Compute the Average      
            double avg = values.Average();
            //Perform the Sum of (value-avg)_2_2      
            double sum = values.Sum(val => System.Math.Pow(val - avg, 2));
            //Put it all together      
            double ret = System.Math.Sqrt((sum) / values.Count());
            // An empty list throws InvalidOperationException from Average. Dividing by the count
            // rather than count - 1 gives the population value: [2,4] has mean 3, squared
            // deviations summing to 2, and a result of 1.
            return ret;
        }

        /// <summary>
        /// Utility function to help solve linear equations of the form:
        /// AX = B
        /// </summary>
        /// <param name="numberOfEqns">The number of equations.  In above, X is a matrix with NumberOfEqns rows.</param>
        /// <param name="aArray">The 2D array above. Might be called the 'A matrix'.  This array is modified.</param>
        /// <param name="bArray">The 1D array above. Might be called the 'B matrix'.  This array is not modified.</param>
        /// <param name="solutionArray">The 1D array above.  Might be called the 'X matrix'.  This array is populated with the values of 'X'</param>
        /// <returns>True if successful</returns>
        public static bool SolveLinearEquations(int numberOfEqns, double[,] aArray, double[] bArray, double[] solutionArray)
        {
            // aArray must be at least numberOfEqns by numberOfEqns, and bArray and solutionArray
            // at least numberOfEqns long. aArray is overwritten with its own factors.
            const string strFunctionName = "MiscUtils.solveLinearEquations";
            string strTemp;
            bool returnValue = false;

            bool halt = false;
            int i = 0;
            int j = 0;
            int k = 0;
            int[] ordering;
            double[] vectorY;
            double total = 0;
            double determinant = 1;

            int temp = 0;

            // Rows are never moved. ordering maps each logical row to its physical row in aArray
            // and bArray, which is why bArray stays unchanged.
            ordering = new int[numberOfEqns];
            vectorY = new double[numberOfEqns];

            for (i = 0; i < numberOfEqns; i++)
            {
                ordering[i] = i;
            }

            //
            // Forward Stage
            //
            for (k = 1; k <= (numberOfEqns - 1) && halt == false; k++)
            {
                for (i = k + 1; i <= numberOfEqns && halt == false; i++)
                {
                    // Each lower row is compared with the current pivot row and swapped in when
                    // larger in magnitude. After the loop, the pivot has the largest magnitude in
                    // column k among the remaining rows.
                    if (System.Math.Abs(aArray[(ordering[i - 1]), k - 1]) > System.Math.Abs(aArray[(ordering[k - 1]), k - 1]))
                    {
                        // Swap Rows
                        temp = ordering[k - 1];
                        ordering[k - 1] = ordering[i - 1];
                        ordering[i - 1] = temp;
                        determinant = -determinant;
                    }
                }
                // A zero pivot stops elimination, and the solve returns false with solutionArray
                // untouched.
                if (aArray[(ordering[k - 1]), k - 1] == 0)
                {
                    strTemp = "Matrix is singular.  No solution possible.";
                    MfgUtils.LoggingUtils.logErrorMessage(strFunctionName, strTemp);
                    halt = true;
                }
                else
                {
                    determinant *= aArray[(ordering[k - 1]), k - 1];
                    for (i = (k + 1); i <= numberOfEqns; i++)
                    {
                        // The multiplier is stored in place of the eliminated entry. aArray ends
                        // up holding L below the diagonal and U on and above it.
                        aArray[(ordering[i - 1]), k - 1] = aArray[(ordering[i - 1]), k - 1] / aArray[(ordering[k - 1]), k - 1];
                        for (j = k + 1; j <= numberOfEqns; j++)
                        {
                            aArray[(ordering[i - 1]), j - 1] -= aArray[(ordering[i - 1]), k - 1] * aArray[(ordering[k - 1]), j - 1];
                        }
                    }
                }
            }
            if (halt == false)
            {
                determinant *= aArray[(ordering[numberOfEqns - 1]), numberOfEqns - 1];
                // Forward substitution uses the unit lower factor, whose diagonal of ones is never
                // stored.
                vectorY[0] = bArray[(ordering[0])];
                for (i = 2; i <= numberOfEqns; i++)
                {
                    total = 0;
                    for (j = 1; j <= (i - 1); j++)
                    {
                        total += aArray[(ordering[i - 1]), j - 1] * vectorY[j - 1];
                    }
                    vectorY[i - 1] = bArray[(ordering[i - 1])] - total;
                }
                // The loop above only checks pivots up to the next-to-last column, so the last
                // pivot is checked here. With a single equation this is the only check.
                if (aArray[(ordering[numberOfEqns - 1]), numberOfEqns - 1] == 0)
                {
                    strTemp = "Matrix is singular.  No solution possible.";
                    MfgUtils.LoggingUtils.logErrorMessage(strFunctionName, strTemp);
                    halt = true;
                }
            }

            //
            // Backward stage
            //
            if (halt == false)
            {
                // Back substitution through U, last unknown first.
                solutionArray[numberOfEqns - 1] = vectorY[numberOfEqns - 1] / aArray[(ordering[numberOfEqns - 1]), numberOfEqns - 1];
                for (i = numberOfEqns - 1; i >= 1; i--)
                {
                    total = 0;
                    for (j = i + 1; j <= numberOfEqns; j++)
                    {
                        total += aArray[(ordering[i - 1]), j - 1] * solutionArray[j - 1];
                    }
                    solutionArray[i - 1] = (vectorY[i - 1] - total) / aArray[(ordering[i - 1]), i - 1];
                }
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// Takes in arrays and their frequency points, resamples them at regular log intervals (base 10),
        /// and returns the resampled list and frequency points.
        /// </summary>
        /// <param name="abscissaIns">List of frequency points at which to perform resampling.</param>
        /// <param name="ordinateIns">List of values at the frequency specified in indexesIn.</param>
        /// <param name="pointsPerDecade">Number of resmaple points per decade.</param>
        /// <param name="abscissaOuts">Frequency points at which the arrays were resampled at.</param>
        /// <param name="ordinateOuts">Resampled values.</param>
        public static void ResampleLog10Scale(List<double> abscissaIns, List<double> ordinateIns, int pointsPerDecade,
                                            out List<double> abscissaOuts, out List<double> ordinateOuts)
        {
            // Grid points are 10^(i / pointsPerDecade) for integer i, so outputs land on a fixed
            // log grid whatever the input spacing. The first and last abscissa set the range and
            // must be positive. Flooring the low end and ceiling the high end make the grid cover
            // the input, so end points may be extrapolated. Example: pointsPerDecade 10 and a
            // first abscissa of 20 give i = 13, an output near 19.95.
            long minExp = (long)System.Math.Floor(System.Math.Log10(abscissaIns[0]) * pointsPerDecade);
            long maxExp = (long)System.Math.Ceiling(System.Math.Log10(abscissaIns[abscissaIns.Count - 1]) * pointsPerDecade); //Changed from Math.round to Math.Ceiling for empirical accuracy
            abscissaOuts = new List<double>();
            ordinateOuts = new List<double>();

            for (long i = minExp; i <= maxExp; i++)
            {
                // The cast to double avoids integer division of i by pointsPerDecade.
                double x = System.Math.Pow(10, i / (double)pointsPerDecade);
                abscissaOuts.Add(x);
                ordinateOuts.Add(InterpolateArray(x, abscissaIns, ordinateIns, abscissaIns.Count));
            }

        }

        /// <summary>
        /// Uses a C# implementation of a robust smoothing Local polynomial regression (LOWESS, or LOESS).  
        /// Takes a provided array of X,Y values and a smoothnessCoefficient (with robustnessIterations tieing able to 
        /// handle outliers) and provides an array of smoothed result.  Array values are assumed
        /// to be sorted in ascending order by X.  
        /// 
        /// For more information, see http://en.wikipedia.org/wiki/Local_regression.
        /// </summary>
        /// <param name="abscissa">List of X-values</param>
        /// <param name="ordinate">List of Y-values</param>
        /// <param name="aperture">Smoothness Coefficient, range 0% to 100%</param>
        /// <param name="robustnessIterations">Number of iterations of least squares regression to perform</param>
        /// <returns>Array supplied after smoothing is applied</returns>
        public static List<double> ApplyLoessSmoothing(List<double> abscissa, List<double> ordinate, double aperture, int robustnessIterations)
        {
            double[] outputArray = new double[ordinate.Count];
            // An aperture of 0 returns a copy of the input without smoothing.
            if (aperture == 0)
            {
                ordinate.CopyTo(outputArray, 0);
            }
            else
            {
                // The aperture is given in percent and passed on as a fraction, so 25 becomes
                // 0.25.
                LoessInterpolator loessInterpolator = new LoessInterpolator(aperture / 100.0, robustnessIterations);
                outputArray = loessInterpolator.smooth(abscissa.ToArray(), ordinate.ToArray());
            }
            return outputArray.ToList<double>();
        }
    }
}
