/*
 * Stacks raw sensor frames pixel by pixel and corrects single frames with dark and flat data,
 * alongside the form's drag-and-drop, list and settings handlers that fill the state those workers
 * read. The three static workers each take one container object and rely on shared static fields:
 * sigmaClipFactor, sigmaClipIteration, isUseDarkS with darkRawImageS, isUseRegisteredActiveArea,
 * retImageUintArrayS, uintArrayListS and isLoadFailedS. compositeCalculateWorker combines frames
 * already held in memory over one range of pixel indices. SequentialCompositeCalculateWorker loads
 * its files one at a time and folds each into a per-thread slot. applyCalculateWorker subtracts
 * the dark, divides by a per-colour flat, can run a median filter, and saves each file under a new
 * name. Every dark subtraction clamps at zero instead of letting the unsigned value wrap.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using com.bridenia.RStacker.RawImage;

namespace com.bridenia.RStacker
{
    public partial class RStacker : Form, IHost
    {
        #region Methods
        /// <summary>
        /// Splits one mosaic pixel array into three full-size planes, one per CFA colour code, and
        /// leaves every other pixel of a plane at zero. Each pixel's code is read from the
        /// repeating pattern stored row-major. Example: with a 2x2 pattern {0,1,1,2}, the pixel at
        /// row 3, column 4 reads entry (3%2)*2 + 4%2 = 2, which is code 1, so it goes into plane 1.
        /// Pattern codes must be 0, 1 or 2, because only three planes exist.
        /// </summary>
        private static List<uint[]> SplitColorArray(uint[] inUintArray_, int width_, int height_ , byte[] cfaPattern_ , int cfaPatternDimHeight_ , int cfaPatternDimWidth_)
        {
            List<uint[]> retArray = new List<uint[]>();
            // All three planes have the source's full length, so a pixel keeps the same index in
            // its plane as in the input and callers need no index mapping.
            retArray.Add(new uint[inUintArray_.Length]); retArray.Add(new uint[inUintArray_.Length]); retArray.Add(new uint[inUintArray_.Length]);

            for (int row_ = 0; row_ < height_; row_++)
            {
                for (int column_ = 0; column_ < width_; column_++)
                {
                    int target_ = row_ * width_ + column_;
                    // Row and column wrap modulo the pattern height and width, then index the
                    // pattern row-major, with pattern width as the stride.
                    int colorIndex_ = cfaPattern_[(row_ % cfaPatternDimHeight_ ) * cfaPatternDimWidth_ + column_ % cfaPatternDimWidth_];
                    retArray[colorIndex_][target_] = inUintArray_[target_];
                }
            }
            return retArray;
        }


        /// <summary>
        /// Combines the images in cwc_.uintList for pixel indices startIndex up to, but not
        /// including, endIndex, and writes one value per index into the shared retImageUintArrayS.
        /// A call writes only indices inside its own range. The mode picks mean, median, maximum
        /// (lighten) or minimum (darken), and the first two can use sigma clipping. When isUseDarkS
        /// is set, the matching dark pixel is subtracted from each sample, clamping at zero, before
        /// any statistic is taken.
        /// </summary>
        private static void compositeCalculateWorker(object o)
        {
            CompositeWorkerContainer cwc_ = (CompositeWorkerContainer)o;
            int compMode_ = cwc_.mode;
            int startIndex_ = cwc_.startIndex;
            int endIndex_ = cwc_.endIndex;
            List<uint[]> uintArrayList_ = cwc_.uintList;
            int uintArrayListCount_ = uintArrayList_.Count;

            // Histogram with one slot per allowed clipping iteration, counting at which iteration
            // each pixel stopped finding outliers. It is only written to the log at the end. A
            // pixel that never converges within sigmaClipIteration passes leaves
            // foundClipIteration_ at 0, so it is counted in slot 0.
            int[] sigmaClipCount_ = new int[sigmaClipIteration];
            AverageAndSigma aas_ = new AverageAndSigma();

            switch (compMode_)
            {
                // Mean mode; sigma clipping removes outliers from the sample list and re-averages
                // the values that remain.
                case CALCULATE_MODE_AVERAGE:
                    //Ave
                    if (isLoggingEnable)
                    {
                        if (isExecSigmaClip)
                        {
                            logger.Debug("Entering Average with Sigma Clipping Mode: pixel# from " + startIndex_.ToString() + " to " + endIndex_.ToString());
                            logger.Debug("  Sigma Factor:" + sigmaClipFactor.ToString());
                            logger.Debug("  Iteration :" + sigmaClipIteration.ToString());
                        }
                        else
                        {
                            logger.Debug("Entering Average Mode: pixel# from " + startIndex_.ToString() + " to " + endIndex_.ToString());
                        }
                    }
                    // One pass per pixel index; every image in the list must have at least
                    // endIndex elements.
                    for (int index_ = startIndex_; index_ < endIndex_; index_++)
                    {
                        // The sum is kept as a ulong so that adding many 32-bit samples cannot
                        // overflow before the division.
                        ulong valueTmp_ = 0;
                        List<uint> valueTmpList_ = new List<uint>();
                        for (int imageIndex_ = 0; imageIndex_ < uintArrayListCount_; imageIndex_++)
                        {
                            uint value_ = uintArrayList_[imageIndex_][index_];
                            if (isUseDarkS)
                            {
                                // Clamped dark subtraction: sample 300 with dark 120 gives 180,
                                // while sample 100 with dark 120, or an equal dark, gives 0
                                // instead of wrapping around.
                                if (value_ > darkRawImageS.Image8bitLeftShiftValueUintArray[index_])
                                {
                                    value_ -= darkRawImageS.Image8bitLeftShiftValueUintArray[index_];
                                }
                                else
                                {
                                    value_ = 0;
                                }
                            }
                            valueTmpList_.Add(value_);
                            valueTmp_ += value_;
                        }
                        // Integer division truncates, so samples 10 and 11 average to 10.
                        uint averageTmp_ = (uint)(valueTmp_ / (ulong)uintArrayListCount_);
                        if (isExecSigmaClip)
                        {
                            int foundClipIteration_ = 0;
                            // Each pass recomputes sigma over the samples still kept, but centres
                            // the limits on averageTmp_: the plain mean on the first pass, then
                            // the mean of the survivors of the previous pass.
                            for (int sigmaClipIndex_ = 0; sigmaClipIndex_ < sigmaClipIteration; sigmaClipIndex_++)
                            {

                                aas_ = calcStdev(valueTmpList_);
                                uint sigma_ = aas_.sigma;
                                // The clip range is truncated to an integer, and the lower limit
                                // stays 0 whenever the range exceeds the mean, so the unsigned
                                // subtraction cannot wrap. Example: mean 1000, sigma 50, factor
                                // 2.0 gives range 100 and keeps samples from 900 to 1100.
                                uint clipRange_ = (uint)(sigmaClipFactor * sigma_);
                                uint upperLimit_ = averageTmp_ + clipRange_;
                                uint lowerLimit_ = 0;
                                if (averageTmp_ > clipRange_)
                                {
                                    lowerLimit_ = averageTmp_ - clipRange_;
                                }

                                bool removeFlag_ = false;
                                ulong averageAccom_ = 0;
                                // The loop walks backwards so that RemoveAt only shifts entries
                                // that have already been checked. It also sums the survivors in
                                // the same pass.
                                for (int i = valueTmpList_.Count - 1; i >= 0; i--)
                                {
                                    if ((valueTmpList_[i] < lowerLimit_) || (valueTmpList_[i] > upperLimit_))
                                    {
                                        valueTmpList_.RemoveAt(i);
                                        removeFlag_ = true;
                                    }
                                    else
                                    {
                                        averageAccom_ += valueTmpList_[i];
                                    }
                                }
                                // A pass that removes nothing means the set is stable. The pass
                                // index is recorded and the loop stops, keeping the current
                                // averageTmp_ as the result.
                                if (!removeFlag_)
                                {
                                    foundClipIteration_ = sigmaClipIndex_;
                                    break;
                                }
                                // The next centre is the mean of the kept samples only, again by
                                // truncating integer division.
                                averageTmp_ = (uint)(averageAccom_ / (ulong)valueTmpList_.Count);
                            }
                            sigmaClipCount_[foundClipIteration_]++;
                        }
                        retImageUintArrayS[index_] = averageTmp_;
                        valueTmpList_ = null;

                    }
                    if (isLoggingEnable)
                    {
                        if (isExecSigmaClip)
                        {
                            logger.Debug("Result of Sigma Clip");
                            for (int i = 0; i < sigmaClipIteration; i++)
                            {
                                logger.Debug("Iteration " + i.ToString() + "times : " + sigmaClipCount_[i].ToString());
                            }
                        }
                    }
                    break;
                // Median mode; with sigma clipping, outliers are replaced by the median instead of
                // being removed, and the final value is the mean of the adjusted samples.
                case CALCULATE_MODE_MEDIAN:
                    //Med
                    if (isLoggingEnable)
                    {
                        if (isExecSigmaClip)
                        {
                            logger.Debug("Entering Sigma Median Mode: pixel# from " + startIndex_.ToString() + " to " + endIndex_.ToString());
                            logger.Debug("  Sigma Factor:" + sigmaClipFactor.ToString());
                            logger.Debug("  Iteration :" + sigmaClipIteration.ToString());
                        }
                        else
                        {
                            logger.Debug("Entering Median Mode: pixel# from " + startIndex_.ToString() + " to " + endIndex_.ToString());
                        }
                    }

                    for (int index_ = startIndex_; index_ < endIndex_; index_++)
                    {
                        List<uint> valueTmpList_ = new List<uint>();
                        for (int imageIndex_ = 0; imageIndex_ < uintArrayListCount_; imageIndex_++)
                        {
                            uint value_ = uintArrayList_[imageIndex_][index_];
                            if (isUseDarkS)
                            {
                                if (value_ > darkRawImageS.Image8bitLeftShiftValueUintArray[index_])
                                {
                                    value_ -= darkRawImageS.Image8bitLeftShiftValueUintArray[index_];
                                }
                                else
                                {
                                    value_ = 0;
                                }
                            }
                            valueTmpList_.Add(value_);
                        }
                        // outArray_ is a separate copy of the pixel's dark-corrected samples, so
                        // sorting and replacing it leaves the source images untouched.
                        uint[] outArray_ = valueTmpList_.ToArray();
                        // Worked example with factor 1.0 and samples 10, 11, 12, 100. Pass 1 gives
                        // mean 33 and sigma 38, so lower 0 and upper 71; 100 becomes the median
                        // 12. Pass 2 gives mean 11 and sigma 2, keeps 9 to 13, removes nothing and
                        // stops. The stored result is 45/4 = 11.
                        if (isExecSigmaClip)
                        {
                            uint averageTmp_ = 0;
                            int foundClipIteration_ = 0;
                            for (int sigmaClipIndex_ = 0; sigmaClipIndex_ < sigmaClipIteration; sigmaClipIndex_++)
                            {
                                // The array is re-sorted on every pass because replacements change
                                // its order. The index count/2 is the middle element for an odd
                                // count and the upper of the two middle elements for an even
                                // count, for example index 2 of 4.
                                Array.Sort(outArray_);
                                uint median_ = outArray_[uintArrayListCount_ / 2];

                                // Unlike mean mode, the centre here is the mean of the whole
                                // current array, including values replaced in earlier passes.
                                aas_ = calcStdev(outArray_);
                                uint sigma_ = aas_.sigma;
                                averageTmp_ = aas_.average;

                                uint clipRange_ = (uint)(sigmaClipFactor * sigma_);
                                uint upperLimit_ = averageTmp_ + clipRange_;
                                uint lowerLimit_ = 0;
                                if (averageTmp_ > clipRange_)
                                {
                                    lowerLimit_ = averageTmp_ - clipRange_;
                                }

                                bool removeFlag_ = false;
                                // The array length never changes in this mode, so every pass still
                                // has uintArrayListCount_ samples and the median index stays
                                // valid.
                                for (int i = 0; i < outArray_.Length;i++ )
                                {
                                    if ((outArray_[i] < lowerLimit_) || (outArray_[i] > upperLimit_))
                                    {
                                        outArray_[i] = median_; //外れ値はMedianで置き換え。
                                        removeFlag_ = true;
                                    }
                                }

                                // A pass with no replacement ends the clipping and records its
                                // index in the histogram.
                                if (!removeFlag_)
                                {
                                    foundClipIteration_ = sigmaClipIndex_;
                                    break;
                                }
                            }
                            sigmaClipCount_[foundClipIteration_]++;
                            // The clipped result is the truncated mean of the adjusted array, not
                            // its median.
                            averageTmp_ = calcStdev(outArray_).average;
                            retImageUintArrayS[index_] = averageTmp_;
                        }
                        else
                        {
                            Array.Sort(outArray_);
                            // Without clipping, the result is the plain median of the
                            // dark-corrected samples, using the same count/2 index rule.
                            retImageUintArrayS[index_] = outArray_[(uintArrayListCount_ / 2)];
                        }
                        
                        outArray_ = null;
                        valueTmpList_ = null;
                    }
                    if (isLoggingEnable)
                    {
                        if (isExecSigmaClip)
                        {
                            logger.Debug("Result of Sigma Median");
                            for (int i = 0; i < sigmaClipIteration; i++)
                            {
                                logger.Debug(" Iteration " + i.ToString() + "times : " + sigmaClipCount_[i].ToString());
                            }
                        }
                    }

                    break;
                // Lighten mode stores each pixel's largest dark-corrected sample.
                case CALCULATE_MODE_LIGHTEN:
                    //Lighten
                    if (isLoggingEnable)
                    {
                        logger.Debug("Entering Lighten Mode: pixel# from " + startIndex_.ToString() + " to " + endIndex_.ToString());
                    }

                    for (int index_ = startIndex_; index_ < endIndex_; index_++)
                    {
                        List<uint> valueTmpList_ = new List<uint>();
                        for (int imageIndex_ = 0; imageIndex_ < uintArrayListCount_; imageIndex_++)
                        {
                            uint value_= uintArrayList_[imageIndex_][index_];
                            if (isUseDarkS)
                            {
                                if (value_ > darkRawImageS.Image8bitLeftShiftValueUintArray[index_])
                                {
                                    value_ -= darkRawImageS.Image8bitLeftShiftValueUintArray[index_];
                                }
                                else
                                {
                                    value_ = 0;
                                }
                            }
                            valueTmpList_.Add(value_);
                        }
                        uint[] outArray_ = valueTmpList_.ToArray();
                        Array.Sort(outArray_);
                        // After an ascending sort the last element is the maximum; the index
                        // assumes the list holds at least one image.
                        retImageUintArrayS[index_] = outArray_[uintArrayListCount_ - 1];
                    }
                    break;
                // Darken mode stores each pixel's smallest dark-corrected sample.
                case CALCULATE_MODE_DARKEN:
                    //Dark
                    if (isLoggingEnable)
                    {
                        logger.Debug("Entering Darken Mode: pixel# from " + startIndex_.ToString() + " to " + endIndex_.ToString());
                    }
                    for (int index_ = startIndex_; index_ < endIndex_; index_++)
                    {
                        List<uint> valueTmpList_ = new List<uint>();
                        for (int imageIndex_ = 0; imageIndex_ < uintArrayListCount_; imageIndex_++)
                        {
                            uint value_ = uintArrayList_[imageIndex_][index_];
                            if (isUseDarkS)
                            {
                                if (value_ > darkRawImageS.Image8bitLeftShiftValueUintArray[index_])
                                {
                                    value_ -= darkRawImageS.Image8bitLeftShiftValueUintArray[index_];
                                }
                                else
                                {
                                    value_ = 0;
                                }
                            }
                            valueTmpList_.Add(value_);
                        }
                        uint[] outArray_ = valueTmpList_.ToArray();
                        Array.Sort(outArray_);
                        // After an ascending sort the first element is the minimum.
                        retImageUintArrayS[index_] = outArray_[0];
                    }
                    break;
                // An unknown mode writes nothing, so the output range keeps whatever it held
                // before.
                default:
                    break;
            }
        }


        /// <summary>
        /// Calc Composite Image. It is called by backgroud thread worker.
        /// </summary>
        /// <param name="o"></param>
        private static void SequentialCompositeCalculateWorker(object o)
        {
            // Loads this thread's share of files one at a time and folds each into
            // uintArrayListS[threadNumber], so only the current frame and the running result are
            // held. Average mode keeps a running sum of dark-corrected values. Lighten and darken
            // keep a running maximum or minimum of raw values and subtract the dark once at the
            // end. Any other mode, median included, leaves the slot holding the first frame,
            // dark-corrected if enabled. On a load failure it shows a message, sets isLoadFailedS
            // and returns with the slot partly filled.
            SequentialCompositeWorkerContainer sawc_ = (SequentialCompositeWorkerContainer)o;
            int compMode_ = sawc_.mode;
            string[] srcFileArray_ = sawc_.srcFileArray;
            int threadNum_ = sawc_.threadNumber;
            int pixelCount_ = sawc_.pixelCount;
            RStacker rstackerObj_ = sawc_.rstackerObj;

            // The reader is created and initialised for each path before Load.
            // isUseRegisteredActiveArea is passed the same way by all three workers.
            IRawImage rawImage_ = RawImageFactory.CreateRawImage(srcFileArray_[0]);
            rawImage_.Initialize(rstackerObj_, isUseRegisteredActiveArea);

            int retVal_ = rawImage_.Load(srcFileArray_[0]);
            if (retVal_ != LOAD_SUCCESS)
            {
                if (isLoggingEnable)
                {
                    logger.Error("Failed to Load File:" + srcFileArray_[0]);
                }
                // errorMsgDictionary is indexed by the load return code, so every failure code
                // Load can return needs an entry.
                MessageBox.Show(ResourceRStacker.MsgFailedToLoadFile + srcFileArray_[0] + " : (" + errorMsgDictionary[retVal_] + ")", ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                isLoadFailedS = true;
                return;
            }
            else
            {
                if (isLoggingEnable)
                {
                    logger.Debug("Raw file (" + rawImage_.ModelName + ") #0 has been loaded in thread #" + threadNum_.ToString());
                }
            }

            // The first frame seeds this thread's slot: lighten and darken compare later frames
            // against it, and average mode overwrites it at the end. The slot must hold at least
            // pixelCount values.
            for (int i = 0; i < pixelCount_; i++)
            {
                uintArrayListS[threadNum_][i] = rawImage_.Image8bitLeftShiftValueUintArray[i];
            }

            //Create base image

            uint[] baseImageArray_ = new uint[pixelCount_];
            // Average mode keeps its sum in a separate base array that starts as the
            // dark-corrected first frame.
            if (compMode_ == CALCULATE_MODE_AVERAGE)
            {
                for (int pixelCount_i = 0; pixelCount_i < pixelCount_; pixelCount_i++)
                {
                    baseImageArray_[pixelCount_i] = rawImage_.Image8bitLeftShiftValueUintArray[pixelCount_i];
                    // Same zero-clamped dark subtraction as elsewhere, written as a conditional
                    // expression.
                    if (isUseDarkS)
                        baseImageArray_[pixelCount_i] = baseImageArray_[pixelCount_i] > darkRawImageS.Image8bitLeftShiftValueUintArray[pixelCount_i] ? baseImageArray_[pixelCount_i] - darkRawImageS.Image8bitLeftShiftValueUintArray[pixelCount_i] : 0;
                }
            }


            //Create continuous add/lighten/darken image
            if (srcFileArray_.Length > 1)
            {
                for (int fileIndex_ = 1; fileIndex_ < srcFileArray_.Length; fileIndex_++)
                {
                    // A new reader is built for every file; the variable is reused, so only the
                    // latest frame is still referenced.
                    rawImage_ = RawImageFactory.CreateRawImage(srcFileArray_[fileIndex_]);
                    rawImage_.Initialize(rstackerObj_, isUseRegisteredActiveArea);

                    retVal_ = rawImage_.Load(srcFileArray_[fileIndex_]);
                    if (retVal_ != LOAD_SUCCESS)
                    {
                        if (isLoggingEnable)
                        {
                            logger.Error("Failed to Load File:" + srcFileArray_[fileIndex_]);
                        }
                        MessageBox.Show(ResourceRStacker.MsgFailedToLoadFile + srcFileArray_[fileIndex_] + " : (" + errorMsgDictionary[retVal_] + ")", ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        isLoadFailedS = true;
                        return;
                    }
                    else
                    {
                        if (isLoggingEnable)
                        {
                            logger.Debug("Raw file (" + rawImage_.ModelName + ") #" + fileIndex_.ToString() + " has been loaded in thread #" + threadNum_.ToString());
                        }
                    }
                    uint[] tempImageArray_ = rawImage_.Image8bitLeftShiftValueUintArray;

                    switch (compMode_)
                    {
                        case CALCULATE_MODE_AVERAGE:
                            for (int pixelCount_i = 0; pixelCount_i < pixelCount_; pixelCount_i++)
                            {
                                if(isUseDarkS){
                                    // With a dark frame, samples at or below the dark add nothing,
                                    // which equals adding the clamped value 0.
                                    if(tempImageArray_[pixelCount_i] > darkRawImageS.Image8bitLeftShiftValueUintArray[pixelCount_i]){
                                        baseImageArray_[pixelCount_i] += tempImageArray_[pixelCount_i] - darkRawImageS.Image8bitLeftShiftValueUintArray[pixelCount_i];
                                    }
                                }else{
                                        baseImageArray_[pixelCount_i] += tempImageArray_[pixelCount_i];
                                    }
                            }
                            break;
                        case CALCULATE_MODE_LIGHTEN:
                            for (int pixelCount_i = 0; pixelCount_i < pixelCount_; pixelCount_i++)
                            {
                                // Lighten keeps the larger raw value. Clamped subtraction of the
                                // same dark value never changes the order of two samples, so
                                // subtracting it once after the loop gives the same maximum as
                                // subtracting it from every frame.
                                if (uintArrayListS[threadNum_][pixelCount_i] < tempImageArray_[pixelCount_i])
                                {
                                    uintArrayListS[threadNum_][pixelCount_i] = tempImageArray_[pixelCount_i];
                                }
                            }
                            break;
                        case CALCULATE_MODE_DARKEN:
                            for (int pixelCount_i = 0; pixelCount_i < pixelCount_; pixelCount_i++)
                            {
                                // Darken keeps the smaller raw value; the dark is also applied
                                // once at the end, for the same ordering reason.
                                if (uintArrayListS[threadNum_][pixelCount_i] > tempImageArray_[pixelCount_i])
                                {
                                    uintArrayListS[threadNum_][pixelCount_i] = tempImageArray_[pixelCount_i];

                                }
                            }
                            break;
                        default:
                            break;
                    }

                }

            }

            //Out Thread's Value
            if (compMode_ == CALCULATE_MODE_AVERAGE)
            {
                // The slot receives the undivided sum of this thread's files; this method never
                // divides by the file count.
                for (int i = 0; i < pixelCount_; i++)
                {
                    uintArrayListS[threadNum_][i] = baseImageArray_[i];
                }
            }
            else
            {
                // Dark subtraction for modes other than average happens here, after the whole
                // running comparison has finished.
                if (isUseDarkS)
                {
                    for (int i = 0; i < pixelCount_; i++)
                    {
                        if (uintArrayListS[threadNum_][i] > darkRawImageS.Image8bitLeftShiftValueUintArray[i])
                        {
                            uintArrayListS[threadNum_][i] -= darkRawImageS.Image8bitLeftShiftValueUintArray[i];
                        }
                        else
                        {
                            uintArrayListS[threadNum_][i] = 0;
                        }
                    }
                }
            }

            if (isLoggingEnable)
            {
                logger.Debug("Thread #" + threadNum_.ToString() + " is finished.");
            }

        }


        /// <summary>
        /// For every source file: loads it, subtracts the dark with clamping, divides each pixel by
        /// the flat of its CFA colour, optionally runs the raw median filter, and saves through
        /// SaveAs under the output name at the same index. newFileNameArray must therefore be at
        /// least as long as SrcRawFileNameArray and aligned with it. A load failure shows a message
        /// and skips to the next file. A save failure logs, shows a message and stops the remaining
        /// files.
        /// </summary>
        private static void applyCalculateWorker(object o)
        {
            ApplyWorkerContainer awc_ = (ApplyWorkerContainer)o;
            string[] srcRawFileNameArray_ = awc_.SrcRawFileNameArray;
            string[] newFileNameArray_ = awc_.newFileNameArray;
            bool isUseFlat_ = awc_.isUseFlat;
            uint medianFilterParamTmp_ = awc_.medianFilterParam;
            bool isUseMedianFilterTmp_ = awc_.isUseMedianFilter;
            IHost iHostTmp_ = awc_.iHost;

            for (int fileIndex_ = 0; fileIndex_ < srcRawFileNameArray_.Length; fileIndex_++)
            {
                IRawImage srcImage_ = RawImageFactory.CreateRawImage(srcRawFileNameArray_[fileIndex_]);
                srcImage_.Initialize(iHostTmp_, isUseRegisteredActiveArea);

                int retVal_ = srcImage_.Load(srcRawFileNameArray_[fileIndex_]);
                if (retVal_ != LOAD_SUCCESS)
                {
                    if (isLoggingEnable)
                    {
                        logger.Error("Failed to Load File:" + srcRawFileNameArray_[fileIndex_]);
                    }
                    MessageBox.Show(ResourceRStacker.MsgFailedToLoadFile + srcRawFileNameArray_[fileIndex_] + " : (" + errorMsgDictionary[retVal_] + ")", ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    continue;
                }
                // The output buffer is width*height long and is indexed row-major with the image
                // width, matching how the loaded pixel array is read below.
                int srcImageWidthTmp_ = srcImage_.ImageWidth;
                int srcImageHeightTmp_ = srcImage_.ImageHeight;
                int srcImageHeightWidthTmp_ = srcImageWidthTmp_ * srcImageHeightTmp_;
                uint[] newUintArrayTmp_ = new uint[srcImageHeightWidthTmp_];

                uint[] srcImageImage8bitLeftShiftValueUintArray_ = srcImage_.Image8bitLeftShiftValueUintArray;
                byte[] srcImageCfaPattern = srcImage_.CfaPattern;
                // Index 0 of CfaRepeatPatternDim is the pattern's row count and index 1 its column
                // count, the same order as in SplitColorArray.
                int srcImageCfaPatternRowDim_ = srcImage_.CfaRepeatPatternDim[0];
                int srcImageCfaPatternColDim_ = srcImage_.CfaRepeatPatternDim[1];

                // Camera and CFA details are logged once, for the first file in the list.
                if (fileIndex_ == 0)
                {
                    if (isLoggingEnable)
                    {
                        logger.Debug("File Information");
                        logger.Debug(" Model : " + srcImage_.ModelName);
                        logger.Debug(" Image Size : " + srcImageWidthTmp_.ToString() + "x" + srcImageHeightTmp_.ToString());
                        // cfaCounter_ walks the pattern row-major, so each logged line shows one
                        // pattern row as colour names looked up through colorStringArray.
                        int cfaCounter_ = 0;
                        logger.Debug(" CFA Pattern : " + srcImageCfaPatternColDim_.ToString() + "x" + srcImageCfaPatternRowDim_.ToString());
                        for (int i = 0; i < srcImageCfaPatternRowDim_; i++)
                        {
                            StringBuilder cfaRowText_ = new StringBuilder();
                            cfaRowText_.Append("  Row #" + i.ToString() + ":");
                            for (int j = 0; j < srcImageCfaPatternColDim_; j++)
                            {
                                cfaRowText_.Append(colorStringArray[srcImageCfaPattern[cfaCounter_]]);
                                cfaCounter_++;
                            }
                            logger.Debug(cfaRowText_.ToString());
                        }
                    }
                }

                for (int imageRow_ = 0; imageRow_ < srcImageHeightTmp_; imageRow_++)
                {
                    for (int imageCol_ = 0; imageCol_ < srcImageWidthTmp_; imageCol_++)
                    {

                        int baseTmp_ = imageCol_ + imageRow_ * srcImageWidthTmp_;
                        {
                            // The working value is a ulong so that dividing by a flat value below
                            // 1 has headroom before it is cast back to uint.
                            ulong pixelTmp_ = srcImageImage8bitLeftShiftValueUintArray_[baseTmp_];
                            if (isUseDarkS)
                            {
                                if (pixelTmp_ > darkRawImageS.Image8bitLeftShiftValueUintArray[baseTmp_])
                                {
                                    pixelTmp_ -= darkRawImageS.Image8bitLeftShiftValueUintArray[baseTmp_];
                                }
                                else
                                {
                                    pixelTmp_ = 0;
                                }
                            }
                            if (isUseFlat_)
                            {
                                // The colour code comes from the same modulo lookup as in
                                // SplitColorArray. It selects which of the three flat arrays
                                // divides this pixel, and any other code leaves the pixel
                                // undivided.
                                switch (srcImageCfaPattern[((imageRow_ % srcImageCfaPatternRowDim_) * srcImageCfaPatternColDim_ + imageCol_ % srcImageCfaPatternColDim_)])
                                {
                                    case COLOR_RED:
                                        // A flat value of zero or below leaves the pixel
                                        // unchanged, which also avoids dividing by zero. Otherwise
                                        // the result is truncated: pixel 1000 with flat 0.8 gives
                                        // 1250, and with flat 1.25 gives 800.
                                        if(awc_.flatRedDoubleArray[baseTmp_] > 0){
                                            pixelTmp_ = (ulong)(pixelTmp_ / awc_.flatRedDoubleArray[baseTmp_]);
                                        }
                                        break;
                                    case COLOR_GREEN:
                                        if(awc_.flatGreenDoubleArray[baseTmp_] > 0){
                                            pixelTmp_ = (ulong)(pixelTmp_ / awc_.flatGreenDoubleArray[baseTmp_]);
                                        }
                                        break;
                                    case COLOR_BLUE:
                                        if (awc_.flatBlueDoubleArray[baseTmp_] > 0) {
                                            pixelTmp_ = (ulong)(pixelTmp_ / awc_.flatBlueDoubleArray[baseTmp_]);
                                         }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            newUintArrayTmp_[baseTmp_] = (uint)pixelTmp_;
                        }

                    }//each pixels of a row.
                }//each row of pixels

                if (isUseMedianFilterTmp_)
                {
                    IImageFilter medianFilterTmp_ = new ImageFilterRawMedian();
                    // The filter returns a new array that replaces the corrected one.
                    // medianFilterParam packs per-colour sizes and a flag, as set by the trackbar
                    // and checkbox handlers below.
                    newUintArrayTmp_ = medianFilterTmp_.ApplyFilter(newUintArrayTmp_ ,srcImageWidthTmp_ , srcImageHeightTmp_ , srcImage_.CfaPattern , srcImageCfaPatternRowDim_ ,srcImageCfaPatternColDim_, medianFilterParamTmp_);
                    medianFilterTmp_ = null;
                }

                // SaveAs receives the corrected pixels; any nonzero return is treated as failure.
                int saveResult = srcImage_.SaveAs(newFileNameArray_[fileIndex_], newUintArrayTmp_);
                if (saveResult != 0)
                {
                    logger.Error("Error occured to create a new file. Error code:" + saveResult.ToString());
                    MessageBox.Show(ResourceRStacker.MsgErrorOccureNewFile + saveResult.ToString() + "", ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // The break ends the whole file loop, so later files are not written after a
                    // save error.
                    break;
                }
                newUintArrayTmp_ = null;
                srcImage_ = null;
            }//each file
        }
        #endregion

        #region Common Event Handlers
        /// <summary>
        /// Offers a drop only when the dragged data contains file paths; shared by the drop targets
        /// below.
        /// </summary>
        private void commonFileDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.All;
            else
                e.Effect = DragDropEffects.None;
        }



        /// <summary>
        /// Add file name to be added flat image file list when file is droped in the list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBoxSrcFileFlat_DragDrop(object sender, DragEventArgs e)
        {
            // Adds each dropped path whose lower-cased extension equals an entry of
            // validExtensions. The full path goes into srcFlatFileStringList and the bare file
            // name into the list box, at the same index, which buttonRemoveFlat_Click relies on.
            // Because the extension is lower-cased, validExtensions entries must be lower case to
            // match.
            string[] srcPath_ = (string[])(e.Data.GetData(DataFormats.FileDrop, false));
            for (int i = 0; i < srcPath_.Length; i++)
            {
                string fileName_;
                string fileNameTmp_;
                fileName_ = srcPath_[i];
                fileNameTmp_ = Path.GetFileName(fileName_);
                string extensionName_ = Path.GetExtension(fileName_);
                foreach (string oneStr_ in validExtensions)
                {
                    if (extensionName_.ToLower() == oneStr_)
                    {
                        srcFlatFileStringList.Add(fileName_);
                        listBoxSrcFileFlat.Items.Add(fileNameTmp_);
                    }
                }
            }
            // The next dialog starts in the directory of the last dropped path, even when that
            // path was rejected.
            openDialogAddPathStringFlat = Path.GetDirectoryName(srcPath_[srcPath_.Length - 1]);
        }


        /// <summary>
        /// Add file name to be added dark image file list when file is droped in the list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBoxSrcFileDark_DragDrop(object sender, DragEventArgs e)
        {
            // Same filtering and paired list updates as the flat drop, for the dark list;
            // buttonRemoveDark_Click depends on the two lists staying index-aligned.
            string[] srcPath_ = (string[])(e.Data.GetData(DataFormats.FileDrop, false));
            for (int i = 0; i < srcPath_.Length; i++)
            {
                string fileName_;
                string fileNameTmp_;
                fileName_ = srcPath_[i];
                fileNameTmp_ = Path.GetFileName(fileName_);
                string extensionName_ = Path.GetExtension(fileName_);
                foreach (string oneStr_ in validExtensions)
                {
                    if (extensionName_.ToLower() == oneStr_)
                    {
                        srcDarkFileStringList.Add(fileName_);
                        listBoxSrcFileDark.Items.Add(fileNameTmp_);
                    }
                }
            }
            openDialogAddPathStringDark = Path.GetDirectoryName(srcPath_[srcPath_.Length - 1]);

        }


        /// <summary>
        /// Add file name to be added apply file list when file is droped in the list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBoxSrcFileApply_DragDrop(object sender, DragEventArgs e)
        {
            // Same filtering and paired list updates, filling the list of files the apply worker
            // processes.
            string[] fileList_ = (string[])(e.Data.GetData(DataFormats.FileDrop, false));
            for (int i = 0; i < fileList_.Length; i++)
            {
                string fileName_;
                string fileNameTmp_;
                fileName_ = fileList_[i];
                fileNameTmp_ = Path.GetFileName(fileName_);
                string extensionName_ = Path.GetExtension(fileName_);
                foreach (string oneStr_ in validExtensions)
                {
                    if (extensionName_.ToLower() == oneStr_)
                    {
                        srcApplyFileStringList.Add(fileName_);
                        listBoxSrcFileApply.Items.Add(fileNameTmp_);
                    }
                }
            }
            openDialogAddPathStringApply = Path.GetDirectoryName(fileList_[fileList_.Length - 1]);

        }

        /// <summary>
        /// Set file name to dark sub file for some raws to be subtracted when file is droped in the list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void labelDarkFileFlat_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first dropped path is considered; others are ignored, and nothing changes
            // if its extension is not accepted.
            string[] srcPath_ = (string[])(e.Data.GetData(DataFormats.FileDrop, false));
            string fileName_ = srcPath_[0];
            string fileNameTmp_ = Path.GetFileName(fileName_);
            string extensionName_ = Path.GetExtension(fileName_);
            foreach (string oneStr_ in validExtensions)
            {
                if (extensionName_.ToLower() == oneStr_)
                {
                    fileNameStringDarkSubFileFlat = fileName_;
                    labelDarkFileFlat.Text = fileNameTmp_;
                    openDialogDarkPathStringFlat = Path.GetDirectoryName(fileName_);
                }
            }
        }

        /// <summary>
        ///Set file name to dark sub file for apply when file is droped in the list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void labelDarkFileApply_DragDrop(object sender, DragEventArgs e)
        {
            // Single-file drop, as above, setting the dark frame used by the apply step together
            // with its label and dialog folder.
            string[] srcPath_ = (string[])(e.Data.GetData(DataFormats.FileDrop, false));
            string fileName_ = srcPath_[0];
            string fileNameTmp_ = Path.GetFileName(fileName_);
            string extensionName_ = Path.GetExtension(fileName_);
            foreach (string oneStr_ in validExtensions)
            {
                if (extensionName_.ToLower() == oneStr_)
                {
                    fileNameStringDarkSubFileApply = fileName_;
                    labelDarkFileApply.Text = fileNameTmp_;
                    openDialogDarkPathStringApply = Path.GetDirectoryName(fileName_);
                }
            }

        }

        /// <summary>
        /// Set file name to flat file for apply when file is droped in the list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void labelFlatApply_DragDrop(object sender, DragEventArgs e)
        {
            // Single-file drop, as above, setting fileNameStringFlatFileApply with its label and
            // dialog folder.
            string[] srcPath_ = (string[])(e.Data.GetData(DataFormats.FileDrop, false));
            string fileName_ = srcPath_[0];
            string fileNameTmp_ = Path.GetFileName(fileName_);
            string extensionName_ = Path.GetExtension(fileName_);
            foreach (string oneStr_ in validExtensions)
            {
                if (extensionName_.ToLower() == oneStr_)
                {
                    fileNameStringFlatFileApply = fileName_;
                    labelFlatApply.Text = fileNameTmp_;
                    openDialogFlatPathStringApply = Path.GetDirectoryName(fileName_);
                }
            }

        }

        /// <summary>
        /// Single-file drop, as above, setting the G flat path with its label and dialog folder.
        /// </summary>
        private void labelFlatApplyG_DragDrop(object sender, DragEventArgs e)
        {

            string[] srcPath_ = (string[])(e.Data.GetData(DataFormats.FileDrop, false));
            string fileName_ = srcPath_[0];
            string fileNameTmp_ = Path.GetFileName(fileName_);
            string extensionName_ = Path.GetExtension(fileName_);
            foreach (string oneStr_ in validExtensions)
            {
                if (extensionName_.ToLower() == oneStr_)
                {
                    fileNameStringFlatGFileApply = fileName_;
                    labelFlatApplyG.Text = fileNameTmp_;
                    openDialogFlatGPathStringApply = Path.GetDirectoryName(fileName_);
                }
            }


        }

        /// <summary>
        /// Single-file drop, as above, setting the B flat path with its label and dialog folder.
        /// </summary>
        private void labelFlatApplyB_DragDrop(object sender, DragEventArgs e)
        {
            string[] srcPath_ = (string[])(e.Data.GetData(DataFormats.FileDrop, false));
            string fileName_ = srcPath_[0];
            string fileNameTmp_ = Path.GetFileName(fileName_);
            string extensionName_ = Path.GetExtension(fileName_);
            foreach (string oneStr_ in validExtensions)
            {
                if (extensionName_.ToLower() == oneStr_)
                {
                    fileNameStringFlatBFileApply = fileName_;
                    labelFlatApplyB.Text = fileNameTmp_;
                    openDialogFlatBPathStringApply = Path.GetDirectoryName(fileName_);
                }
            }

        }



        /// <summary>
        /// Output Folder Setting when a folder name is droped.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void labelFlatOutFolder_DragDrop(object sender, DragEventArgs e)
        {
            // A dropped directory is used as the output folder directly; a dropped file gives its
            // containing directory.
            string[] dragFilePath_ = (string[])(e.Data.GetData(DataFormats.FileDrop, false));
            string srcFileText_ = dragFilePath_[0];
            string outFolderName_;
            if (System.IO.Directory.Exists(srcFileText_))
            {
                outFolderName_ = srcFileText_;
            }
            else
            {

                outFolderName_ = Path.GetDirectoryName(srcFileText_);
            }
            labelFlatOutFolder.Text = outFolderName_;
            outputFolderNameFlat = outFolderName_;

        }


        /// <summary>
        /// Output Folder Setting when a folder name is droped.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void labelDarkOutFolder_DragDrop(object sender, DragEventArgs e)
        {
            // Same folder rule as the flat output drop, setting the dark output folder.
            string[] dragFilePath_ = (string[])(e.Data.GetData(DataFormats.FileDrop, false));
            string srcFileText_ = dragFilePath_[0];
            string outFolderName_;
            if (System.IO.Directory.Exists(srcFileText_))
            {
                outFolderName_ = srcFileText_;
            }
            else
            {

                outFolderName_ = Path.GetDirectoryName(srcFileText_);
            }
            labelDarkOutFolder.Text = outFolderName_;
            outputFolderNameDark = outFolderName_;
        }


        /// <summary>
        /// Output Folder Setting when a folder name is droped.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void labelApplyOutFolder_DragDrop(object sender, DragEventArgs e)
        {
            // Same folder rule, setting the apply output folder.
            string[] dragFilePath_ = (string[])(e.Data.GetData(DataFormats.FileDrop, false));
            string srcFileText_ = dragFilePath_[0];
            string outFolderName_;
            if (System.IO.Directory.Exists(srcFileText_))
            {
                outFolderName_ = srcFileText_;
            }
            else
            {

                outFolderName_ = Path.GetDirectoryName(srcFileText_);
            }
            labelApplyOutFolder.Text = outFolderName_;
            outputFolderNameApply = outFolderName_;
        }

        #endregion
        #region Other Group Event Handlers

        /// <summary>
        /// Change Maximum Thread Count
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxMaxThreads_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo box index starts at 0, so the first entry means one thread.
            maxThreadCount = comboBoxMaxThreads.SelectedIndex + 1;
        }


        /// <summary>
        /// Change the number the files handled at once in radio button : "file# control at once" .
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numericUpDownMaxCountAllReadMode_ValueChanged(object sender, EventArgs e)
        {
            // Stores the number of files handled at once, as chosen in the numeric box.
            maxReadOnceModeFileCount = (int)numericUpDownMaxCountAllReadMode.Value;

        }

        #endregion

        #region Methods
        /// <summary>
        ///  Calculate Standard Deviation
        /// </summary>
        /// <param name="inarray">Data for calculation </param>
        /// <returns></returns>
        private static AverageAndSigma calcStdev(List<uint> inarray)
        {
            // Computes the population variance as E[x²] − E[x]². Both sums are ulong, and each is
            // divided by the count as an integer before becoming double, so the mean and mean
            // square are truncated. Example: {1,2} gives mean 1, mean square 2, variance 1, sigma
            // 1. The truncated mean square is never below the squared truncated mean, so the
            // square root never sees a negative value. An empty list makes the ulong division
            // throw DivideByZeroException.
            AverageAndSigma aas_ = new AverageAndSigma();
            ulong sum_ = 0;
            ulong sum2_ = 0;
            foreach (uint number_ in inarray)
            {
                ulong numTmp_ = number_;
                sum_ += numTmp_;
                sum2_ += numTmp_ * numTmp_;
            }
            double Ex_ = sum_ / (ulong)inarray.Count;
            double Vx_ = sum2_ / (ulong)inarray.Count - Ex_ * Ex_;
            double stdev_ = Math.Sqrt(Vx_);
            aas_.average = (uint)Ex_;
            aas_.sigma = (uint)stdev_;
            return aas_;
        }

        /// <summary>
        /// Array overload with the same integer-truncated formula, used by median mode, whose array
        /// length stays fixed.
        /// </summary>
        private static AverageAndSigma calcStdev(uint[] inarray)
        {
            AverageAndSigma aas_ = new AverageAndSigma();
            ulong sum_ = 0;
            ulong sum2_ = 0;
            foreach (uint number_ in inarray)
            {
                ulong numTmp_ = number_;
                sum_ += numTmp_;
                sum2_ += numTmp_ * numTmp_;
            }
            double Ex_ = sum_ / (ulong)inarray.Length;
            double stdev_ = Math.Sqrt(sum2_ / (ulong)inarray.Length -  Ex_ * Ex_);
            aas_.average = (uint)Ex_;
            aas_.sigma = (uint)stdev_;
            return aas_;
        }
        #endregion

        /// <summary>
        /// Removes from the path list before the list box, because removing the list box item
        /// changes SelectedIndex. Doing it in that order keeps both lists aligned.
        /// </summary>
        private void buttonRemoveFlat_Click(object sender, EventArgs e)
        {
            if (listBoxSrcFileFlat.SelectedIndex < 0) return;
            srcFlatFileStringList.RemoveAt(listBoxSrcFileFlat.SelectedIndex);
            listBoxSrcFileFlat.Items.RemoveAt(listBoxSrcFileFlat.SelectedIndex);
        }

        /// <summary>
        /// Same paired removal for the dark list, in the same order for the same reason.
        /// </summary>
        private void buttonRemoveDark_Click(object sender, EventArgs e)
        {
            if (listBoxSrcFileDark.SelectedIndex < 0) return;
            srcDarkFileStringList.RemoveAt(listBoxSrcFileDark.SelectedIndex);
            listBoxSrcFileDark.Items.RemoveAt(listBoxSrcFileDark.SelectedIndex);
        }

        private void trackBarSigmaFactor_Scroll(object sender, EventArgs e)
        {
            // The trackbar works in tenths, so position 25 gives a factor of 2.5, shown with one
            // decimal.
            sigmaClipFactor = trackBarSigmaFactor.Value / 10.0f;
            labelFactorValue.Text = sigmaClipFactor.ToString("0.0");
        }

        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            // Sets the maximum number of clipping passes, which is also the size of each worker's
            // iteration histogram.
            sigmaClipIteration = (int)numericUpDown1.Value;
        }

        private void trackBarRedSize_Scroll(object sender, EventArgs e)
        {
            // medianFilterParam packs red into bits 0–7, green into 8–15, blue into 16–23 and a
            // flag into bit 24. This handler replaces only the low byte. The label shows
            // 2*value+1, so position 2 reads "5x5".
            medianFilterParam = (medianFilterParam & 0xffffff00) | (uint)(trackBarRedSize.Value);
            int calcedvalue_ = trackBarRedSize.Value * 2 + 1;
            labelRedValue.Text = calcedvalue_.ToString() + "x" + calcedvalue_.ToString();
        }

        private void trackBarGreenSize_Scroll(object sender, EventArgs e)
        {
            // Replaces only bits 8–15 with the green setting, keeping the other fields.
            medianFilterParam = (medianFilterParam & 0xffff00ff) | (uint)(trackBarGreenSize.Value << 8);
            int calcedvalue_ = trackBarGreenSize.Value * 2 + 1;
            labelGreenValue.Text = calcedvalue_.ToString() + "x" + calcedvalue_.ToString();
        }

        private void trackBarBlueSize_Scroll(object sender, EventArgs e)
        {
            // Replaces only bits 16–23 with the blue setting, keeping the other fields.
            medianFilterParam = (medianFilterParam & 0xff00ffff) | (uint)(trackBarBlueSize.Value << 16);
            int calcedvalue_ = trackBarBlueSize.Value * 2 + 1;
            labelBlueValue.Text = calcedvalue_.ToString() + "x" + calcedvalue_.ToString();
        }

        private void checkBoxIsShiftMinToZero_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxIsShiftMinToZero.Checked)
            {
                // Sets bit 24 while keeping the three size bytes; the mask 0x00ffffff clears the
                // whole top byte first.
                medianFilterParam = (medianFilterParam & 0x00ffffff) | 0x01000000;
            }
            else
            {
                medianFilterParam &= 0x00ffffff;
            }
        }

        #region Apply tab event handler
        private void checkBoxIsUseNoiseReductionForMasterFlat_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the state of checkBoxIsUseMedianFilterOnZeroPoint, which this handler reads,
            // into isUseMedianFilterOnZeroPointFlat.
            isUseMedianFilterOnZeroPointFlat = checkBoxIsUseMedianFilterOnZeroPoint.Checked;
        }

        private void checkBoxUseMedianFilterFlat_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the flat median-filter checkbox into isUseMedianFilterFlat.
            isUseMedianFilterFlat = checkBoxUseMedianFilterFlat.Checked;
        }
        #endregion

        #region Settings tab event handler
        /// <summary>
        /// Loads one chosen DNG and registers its model's active area and CFA pattern. The entry
        /// goes both into activeAreaDictionary, keyed by model name, and into activeAreaList, which
        /// keeps display order; the two must stay in sync. The file is read with false as the
        /// second Initialize argument, where the workers pass isUseRegisteredActiveArea.
        /// </summary>
        private void buttonGetActiveArea_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd_ = new OpenFileDialog();
            ofd_.Multiselect = false;
            ofd_.Filter = "DNG file (*.dng;*.DNG)|*.dng;*.DNG";
            var dr_  = ofd_.ShowDialog();
            if (dr_ == System.Windows.Forms.DialogResult.OK)
            {
                bool isProcessSkip_ = false;
                string fileName = ofd_.FileName;
                DngImage dngImage_ = new DngImage();
                dngImage_.Initialize(this,false);
                int retVal_ = dngImage_.Load(fileName);
                if (retVal_ != LOAD_SUCCESS)
                {
                    MessageBox.Show(ResourceRStacker.MsgFailedToLoadFile + fileName + " : (" + errorMsgDictionary[retVal_] + ")", ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                ActiveArea aa_ = new ActiveArea();
                aa_.modelName = dngImage_.ModelName;
                aa_.startX = dngImage_.ActiveAreaStartX;
                aa_.startY = dngImage_.ActiveAreaStartY;
                aa_.endX = dngImage_.ActiveAreaEndX;
                aa_.endY = dngImage_.ActiveAreaEndY;
                aa_.cfaRowDim = dngImage_.CfaRepeatPatternDim[0];
                aa_.cfaColDim = dngImage_.CfaRepeatPatternDim[1];
                aa_.cfaArray = dngImage_.CfaPattern;
                // For an existing model: Yes removes the list entry here and the dictionary entry
                // below, then re-adds both; No deletes both and adds nothing; Cancel or closing
                // the box adds nothing. If the dictionary has the model but the list does not, no
                // prompt appears and the entry is silently replaced.
                if (activeAreaDictionary.ContainsKey(aa_.modelName))
                {
                    for (int i = 0; i < activeAreaList.Count; i++)
                    {
                        if (aa_.modelName == activeAreaList[i].modelName)
                        {
                            DialogResult diagRet_ = MessageBox.Show(aa_.modelName + ": Would you like to Overwrite(Yes), Delete(No) or Cancel(Cancel)?", aa_.modelName + " already exists in the List.", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                            switch (diagRet_)
                            {
                                case DialogResult.Yes:
                                    activeAreaList.RemoveAt(i);
                                    break;
                                case DialogResult.No:
                                    activeAreaList.RemoveAt(i);
                                    activeAreaDictionary.Remove(aa_.modelName);
                                    isProcessSkip_ = true;
                                    MessageBox.Show(aa_.modelName + " is deleted.");
                                    break;
                                case DialogResult.Cancel:
                                    isProcessSkip_ = true;
                                    break;
                                default:
                                    isProcessSkip_ = true;
                                    break;
                            }
                            // Only the first list entry with the model name is handled.
                            break;
                        }
                    }
                    if (!isProcessSkip_)
                    {
                        activeAreaDictionary.Remove(aa_.modelName);
                    }
                }

                if (!isProcessSkip_)
                {
                    activeAreaDictionary.Add(aa_.modelName , aa_);
                    activeAreaList.Add(aa_);
                    MessageBox.Show("Active area of " + aa_.modelName + " is registered.");
                }
                dngImage_ = null;
            }
        }

        private void buttonShowActiveAreaList_Click(object sender, EventArgs e)
        {
            // Builds one line per registered model: name, start and end corners of the active
            // area, the CFA colours in row-major order, then the pattern size as columns x rows.
            StringBuilder showText_ = new StringBuilder("");
            foreach (ActiveArea oneAA_ in activeAreaList)
            {
                showText_.Append(oneAA_.modelName);
                showText_.Append(":(");
                showText_.Append(oneAA_.startX.ToString());
                showText_.Append(",");
                showText_.Append(oneAA_.startY.ToString());
                showText_.Append(")-(");
                showText_.Append(oneAA_.endX.ToString());
                showText_.Append(",");
                showText_.Append(oneAA_.endY.ToString());
                showText_.Append(") CFA:");
                int cfaDimTmp_ = oneAA_.cfaRowDim;
                int colDimTmp_ = oneAA_.cfaColDim;
                for (int i = 0; i < cfaDimTmp_ * colDimTmp_; i++)
                {
                    // cfaArray must hold at least rows*columns codes, and each code must index
                    // colorStringArray.
                    showText_.Append(colorStringArray[oneAA_.cfaArray[i]]);
                }
                showText_.Append("(");
                showText_.Append(oneAA_.cfaColDim.ToString());
                showText_.Append("x");
                showText_.Append(oneAA_.cfaRowDim.ToString());
                showText_.Append(")");
                showText_.Append("\n");
            }

            MessageBox.Show(showText_.ToString(), "Active Area List", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void checkBoxIsUseRegisteredActiveArea_CheckedChanged(object sender, EventArgs e)
        {
            // All three workers read this flag when they initialise each image they load.
            isUseRegisteredActiveArea = checkBoxIsUseRegisteredActiveArea.Checked;
        }
        #endregion

    }
}
