/*
 * Moves settings between the form's controls and its fields, and runs the three jobs behind the
 * Dark, Flat and Apply tabs: building a master dark, building a master flat, and applying dark and
 * flat frames to a list of images. SetFormInfo copies the fields into the controls, and
 * GetFormInfo copies part of them back. Each run handler checks its inputs, turns the radio
 * buttons into a calculate mode, works out output names, asks for confirmation and then calls
 * DoComposite or DoApply. Those calls read shared fields set here just before them:
 * srcFileStringList, outputFileName or applyNewFileNames, calculateMode, isExecSigmaClip,
 * isUseDarkS, darkFileName and isUseMedianFilterOnZeroPointS.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Threading;
using System.Text;

using com.bridenia.RStacker;

namespace com.bridenia.RStacker {
  /// <summary>
  /// RStacker class 
  /// </summary>
  public partial class RStacker : Form, IHost    
  {
    #region Form methods

    /// <summary>
    /// Setting form controls from stored settings
    /// </summary>
    private void SetFormInfo()
    {
      //Set Dark
      checkBoxDarkDateTimeSuffix.Checked     = isUseOutputFileSuffixDark;
      // Each flag maps straight onto one check box, so a later change to the check box does not
      // touch the field until GetFormInfo runs.
      checkBoxIsUseProcessInfoSuffixDark.Checked = isUseProcessInfoSuffixDark;
      textBoxDarkPrefix.Text                 = outputFilePrefixDark;
      // Exactly one of the two folder radio buttons is checked, so the other one in the same group
      // is cleared.
      if (isUseSameFolderDark)
        radioButtonUseSameFolderDark.Checked = true;
      else
        radioButtonDirectFolderDark.Checked = true;
      labelDarkOutFolder.Text   = outputFolderNameDark;
      // If compositeModeDark matches none of the six modes, no radio button is set here and the
      // designer default stays checked.
      switch (compositeModeDark)
      {
        case CALCULATE_MODE_AVERAGE:
          radioButtonDarkAverage.Checked = true;
          break;
        case CALCULATE_MODE_MEDIAN:
          radioButtonDarkMedian.Checked = true;
          break;
        case CALCULATE_MODE_LIGHTEN:
          radioButtonDarkLighten.Checked = true;
          break;
        case CALCULATE_MODE_DARKEN:
          radioButtonDarkDarken.Checked = true;
          break;
        case CALCULATE_MODE_SIGMA_CLIP:
          radioButtonDarkSigmaClip.Checked = true;
          break;
        case CALCULATE_MODE_SIGMA_MEDIAN:
          radioButtonDarkSigmaMedian.Checked = true;
          break;
      }
      // Only the value 1 means auto naming; 0 or any other stored value selects direct file name
      // entry.
      if (outputFileModeDark == 1)
        radioButtonDarkAutoNaming.Checked = true;
      else
        radioButtonDarkDirectFileName.Checked = true;

      //Set Flat
      checkBoxFlatDateTimeSuffix.Checked        = isUseOutputFileSuffixFlat;
      checkBoxIsUseProcessInfoSuffixFlat.Checked = isUseProcessInfoSuffixFlat;
      checkBoxEnableDarkSubtractionFlat.Checked = isDarkSubtractionFlat;
      checkBoxUseMedianFilterFlat.Checked       = isUseMedianFilterFlat;
      checkBoxIsUseMedianFilterOnZeroPoint.Checked = isUseMedianFilterOnZeroPointFlat;

      if (isUseSameFolderFlat)
        radioButtonUseSameFolderFlat.Checked = true;
      else
        radioButtonDirectFolderFlat.Checked = true;
      textBoxFlatPrefix.Text                              = outputFilePrefixFlat;
      labelFlatOutFolder.Text                             = outputFolderNameFlat;
      // Only the base name is shown, while the full path stays in fileNameStringDarkSubFileFlat
      // for the flat run to use.
      labelDarkFileFlat.Text                              = Path.GetFileName(fileNameStringDarkSubFileFlat);
      // Same mapping as the dark switch; an unknown mode leaves the flat radio buttons as they
      // are.
      switch (compositeModeFlat)
      {
        case CALCULATE_MODE_AVERAGE:
          radioButtonFlatAverage.Checked = true;
          break;
        case CALCULATE_MODE_MEDIAN:
          radioButtonFlatMedian.Checked = true;
          break;
        case CALCULATE_MODE_LIGHTEN:
          radioButtonFlatLighten.Checked = true;
          break;
        case CALCULATE_MODE_DARKEN:
          radioButtonFlatDarken.Checked = true;
          break;
        case CALCULATE_MODE_SIGMA_CLIP:
          radioButtonFlatSigmaClip.Checked = true;
          break;
        case CALCULATE_MODE_SIGMA_MEDIAN:
          radioButtonFlatSigmaMedian.Checked = true;
          break;
      }
      // As with dark, 1 selects auto naming and every other value selects direct input.
      if (outputFileModeFlat == 1)
        radioButtonFlatAutoNaming.Checked = true;
      else
        radioButtonFlatDirectInput.Checked = true;

      textBoxApplyPrefix.Text                         = outputFilePrefixApply;
      checkBoxDarkSubtractionApply.Checked            = isDarkSubtractionApply;
      labelApplyOutFolder.Text                        = outputFolderNameApply;
      if (isUseSameFolderApply)
        radioButtonUseSameFolderApply.Checked = true;
      else
        radioButtonDirectFolderApply.Checked = true;
      checkBoxIsUseMedianFilterApply.Checked          = isUseMedianFilterApply;
      checkBoxIsUseProcessInfoSuffixApply.Checked     = isUseProcessInfoSuffixApply;
      checkBoxApplyFlat.Checked                       = isFlatFieldingApply;
      checkBoxIsUsePerChannelFlat.Checked             = isFlatFieldingPerColorFileApply;

      // The flat file controls are usable only when flat fielding is on, and the G and B pickers
      // only when per-channel flat files are on as well. The two flags together give three states:
      // all off, only the single flat picker on, or all pickers on.
      if (isFlatFieldingApply)
      {
        checkBoxIsUsePerChannelFlat.Enabled           = true;
        labelFlatApply.Enabled                        = true;
        buttonApplyFlatBrowse.Enabled                 = true;
        if (isFlatFieldingPerColorFileApply)
        {
          labelFlatApplyG.Enabled                     = true;
          labelFlatApplyB.Enabled                     = true;
          buttonApplyFlatBrowseB.Enabled              = true;
          buttonApplyFlatBrowseG.Enabled              = true;
        }
        else
        {
          labelFlatApplyG.Enabled                     = false;
          labelFlatApplyB.Enabled                     = false;
          buttonApplyFlatBrowseB.Enabled              = false;
          buttonApplyFlatBrowseG.Enabled              = false;
        }
      }
      else
      {
        checkBoxIsUsePerChannelFlat.Enabled           = false;
        labelFlatApply.Enabled                        = false;
        labelFlatApplyG.Enabled                       = false;
        labelFlatApplyB.Enabled                       = false;
        buttonApplyFlatBrowse.Enabled                 = false;
        buttonApplyFlatBrowseB.Enabled                = false;
        buttonApplyFlatBrowseG.Enabled                = false;
      }
      // A file name is shown and its folder becomes the dialog start folder only when the stored
      // path is non-empty; with an empty path the label keeps its designer text.
      if (fileNameStringDarkSubFileApply != "")
      {
        labelDarkFileApply.Text                       = Path.GetFileName(fileNameStringDarkSubFileApply);
        openDialogDarkPathStringApply                 = Path.GetDirectoryName(fileNameStringDarkSubFileApply);
      }
      if (fileNameStringFlatFileApply != "")
      {
        labelFlatApply.Text                           = Path.GetFileName(fileNameStringFlatFileApply);
        openDialogFlatPathStringApply                 = Path.GetDirectoryName(fileNameStringFlatFileApply);
      }
      if (fileNameStringFlatGFileApply != "")
      {
        labelFlatApplyG.Text                           = Path.GetFileName(fileNameStringFlatGFileApply);
        openDialogFlatGPathStringApply                 = Path.GetDirectoryName(fileNameStringFlatGFileApply);
      }
      if (fileNameStringFlatBFileApply != "")
      {
        labelFlatApplyB.Text                           = Path.GetFileName(fileNameStringFlatBFileApply);
        openDialogFlatBPathStringApply                 = Path.GetDirectoryName(fileNameStringFlatBFileApply);
      }
      //Set check box
      checkBoxIsUseRegisteredActiveArea.Checked       = isUseRegisteredActiveArea;
      //Set MedianFilter
      int v;
      v = 0;
      // medianFilterParam packs the three filter radii one byte each (red in bits 0-7, green in
      // 8-15, blue in 16-24) and a flag in bits 24-27. Each track bar takes the raw radius, and
      // the label shows the window size 2r+1. For example 0x01030201 gives red 1 (3x3), green 2
      // (5x5), blue 3 (7x7) and a checked shift box. A radius outside a track bar's
      // Minimum..Maximum makes the Value setter throw.
      trackBarRedSize.Value = (int)(medianFilterParam & 0xFF);
      v = (int)(medianFilterParam & 0xFF) * 2 + 1;
      labelRedValue.Text = v.ToString() + "x" + v.ToString();
      trackBarGreenSize.Value = (int)((medianFilterParam >> 8 ) & 0xFF);
      v = (int)((medianFilterParam >> 8 ) & 0xFF) * 2 + 1;
      labelGreenValue.Text = v.ToString() + "x" + v.ToString();
      trackBarBlueSize.Value = (int)((medianFilterParam >> 16 ) & 0xFF);
      v = (int)((medianFilterParam >> 16 ) & 0xFF) * 2 + 1;
      labelBlueValue.Text = v.ToString() + "x" + v.ToString();
      // Any nonzero value in the low nibble of the top byte checks the box; bits 28-31 are
      // ignored.
      if (((medianFilterParam >> 24 ) & 0x0F) > 0)
        checkBoxIsShiftMinToZero.Checked = true;
      else
        checkBoxIsShiftMinToZero.Checked = false;
      //Set Language
      int i;
      // The search does not stop at the first match, so if langArray held the same string twice
      // the last index would win; with no match the combo box keeps its current selection.
      for (i = 0; i < langArray.Length; i++)
      {
        if (langArray[i] == languageString)
          comboBoxLanguage.SelectedIndex = i;
      }
      //Set Log Level
      comboBoxLoglevel.SelectedIndex = logLevel;
      // The combo box shows the level, and ChangeLogLevel applies it, so both stay in step with
      // logLevel.
      ChangeLogLevel(logLevel);

      // Set maxThread option
      comboBoxMaxThreads.Items.Clear();
      // Items 1..3*cpuCount are listed and the entry equal to cpuCount gets a " *" mark; with
      // cpuCount 4 the list runs from "1" to "12" and "4 *" is the fourth item.
      for ( i = 1; i <= (cpuCount * 3); i++ ) // 無理矢理 3×CPU 数まで指定可能に...
      {
        if (i == cpuCount)
          comboBoxMaxThreads.Items.Add(i.ToString() + " *");
        else
          comboBoxMaxThreads.Items.Add(i.ToString());
      }
      
      // SelectedIndex is maxThreadCount - 1, so a stored count above the last item would be out of
      // range; it is clamped to 3*cpuCount. With cpuCount 4 and a stored 16, the count becomes 12
      // and index 11 is selected.
      if ((cpuCount * 3) < maxThreadCount)
        maxThreadCount = cpuCount * 3; // 設定値不正対応

      comboBoxMaxThreads.SelectedIndex = maxThreadCount - 1;

      // Set max count all read mode
      numericUpDownMaxCountAllReadMode.Value = maxReadOnceModeFileCount;

      // Set SigmaCur
      numericUpDown1.Value = sigmaClipIteration;
      // The track bar holds ten times the factor as an integer, and the cast truncates: 2.5 gives
      // 25, and 2.55 also gives 25. The label shows the factor itself with one decimal place.
      trackBarSigmaFactor.Value = (int)(sigmaClipFactor * 10);
      labelFactorValue.Text = sigmaClipFactor.ToString("0.0");

      // Set flat std option
      switch(flatStdMode)
      {
        case FLAT_STD_MODE_AVERAGE:
          radioButtonFlatStdAvg.Checked = true;
          break;
        case FLAT_STD_MODE_PERCENTILE:
          radioButtonFlatStdPercentile.Checked = true;
          break;
        case FLAT_STD_MODE_ABS:
          radioButtonFlatStdAbs.Checked = true;
          break;
        // An unknown flat std mode falls back to the average radio button, unlike the composite
        // mode switches above.
        default:
          radioButtonFlatStdAvg.Checked = true;
          break;
      }
      textBoxFlatStdPercentile.Text = flatStdPercentile.ToString();
      textBoxFlatStdAbs.Text = flatStdAbs.ToString();
    }
    
    /// <summary>
    /// Getting form's setting for storing
    /// </summary>
    private void GetFormInfo()
    {
      // Only the folder labels, prefixes, dark subtraction, median filter, composite mode, naming
      // mode and flat fielding flags are read back; every other field keeps the value it already
      // holds.
      outputFolderNameDark                    = labelDarkOutFolder.Text;
      outputFolderNameFlat                    = labelFlatOutFolder.Text;
      outputFolderNameApply                   = labelApplyOutFolder.Text;
      isUseOutputFileSuffixDark               = checkBoxDarkDateTimeSuffix.Checked;
      outputFilePrefixDark                    = textBoxDarkPrefix.Text;
      isUseOutputFileSuffixFlat               = checkBoxFlatDateTimeSuffix.Checked;
      outputFilePrefixFlat                    = textBoxFlatPrefix.Text;
      isDarkSubtractionFlat                   = checkBoxEnableDarkSubtractionFlat.Checked;
      outputFilePrefixApply                   = textBoxApplyPrefix.Text;
      isDarkSubtractionApply                  = checkBoxDarkSubtractionApply.Checked;

      isUseMedianFilterFlat                   = checkBoxUseMedianFilterFlat.Checked;
      isUseMedianFilterOnZeroPointFlat        = checkBoxIsUseMedianFilterOnZeroPoint.Checked;
      // The sigma clip flag is cleared first and set only for the two sigma variants, so switching
      // back to a plain mode turns it off.
      isUseSigmaClipFlat = false;
      // Sigma clip counts as a variant of average and sigma median as a variant of median, so each
      // pair shares a branch and the sigma radio decides the final mode.
      if (radioButtonFlatAverage.Checked || radioButtonFlatSigmaClip.Checked)
      {
        if (radioButtonFlatSigmaClip.Checked)
        {
          isUseSigmaClipFlat = true;
          compositeModeFlat = CALCULATE_MODE_SIGMA_CLIP;
        }
        else
          compositeModeFlat = CALCULATE_MODE_AVERAGE;
      }
      else if (radioButtonFlatMedian.Checked || radioButtonFlatSigmaMedian.Checked)
      {
        if (radioButtonFlatSigmaMedian.Checked)
        {
          isUseSigmaClipFlat = true;
          compositeModeFlat = CALCULATE_MODE_SIGMA_MEDIAN;
        }
        else
          compositeModeFlat = CALCULATE_MODE_MEDIAN;
      }
      else if (radioButtonFlatLighten.Checked)
        compositeModeFlat = CALCULATE_MODE_LIGHTEN;
      else
        compositeModeFlat = CALCULATE_MODE_DARKEN;

      //Dark
      isUseSigmaClipDark = false;
      // Same mapping as for flat, with darken as the fallback.
      if (radioButtonDarkAverage.Checked || radioButtonDarkSigmaClip.Checked)
      {
        if (radioButtonDarkSigmaClip.Checked)
        {
          isUseSigmaClipDark = true;
          compositeModeDark = CALCULATE_MODE_SIGMA_CLIP;
        }
        else
          compositeModeDark = CALCULATE_MODE_AVERAGE;
      }
      else if (radioButtonDarkMedian.Checked || radioButtonDarkSigmaMedian.Checked)
      {
        if (radioButtonDarkSigmaMedian.Checked)
        {
          isUseSigmaClipDark = true;
          compositeModeDark = CALCULATE_MODE_SIGMA_MEDIAN;
        }
        else
          compositeModeDark = CALCULATE_MODE_MEDIAN;
      }
      else if (radioButtonDarkLighten.Checked)
        compositeModeDark = CALCULATE_MODE_LIGHTEN;
      else
        compositeModeDark = CALCULATE_MODE_DARKEN;

      // Stored as 0 for direct input and 1 for auto naming, the values SetFormInfo expects.
      if (radioButtonFlatDirectInput.Checked)
        outputFileModeFlat                    = 0;
      else
        outputFileModeFlat                    = 1;
      if (radioButtonDarkDirectFileName.Checked)
        outputFileModeDark                    = 0;
      else
        outputFileModeDark                    = 1;
      //Apply
      isFlatFieldingApply                     = checkBoxApplyFlat.Checked;
      isFlatFieldingPerColorFileApply         = checkBoxIsUsePerChannelFlat.Checked;
      isUseSameFolderApply                    = radioButtonUseSameFolderApply.Checked;
    }
    #endregion

    #region Dark

    /// <summary>
    /// Event for add file button in dark tab
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonAddDark_Click(object sender, System.EventArgs e)
    {
      // A new dialog is made on each click and allows picking several files at once.
      OpenFileDialog ofd = new OpenFileDialog();
      ofd.Multiselect = true;
      ofd.Filter = ofdFilter;
      if (openDialogAddPathStringDark != "")
        ofd.InitialDirectory = openDialogAddPathStringDark;
      if (ofd.ShowDialog() == DialogResult.OK)
      {
        string[] filenames = ofd.FileNames;
        string filename;
        string basename;
        for (int i = 0; i < filenames.Length; i++)
        {
          filename = filenames[i];
          basename = Path.GetFileName(filename);
          // Full paths go into srcDarkFileStringList and base names into the list box in the same
          // order, so index i in one matches index i in the other. The same file picked twice is
          // added twice.
          srcDarkFileStringList.Add(filename);
          listBoxSrcFileDark.Items.Add(basename);
        }
        // The folder of the last picked file is remembered as the start folder for the next Add;
        // on Cancel nothing changes.
        openDialogAddPathStringDark = Path.GetDirectoryName(filenames[filenames.Length-1]);
      }
    }

    /// <summary>
    /// Event for "Create dark file" button under Dark tab
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonRunDark_Click(object sender, System.EventArgs e)
    {
      // At least two source files are needed to combine into a master dark.
      if (listBoxSrcFileDark.Items.Count < 2)
      {
        MessageBox.Show(ResourceRStacker.MsgNotEnoughSrcFile, ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
      // A master dark is built without dark subtraction or the zero-point median filter, so both
      // shared flags are cleared for DoComposite.
      isUseDarkS = false;

      isUseMedianFilterOnZeroPointS = false;
      isUseSigmaClipDark = false;
      // calculateMode is set to the base mode (average or median) before a sigma variant replaces
      // compositeModeDark, so calculateMode never holds a sigma mode here. The sigma step is
      // signalled to DoComposite through isExecSigmaClip instead.
      if (radioButtonDarkAverage.Checked || radioButtonDarkSigmaClip.Checked)
      {
        compositeModeDark = CALCULATE_MODE_AVERAGE;
        calculateMode = compositeModeDark;
        if (radioButtonDarkSigmaClip.Checked)
        {
          compositeModeDark = CALCULATE_MODE_SIGMA_CLIP;
          isUseSigmaClipDark = true;
        }
      }
      else if (radioButtonDarkMedian.Checked || radioButtonDarkSigmaMedian.Checked)
      {
        compositeModeDark = CALCULATE_MODE_MEDIAN;
        calculateMode = compositeModeDark;
        if (radioButtonDarkSigmaMedian.Checked)
        {
          compositeModeDark = CALCULATE_MODE_SIGMA_MEDIAN;
          isUseSigmaClipDark = true;
        }
      }
      else if (radioButtonDarkLighten.Checked)
      {
        compositeModeDark = CALCULATE_MODE_LIGHTEN;
        calculateMode = compositeModeDark;
      }
      else
      {
        compositeModeDark = CALCULATE_MODE_DARKEN;
        calculateMode = compositeModeDark;
      }

      //Decide output file name

      if (radioButtonDarkDirectFileName.Checked)
      {
        // mode of typing new name directly
        SaveFileDialog sfd = new SaveFileDialog();
        sfd.InitialDirectory = labelDarkOutFolder.Text;
        sfd.Filter           = ofdFilter;
        sfd.AddExtension     = false;
        // The output keeps the lower-cased extension of the first source. If the typed name ends
        // in another extension, the source extension is added after it, so "master" becomes
        // "master.fit" and "m.png" becomes "m.png.fit" for a ".fit" source.
        string srcExt = Path.GetExtension(srcDarkFileStringList[0]).ToLower();
        sfd.DefaultExt = srcExt;
        if (sfd.ShowDialog() == DialogResult.OK)
        {
          string outExt;
          string filename = sfd.FileName;
          outExt = Path.GetExtension(filename).ToLower();
          if (outExt != srcExt)
            filename += srcExt;
          outputFileName[0] = filename;
          // The chosen folder is kept in the label so the next save dialog and GetFormInfo use it.
          labelDarkOutFolder.Text = Path.GetDirectoryName(outputFileName[0]);
        }
        else
          return;
      }
      else
      {
        // auto naming mode
        StringBuilder outputOptionString = new StringBuilder("");
        if (checkBoxIsUseProcessInfoSuffixDark.Checked)
        {
          int srcFileCount = srcDarkFileStringList.Count;
          // The info suffix uses calcModeString for calculateMode, so a sigma clip run is named
          // after its base mode; ten files in average mode give "_" + calcModeString[average] +
          // "10files".
          outputOptionString.Append("_"+calcModeString[calculateMode] + srcFileCount.ToString() + "files");
        }
        if (checkBoxDarkDateTimeSuffix.Checked)
        {
          DateTime now = DateTime.Now;
          // The time stamp uses the yyyyMMdd_HHmmss form, so two runs in the same second get the
          // same name.
          outputOptionString.Append("_" + now.ToString("yyyyMMdd_HHmmss"));
        }
        string srcFileName = listBoxSrcFileDark.Items[0].ToString();
        string srcExt = Path.GetExtension(srcFileName);
        string srcBaseNameWithoutExt = Path.GetFileNameWithoutExtension(srcFileName);
        
        string outDestFolderName;
        if (radioButtonUseSameFolderDark.Checked)
          outDestFolderName = Path.GetDirectoryName(srcDarkFileStringList[0]);
        else
          outDestFolderName = labelDarkOutFolder.Text;
        // The name is folder + separator + cleaned prefix + first source base name + suffixes +
        // source extension. Here the extension comes from the list box name and keeps its case,
        // unlike the direct mode path.
        outputFileName[0] = outDestFolderName + pathSeparator + ValidFileName(textBoxDarkPrefix.Text) + srcBaseNameWithoutExt + outputOptionString.ToString() + srcExt;
        // An existing file is never overwritten: the user is warned and the run stops.
        if (File.Exists(outputFileName[0]))
        {
          MessageBox.Show(ResourceRStacker.MsgAlreadySameFile, ResourceRStacker.CaptionWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
      }
      // srcFileStringList now refers to the dark list itself, which DoComposite reads as its
      // input.
      srcFileStringList = srcDarkFileStringList;

      // Check minimum count of file for sigma clipping
      if (isUseSigmaClipDark)
      {
       // Too few files for sigma clipping only raises a warning; the run still goes on with sigma
       // clipping on.
       if (srcFileStringList.Count < MIN_COUNT_SIGMA_CLIP)
        {
          MessageBox.Show(ResourceRStacker.MsgRecommendMoreFiles + MIN_COUNT_SIGMA_CLIP.ToString() + ResourceRStacker.MsgRecommendMoreFilesTail, ResourceRStacker.CaptionWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        isExecSigmaClip = true;
      }
      else
        isExecSigmaClip = false;


      // The confirmation shows the output path and the source count; only OK starts the work.
      string confirmStrings = ResourceRStacker.MsgOutputFileHead + outputFileName[0] + ResourceRStacker.MsgOutputFileMiddlle + srcFileStringList.Count + ResourceRStacker.MsgOutputFileTail;
      if (MessageBox.Show(confirmStrings, ResourceRStacker.CaptionConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
      {
        labelStatusDark.Text = ResourceRStacker.LabelStatusProcessing;
        labelStatusDark.BackColor = Color.Red;
        // Both run buttons are disabled so a second composite cannot start while this one runs,
        // and both are enabled again once DoComposite returns.
        buttonRunDark.Enabled = false;
        buttonRunFlat.Enabled = false;
        if (isLoggingEnable)
        {
          logger.Info("Starting to create a master dark from " + srcFileStringList.Count + " files.");
          for (int i = 0; i < srcFileStringList.Count; i++)
            logger.Debug("Src file:" + srcFileStringList[i]);
        }
        Thread.Sleep(WAIT_TIME);
        // Refresh between the two waits paints the red status label and the disabled buttons
        // before DoComposite starts on this same thread.
        this.Refresh();
        Thread.Sleep(WAIT_TIME);
        DoComposite();
        buttonRunDark.Enabled = true;
        buttonRunFlat.Enabled = true;
        labelStatusDark.Text = ResourceRStacker.LabelStatusReady;
        labelStatusDark.BackColor = Color.Aqua;
      }
    }
    #endregion

    #region Flat
    /// <summary>
    /// Event for "Create Flat file" button under Flat tab
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonFlat_Click(object sender, System.EventArgs e)
    {
      // A master flat also needs at least two sources.
      if (listBoxSrcFileFlat.Items.Count < 2)
      {
        MessageBox.Show(ResourceRStacker.MsgNotEnoughSrcFile, ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
      // Dark subtraction here follows the stored isDarkSubtractionFlat field and the stored dark
      // path, not the check box directly, and a missing dark file stops the run before any dialog.
      isUseDarkS = isDarkSubtractionFlat;
      darkFileName = fileNameStringDarkSubFileFlat;
      if (isUseDarkS && (!File.Exists(darkFileName)))
      {
        MessageBox.Show(ResourceRStacker.MsgDarkFileNotExistHead + darkFileName + ResourceRStacker.MsgFileNotExistTail, ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      isUseSigmaClipFlat = false;
      // Same mode mapping as the dark run: calculateMode keeps the base mode and the sigma variant
      // goes into compositeModeFlat and isUseSigmaClipFlat.
      if (radioButtonFlatAverage.Checked || radioButtonFlatSigmaClip.Checked)
      {
        compositeModeFlat = CALCULATE_MODE_AVERAGE;
        calculateMode = compositeModeFlat;
        if (radioButtonFlatSigmaClip.Checked)
        {
          compositeModeFlat = CALCULATE_MODE_SIGMA_CLIP;
          isUseSigmaClipFlat = true;
        }
      }
      else if (radioButtonFlatMedian.Checked || radioButtonFlatSigmaMedian.Checked)
      {
        compositeModeFlat = CALCULATE_MODE_MEDIAN;
        calculateMode = compositeModeFlat;
        if (radioButtonFlatSigmaMedian.Checked)
        {
          compositeModeFlat = CALCULATE_MODE_SIGMA_MEDIAN;
          isUseSigmaClipFlat = true;
        }
      }
      else if (radioButtonFlatLighten.Checked)
      {
        compositeModeFlat = CALCULATE_MODE_LIGHTEN;
        calculateMode = compositeModeFlat;
      }
      else
      {
        compositeModeFlat = CALCULATE_MODE_DARKEN;
        calculateMode = compositeModeFlat;
      }

      //Decide output file name

      if (radioButtonFlatDirectInput.Checked)
      {
        // mode of typing new name directly
        SaveFileDialog sfd = new SaveFileDialog();
        sfd.InitialDirectory = labelFlatOutFolder.Text;
        sfd.Filter           = ofdFilter;
        sfd.AddExtension     = false;
        // As with dark, a typed name without the lower-cased source extension gets it added at the
        // end.
        string srcExt = Path.GetExtension(srcFlatFileStringList[0]).ToLower();
        sfd.DefaultExt = srcExt;
        if (sfd.ShowDialog() == DialogResult.OK)
        {
          string outExt;
          string filename = sfd.FileName;
          outExt = Path.GetExtension(filename).ToLower();
          if (outExt != srcExt)
            filename += srcExt;
          outputFileName[0] = filename;
          labelFlatOutFolder.Text = Path.GetDirectoryName(outputFileName[0]);
        }
        else
          return;
      }
      else
      {
        // auto naming mode
        StringBuilder outputOptionString = new StringBuilder("");
        if (checkBoxIsUseProcessInfoSuffixFlat.Checked)
        {
          int srcFileCount = srcFlatFileStringList.Count;
          // The flat info suffix adds "_DarkSub" and "_MedianFilter" after the mode and count when
          // those check boxes are on.
          outputOptionString.Append("_"+calcModeString[calculateMode] + srcFileCount.ToString() + "files");
          if (checkBoxEnableDarkSubtractionFlat.Checked)
            outputOptionString.Append("_DarkSub");
          if (checkBoxUseMedianFilterFlat.Checked)
            outputOptionString.Append("_MedianFilter");
        }
        if (checkBoxFlatDateTimeSuffix.Checked)
        {
          DateTime now = DateTime.Now;
          outputOptionString.Append("_" + now.ToString("yyyyMMdd_HHmmss"));
        }
        string srcFileName = listBoxSrcFileFlat.Items[0].ToString();
        string srcExt = Path.GetExtension(srcFileName);
        string srcBaseNameWithoutExt = Path.GetFileNameWithoutExtension(srcFileName);
        
        string outDestFolderName;
        if (radioButtonUseSameFolderFlat.Checked)
          outDestFolderName = Path.GetDirectoryName(srcFlatFileStringList[0]);
        else
          outDestFolderName = labelFlatOutFolder.Text;

        string flatFileNameWithoutExt = outDestFolderName + pathSeparator + ValidFileName(textBoxFlatPrefix.Text) + srcBaseNameWithoutExt + outputOptionString.ToString();

        // In split color mode one output per channel is named with _R, _G and _B, and the run
        // stops if any of the three already exists. Only this auto naming path fills
        // outputFileName[1] and [2].
        if (checkBoxIsSplitColor.Checked)
        {
          outputFileName[0] = flatFileNameWithoutExt + "_R" + srcExt;
          outputFileName[1] = flatFileNameWithoutExt + "_G" + srcExt;
          outputFileName[2] = flatFileNameWithoutExt + "_B" + srcExt;
          if (File.Exists(outputFileName[0]) || File.Exists(outputFileName[1]) || File.Exists(outputFileName[2]))
          {
            MessageBox.Show(ResourceRStacker.MsgAlreadySameFile, ResourceRStacker.CaptionWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
          }
        }
        else
        { 
          outputFileName[0] = flatFileNameWithoutExt + srcExt;
          if (File.Exists(outputFileName[0]))
          {
            MessageBox.Show(ResourceRStacker.MsgAlreadySameFile, ResourceRStacker.CaptionWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
          }
        }
      }

      // The flat list becomes the shared source list for DoComposite.
      srcFileStringList = srcFlatFileStringList;

      // Check minimum count of file for sigma clipping
      if (isUseSigmaClipFlat)
      {
       if (srcFileStringList.Count < MIN_COUNT_SIGMA_CLIP)
        {
          MessageBox.Show(ResourceRStacker.MsgRecommendMoreFiles + MIN_COUNT_SIGMA_CLIP.ToString() + ResourceRStacker.MsgRecommendMoreFilesTail, ResourceRStacker.CaptionWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        isExecSigmaClip = true;
      }
      else
        isExecSigmaClip = false;

      // The notice depends on the stored isUseMedianFilterFlat field and is shown before the
      // confirmation dialog.
      if (isUseMedianFilterFlat)
      {
        MessageBox.Show(ResourceRStacker.MsgMFTakeLongTime, ResourceRStacker.CaptionInformation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }

      // Only outputFileName[0] is shown, so in split mode the user sees the R file name.
      string confirmStrings = ResourceRStacker.MsgOutputFileHead + outputFileName[0] + ResourceRStacker.MsgOutputFileMiddlle + srcFileStringList.Count + ResourceRStacker.MsgOutputFileTail;
      if (MessageBox.Show(confirmStrings, ResourceRStacker.CaptionConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
      {
        labelStatusFlat.Text = ResourceRStacker.LabelStatusProcessing;
        labelStatusFlat.BackColor = Color.Red;
        buttonRunDark.Enabled = false;
        buttonRunFlat.Enabled = false;
        // The zero-point median filter flag is set only after the user confirms, just before
        // DoComposite reads it.
        isUseMedianFilterOnZeroPointS = isUseMedianFilterOnZeroPointFlat;
        Thread.Sleep(WAIT_TIME);
        this.Refresh();
        Thread.Sleep(WAIT_TIME);
        DoComposite();
        buttonRunDark.Enabled = true;
        buttonRunFlat.Enabled = true;
        labelStatusFlat.Text = ResourceRStacker.LabelStatusReady;
        labelStatusFlat.BackColor = Color.Aqua;
      }
    }
    #endregion

    #region Apply

       /// <summary>
       /// Applies dark subtraction and/or flat fielding to each listed image, checking that every
       /// needed calibration file exists, building one output name per source and calling DoApply
       /// after confirmation.
       /// </summary>
       private void buttonApply_Click(object sender, System.EventArgs e)
    {
      // One source image is enough for apply.
      if (listBoxSrcFileApply.Items.Count < 1)
      {
        MessageBox.Show(ResourceRStacker.MsgNotEnoughSrcFile, ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
      isUseDarkS = isDarkSubtractionApply;
      // Flat fielding is read from the check box at run time, while dark subtraction uses the
      // stored isDarkSubtractionApply field.
      isFlatFieldingApply = checkBoxApplyFlat.Checked;

      isUseMedianFilterOnZeroPointS = false;

      darkFileName = fileNameStringDarkSubFileApply;
      if (isUseDarkS && (!File.Exists(darkFileName)))
      {
        MessageBox.Show(ResourceRStacker.MsgDarkFileNotExistHead + darkFileName + ResourceRStacker.MsgFileNotExistTail, ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
      // With flat fielding on, the main flat file must exist; with per-channel flats on, the G and
      // B files must exist too. The first missing file stops the run.
      if (isFlatFieldingApply)
      {
        if (!File.Exists(fileNameStringFlatFileApply))
        {
          MessageBox.Show(ResourceRStacker.MsgFlatFileHead + fileNameStringFlatFileApply + ResourceRStacker.MsgFileNotExistTail, ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }
        if (isFlatFieldingPerColorFileApply)
        {
          if (!File.Exists(fileNameStringFlatGFileApply))
          {
            MessageBox.Show(ResourceRStacker.MsgFlatGFileHead + fileNameStringFlatGFileApply + ResourceRStacker.MsgFileNotExistTail, ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
          }
          if (!File.Exists(fileNameStringFlatBFileApply))
          {
            MessageBox.Show(ResourceRStacker.MsgFlatBFileHead + fileNameStringFlatBFileApply + ResourceRStacker.MsgFileNotExistTail, ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
          }
        }
      }

      // Decide output file names
      applyNewFileNames.Clear();

      // check median filter
      if (isUseMedianFilterApply)
      {
        // The notice uses the stored isUseMedianFilterApply field and appears before the output
        // names are built.
        MessageBox.Show(ResourceRStacker.MsgMFTakeLongTime, ResourceRStacker.CaptionInformation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }

      // The time is read once, so every output of this run carries the same time stamp.
      DateTime now = DateTime.Now;
      StringBuilder outputOptionString = new StringBuilder("");

      string outDestFolderName;
      // In same-folder mode every output goes into the folder of the first source, even when later
      // sources sit elsewhere.
      if (radioButtonUseSameFolderApply.Checked)
        outDestFolderName = Path.GetDirectoryName(srcApplyFileStringList[0]);
      else
        outDestFolderName = labelApplyOutFolder.Text;
      // Names are built in list box order, so applyNewFileNames[i] is the output for source i.
      for (int i = 0; i < listBoxSrcFileApply.Items.Count; i++)
      {
        outputOptionString = new StringBuilder("");
        string currentSrcFileName = listBoxSrcFileApply.Items[i].ToString();
        string currentExt = Path.GetExtension(currentSrcFileName);
        string currentBaseNameWithoutExt = Path.GetFileNameWithoutExtension(currentSrcFileName);

        // The process info flags come from stored fields, and their suffixes appear in the order
        // dark, flat, median filter.
        if (isUseProcessInfoSuffixApply)
        {
          if (isDarkSubtractionApply)
            outputOptionString.Append("_DarkSub");
          if (isFlatFieldingApply)
            outputOptionString.Append("_Flat");
          if (isUseMedianFilterApply)
            outputOptionString.Append("_MedianFilter");

        }

          // The time stamp is added for every file whether or not process info is on. For example
          // prefix "A_", source "m31_01.fit" with dark and flat gives "A_m31_01_DarkSub_Flat_" +
          // time stamp + ".fit".
          outputOptionString.Append("_"+ now.ToString("yyyyMMdd_HHmmss"));          

        applyNewFileNames.Add(outDestFolderName + pathSeparator + ValidFileName(textBoxApplyPrefix.Text) + currentBaseNameWithoutExt + outputOptionString + currentExt);
      }

      // The apply list becomes the shared source list for DoApply, and the confirmation shows only
      // the file count.
      srcFileStringList = srcApplyFileStringList;
      string confirmStrings = srcFileStringList.Count.ToString() + ResourceRStacker.MsgFileApplyTail;
      if (MessageBox.Show(confirmStrings, ResourceRStacker.CaptionConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
      {
        labelStatusApply.Text = ResourceRStacker.LabelStatusProcessing;
        labelStatusApply.BackColor = Color.Red;
        // Only the Apply button is disabled while DoApply runs, and it is enabled again when
        // DoApply returns.
        buttonApply.Enabled = false;
        Thread.Sleep(WAIT_TIME);
        this.Refresh();
        Thread.Sleep(WAIT_TIME);
        DoApply();
        buttonApply.Enabled = true;
        labelStatusApply.Text = ResourceRStacker.LabelStatusReady;
        labelStatusApply.BackColor = Color.Aqua;
      }
    }
    #endregion
 }
}
