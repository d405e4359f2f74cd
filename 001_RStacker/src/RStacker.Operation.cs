/*
 * Calibrates a batch of raw image files with an optional dark frame and a flat field, and holds
 * the form's event handlers that collect the file names, folders and switches the batch reads.
 * DoApply loads the dark and flat raw images through RawImageFactory and checks that their sizes
 * match. It splits the flat into colour planes by its CFA pattern and normalizes them into double
 * arrays kept in form fields. It then divides the source file list among worker threads that each
 * run applyCalculateWorker on an ApplyWorkerContainer. The handlers only write form fields and
 * enable or disable controls, so they must run before DoApply reads those fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using log4net;
using log4net.Config;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using log4net.Core;


using com.bridenia.RStacker.RawImage;
using com.bridenia.RStacker.Normalization;

namespace com.bridenia.RStacker
{
    /// <summary>
    /// Operation Class
    /// RStackerメインルーチンクラス
    /// </summary>
    /// <remarks>RStacker 運用クラス</remarks>
    ////////////////////////////////////////////

    public partial class RStacker : Form, IHost
    {
        //  Apply Processing
        private void DoApply()
        {
            // Clear the image size reference before anything loads. The first file that loads
            // successfully sets it, whether that is the dark or the flat, and every later file is
            // compared against it.
            isSizeRefSet = false;
            refImageHeight = 0;
            refImageWidth = 0;

            // The stopwatch times the whole run, from loading the dark to the last worker
            // finishing; the result is shown in the final message box and the log.
            Stopwatch sw = new Stopwatch();
            sw.Reset();

            //measure the time
            sw.Start();

            // clear out the RawImageList
            rawImageList.Clear();

            // Holds the status code from each Load call. It is compared against LOAD_SUCCESS and,
            // on failure, used as the key into errorMsgDictionary for the message box text.
            int ret;
            // Record the run settings before any work starts, so the log shows what was asked for
            // even when a load fails later.
            if (isLoggingEnable)
            {
                logger.Info("Starting apply to " + srcFileStringList.Count.ToString() + " files.");
                // Log each source file with its index in srcFileStringList. These are the same
                // indexes that appear in the per-thread range messages further down.
                for (int i = 0; i < srcFileStringList.Count; i++)
                {
                    logger.Debug("  Src file #" + i.ToString() + ":" + srcFileStringList[i]);
                }
                if (isUseDarkS)
                {
                    logger.Debug("  With Dark Subtraction:" + darkFileName);
                }
                if (isFlatFieldingApply)
                {
                    logger.Debug("  With Flat Fielding.");
                    if (isFlatFieldingPerColorFileApply)
                    {
                        logger.Debug("   R Master Flat file:" + fileNameStringFlatFileApply);
                        logger.Debug("   G Master Flat file:" + fileNameStringFlatGFileApply);
                        logger.Debug("   B Master Flat file:" + fileNameStringFlatBFileApply);
                    }
                    else
                    {
                        logger.Debug("   Master Flat file:" + fileNameStringFlatFileApply);
                    }
                }
                // The median filter line is logged only when its check box is ticked and tab index
                // 2 is the selected tab. The workers themselves receive isUseMedianFilterApply.
                if((checkBoxIsUseMedianFilterApply.Checked)&&(tabControlRStacker.SelectedIndex == 2))
                {
                    logger.Debug("  With Median Filter.");
                }
            }

            // Each failure inside this block shows its own message box and then throws
            // ApplicationException. The catch at the end reports that again and skips the rest of
            // the run, including the finished message.
            try
            {
                // The dark image object is created from darkFileName and initialized even when
                // dark subtraction is off. It is kept in darkRawImageS, a form field, and pixel
                // data is read into it only when isUseDarkS is set.
                darkRawImageS = RawImageFactory.CreateRawImage(darkFileName);//for MT
                darkRawImageS.Initialize(this, isUseRegisteredActiveArea);

                if (isUseDarkS)
                {
                    ret = darkRawImageS.Load(darkFileName);//for MT

                    // Any code other than LOAD_SUCCESS stops the run. The message box appends the
                    // text that errorMsgDictionary holds for that code.
                    if (ret != LOAD_SUCCESS)
                    {
                        if (isLoggingEnable)
                        {
                            logger.Error("Failed to Load File:" + darkFileName);
                        }
                        MessageBox.Show(
                            ResourceRStacker.MsgFailedToLoadFile + darkFileName 
                            + " : (" + errorMsgDictionary[ret] + ")",
                            "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Throwing here sends control to the catch block, so no flat is loaded and
                        // no worker is started.
                        throw new ApplicationException("Failed to Load File.");
                    }
                    else
                    {
                        //Set reference of Image Sizes
                        isSizeRefSet = true;
                        // The dark frame becomes the size reference, so the flat loaded next must
                        // have exactly this width and height.
                        refImageWidth = darkRawImageS.ImageWidth;
                        refImageHeight = darkRawImageS.ImageHeight;

                        if (isLoggingEnable)
                        {
                            logger.Debug("Dark file has been loaded:" + darkFileName);
                            logger.Debug(" Model : " + darkRawImageS.ModelName);
                            logger.Debug("Image Size Reference is set :" + refImageWidth.ToString() + "x" + refImageHeight.ToString());
                        }
                    }
                }

                //Load Flat field Raw image File
                IRawImage fFlatRawImage = RawImageFactory.CreateRawImage(fileNameStringFlatFileApply);
                // The flat image object is created and initialized whether or not flat fielding is
                // on. Nothing is read from the file unless isFlatFieldingApply is true.
                fFlatRawImage.Initialize(this, isUseRegisteredActiveArea);

                // Everything inside this branch exists to produce the three normalized flat planes
                // (flatRedDoubleArrayS, flatGreenDoubleArrayS and flatBlueDoubleArrayS) that are
                // passed to the workers.
                if (isFlatFieldingApply)
                {
                    ret = fFlatRawImage.Load(fileNameStringFlatFileApply);
                    if (ret != LOAD_SUCCESS)
                    {
                        if (isLoggingEnable)
                        {
                            logger.Error("Failed to Load File:" + fileNameStringFlatFileApply);
                        }
                        MessageBox.Show(
                            ResourceRStacker.MsgFailedToLoadFile + fileNameStringFlatFileApply,
                            ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        throw new ApplicationException("Failed to Load File.");
                    }
                    else if (isLoggingEnable)
                    {
                        logger.Debug("Flat Raw file has been Loaded :" + fileNameStringFlatFileApply);
                        logger.Debug(" Model : " + fFlatRawImage.ModelName);
                    }


                    //Compare and Check Reference Image Size
                    if (isSizeRefSet) //Dark file was loaded
                    {
                        // With a dark loaded, the flat must match its size in both dimensions. For
                        // example, a 6000x4000 dark with a 6016x4000 flat stops the run here.
                        if ((fFlatRawImage.ImageWidth != refImageWidth) //Mismatch Image Dimension Height Width
                            || (fFlatRawImage.ImageHeight != refImageHeight))
                        {
                            if (isLoggingEnable)
                            {
                                logger.Error("Mismatch Image Size : " + fileNameStringFlatFileApply);
                                logger.Error(" Reference Image Size : " + refImageWidth.ToString() + "x" + refImageHeight.ToString());
                                logger.Error(" Load Image Size : " + fFlatRawImage.ImageWidth.ToString() + "x" + fFlatRawImage.ImageHeight.ToString());
                            }
                            MessageBox.Show(
                                "Mismatch Image Size : " + fileNameStringFlatFileApply,
                                ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            throw new ApplicationException("Mismatch Image Size.");
                        }
                    }
                    else //Dark file was not loaded
                    {
                        // Without a dark, the main flat supplies the size reference. The
                        // per-colour G and B flat files are then checked against it.
                        isSizeRefSet = true;
                        refImageHeight = fFlatRawImage.ImageHeight;
                        refImageWidth = fFlatRawImage.ImageWidth;
                        if (isLoggingEnable)
                        {
                            logger.Debug("Image Size Reference is set :" + refImageWidth.ToString() + "x" + refImageHeight.ToString());
                        }
                    }

                    //Retrieve CFA information
                    byte[] aCfaPat = fFlatRawImage.CfaPattern;
                    // Element 0 of CfaRepeatPatternDim is passed as the horizontal repeat and
                    // element 1 as the vertical repeat. Both go with the pattern bytes to
                    // SplitColorArray.
                    int cfaX = fFlatRawImage.CfaRepeatPatternDim[0];
                    int cfaY = fFlatRawImage.CfaRepeatPatternDim[1];

                    // W, H and the CFA layout come from the main flat alone. They are reused for
                    // splitting the G and B flats and for normalization, which is why those files
                    // must match the reference size.
                    int W = fFlatRawImage.ImageWidth;
                    int H = fFlatRawImage.ImageHeight;

                    // In per-colour mode each channel comes from a different file. The red plane
                    // comes from the main flat, the green plane from the G file and the blue plane
                    // from the B file. From each file only the plane of its own colour is kept.
                    if (isFlatFieldingPerColorFileApply)
                    {
                        //Get R processed data
                        flatRedUintArrayS = SplitColorArray(fFlatRawImage.Image8bitLeftShiftValueUintArray, W, H, aCfaPat, cfaX, cfaY)[COLOR_RED];

                        //Load Flat Gref field Raw image File
                        IRawImage fFlatGRawImage = RawImageFactory.CreateRawImage(fileNameStringFlatGFileApply);
                        // The G flat goes through the same create, Initialize and Load sequence as
                        // the main flat, using the same active-area setting.
                        fFlatGRawImage.Initialize(this, isUseRegisteredActiveArea);
                        ret = fFlatGRawImage.Load(fileNameStringFlatGFileApply);

                        // A failed G load stops the run before its size is checked or its green
                        // plane is split.
                        if (ret != LOAD_SUCCESS)
                        {
                            if (isLoggingEnable)
                            {
                                logger.Error("Failed to Load File:" + fileNameStringFlatGFileApply);
                            }
                            MessageBox.Show(
                                ResourceRStacker.MsgFailedToLoadFile + fileNameStringFlatGFileApply 
                                + " : (" + errorMsgDictionary[ret] + ")", 
                                "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            throw new ApplicationException("Failed to Load File.");
                        }
                        else
                        {
                            if (isLoggingEnable)
                            {
                                logger.Debug("Flat (Green) Raw file has been Loaded :" + fileNameStringFlatGFileApply);
                                logger.Debug(" Model : " + fFlatGRawImage.ModelName);
                            }
                            //Compare and Check Image size
                            if ((fFlatGRawImage.ImageWidth != refImageWidth) //Mismatch Image Dimension Height Width
                                || (fFlatGRawImage.ImageHeight != refImageHeight))
                            {
                                // A G flat whose size differs from the reference is refused. Its
                                // plane is split with the main flat's W, H and CFA pattern, so it
                                // must have the same size.
                                if (isLoggingEnable)
                                {
                                    logger.Error("Mismatch Image Size : " + fileNameStringFlatGFileApply);
                                    logger.Error(" Reference Image Size : " + refImageWidth.ToString() + "x" + refImageHeight.ToString());
                                    logger.Error(" Load Image Size : " + fFlatGRawImage.ImageWidth.ToString() + "x" + fFlatGRawImage.ImageHeight.ToString());
                                }
                                MessageBox.Show(
                                    "Mismatch Image Size : " + fileNameStringFlatGFileApply,
                                    ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                throw new ApplicationException("Mismatch Image Size.");
                            }
                        }

                        //Green
                        flatGreenUintArrayS = SplitColorArray(fFlatGRawImage.Image8bitLeftShiftValueUintArray, W, H, aCfaPat, cfaX, cfaY)[COLOR_GREEN];

                        //Load Flat Blue field Raw image File
                        IRawImage fFlatBRawImage = RawImageFactory.CreateRawImage(fileNameStringFlatBFileApply);
                        // The B flat goes through the same steps as the G flat. Only its blue
                        // plane is kept, after the same size check against the reference.
                        fFlatBRawImage.Initialize(this, isUseRegisteredActiveArea);
                        ret = fFlatBRawImage.Load(fileNameStringFlatBFileApply);
                        if (ret != LOAD_SUCCESS)
                        {
                            if (isLoggingEnable)
                            {
                                logger.Error("Failed to Load File:" + fileNameStringFlatBFileApply);
                            }
                            MessageBox.Show(
                                ResourceRStacker.MsgFailedToLoadFile + fileNameStringFlatBFileApply
                                + " : (" + errorMsgDictionary[ret] + ")", 
                                "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            throw new ApplicationException("Failed to Load File.");
                        }
                        else
                        {
                            if (isLoggingEnable)
                            {
                                logger.Debug("Flat(Blue) Raw file has been Loaded :" + fileNameStringFlatBFileApply);
                                logger.Debug(" Model : " + fFlatBRawImage.ModelName);
                            }
                            //Compare and Check Reference Image Size
                            if ((fFlatBRawImage.ImageWidth != refImageWidth) //Mismatch Image Dimension Height Width
                                || (fFlatBRawImage.ImageHeight != refImageHeight))
                            {
                                if (isLoggingEnable)
                                {
                                    logger.Error("Mismatch Image Size : " + fileNameStringFlatBFileApply);
                                    logger.Error(" Reference Image Size : " + refImageWidth.ToString() + "x" + refImageHeight.ToString());
                                    logger.Error(" Load Image Size : " + fFlatBRawImage.ImageWidth.ToString() + "x" + fFlatBRawImage.ImageHeight.ToString());
                                }
                                MessageBox.Show(
                                    "Mismatch Image Size : " + fileNameStringFlatBFileApply, 
                                    ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                throw new ApplicationException("Mismatch Image Size.");
                            }
                        }

                        //Get B processed data
                        flatBlueUintArrayS = SplitColorArray(fFlatBRawImage.Image8bitLeftShiftValueUintArray, W, H, aCfaPat, cfaX, cfaY)[COLOR_BLUE];

                    }
                    else //through
                    {
                        // With a single flat, all three planes come from one split of the same
                        // file.
                        List<uint[]> lflat = SplitColorArray(fFlatRawImage.Image8bitLeftShiftValueUintArray, W, H, aCfaPat, cfaX, cfaY);

                        flatRedUintArrayS = lflat[COLOR_RED];
                        flatGreenUintArrayS = lflat[COLOR_GREEN];
                        flatBlueUintArrayS = lflat[COLOR_BLUE];
                    }

                    //
                    //Normalization process
                    //

                    double normalizationConstant = 0;

                    // The normalization method follows flatStdMode. Average is called with a
                    // constant of 0, percentile with flatStdPercentile, and abs with flatStdAbs.
                    INormalization normalization;
                    switch (flatStdMode)
                    {
                        case FLAT_STD_MODE_AVERAGE: normalization = new Normalization.NormalizationAverage();
                            break;
                        case FLAT_STD_MODE_PERCENTILE: normalization = new Normalization.NormalizationPercentile();
                            normalizationConstant = flatStdPercentile;
                            break;
                        case FLAT_STD_MODE_ABS: normalization = new Normalization.NormalizationAbs();
                            normalizationConstant = flatStdAbs;
                            break;
                        // An unknown mode falls back to averaging with a constant of 0, so a
                        // normalization object is always assigned before use.
                        default: normalization = new Normalization.NormalizationAverage();
                            break;
                    }
                    // The same normalization object and constant are applied to each channel
                    // separately, so each plane is scaled by its own statistic rather than by a
                    // shared one.
                    flatRedDoubleArrayS = normalization.Normalize(flatRedUintArrayS, W, H, normalizationConstant);
                    flatGreenDoubleArrayS = normalization.Normalize(flatGreenUintArrayS, W, H, normalizationConstant);
                    flatBlueDoubleArrayS = normalization.Normalize(flatBlueUintArrayS, W, H, normalizationConstant);
                    
                    // Dropping the normalizer and the uint planes leaves only the double planes
                    // referenced, so the GC.Collect below can reclaim the integer copies before
                    // the workers allocate their own images.
                    normalization = null;

                    //Clear GC
                    flatRedUintArrayS = null;
                    flatGreenUintArrayS = null;
                    flatBlueUintArrayS = null;
                }


                // Called whether or not flat fielding ran, just before the worker images are
                // allocated.
                GC.Collect();
                //
                // Preparation of the Multhread execution
                //
                List<Thread> workerThreadList = new List<Thread>();
                // cidx is the first source index not yet given to a thread. It advances to each
                // thread's end index.
                int cidx = 0;

                // Threads are used only when more than two source files are queued and
                // maxThreadCount is not 1. Otherwise the whole list runs on the calling thread.
                if ((maxThreadCount != 1) && (srcFileStringList.Count > 2))
                {
                    if (isLoggingEnable)
                    {
                        logger.Debug("by Multi Thread calculation.");
                    }
                    // The number of threads is capped at the file count, so no thread gets an
                    // empty range. For example, 3 files with maxThreadCount 8 give 3 threads with
                    // one file each.
                    int threadnum = maxThreadCount;
                    if (srcFileStringList.Count < threadnum)
                    {
                        threadnum = srcFileStringList.Count;
                    }

                    for (int th = 0; th < threadnum; th++)
                    {
                        int startidx = cidx;

                        // The end index is the proportional share of the list, truncated to an
                        // int. For 10 files and 4 threads the ends are 2, 5, 7 and then 10, so the
                        // threads get 2, 3, 2 and 3 files.
                        int endidx = (int)((float)srcFileStringList.Count * ((float)(th + 1) / (float)threadnum));

                        // The last thread always ends at Count, so no file is lost to float
                        // truncation at the end of the list.
                        if (th == (threadnum - 1))
                        {
                            endidx = srcFileStringList.Count;
                        }

                        // Each worker thread runs applyCalculateWorker, and the container passed
                        // to Start is its only argument.
                        workerThreadList.Add(new Thread(
                            new ParameterizedThreadStart(applyCalculateWorker)));
                        ApplyWorkerContainer awcont = new ApplyWorkerContainer();

                        // Each container gets its own copy of its slice of the source names. Later
                        // changes to srcFileStringList do not reach the running threads.
                        awcont.SrcRawFileNameArray = new string[endidx - startidx];

                        srcFileStringList.CopyTo(startidx, awcont.SrcRawFileNameArray, 0, (endidx - startidx));

                        //New File Name List
                        awcont.newFileNameArray = new string[endidx - startidx];

                        // Output names are copied with the same start index and length as the
                        // source names. applyNewFileNames must therefore have at least as many
                        // entries as srcFileStringList, in the same order.
                        applyNewFileNames.CopyTo(startidx, awcont.newFileNameArray, 0, (endidx - startidx));

                        //Normalization
                        awcont.flatRedDoubleArray = flatRedDoubleArrayS;
                        // The containers hold references to the same normalized flat arrays, not
                        // copies. Every thread reads the same three planes, which stay null if
                        // flat fielding is off.
                        awcont.flatGreenDoubleArray = flatGreenDoubleArrayS;
                        awcont.flatBlueDoubleArray = flatBlueDoubleArrayS;


                        //
                        awcont.isUseFlat = isFlatFieldingApply;
                        // The flat and median switches are read once per thread from the form
                        // fields. Changing them while threads run does not affect containers
                        // already built.
                        awcont.isUseMedianFilter = isUseMedianFilterApply;
                        awcont.medianFilterParam = medianFilterParam;

                        // The worker gets the form as its IHost.
                        awcont.iHost = this;

                        if (isLoggingEnable)
                        {
                            logger.Debug("Starting Thread #" + th.ToString()
                                + " to calculate from file#" + startidx.ToString()
                                + " to file#" + (endidx - 1).ToString());
                        }

                        // Each thread starts as soon as its container is filled, so early threads
                        // are already working while later ranges are still being prepared.
                        workerThreadList[th].Start(awcont);
                        // The next thread's range starts where this one ended, so the ranges do
                        // not overlap.
                        cidx = endidx;

                    }

                    // Threads are waited on in start order. A thread that finished early is passed
                    // over at once when its turn comes.
                    for (int th = 0; th < threadnum; th++)
                    {
                        while (workerThreadList[th].IsAlive)
                        {
                            // DoApply holds the UI thread while it waits. Refresh repaints the
                            // form between sleeps of WAIT_TIME so the window still redraws during
                            // a long run.
                            Thread.Sleep(WAIT_TIME);
                            Refresh();
                        }
                    }
                }
                else// single thread
                {
                    if (isLoggingEnable)
                    {
                        logger.Debug("by Single Thread calculation.");
                    }
                    // The single-thread path passes the whole source list and the whole output
                    // list in one container.
                    ApplyWorkerContainer awcont = new ApplyWorkerContainer();

                    awcont.SrcRawFileNameArray = new string[srcFileStringList.Count];

                    srcFileStringList.CopyTo(0, awcont.SrcRawFileNameArray, 0, srcFileStringList.Count);

                    // New File Name List
                    awcont.newFileNameArray = new string[srcFileStringList.Count];
                    // This copies srcFileStringList.Count names, so applyNewFileNames needs at
                    // least that many entries or CopyTo throws and the catch block reports it.
                    applyNewFileNames.CopyTo(0, awcont.newFileNameArray, 0, srcFileStringList.Count);

                    awcont.isUseFlat = isFlatFieldingApply;
                    awcont.isUseMedianFilter = isUseMedianFilterApply;
                    awcont.medianFilterParam = medianFilterParam;

                    awcont.flatRedDoubleArray = flatRedDoubleArrayS;
                    awcont.flatGreenDoubleArray = flatGreenDoubleArrayS;
                    awcont.flatBlueDoubleArray = flatBlueDoubleArrayS;

                    awcont.iHost = this;

                    // Called directly on this thread, so the form is not refreshed until the whole
                    // batch returns.
                    applyCalculateWorker(awcont);
                }
                //clear
                rawImageList.Clear();
                // The run is over at this point, so the collection frees what the loaded images
                // and workers left behind.
                GC.Collect();

                // Stopped only after every worker has finished, so the elapsed time covers the
                // whole batch.
                sw.Stop(); //Stopwatch

                if (isLoggingEnable)
                {
                    // Milliseconds become seconds with the fixed-point format. With two decimals,
                    // for example, 12345 ms is logged as 12.35 sec.
                    logger.Info("Finished to apply. " + ((float)sw.ElapsedMilliseconds / 1000f).ToString("F") + "sec elapsed.");
                }
                MessageBox.Show(
                    ResourceRStacker.MsgFinished + "\n" + ((float)sw.ElapsedMilliseconds / 1000f).ToString("F") + ResourceRStacker.MsgElapsedTime,
                    "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
            catch (Exception ex)
            {
                // Any exception in the run ends up here, including the ApplicationException thrown
                // after a load or size failure. In that case the user sees the specific message
                // first and then these.
                if (isLoggingEnable)
                {
                    logger.Error(ex.Message);
                    logger.Error(ex.StackTrace);
                }
                // Three boxes follow one after another: a generic notice, the exception message
                // and the stack trace.
                MessageBox.Show(
                    "ERROR Occured", 
                    ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                MessageBox.Show(
                    ex.Message, 
                    ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                MessageBox.Show(
                    ex.StackTrace, 
                    ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The stopwatch is stopped, but no time is reported for a failed run.
                sw.Stop();
            }

        }



        #region "Dark add button event handler"
        /// <summary>
        /// Picks the single dark file for the flat tab. Only the full path is stored; the label
        /// shows just the file name.
        /// </summary>
        private void buttonDarkBrowseFlat_Click(object sender, EventArgs e)
        {

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = false;
            // ofdFilter is shared by every file dialog in this file, so they all offer the same
            // raw file types.
            ofd.Filter = ofdFilter;

            //open dialog default path
            if (openDialogDarkPathStringFlat != "")
            {
                // An empty remembered path leaves the dialog at its default folder.
                ofd.InitialDirectory = openDialogDarkPathStringFlat;
            }


            if (ofd.ShowDialog() == DialogResult.OK)
            {
                string fileNameString = ofd.FileName;
                string sf = Path.GetFileName(fileNameString);
                // fileNameStringDarkSubFileFlat receives the full path used for loading, while the
                // label gets only the short name from Path.GetFileName.
                fileNameStringDarkSubFileFlat = fileNameString;
                labelDarkFileFlat.Text = sf;


                //open dialog default path
                openDialogDarkPathStringFlat = Path.GetDirectoryName(fileNameString);
            }
        }

        /// <summary>
        /// Keeps isDarkSubtractionFlat and the enabled state of the dark file controls in step with
        /// the check box.
        /// </summary>
        private void checkBoxEnableDarkSubtractionFlat_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxEnableDarkSubtractionFlat.Checked)
            {
                isDarkSubtractionFlat = true;
                labelDarkFileFlat.Enabled = true;
                buttonDarkBrowseFlat.Enabled = true;
            }
            else
            {
                isDarkSubtractionFlat = false;
                labelDarkFileFlat.Enabled = false;
                buttonDarkBrowseFlat.Enabled = false;
            }
        }
        #endregion

        #region "Flat Add Button event handler"
        /// <summary>
        /// Appends every selected file to srcFlatFileStringList and its short name to the list box
        /// at the same position. The list and the list box must stay aligned for removal by index.
        /// </summary>
        private void buttonAddFlat_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            // Several files can be picked at once; they are appended in the order the dialog
            // returns them.
            ofd.Multiselect = true;//multi select
            ofd.Filter = ofdFilter;

            //open dialog default path
            if (openDialogAddPathStringFlat != "")
            {
                ofd.InitialDirectory = openDialogAddPathStringFlat;
            }


            if (ofd.ShowDialog() == DialogResult.OK)
            {
                string[] files = ofd.FileNames;

                // Picking the same file again is not rejected, so duplicates appear twice in both
                // lists.
                for (int i = 0; i < files.Length; i++)
                {
                    string fileNameString = files[i];
                    string sf = Path.GetFileName(fileNameString);

                    srcFlatFileStringList.Add(fileNameString);
                    listBoxSrcFileFlat.Items.Add(sf);
                }


                //open dialog default path
                openDialogAddPathStringFlat = Path.GetDirectoryName(files[(files.Length) - 1]);
            }
        }


        /// <summary>
        /// Button to clear the list of Dark files
        /// </summary>
        /// <remarks>全Darkファイルリストのクリアボタン</remarks>
        private void buttonDarkAllClear_Click(object sender, EventArgs e)
        {
            //Clear Lists
            srcDarkFileStringList.Clear();
            // The path list and the list box are cleared together so their indexes stay aligned.
            listBoxSrcFileDark.Items.Clear();
        }
        #endregion

        /// <summary>
        /// Selecting the output folder
        /// </summary>
        /// <remarks>出力フォルダの選択</remarks>
        private void buttonDarkOutBrowse_Click(object sender, EventArgs e)
        {
            //open Directory Dialog
            FolderBrowserDialog fbd = new FolderBrowserDialog();

            //show dialog
            fbd.SelectedPath = labelDarkOutFolder.Text;

            //when dialog was 'OK'
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                //set Output
                labelDarkOutFolder.Text = fbd.SelectedPath;
                // The label and outputFolderNameDark are set together, and the label text seeds
                // the dialog the next time it opens.
                outputFolderNameDark = fbd.SelectedPath;
            }
        }


        /// <summary>
        /// The prefix and suffix controls are usable only while automatic naming is selected for
        /// dark output.
        /// </summary>
        private void radioButtonDarkAutoNaming_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonDarkAutoNaming.Checked)
            {
                textBoxDarkPrefix.Enabled = true;
                checkBoxDarkDateTimeSuffix.Enabled = true;
                checkBoxIsUseProcessInfoSuffixDark.Enabled = true;
            }
            else
            {
                textBoxDarkPrefix.Enabled = false;
                checkBoxDarkDateTimeSuffix.Enabled = false;
                checkBoxIsUseProcessInfoSuffixDark.Enabled = false;
            }
        }



        //######################################################
        #region "Flat field File re list clear button"
        private void buttonAllClearFlat_Click(object sender, EventArgs e)
        {
            //Clear Lists
            srcFlatFileStringList.Clear();
            listBoxSrcFileFlat.Items.Clear();
        }
        #endregion


        #region "Form close event handler"
        /// <summary>
        /// GetFormInfo runs first so that the form state it reads is current when the configuration
        /// is saved.
        /// </summary>
        private void RStacker_FormClosing(object sender, FormClosingEventArgs e)
        {
            //
            // get form color
            //

            GetFormInfo();

            // On Unix and macOS, which the comments mark as Mono, settings go to a file; on any
            // other platform they go to the registry.
            switch (Program.pltid)
            {
                case PlatformID.Unix://mono
                case PlatformID.MacOSX:
                    //config to File
                    SaveFileConfig();
                    break;
                default://windows
                    //config to Registry
                    SaveConfig();
                    break;

            }
            // last log
            if (isLoggingEnable)
            {
                // Written after the settings are saved, so this is the last message of a normal
                // session.
                logger.Info("Terminated Rstacker.");
            }

        }

        #endregion

        /// <summary>
        /// Selecting the output folder
        /// </summary>
        /// <remarks>出力フォルダの選択</remarks>
        private void buttonFlatOutBrowse_Click(object sender, EventArgs e)
        {
            //open Directory Dialog
            FolderBrowserDialog fbd = new FolderBrowserDialog();

            //show dialog
            fbd.SelectedPath = labelFlatOutFolder.Text;

            //when dialog was 'OK'
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                //set Output
                labelFlatOutFolder.Text = fbd.SelectedPath;
                // outputFolderNameFlat is the field read for flat output; the label only shows it
                // and seeds the next dialog.
                outputFolderNameFlat = fbd.SelectedPath;
            }
        }

        /// <summary>
        /// Changing output destination of Flat
        /// </summary>
        /// <remarks>Flatの出力先変更</remarks>
        /// ラジオボタン変更時
        private void radioButtonFlatDirectInput_CheckedChanged(object sender, EventArgs e)
        {
            // Although the handler is named for the direct-input button, it tests the auto-naming
            // button. Auto naming enables the prefix and suffix controls and the colour split
            // option, and sets isUseOutputFileSuffixFlat.
            if (radioButtonFlatAutoNaming.Checked)
            {
                textBoxFlatPrefix.Enabled = true;
                checkBoxFlatDateTimeSuffix.Enabled = true;
                // isUseOutputFileSuffixFlat follows the naming mode, not the state of the
                // date-time check box.
                isUseOutputFileSuffixFlat = true;
                checkBoxIsUseProcessInfoSuffixFlat.Enabled = true;
                checkBoxIsSplitColor.Enabled = true;
            }
            else
            {
                textBoxFlatPrefix.Enabled = false;
                checkBoxFlatDateTimeSuffix.Enabled = false;
                isUseOutputFileSuffixFlat = false;
                checkBoxIsUseProcessInfoSuffixFlat.Enabled = false;
                checkBoxIsSplitColor.Enabled = false;
            }
        }


        /// <summary>
        /// Picks the dark file for the apply tab and stores it in fileNameStringDarkSubFileApply.
        /// DoApply itself reads darkFileName.
        /// </summary>
        private void buttonApplyDarkBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = false;
            ofd.Filter = ofdFilter;

            //open dialog default path
            if (openDialogDarkPathStringApply != "")
            {
                ofd.InitialDirectory = openDialogDarkPathStringApply;
            }


            if (ofd.ShowDialog() == DialogResult.OK)
            {
                string fileNameString = ofd.FileName;
                string sf = Path.GetFileName(fileNameString);
                fileNameStringDarkSubFileApply = fileNameString;
                labelDarkFileApply.Text = sf;


                //open dialog default path
                openDialogDarkPathStringApply = Path.GetDirectoryName(fileNameString);
            }
        }

        // Add button was pressed
        private void buttonAddApply_Click(object sender, EventArgs e)
        {
            // Fills srcApplyFileStringList and the apply list box in parallel, one entry per
            // selected file.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = true;//multi select
            ofd.Filter = ofdFilter;

            //open dialog default path
            if (openDialogAddPathStringApply != "")
            {
                ofd.InitialDirectory = openDialogAddPathStringApply;
            }


            if (ofd.ShowDialog() == DialogResult.OK)
            {
                string[] files = ofd.FileNames;

                for (int i = 0; i < files.Length; i++)
                {
                    string fileNameString = files[i];
                    string sf = Path.GetFileName(fileNameString);

                    // Each entry in srcApplyFileStringList has a short name in the list box at the
                    // same index, which buttonRemoveApply_Click depends on.
                    srcApplyFileStringList.Add(fileNameString);
                    listBoxSrcFileApply.Items.Add(sf);
                }


                //open dialog default path
                openDialogAddPathStringApply = Path.GetDirectoryName(files[(files.Length) - 1]);
            }
        }

        /// <summary>
        /// Clears the apply path list together with its list box so the two stay aligned.
        /// </summary>
        private void buttonApplyAllClear_Click(object sender, EventArgs e)
        {
            //Clear Lists
            srcApplyFileStringList.Clear();
            listBoxSrcFileApply.Items.Clear();
        }

        /// <summary>
        /// Removes the selected entry from the path list and the list box so both keep matching
        /// indexes.
        /// </summary>
        private void buttonRemoveApply_Click(object sender, EventArgs e)
        {
            // A SelectedIndex below zero means nothing is selected, and nothing is removed.
            if (listBoxSrcFileApply.SelectedIndex < 0) return;
            // The path list is changed first, while the list box still has its selection, so both
            // removals use the same index.
            srcApplyFileStringList.RemoveAt(listBoxSrcFileApply.SelectedIndex);
            listBoxSrcFileApply.Items.RemoveAt(listBoxSrcFileApply.SelectedIndex);
        }

        /// <summary>
        /// outputFolderNameApply receives the chosen folder; the label mirrors it for the next
        /// dialog.
        /// </summary>
        private void buttonApplyOutBrowse_Click(object sender, EventArgs e)
        {
            //open Directory Dialog
            FolderBrowserDialog fbd = new FolderBrowserDialog();

            //show dialog
            fbd.SelectedPath = labelApplyOutFolder.Text;

            //when dialog was 'OK'
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                //set Output
                labelApplyOutFolder.Text = fbd.SelectedPath;
                outputFolderNameApply = fbd.SelectedPath;
            }
        }

        /// <summary>
        /// Keeps isDarkSubtractionApply and the dark browse controls of the apply tab in step with
        /// the check box.
        /// </summary>
        private void checkBoxDarkSubtractionApply_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxDarkSubtractionApply.Checked)
            {
                isDarkSubtractionApply = true;
                labelDarkFileApply.Enabled = true;
                buttonApplyDarkBrowse.Enabled = true;
            }
            else
            {
                isDarkSubtractionApply = false;
                labelDarkFileApply.Enabled = false;
                buttonApplyDarkBrowse.Enabled = false;
            }
        }

        /// <summary>
        /// Sets fileNameStringFlatFileApply, the main flat that DoApply loads. In per-colour mode
        /// this file also supplies the red plane and the CFA layout.
        /// </summary>
        private void buttonApplyFlatBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = false;
            ofd.Filter = ofdFilter;

            //open dialog default path
            if (openDialogFlatPathStringApply != "")
            {
                ofd.InitialDirectory = openDialogFlatPathStringApply;
            }


            if (ofd.ShowDialog() == DialogResult.OK)
            {
                string fileNameString = ofd.FileName;
                string sf = Path.GetFileName(fileNameString);
                fileNameStringFlatFileApply = fileNameString;
                labelFlatApply.Text = sf;


                //open dialog default path
                openDialogFlatPathStringApply = Path.GetDirectoryName(fileNameString);
            }
        }




        /// <summary>
        /// Sets fileNameStringFlatGFileApply, which DoApply reads only in per-colour mode, for the
        /// green plane.
        /// </summary>
        private void buttonApplyFlatBrowseG_Click(object sender, EventArgs e)
        {

            OpenFileDialog ofd = new OpenFileDialog();

            ofd.Multiselect = false;
            ofd.Filter = ofdFilter;

            //open dialog default path
            if (openDialogFlatGPathStringApply != "")
            {
                ofd.InitialDirectory = openDialogFlatGPathStringApply;
            }


            if (ofd.ShowDialog() == DialogResult.OK)
            {
                string fileNameString = ofd.FileName;
                string sf = Path.GetFileName(fileNameString);
                fileNameStringFlatGFileApply = fileNameString;
                labelFlatApplyG.Text = sf;


                //open dialog default path
                openDialogFlatGPathStringApply = Path.GetDirectoryName(fileNameString);
            }

        }

        /// <summary>
        /// Sets fileNameStringFlatBFileApply, which DoApply reads only in per-colour mode, for the
        /// blue plane.
        /// </summary>
        private void buttonApplyFlatBrowseB_Click(object sender, EventArgs e)
        {

            OpenFileDialog ofd = new OpenFileDialog();

            ofd.Multiselect = false;
            ofd.Filter = ofdFilter;

            //open dialog default path
            if (openDialogFlatBPathStringApply != "")
            {
                ofd.InitialDirectory = openDialogFlatBPathStringApply;
            }


            if (ofd.ShowDialog() == DialogResult.OK)
            {
                string fileNameString = ofd.FileName;
                string sf = Path.GetFileName(fileNameString);
                fileNameStringFlatBFileApply = fileNameString;
                labelFlatApplyB.Text = sf;


                //open dialog default path
                openDialogFlatBPathStringApply = Path.GetDirectoryName(fileNameString);
            }

        }

        /// <summary>
        /// Flat correction R,G,B file individually
        /// </summary>
        /// <remarks>Flat補正を波長範囲ごとに行う</remarks>
        private void checkBoxIsUsePerChannelFlat_CheckedChanged(object sender, EventArgs e)
        {
            // Ticking per-channel mode enables the G and B file pickers and relabels the main flat
            // as R. Unticking it turns the main flat back into L.
            if (checkBoxIsUsePerChannelFlat.Checked)
            {
                buttonApplyFlatBrowseB.Enabled = true;
                buttonApplyFlatBrowseG.Enabled = true;
                labelFlatApplyG.Enabled = true;
                labelFlatApplyB.Enabled = true;

                //
                // Parameter enable
                //
                labelApplyFlatL.Text = "R";
                // The label colours mark which flat file feeds which channel.
                labelApplyFlatL.ForeColor = Color.Red;
                labelApplyFlatG.Enabled = true;
                labelApplyFlatG.Text = "G";
                labelApplyFlatG.ForeColor = Color.Green;
                labelApplyFlatB.Enabled = true;
                labelApplyFlatB.Text = "B";
                labelApplyFlatB.ForeColor = Color.Blue;

                // This flag chooses between the three-file and the single-file branch in DoApply.
                isFlatFieldingPerColorFileApply = true;
            }
            else
            {
                buttonApplyFlatBrowseB.Enabled = false;
                buttonApplyFlatBrowseG.Enabled = false;
                labelFlatApplyG.Enabled = false;
                labelFlatApplyB.Enabled = false;

                //
                // Clear Parameter
                //
                labelApplyFlatL.Text = "L";
                // The labels go back to the system text colour when per-channel mode is off.
                labelApplyFlatL.ForeColor = Color.FromKnownColor(KnownColor.ControlText);

                labelApplyFlatG.Enabled = false;
                labelApplyFlatG.Text = "-";
                labelApplyFlatG.ForeColor = Color.FromKnownColor(KnownColor.ControlText);

                labelApplyFlatB.Enabled = false;
                labelApplyFlatB.Text = "-";
                labelApplyFlatB.ForeColor = Color.FromKnownColor(KnownColor.ControlText);

                // With this flag cleared, DoApply splits all three channels from the main flat and
                // ignores the G and B file names.
                isFlatFieldingPerColorFileApply = false;
            }
        }






        #region "Change Language"
        /// <summary>
        /// Only languageString is updated here, and the message tells the user the change takes
        /// effect after a restart.
        /// </summary>
        private void comboBoxLanguage_SelectionChangeCommitted(object sender, EventArgs e)
        {
            MessageBox.Show(
                ResourceRStacker.MsgValidAfterRestarting,
                ResourceRStacker.CaptionInformation,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            // langArray is indexed by the combo box position, so its order must match the order of
            // the combo box items.
            languageString = langArray[comboBoxLanguage.SelectedIndex];
        }
        #endregion

        /// <summary>
        /// Choosing a direct folder enables the folder picker and clears isUseSameFolderFlat; any
        /// other choice writes flat output beside the source files.
        /// </summary>
        private void radioButtonDirectFolderFlat_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonDirectFolderFlat.Checked)
            {
                labelFlatOutFolder.Enabled = true;
                buttonFlatOutBrowse.Enabled = true;
                isUseSameFolderFlat = false;
            }
            else
            {
                labelFlatOutFolder.Enabled = false;
                buttonFlatOutBrowse.Enabled = false;
                isUseSameFolderFlat = true;
            }
        }

        /// <summary>
        /// Reads radioButtonDirectFolderDark whatever the handler name, and sets
        /// isUseSameFolderDark to the opposite of that button's state.
        /// </summary>
        private void radioButtonUseSameFolderDark_CheckedChanged(object sender, EventArgs e)
        {
            // A direct folder enables the folder controls; otherwise output goes to the same
            // folder as the sources.
            if (radioButtonDirectFolderDark.Checked)
            {
                labelDarkOutFolder.Enabled = true;
                buttonDarkOutBrowse.Enabled = true;
                isUseSameFolderDark = false;
            }
            else
            {
                labelDarkOutFolder.Enabled = false;
                buttonDarkOutBrowse.Enabled = false;
                isUseSameFolderDark = true;
            }
        }






        /// <summary>
        /// isUseMedianFilterApply is what DoApply copies into each worker container.
        /// </summary>
        private void checkBoxIsUseMedianFilterApply_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxIsUseMedianFilterApply.Checked)
            {
                isUseMedianFilterApply = true;
            }
            else
            {
                isUseMedianFilterApply = false;
            }
        }

        /// <summary>
        /// Changing of log level
        /// </summary>
        /// <remarks>ログレベル変更</remarks>
        private void comboBoxLoglevel_SelectionChangeCommitted(object sender, EventArgs e)
        {
            //save selected index
            logLevel = comboBoxLoglevel.SelectedIndex;

            //change ability of log event
            ChangeLogLevel(logLevel);
        }



        private void buttonAbout_Click(object sender, EventArgs e)
        {
            MessageBox.Show(
                appFullName + "\nCopyright 2011-2017 Y.Bridenia (bridenia.example)",
                "about" ,MessageBoxButtons.OK,MessageBoxIcon.Information);

        }

        // Add suffix to output file check box was changed (Flat)
        private void checkBoxIsUseProcessInfoSuffixFlat_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the check box into isUseProcessInfoSuffixFlat.
            if (checkBoxIsUseProcessInfoSuffixFlat.Checked)
            {
                isUseProcessInfoSuffixFlat = true;
            }
            else
            {
                isUseProcessInfoSuffixFlat = false;
            }
        }

        // Add suffix to output file check box was changed (Dark)
        // ダーク調整フレームへ処理情報を付加 チェックボックス値の反転
        private void checkBoxIsUseProcessInfoSuffixDark_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the check box into isUseProcessInfoSuffixDark.
            if (checkBoxIsUseProcessInfoSuffixDark.Checked)
            {
                isUseProcessInfoSuffixDark = true;
            }
            else
            {
                isUseProcessInfoSuffixDark = false;
            }
        }

        // Add suffix to output file check box was changed (Apply)
        // 適用フレームへ処理情報を付加 チェックボックス値の反転
        private void checkBoxIsUseProcessInfoSuffixApply_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the check box into isUseProcessInfoSuffixApply.
            if (checkBoxIsUseProcessInfoSuffixApply.Checked)
            {
                isUseProcessInfoSuffixApply = true;
            }
            else
            {
                isUseProcessInfoSuffixApply = false;
            }
        }

        // Flat correction check box was changed (Apply)
        private void checkBoxApplyFlat_CheckedChanged(object sender, EventArgs e)
        {
            // Both check box states are read up front because the G and B controls depend on the
            // two together.
            bool isApplyFlat = checkBoxApplyFlat.Checked;
            bool isPerChannelFlat = checkBoxIsUsePerChannelFlat.Checked;

            checkBoxIsUsePerChannelFlat.Enabled = isApplyFlat;
            labelFlatApply.Enabled = isApplyFlat;
            buttonApplyFlatBrowse.Enabled = isApplyFlat;
            // The G and B pickers are enabled only when flat fielding and per-channel mode are
            // both on. Turning flat fielding off disables them even if per-channel stays ticked.
            buttonApplyFlatBrowseB.Enabled = (isApplyFlat & isPerChannelFlat);
            buttonApplyFlatBrowseG.Enabled = (isApplyFlat & isPerChannelFlat);
            labelFlatApplyB.Enabled = (isApplyFlat & isPerChannelFlat);
            labelFlatApplyG.Enabled = (isApplyFlat & isPerChannelFlat);
        }


        #region Utility Method
        /// <summary>
        /// File name conversion
        /// </summary>
        /// <remarks>ファイル名の変換</remarks>
        public static string ValidFileName(string s)
        {
            // invalid characters in the path to create
            // the file name with
            StringBuilder r = new StringBuilder(s);

            // globally remove each invalid character from
            // the string
            char[] ic = Path.GetInvalidFileNameChars();

            // Each character that Path.GetInvalidFileNameChars reports for the running platform is
            // removed everywhere it occurs. On Windows, for example, "a:b?.raw" becomes "ab.raw".
            foreach (char c in ic)
            {
                r.Replace(c.ToString(), "");
            }
            // A name made only of invalid characters comes back as an empty string.
            return r.ToString();
        }
        #endregion


    }
    ////////////////////////////////////////////////////////////////////////
}
