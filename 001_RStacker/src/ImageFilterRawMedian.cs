/*
 * Replaces raw pixels with the median of nearby pixels of the same CFA colour. It reads only from
 * the input and writes into a copy, so each median sees unfiltered neighbours. Each colour's
 * window radius comes from its own byte of param. In zero-point mode only zero pixels are
 * replaced, and zero neighbours are left out of the median. If asked, each colour's smallest
 * output value is then subtracted from every pixel of that colour.
 */
using System;

namespace com.bridenia.RStacker
{
    /// <summary>
    /// Median filter on raw (CFA) data: each pixel is compared with the pixels of the same CFA position around it.
    /// param: bits 0-7 / 8-15 / 16-23 radius r of R / G / B (window (2r+1)x(2r+1), r = 0: colour left as it is),
    /// bits 24-27 non-zero: shift each colour's minimum to zero, bit 28: change only the zero points.
    /// </summary>
    class ImageFilterRawMedian : IImageFilter
    {
        public uint[] ApplyFilter(uint[] inUintArray_, int width_, int height_, byte[] cfaPattern_, int cfaPatternDimHeight_, int cfaPatternDimWidth_, uint param_)
        {
            bool isShiftMinToZero_ = ((param_ >> 24) & 0x0F) != 0;
            bool isZeroPointOnly_ = (param_ & 0x10000000u) != 0;
            // Pixels that are skipped keep their input value through this copy.
            uint[] outArray_ = (uint[])inUintArray_.Clone();
            uint[] window_ = new uint[1];

            for (int row_ = 0; row_ < height_; row_++)
            {
                for (int column_ = 0; column_ < width_; column_++)
                {
                    int target_ = row_ * width_ + column_;
                    int color_ = cfaPattern_[(row_ % cfaPatternDimHeight_) * cfaPatternDimWidth_ + column_ % cfaPatternDimWidth_];
                    // Colour index 0, 1 or 2 picks byte 0, 1 or 2 of param, and any other index
                    // gets radius 0 and is left as it is. For example, param 0x00020102 gives R
                    // radius 2, G radius 1 and B radius 2.
                    int radius_ = (color_ < 3) ? (int)((param_ >> (8 * color_)) & 0xFF) : 0;
                    if (radius_ == 0 || (isZeroPointOnly_ && inUintArray_[target_] != 0))
                        continue;

                    int side_ = 2 * radius_ + 1;
                    // The buffer only grows, so it is reused for every later pixel with an equal
                    // or smaller radius; radius 2 needs 5 x 5 = 25 slots.
                    if (window_.Length < side_ * side_)
                        window_ = new uint[side_ * side_];
                    int count_ = 0;
                    for (int i = -radius_; i <= radius_; i++)
                    {
                        // Stepping by the pattern height (and by the width below) lands only on
                        // pixels of the same colour: with a 2x2 pattern and radius 2, rows row-4,
                        // row-2, row, row+2 and row+4 are read. Neighbours outside the image are
                        // dropped, so edge windows hold fewer values.
                        int r_ = row_ + i * cfaPatternDimHeight_;
                        if (r_ < 0 || r_ >= height_)
                            continue;
                        for (int j = -radius_; j <= radius_; j++)
                        {
                            int c_ = column_ + j * cfaPatternDimWidth_;
                            if (c_ < 0 || c_ >= width_)
                                continue;
                            uint value_ = inUintArray_[r_ * width_ + c_];
                            if (isZeroPointOnly_ && value_ == 0)
                                continue;
                            window_[count_++] = value_;
                        }
                    }
                    if (count_ == 0)
                        continue; // zero point with only zeros around: stays 0
                    Array.Sort(window_, 0, count_);
                    // Index count/2 is the middle value when count is odd and the upper of the two
                    // middle values when it is even: for sorted 3, 5, 8, 9 it takes 8.
                    outArray_[target_] = window_[count_ / 2];
                }
            }

            if (isShiftMinToZero_)
            {
                // smallest value of each colour (CFA index)
                uint[] minValue_ = new uint[256];
                for (int i = 0; i < minValue_.Length; i++)
                    minValue_[i] = uint.MaxValue;
                for (int row_ = 0; row_ < height_; row_++)
                    for (int column_ = 0; column_ < width_; column_++)
                    {
                        int color_ = cfaPattern_[(row_ % cfaPatternDimHeight_) * cfaPatternDimWidth_ + column_ % cfaPatternDimWidth_];
                        // The minimum includes zero pixels, so a colour that still has any zero
                        // keeps minimum 0 and is not shifted.
                        minValue_[color_] = Math.Min(minValue_[color_], outArray_[row_ * width_ + column_]);
                    }
                for (int row_ = 0; row_ < height_; row_++)
                    for (int column_ = 0; column_ < width_; column_++)
                    {
                        int color_ = cfaPattern_[(row_ % cfaPatternDimHeight_) * cfaPatternDimWidth_ + column_ % cfaPatternDimWidth_];
                        // No value can go below zero, because each one is at least its colour's
                        // minimum: with minimum 512, values 512 and 700 become 0 and 188.
                        outArray_[row_ * width_ + column_] -= minValue_[color_];
                    }
            }
            return outArray_;
        }
    }
}
