/*
 * Scales pixel values by the lower quartile of the nonzero values, leaving zero pixels at zero.
 */
using System;

namespace com.bridenia.RStacker.Normalization
{
    class NormalizationFirstQuantile : INormalization
    {
        public double[] Normalize(uint[] inUintArray, int width_, int height_, double param)
        {
            uint length = (uint)inUintArray.Length;

            // The copy is sorted so the input keeps its pixel order for the loop below.
            uint[] quantileArray = (uint[])inUintArray.Clone();
            double[] ret;
            ret = new double[length];

            Array.Sort(quantileArray);

            int pix_pos = 0;

            for (int i = 0; i < length; i++)
            {
                if (quantileArray[i] > 0)
                {
                    pix_pos = i;
                    break;
                }
            }

            // Takes the value a quarter of the way into the nonzero run: with 8 values, 2 of them
            // zero, pix_pos is 2 and the index is 2 + 6/4 = 3.
            double first_quantile = quantileArray[pix_pos+(length - pix_pos)/4];
            for (int y = 0; y < height_; y++)
            {
                for (int x = 0; x < width_; x++)
                {
                    // Skipping zeros means an all-zero image never divides by a zero quartile.
                    if (inUintArray[y * width_ + x] > 0)
                    {
                        ret[y * width_ + x] = inUintArray[y * width_ + x] / first_quantile;
                    }
                }
            }

            return ret;
        }
    }
}
