using System;
using System.Collections.Generic;

namespace com.bridenia.RStacker.Normalization
{
    /// <summary>
    /// Divides every non-zero pixel by the value at param percent (0-100] of the sorted non-zero pixels.
    /// </summary>
    class NormalizationPercentile : INormalization
    {
        public double[] Normalize(uint[] inUintArray, int width_, int height_, double param)
        {
            List<uint> nonZero = new List<uint>();
            for (int i = 0; i < width_ * height_; i++)
            {
                if (inUintArray[i] > 0)
                {
                    nonZero.Add(inUintArray[i]);
                }
            }
            // No non-zero pixel: returns zeros instead of indexing an empty list.
            if (nonZero.Count == 0)
            {
                return new double[inUintArray.Length];
            }
            nonZero.Sort();

            // index of the value at param percent (as NormalizationFirstQuantile takes 25%); 100% is the largest
            int pos = Math.Min(nonZero.Count - 1, (int)(nonZero.Count * param / 100.0));
            // With 10 non-zero values, param 25 gives index 2. Param 100 gives 10, which is
            // clamped to 9.
            return NormalizationAbs.Divide(inUintArray, width_, height_, nonZero[pos]);
        }
    }
}
