/*
 * Scales a raw image so the mean of its non-zero pixels maps to 1.0, with zero pixels staying 0.
 */
namespace com.bridenia.RStacker.Normalization
{
    /// <summary>
    /// Divides every non-zero pixel by the mean of the non-zero pixels.
    /// </summary>
    class NormalizationAverage : INormalization
    {
        public double[] Normalize(uint[] inUintArray, int width_, int height_, double param)
        {
            double sum = 0;
            int count = 0;
            for (int i = 0; i < width_ * height_; i++)
            {
                if (inUintArray[i] > 0)
                {
                    sum += inUintArray[i];
                    count++;
                }
            }
            // An all-zero image returns all zeros instead of dividing by 0/0.
            if (count == 0)
            {
                return new double[inUintArray.Length];
            }

            // Non-zero values 100 and 300 give a mean of 200, so they become 0.5 and 1.5.
            return NormalizationAbs.Divide(inUintArray, width_, height_, sum / count);
        }
    }
}
