/*
 * Runs one stacking job for the form. It loads the listed raw files, combines them pixel by pixel
 * according to calculateMode, can subtract a dark frame and apply a median filter, and writes the
 * result using the first loaded image as the template. Lighten, darken and large average jobs take
 * a sequential path that keeps one running result, built either on this thread or by worker
 * threads over file ranges whose partial results are merged here. Other jobs load every file first
 * and split the pixel range across workers. Both paths fill the shared fields retImageUintArrayS,
 * masterWidth, masterHeight and rawImageList, which the filter, color split and save steps read
 * afterwards. An exception while loading or combining ends the run before anything is saved.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Resources;
using log4net;
using log4net.Appender;
using log4net.Repository;
using log4net.Repository.Hierarchy;

using com.bridenia.RStacker.RawImage;

namespace com.bridenia.RStacker
{
    public partial class RStacker : Form, IHost
    {
        /// <summary>
        /// Runs on the form's thread and blocks it until the job ends, but keeps the window
        /// painting while workers run. It reads its settings from form fields and controls. It
        /// reports progress and errors only through the logger and message boxes, never through a
        /// return value.
        /// </summary>
        private void DoComposite()
        {
            // Resets the state left by a previous run so that an earlier image size cannot reject
            // this run's files, and stale images are never reused as the save template.
            rawImageList.Clear();
            isSizeRefSet = false;
            refImageHeight = 0;
            refImageWidth = 0;
            // Times the whole job, including loading and saving, for the final log line and
            // message box.
            Stopwatch sw = new Stopwatch();
            sw.Reset();
            sw.Start();

            // Logs the job's settings before any work starts. The two median lines use the same
            // checkbox and first-tab test that decides, after the combine step, whether the filter
            // actually runs.
            if (isLoggingEnable)
            {
                logger.Info("Starting " + calcModeString[calculateMode] + " composite from " + srcFileStringList.Count + " files.");
                if (isExecSigmaClip)
                {
                    logger.Debug("  With SigmaClip/SigmaMedian. SigmaFactor:" + sigmaClipFactor + " Itearation:" + sigmaClipIteration);
                }
                for (int i = 0; i < srcFileStringList.Count; i++)
                {
                    logger.Debug("  Src file #" + i + ":" + srcFileStringList[i]);
                }
                if (isUseDarkS)
                {
                    logger.Debug("  With Dark Subtraction:" + darkFileName);
                }
                if(checkBoxUseMedianFilterFlat.Checked && tabControlRStacker.SelectedIndex == 0)
                {
                    logger.Debug("  With Median Filter.");
                }
                if (checkBoxIsUseMedianFilterOnZeroPoint.Checked && tabControlRStacker.SelectedIndex == 0)
                {
                    logger.Debug("  With Median Filter On Zero value point.");
                }
            }

            // Lighten and darken always take the sequential path. Average takes it only when there
            // are more files than maxReadOnceModeFileCount and sigma clipping is off. Any other
            // mode or setting loads every file at once in the branch below, so memory grows with
            // the file count there.
            if ((calculateMode == CALCULATE_MODE_LIGHTEN) ||
                (calculateMode == CALCULATE_MODE_DARKEN) ||
                ((calculateMode == CALCULATE_MODE_AVERAGE) && (srcFileStringList.Count > maxReadOnceModeFileCount) && (!isExecSigmaClip)))
            {
                // max or min calculate, or mean with many files: read and calculate one by one.

                try
                {
                    if (isLoggingEnable)
                    {
                        logger.Debug(" by Sequential Read mode.");
                    }
                    // The dark image object is created and initialized even when dark subtraction
                    // is off. Only the Load call is conditional, and its pixels are read only
                    // where isUseDarkS is checked.
                    darkRawImageS = RawImageFactory.CreateRawImage(darkFileName);
                    darkRawImageS.Initialize(this, isUseRegisteredActiveArea);
                    if (isUseDarkS)
                    {
                        int ret = 0;
                        ret = darkRawImageS.Load(darkFileName);
                        // A failed load shows a message and then throws, so the shared catch below
                        // logs it, shows the error boxes and returns before any output is written.
                        if (ret != LOAD_SUCCESS)
                        {
                            if (isLoggingEnable)
                            {
                                logger.Error("Failed to Load File:" + darkFileName);
                            }
                            MessageBox.Show(ResourceRStacker.MsgFailedToLoadFile + darkFileName, ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            throw new ApplicationException("Failed to Load File.");
                        }
                        else
                        {
                            // On this path the dark frame is loaded before any source file, so its
                            // size becomes the reference that the first source must match.
                            isSizeRefSet = true;
                            refImageWidth = darkRawImageS.ImageWidth;
                            refImageHeight = darkRawImageS.ImageHeight;
                            if (isLoggingEnable)
                            {
                                logger.Debug("Dark file has been loaded:" + darkFileName);
                                logger.Debug("Image Size Reference:" + refImageWidth + "x" + refImageHeight);
                            }
                        }
                    }

                    // File 0 is loaded before the path splits into threaded and single-threaded
                    // work. It supplies the image size, the white level, the starting pixel
                    // values, and the template later used for the CFA pattern and for SaveAs.
                    IRawImage rawSrc = RawImageFactory.CreateRawImage(srcFileStringList[0]);
                    rawSrc.Initialize(this, isUseRegisteredActiveArea);
                    int ret1 = rawSrc.Load(srcFileStringList[0]);
                    if (ret1 != LOAD_SUCCESS)
                    {
                        if (isLoggingEnable)
                        {
                            logger.Error("Failed to Load File:" + srcFileStringList[0]);
                        }
                        // errorMsgDictionary maps the loader's non-success return code to the text
                        // shown in brackets after the file name.
                        MessageBox.Show(ResourceRStacker.MsgFailedToLoadFile + srcFileStringList[0] + " : (" + errorMsgDictionary[ret1] + ")", ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        throw new ApplicationException("Failed to Load File.");
                    }
                    else
                    {
                        if (isLoggingEnable)
                        {
                            logger.Debug("Raw file has been loaded:" + srcFileStringList[0]);
                            logger.Debug(" Model : " + rawSrc.ModelName);
                        }
                    }
                    masterWidth = rawSrc.ImageWidth;
                    masterHeight = rawSrc.ImageHeight;
                    // If a dark frame set the reference, file 0 must match it exactly in both
                    // dimensions. Otherwise file 0 sets the reference that every later file is
                    // checked against.
                    if (isSizeRefSet)
                    {
                        if ((masterWidth != refImageWidth) || (masterHeight != refImageHeight))
                        {
                            if (isLoggingEnable)
                            {
                                logger.Error("Mismatch Image Size:" + srcFileStringList[0] );
                                logger.Error( " Reference Image Size : " + refImageWidth + "x" + refImageHeight);
                                logger.Error(" Load Image Size : " + rawSrc.ImageWidth + "x" + rawSrc.ImageHeight);
                            }
                            MessageBox.Show("Mismatch Image Size:" + srcFileStringList[0], ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            throw new ApplicationException("Mismatch Image Size.");
                        }
                    }
                    else
                    {
                        isSizeRefSet = true;
                        refImageHeight = masterHeight;
                        refImageWidth = masterWidth;
                        if (isLoggingEnable)
                        {
                            logger.Debug("Image Size Reference is set to:" + refImageWidth + "x" + refImageHeight);
                        }
                    }

                    // Number of pixel values per image. It is the length used for every buffer and
                    // loop below, e.g. 6000 x 4000 gives 24,000,000.
                    int pixelCount = masterWidth * masterHeight;
                    masterWhiteLevel = rawSrc.WhiteLevel;
                    // The running result starts as file 0's own pixel array. Lighten and darken
                    // then compare every later file against file 0's values rather than against
                    // zero.
                    retImageUintArrayS = rawSrc.Image8bitLeftShiftValueUintArray;
                    // On this path only file 0 is kept in rawImageList. Later images are discarded
                    // after they are combined, which keeps memory independent of the file count.
                    rawImageList.Add(rawSrc);

                    // 64-bit running sums for averaging, so adding many 32-bit pixel values cannot
                    // wrap. Only the average mode reads or writes this array.
                    ulong[] ulongArray = new ulong[pixelCount];
                    if (calculateMode == CALCULATE_MODE_AVERAGE)
                    {
                        for (int j = 0; j < pixelCount; j++)
                        {
                            ulongArray[j] = retImageUintArrayS[j];
                            // Dark subtraction clamps at zero instead of letting the unsigned
                            // value wrap. For example, a source pixel of 300 with a dark pixel of
                            // 120 adds 180, while 100 with a dark pixel of 120 adds 0.
                            if (isUseDarkS)
                                ulongArray[j] = retImageUintArrayS[j] > darkRawImageS.Image8bitLeftShiftValueUintArray[j] ? retImageUintArrayS[j] - darkRawImageS.Image8bitLeftShiftValueUintArray[j] : 0;
                        }
                    }

                    // Integer division decides whether threads are worth starting. For example, 40
                    // files on 4 threads gives 10, which must exceed
                    // MINIMUM_COUNT_START_MULTI_THREAD. Otherwise the single-threaded loop below
                    // is used.
                    if ((srcFileStringList.Count / maxThreadCount) > MINIMUM_COUNT_START_MULTI_THREAD)
                    {
                        if (isLoggingEnable)
                        {
                            logger.Debug(" by Multi Thread mode.");
                        }
                        List<Thread> threadList = new List<Thread>();
                        int lastStartFrom = 0;
                        int fileCount = srcFileStringList.Count;
                        List<string> tmpSrcFileStringList = new List<string>();
                        // Each worker gets its own zeroed buffer of pixelCount values, read back
                        // by index i after thread i finishes. The failure flag is cleared first so
                        // that a previous run's failure cannot abort this one.
                        uintArrayListS.Clear();
                        isLoadFailedS = false;
                        for (int i = 0; i < maxThreadCount; i++)
                        {
                            uintArrayListS.Add(new uint[pixelCount]);
                        }

                        // Splits the file list into contiguous ranges, starting from file 0. For
                        // 10 files on 4 threads the float products truncate to ends 2, 5 and 7,
                        // and the last thread is forced to 10. That gives files 0-1, 2-4, 5-6 and
                        // 7-9, with none skipped or repeated.
                        for (int i = 0; i < maxThreadCount; i++)
                        {
                            int ite_first = lastStartFrom;
                            int ite_end = (int)(fileCount * ((float)(i + 1) / maxThreadCount));
                            if (i == (maxThreadCount - 1))
                            {
                                // Forcing the last end to fileCount makes sure float rounding in
                                // the product can never drop the final files.
                                ite_end = fileCount;
                            }
                            tmpSrcFileStringList.Clear();
                            for (int j = ite_first; j < ite_end; j++)
                            {
                                tmpSrcFileStringList.Add(srcFileStringList[j]);
                            }
                            lastStartFrom = ite_end;
                            // ToArray builds a new array for each thread, so clearing and
                            // refilling tmpSrcFileStringList on the next pass does not change the
                            // files of a thread that has already started.
                            string[] srcFileStrings = tmpSrcFileStringList.ToArray();

                            threadList.Add(new Thread(SequentialCompositeCalculateWorker));
                            // Everything a worker needs is passed in one container object through
                            // Thread.Start. This includes a reference to this form, for the shared
                            // buffers and settings.
                            SequentialCompositeWorkerContainer threadVariables = new SequentialCompositeWorkerContainer();
                            threadVariables.mode = calculateMode;
                            threadVariables.threadNumber = i;
                            threadVariables.srcFileArray = srcFileStrings;
                            threadVariables.pixelCount = pixelCount;
                            threadVariables.rstackerObj = this;
                            if (isLoggingEnable)
                            {
                                logger.Debug("Starting Thread #" + i + " from file#" + ite_first + " to file#" + (ite_end - 1));
                            }
                            threadList[i].Start(threadVariables);
                        }
                        // Waits for the threads in start order. Polling IsAlive with Update, Sleep
                        // and Refresh, rather than a blocking Join, lets the form keep repainting
                        // while the workers run.
                        for (int i = 0; i < maxThreadCount; i++)
                        {
                            while (threadList[i].IsAlive)
                            {
                                Update();
                                Thread.Sleep(WAIT_TIME);
                                Refresh();
                            }
                            // Thread 0's buffer is copied over the result array. This replaces the
                            // file 0 pixels placed there earlier, so each later buffer is merged
                            // with the mode's own rule.
                            if (i == 0)
                            {
                                for (int j = 0; j < pixelCount; j++)
                                {
                                    retImageUintArrayS[j] = uintArrayListS[i][j];
                                }
                            }
                            else
                            {
                                switch (calculateMode)
                                {
                                    // Average merges by adding the per-thread partial values,
                                    // which are divided by the total file count once all threads
                                    // have been merged.
                                    case CALCULATE_MODE_AVERAGE:
                                        for (int j = 0; j < pixelCount; j++)
                                        {
                                            retImageUintArrayS[j] += uintArrayListS[i][j];
                                        }
                                        break;
                                    // Lighten keeps the larger value per pixel and darken the
                                    // smaller. The order in which threads are merged therefore
                                    // does not change the result for these two modes.
                                    case CALCULATE_MODE_LIGHTEN:
                                        for (int j = 0; j < pixelCount; j++)
                                        {
                                            if (retImageUintArrayS[j] < uintArrayListS[i][j])
                                            {
                                                retImageUintArrayS[j] = uintArrayListS[i][j];
                                            }
                                        }
                                        break;
                                    case CALCULATE_MODE_DARKEN:
                                        for (int j = 0; j < pixelCount; j++)
                                        {
                                            if (retImageUintArrayS[j] > uintArrayListS[i][j])
                                            {
                                                retImageUintArrayS[j] = uintArrayListS[i][j];
                                            }
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        // Checked only after every thread has been waited for and merged. A
                        // failure in any range throws into the shared catch, so nothing is saved.
                        if (isLoadFailedS)
                        {
                            throw new ApplicationException("Failed to Load File.");
                        }
                        if (calculateMode == CALCULATE_MODE_AVERAGE)
                        {
                            for (int j = 0; j < pixelCount; j++)
                            {
                                // Integer division truncates. For example, a summed 12,301 over 3
                                // files becomes 4,100.
                                retImageUintArrayS[j] = retImageUintArrayS[j] / (uint)srcFileStringList.Count;
                            }
                        }
                    }
                    else
                    {
                        if (isLoggingEnable)
                        {
                            logger.Debug(" by Single Thread mode.");
                        }
                        // With a single file there is nothing to combine. File 0's pixels are then
                        // the result, apart from the dark subtraction step below.
                        if (srcFileStringList.Count > 1)
                        {
                            // Starts at 1 because file 0 has already been loaded and placed in the
                            // running result and the sums.
                            for (int g = 1; g < srcFileStringList.Count; g++)
                            {
                                // Reuses the rawSrc variable, so the previous image is no longer
                                // referenced here and can be collected. rawImageList still holds
                                // file 0.
                                rawSrc = RawImageFactory.CreateRawImage(srcFileStringList[g]);
                                rawSrc.Initialize(this, isUseRegisteredActiveArea);
                                int ret2 = rawSrc.Load(srcFileStringList[g]);
                                if (ret2 != LOAD_SUCCESS)
                                {
                                    if (isLoggingEnable)
                                    {
                                        logger.Error("Failed to Load File:" + srcFileStringList[g]);
                                    }
                                    MessageBox.Show(ResourceRStacker.MsgFailedToLoadFile + srcFileStringList[g] + " : (" + errorMsgDictionary[ret2] + ")", ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    throw new ApplicationException("Failed to Load File.");
                                }
                                else
                                {
                                    if (isLoggingEnable)
                                    {
                                        logger.Debug("Raw file has been loaded:" + srcFileStringList[g]);
                                        logger.Debug(" Model : " + rawSrc.ModelName);
                                    }
                                }
                                // Every later file must match the reference size exactly, because
                                // the loops below index all arrays by the same pixelCount.
                                if ((rawSrc.ImageWidth != refImageWidth) || (rawSrc.ImageHeight != refImageHeight))
                                {
                                    if (isLoggingEnable)
                                    {
                                        logger.Error("Mismatch Image Size:" + srcFileStringList[g]);
                                        logger.Error(" Reference Image Size : " + refImageWidth + "x" + refImageHeight);
                                        logger.Error(" Load Image Size : " + rawSrc.ImageWidth + "x" + rawSrc.ImageHeight);
                                    }
                                    MessageBox.Show("Mismatch Image Size:" + srcFileStringList[g], ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    throw new ApplicationException("Mismatch Image Size.");
                                }
                                if (isLoggingEnable)
                                {
                                    logger.Debug(" Image Size : " + rawSrc.ImageWidth + "x" + rawSrc.ImageHeight );
                                }
                                // Pixel values of the current file, combined in place into
                                // retImageUintArrayS for lighten and darken, or into ulongArray
                                // for average.
                                uint[] retImageUintArray = rawSrc.Image8bitLeftShiftValueUintArray;
                                switch (calculateMode)
                                {
                                    case CALCULATE_MODE_LIGHTEN:
                                        for (int idx = 0; idx < pixelCount; idx++)
                                        {
                                            if (retImageUintArrayS[idx] < retImageUintArray[idx])
                                            {
                                                retImageUintArrayS[idx] = retImageUintArray[idx];
                                            }
                                        }
                                        break;
                                    case CALCULATE_MODE_DARKEN:
                                        for (int idx = 0; idx < pixelCount; idx++)
                                        {
                                            if (retImageUintArrayS[idx] > retImageUintArray[idx])
                                            {
                                                retImageUintArrayS[idx] = retImageUintArray[idx];
                                            }
                                        }
                                        break;
                                    // Average subtracts the dark frame from each file as it is
                                    // added. Pixels at or below the dark value add nothing to the
                                    // sum, while the divisor below still counts every file.
                                    case CALCULATE_MODE_AVERAGE:
                                        for (int idx = 0; idx < pixelCount; idx++)
                                        {
                                            if (isUseDarkS)
                                            {
                                                if (retImageUintArray[idx] > darkRawImageS.Image8bitLeftShiftValueUintArray[idx])
                                                {
                                                    ulongArray[idx] += retImageUintArray[idx] - darkRawImageS.Image8bitLeftShiftValueUintArray[idx];
                                                }
                                            }
                                            else
                                            {
                                                ulongArray[idx] += retImageUintArray[idx];
                                            }
                                        }
                                        break;
                                }
                                // Repaints the form after each file so the window stays responsive
                                // during a long single-threaded run.
                                Refresh();
                            }
                            if (calculateMode == CALCULATE_MODE_AVERAGE)
                            {
                                for (int idx = 0; idx < pixelCount; idx++)
                                {
                                    // Worked example: three files whose pixel reads 4000, 4100 and
                                    // 4200 sum to 12,300, and dividing by 3 gives 4100. The mean
                                    // of 32-bit values always fits back into a uint.
                                    retImageUintArrayS[idx] = (uint)(ulongArray[idx] / (uint)srcFileStringList.Count);
                                }
                            }
                            else
                            {
                                // Lighten and darken subtract the dark frame once, after the
                                // maximum or minimum has been found, with the same clamp at zero
                                // used for averaging.
                                if (isUseDarkS)
                                {
                                    for (int idx = 0; idx < pixelCount; idx++)
                                    {
                                        if (retImageUintArrayS[idx] > darkRawImageS.Image8bitLeftShiftValueUintArray[idx])
                                        {
                                            retImageUintArrayS[idx] -= darkRawImageS.Image8bitLeftShiftValueUintArray[idx];
                                        }
                                        else
                                        {
                                            retImageUintArrayS[idx] = 0;
                                        }
                                    }
                                }
                                
                            }
                            if (isLoggingEnable)
                            {
                                logger.Debug("calculate done.");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // One catch covers every load, size and merge failure on the sequential path.
                    // It logs, shows the generic text, the message and the stack trace in three
                    // boxes, and returns before the filter and save steps.
                    if (isLoggingEnable)
                    {
                        logger.Error(ex.Message);
                        logger.Error(ex.StackTrace);
                    }
                    MessageBox.Show("ERROR Occured", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    MessageBox.Show(ex.StackTrace, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    sw.Stop();
                    return;
                }
            }
            else
            {
                try
                {
                    if (isLoggingEnable)
                    {
                        logger.Debug(" by All Read mode.");
                    }
                    // Loads every source image into rawImageList, in list order, before any pixel
                    // is combined. The first image sets the size reference that all the others
                    // must match.
                    for (int i = 0; i < srcFileStringList.Count; i++)
                    {
                        IRawImage raw = RawImageFactory.CreateRawImage(srcFileStringList[i]);
                        raw.Initialize(this, isUseRegisteredActiveArea);
                        int ret = raw.Load(srcFileStringList[i]);
                        if (ret != LOAD_SUCCESS)
                        {
                            if (isLoggingEnable)
                            {
                                logger.Error("Failed to Load File:" + srcFileStringList[i]);
                            }
                            MessageBox.Show(ResourceRStacker.MsgFailedToLoadFile + srcFileStringList[i] + " : (" + errorMsgDictionary[ret] + ")", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            throw new ApplicationException("Failed to Load File.");
                        }
                        else
                        {
                            if (isLoggingEnable)
                            {
                                logger.Debug("Load File:" + srcFileStringList[i]);
                                logger.Debug(" Model : " + raw.ModelName);
                            }

                        }
                        if (isSizeRefSet)
                        {
                            if ((raw.ImageWidth != refImageWidth) || (raw.ImageHeight != refImageHeight))
                            {
                                if (isLoggingEnable)
                                {
                                    logger.Error("Mismatch Image Size:" + srcFileStringList[i] );
                                    logger.Error(" Reference Image Size : " + refImageWidth + "x" + refImageHeight);
                                    logger.Error(" Load Image Size : " + raw.ImageWidth + "x" + raw.ImageHeight);
                                }
                                MessageBox.Show("Mismatch Image Size : " + srcFileStringList[i], ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                throw new ApplicationException("Mismatch Image Size.");
                            }
                        }
                        else
                        {
                            isSizeRefSet = true;
                            refImageHeight = raw.ImageHeight;
                            refImageWidth = raw.ImageWidth;
                            if (isLoggingEnable)
                            {
                                logger.Debug("Image Size Reference is set :" + refImageWidth + "x" + refImageHeight);
                            }
                        }
                        rawImageList.Add(raw);
                    }

                    // On this path the dark frame is loaded after the sources and is checked
                    // against the size reference set by the first source file.
                    darkRawImageS = RawImageFactory.CreateRawImage(darkFileName);
                    darkRawImageS.Initialize(this, isUseRegisteredActiveArea);
                    if (isUseDarkS)
                    {
                        int ret = darkRawImageS.Load(darkFileName);
                        if (ret != LOAD_SUCCESS)
                        {
                            if (isLoggingEnable)
                            {
                                logger.Error("Failed to Load File : " + darkFileName);
                            }
                            MessageBox.Show(ResourceRStacker.MsgFailedToLoadFile + darkFileName + " : (" + errorMsgDictionary[ret] + ")", ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            throw new ApplicationException("Failed to Load File.");
                        }
                        else
                        {
                            if (isLoggingEnable)
                            {
                                logger.Debug("Load Dark File:" + darkFileName);
                                logger.Debug(" Model : " + darkRawImageS.ModelName);
                            }
                        }
                        if ((darkRawImageS.ImageWidth != refImageWidth) || (darkRawImageS.ImageHeight != refImageHeight))
                        {
                            if (isLoggingEnable)
                            {
                                logger.Error("Mismatch Image Size : " + darkFileName);
                                logger.Error(" Reference Image Size : " + refImageWidth + "x" + refImageHeight);
                                logger.Error(" Load Image Size : " + darkRawImageS.ImageWidth + "x" + darkRawImageS.ImageHeight);
                            }
                            MessageBox.Show("Mismatch Image Size : " + darkFileName, ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            throw new ApplicationException("Mismatch Image Size.");
                        }
                        if (isLoggingEnable)
                        {
                            logger.Debug(" Image Size : " + darkRawImageS.ImageWidth + "x" + darkRawImageS.ImageHeight);
                        }
                    }

                    // Combining only starts with at least two loaded images. With one image, the
                    // result buffer is not rebuilt here, and the steps below use whatever
                    // retImageUintArrayS already holds.
                    if (rawImageList.Count > 1)
                    {
                        // rest process for calculate.
                        List<uint[]> imageUintArrayList = new List<uint[]>();
                        // Collects one pixel array per image, in file order. The same list is
                        // handed to every worker.
                        for (int i = 0; i < rawImageList.Count; i++)
                        {
                            imageUintArrayList.Add(rawImageList[i].Image8bitLeftShiftValueUintArray);
                        }

                        masterWidth = rawImageList[0].ImageWidth;
                        masterHeight = rawImageList[0].ImageHeight;
                        int pixelCount = masterWidth * masterHeight;
                        masterWhiteLevel = rawImageList[0].WhiteLevel;
                        // A fresh result buffer is allocated before the workers start. It is then
                        // read by the filter and save steps once all workers have finished.
                        retImageUintArrayS = new uint[pixelCount];
                        int listcount = imageUintArrayList.Count;
                        if (isLoggingEnable)
                        {
                            logger.Debug(" by Multi Thread mode by pixel count dividing.");
                        }
                        List<Thread> threadList = new List<Thread>();
                        int lastStartFrom = 0;
                        // Splits pixel indices, not files, into contiguous ranges. For 1000 pixels
                        // on 3 threads the ends truncate to 333 and 666, and the last is forced to
                        // 1000, giving pixels 0-332, 333-665 and 666-999.
                        for (int i = 0; i < maxThreadCount; i++)
                        {
                            int ite_first = lastStartFrom;
                            int ite_end = (int)(pixelCount * ((float)(i + 1) / maxThreadCount));
                            if (i == (maxThreadCount - 1))
                            {
                                ite_end = pixelCount;
                            }

                            threadList.Add(new Thread(compositeCalculateWorker));
                            CompositeWorkerContainer threadVariables = new CompositeWorkerContainer();
                            threadVariables.uintList = imageUintArrayList;
                            threadVariables.startIndex = ite_first;
                            threadVariables.endIndex = ite_end;
                            threadVariables.mode = calculateMode;
                            threadVariables.threadNumber = i;
                            if (isLoggingEnable)
                            {
                                logger.Debug("Starting Thread #" + i + " to calculate from pixel#" + ite_first + " to pixel#" + (ite_end - 1));
                            }
                            threadList[i].Start(threadVariables);
                            lastStartFrom = ite_end;
                        }
                        for (int i = 0; i < maxThreadCount; i++)
                        {
                            // Same responsive wait as the sequential path. Here there is no merge
                            // step, since each worker is given its own separate range of pixels.
                            while (threadList[i].IsAlive)
                            {
                                Update();
                                Thread.Sleep(WAIT_TIME);
                                Refresh();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Same reporting as the sequential catch. It returns, so a failed load or size
                    // mismatch never reaches the save step.
                    if (isLoggingEnable)
                    {
                        logger.Error(ex.Message);
                        logger.Error(ex.StackTrace);
                    }
                    MessageBox.Show("ERROR Occured", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    MessageBox.Show(ex.StackTrace, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    sw.Stop();
                    return;
                }
            }

            try
            {
                // The median filter runs only when its checkbox is set and the first tab is
                // selected. It uses the CFA pattern and repeat dimensions of the first source
                // image, because the result has that image's mosaic layout.
                if(checkBoxUseMedianFilterFlat.Checked && tabControlRStacker.SelectedIndex == 0)
                {
                    if (isLoggingEnable)
                    {
                        logger.Debug("Starting to calculate MedianFilter.");
                    }
                    IImageFilter mf = new ImageFilterRawMedian();
                    retImageUintArrayS = mf.ApplyFilter(retImageUintArrayS, masterWidth, masterHeight, rawImageList[0].CfaPattern, rawImageList[0].CfaRepeatPatternDim[0], rawImageList[0].CfaRepeatPatternDim[1], medianFilterParam);
                    mf = null;
                }
                else if (checkBoxIsUseMedianFilterOnZeroPoint.Checked && tabControlRStacker.SelectedIndex == 0)
                {
                    if (isLoggingEnable)
                    {
                        logger.Debug("Starting to calculate MedianFilter on Zero value pixel.");
                    }
                    IImageFilter mf = new ImageFilterRawMedian();
                    // Same filter and arguments as the branch above; the only difference is the
                    // extra bit ORed into medianFilterParam.
                    retImageUintArrayS = mf.ApplyFilter(retImageUintArrayS, masterWidth, masterHeight, rawImageList[0].CfaPattern, rawImageList[0].CfaRepeatPatternDim[0], rawImageList[0].CfaRepeatPatternDim[1], medianFilterParam | 0x10000000u);
                    mf = null;
                }
                // The color split runs only when its checkbox is both checked and enabled, and
                // then writes three files instead of one.
                if (checkBoxIsSplitColor.Checked && checkBoxIsSplitColor.Enabled)
                {
                    if (isLoggingEnable)
                    {
                        logger.Debug("Starting to output 3 files by each color.");
                    }
                    // Splits the result into per-color arrays using the same CFA pattern as the
                    // filter. The arrays are picked by the COLOR_RED, COLOR_GREEN and COLOR_BLUE
                    // indices.
                    List<uint[]> splitUintArray = SplitColorArray(retImageUintArrayS, masterWidth, masterHeight, rawImageList[0].CfaPattern, rawImageList[0].CfaRepeatPatternDim[0], rawImageList[0].CfaRepeatPatternDim[1]);
                    uint[] arrayRch = splitUintArray[COLOR_RED];
                    uint[] arrayGch = splitUintArray[COLOR_GREEN];
                    uint[] arrayBch = splitUintArray[COLOR_BLUE];
                    int retSave = 0;
                    // Each color is saved through the first source image as a template, to
                    // outputFileName entries 0, 1 and 2. A non-zero return shows an error, but the
                    // remaining saves still run.
                    retSave = rawImageList[0].SaveAs(outputFileName[0], arrayRch);
                    if (retSave != 0)
                    {
                        logger.Error("Error occured to create a new file. Error code:" + retSave);
                        MessageBox.Show(ResourceRStacker.MsgErrorOccureNewFile + retSave, ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    retSave = rawImageList[0].SaveAs(outputFileName[1], arrayGch);
                    if (retSave != 0)
                    {
                        logger.Error("Error occured to create a new file. Error code:" + retSave);
                        MessageBox.Show(ResourceRStacker.MsgErrorOccureNewFile + retSave, ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    retSave = rawImageList[0].SaveAs(outputFileName[2], arrayBch);
                    if (retSave != 0)
                    {
                        logger.Error("Error occured to create a new file. Error code:" + retSave);
                        MessageBox.Show(ResourceRStacker.MsgErrorOccureNewFile + retSave, ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    if (isLoggingEnable)
                    {
                        logger.Debug("Starting to output a new file:" + outputFileName[0]);
                    }
                    int retSave = 0;
                    // The single result is written through the first loaded image to
                    // outputFileName[0]. A non-zero code is reported but not thrown, so the finish
                    // message still appears.
                    retSave = rawImageList[0].SaveAs(outputFileName[0], retImageUintArrayS);
                    if (retSave != 0)
                    {
                        logger.Error("Error occured to create a new file. Error code:" + retSave);
                        MessageBox.Show(ResourceRStacker.MsgErrorOccureNewFile + retSave, ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                // Drops the loaded images and forces a collection so that the large pixel arrays
                // are released once the job is done.
                rawImageList.Clear();
                System.GC.Collect();
                sw.Stop();
                if (isLoggingEnable)
                {
                    // Elapsed milliseconds are converted to seconds for display. For example,
                    // 12340 ms shows as 12.34 with the "F" fixed-point format.
                    logger.Info("Finished to composite. " + (sw.ElapsedMilliseconds/1000f).ToString("F") + "sec elapsed.");
                }
                MessageBox.Show(ResourceRStacker.MsgFinished + "\n" + (sw.ElapsedMilliseconds / 1000f).ToString("F") + ResourceRStacker.MsgElapsedTime, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Catches exceptions from filtering, color splitting and saving. It reports them
                // the same way as the earlier stages; no return is needed because this is the end
                // of the method.
                if (isLoggingEnable)
                {
                    logger.Error(ex.Message);
                    logger.Error(ex.StackTrace);
                }
                MessageBox.Show("ERROR Occured", ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                MessageBox.Show(ex.Message, ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                MessageBox.Show(ex.StackTrace, ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                sw.Stop();
            }
        }
    }
}
