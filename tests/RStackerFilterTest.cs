/*
 * Checks the raw median filter and the flat normalizations on hand-built data: Frame lays a 6x6
 * RGGB mosaic out of red and blue 3x3 grids, and Grid pulls one colour's 3x3 back out so each
 * window can be traced by hand.
 */
using com.bridenia.RStacker;
using com.bridenia.RStacker.Normalization;
using Xunit;

namespace com.bridenia.Tests
{
    public class RStackerFilterTest
    {
        // 6x6 RGGB frame: each colour position forms a 3x3 grid
        private static readonly byte[] Rggb = { 0, 1, 1, 2 };

        /// <summary>
        /// Reds sit at even rows and columns, blues at odd ones, and each green is green plus its
        /// index, so greens are distinct and nonzero: index 6 holds 1006.
        /// </summary>
        private static uint[] Frame(uint[,] red, uint[,] blue, uint green)
        {
            var frame = new uint[36];
            for (int y = 0; y < 6; y++)
                for (int x = 0; x < 6; x++)
                    frame[y * 6 + x] = (y % 2 == 0 && x % 2 == 0) ? red[y / 2, x / 2]
                        : (y % 2 == 1 && x % 2 == 1) ? blue[y / 2, x / 2] : green + (uint)(y * 6 + x);
            return frame;
        }

        /// <summary>
        /// dy and dx pick the CFA position: (0,0) reds, (1,1) blues, (0,1) and (1,0) greens.
        /// </summary>
        private static uint[,] Grid(uint[] frame, int dy, int dx)
        {
            var grid = new uint[3, 3];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    grid[i, j] = frame[(2 * i + dy) * 6 + 2 * j + dx];
            return grid;
        }

        [Fact]
        public void MedianFilterTakesEachColoursWindowOfItsOwnCfaPosition()
        {
            uint[] src = Frame(new uint[,] { { 1, 2, 3 }, { 4, 100, 6 }, { 7, 8, 9 } },
                               new uint[,] { { 10, 20, 30 }, { 40, 50, 60 }, { 70, 80, 90 } }, 1000);
            uint[] srcCopy = (uint[])src.Clone();
            IImageFilter filter = new ImageFilterRawMedian();

            // red radius 1 (3x3 of reds, clipped at the edges), green radius 0, blue radius 2 (all blues)
            uint[] outArray = filter.ApplyFilter(src, 6, 6, Rggb, 2, 2, 0x020001u);
            // The red centre 100 drops to 6, the median of 1,2,3,4,6,7,8,9,100; the corner sees
            // only 1,2,4,100 and takes 4, the upper middle value.
            Assert.Equal(new uint[,] { { 4, 4, 6 }, { 7, 6, 8 }, { 8, 8, 9 } }, Grid(outArray, 0, 0));
            Assert.Equal(new uint[,] { { 50, 50, 50 }, { 50, 50, 50 }, { 50, 50, 50 } }, Grid(outArray, 1, 1));
            Assert.Equal(Grid(src, 0, 1), Grid(outArray, 0, 1));
            Assert.Equal(Grid(src, 1, 0), Grid(outArray, 1, 0));
            Assert.Equal(srcCopy, src);

            // shift min to zero: each colour's smallest value is subtracted afterwards
            outArray = filter.ApplyFilter(src, 6, 6, Rggb, 2, 2, 0x01020001u);
            // The smallest red median is 4, so 4 becomes 0 and 6 becomes 2; every blue was 50 and
            // becomes 0.
            Assert.Equal(new uint[,] { { 0, 0, 2 }, { 3, 2, 4 }, { 4, 4, 5 } }, Grid(outArray, 0, 0));
            Assert.Equal(new uint[3, 3], Grid(outArray, 1, 1));
        }

        [Fact]
        public void MedianFilterOnZeroPointsChangesOnlyZerosToTheirNonZeroMedian()
        {
            uint[] src = Frame(new uint[,] { { 0, 2, 3 }, { 4, 0, 6 }, { 0, 0, 0 } }, new uint[3, 3], 1000);
            uint[] outArray = new ImageFilterRawMedian().ApplyFilter(src, 6, 6, Rggb, 2, 2, 0x10010101u);

            // The corner zero sees nonzero 2 and 4 and takes 4; the bottom middle sees 4 and 6 and
            // takes 6.
            Assert.Equal(new uint[,] { { 4, 2, 3 }, { 4, 4, 6 }, { 4, 6, 6 } }, Grid(outArray, 0, 0));
            Assert.Equal(new uint[3, 3], Grid(outArray, 1, 1)); // only zeros around: stays 0
            Assert.Equal(Grid(src, 0, 1), Grid(outArray, 0, 1)); // no zero point: unchanged
        }

        [Fact]
        public void NormalizationsDivideNonZeroPixelsByTheirStandard()
        {
            uint[] flat = { 0, 256, 512, 768, 1024, 0 };

            // The zeros stay 0 and are left out of the standard: the nonzero values average 640,
            // so 256 becomes 0.4.
            Assert.Equal(new[] { 0, 0.4, 0.8, 1.2, 1.6, 0 }, new NormalizationAverage().Normalize(flat, 3, 2, 0));
            // Percentile 50 of the four nonzero values gives 768, percentile 100 gives 1024, and
            // the absolute setting 2 gives a divisor of 512.
            Assert.Equal(new[] { 0, 1 / 3.0, 2 / 3.0, 1, 4 / 3.0, 0 }, new NormalizationPercentile().Normalize(flat, 3, 2, 50));
            Assert.Equal(new[] { 0, 0.25, 0.5, 0.75, 1, 0 }, new NormalizationPercentile().Normalize(flat, 3, 2, 100));
            Assert.Equal(new[] { 0, 0.5, 1, 1.5, 2, 0 }, new NormalizationAbs().Normalize(flat, 3, 2, 2));
        }
    }
}
