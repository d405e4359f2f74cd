namespace com.bridenia.RStacker.Normalization
{
    /// <summary>
    /// Divides every non-zero pixel by param in raw sensor units (param &lt;&lt; 8 in the 8-bit-shifted arrays).
    /// </summary>
    class NormalizationAbs : INormalization
    {
        public double[] Normalize(uint[] inUintArray, int width_, int height_, double param)
        {
            // The cast drops any fraction before the shift: 3.7 becomes 3, then 768.
            return Divide(inUintArray, width_, height_, (ulong)param << 8);
        }

        // Every non-zero pixel divided by standard, zero pixels stay 0 (the other normalizations divide through it too)
        internal static double[] Divide(uint[] inUintArray, int width_, int height_, double standard)
        {
            double[] ret = new double[inUintArray.Length];
            // Only the first width*height entries are divided; any further entries stay 0.
            for (int i = 0; i < width_ * height_; i++)
            {
                // Zero pixels stay 0, so they still read as empty after normalization.
                if (inUintArray[i] > 0)
                {
                    ret[i] = inUintArray[i] / standard;
                }
            }
            return ret;
        }
    }
}
