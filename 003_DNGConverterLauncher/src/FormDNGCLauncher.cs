/*
 * Main window of a batch launcher that passes raw image files to an external DNG converter and
 * renames each result. The constructor restores user settings, finds the converter executable and
 * fills the labels through SetForm. The load button and drag-and-drop fill two parallel lists:
 * full paths for conversion and bare names for display. The run handler loops over the paths on
 * the UI thread, converts each file into a temporary name, reads metadata from the output and
 * moves it to a name built from the prefix and the chosen info parts. Settings are written back
 * when the form closes.
 */
namespace com.bridenia.DNGConverterLauncher
{
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    public partial class FormDNGCLauncher : Form
    {
        /// <summary>
        /// log4net logger named after the declaring type and shared by every instance.
        /// </summary>
        public static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// This field is static, so the IsLoggingEnable property changes it for the whole process.
        /// Most log calls below check it first.
        /// </summary>
        public static bool isLoggingEnable = true;
        /// <summary>
        /// Joins the info parts of a generated file name, both in the preview label and in the real
        /// name.
        /// </summary>
        private const string PARAMETER_SEPARATOR = "_";
        /// <summary>
        /// Replaces periods inside numeric parts. An f-number of 5.6 becomes F5-6, so no extra dot
        /// comes before the extension.
        /// </summary>
        private const string ALTER_PERIOD = "-";
        public const string VERSION_STRING = "1.1.3.0";
        /// <summary>
        /// These values 0 to 5 index addInfoStrArray and the per-file part array in
        /// ButtonRun_Click. addInfoIntList stores them in the user's chosen order.
        /// </summary>
        private const int ADDITIONAL_INFO_SRC_FILENAME = 0;
        private const int ADDITIONAL_INFO_CURRENT_DATETIME = 1;
        private const int ADDITIONAL_INFO_ISO = 2;
        private const int ADDITIONAL_INFO_EXPOSURE_TIME = 3;
        private const int ADDITIONAL_INFO_FNUMBER = 4;
        private const int ADDITIONAL_INFO_ORG_DATETIME = 5;
        /// <summary>
        /// These values index jpegOptionString, so jpegThumbnail must stay between 0 and 2.
        /// </summary>
        private const int JPEG_THUMBNAIL_OPTION_NONE = 0;
        private const int JPEG_THUMBNAIL_OPTION_MEDIUM = 1;
        private const int JPEG_THUMBNAIL_OPTION_FULL = 2;
        /// <summary>
        /// Full path of the converter executable. It is empty when none was found, and isExecutable
        /// is then false.
        /// </summary>
        private string dngcPathName = "";
        /// <summary>
        /// Folder the open dialog starts in. Both load and drop update it, and it is persisted.
        /// </summary>
        private string currentLoadPath = "";
        /// <summary>
        /// Full source paths, kept index-aligned with the listBoxSrcFiles items, which show only
        /// file names. Both lists are added to and cleared together.
        /// </summary>
        private List<string> srcFileStringList = new List<string>();
        private string outFolderName = "";
        private List<string> distFileNamesList = new List<string>();
        /// <summary>
        /// Ordered list of ADDITIONAL_INFO_* indices chosen for output names. An empty list means
        /// the name is just the source file name. It is persisted as a comma-separated string.
        /// </summary>
        private List<int> addInfoIntList = new List<int>();
        /// <summary>
        /// Placeholder label for each info index, shown in brackets in the format preview built by
        /// SetForm.
        /// </summary>
        private string[] addInfoStrArray = new string[6];
        private string prefixString = "";
        /// <summary>
        /// True writes the output next to each source file; false writes it into outFolderName.
        /// </summary>
        private bool isUseSameFolder = true;
        /// <summary>
        /// Gates ButtonRun_Click. It is set only in the constructor, once the converter path is
        /// confirmed or found.
        /// </summary>
        private bool isExecutable;
        /// <summary>
        /// Chooses decimal seconds instead of a numerator-denominator pair for the exposure part.
        /// </summary>
        private bool isUseFixedPointValueInExpTime = false;
        private bool isUseCompression = false;
        private bool isUseLinear = false;
        private int jpegThumbnail = JPEG_THUMBNAIL_OPTION_MEDIUM;
        /// <summary>
        /// Static. It is applied through ChangeLogLevel after the config loads and again after the
        /// config dialog closes.
        /// </summary>
        private static int logLevel = 1;
        /// <summary>
        /// Argument fragments that ButtonRun_Click appends directly, which is why each one starts
        /// with a space.
        /// </summary>
        private string[] jpegOptionString = new string[] { " -p0", " -p1", " -p2" };
        /// <summary>
        /// Only element 0 is read.
        /// </summary>
        private string[] dngVersionString = new string[] { " -dng1.3" };
        private IContainer components;
        private ListBox listBoxSrcFiles;
        private Button buttonConfig;
        private Button buttonRun;
        private Button buttonLoad;
        private Label labelOutFolder;
        private Button buttonBrowse;
        private Label labelStatus;
        private Label labelSrcFilesName;
        private Label labelFormat;
        private Label labelFileFormatName;
        private Button buttonClear;
        private StatusStrip statusStripStatus;
        private ToolStripStatusLabel toolStripStatusLabelOption;
        private GroupBox groupBoxOutputFolder;
        private RadioButton radioButtonUseSameFolder;
        private RadioButton radioButtonDirctInput;
        private string languageString = "en";
        /// <summary>
        /// Lower-case extensions accepted by drag-and-drop. Dropped names are lower-cased before
        /// the comparison.
        /// </summary>
        private readonly static string[] validExtensions = new string[]
        {
            ".dng",
            ".cr2",
            ".crw",
            ".nef",
            ".arw",
            ".raf",
            ".pef"
        };

        public FormDNGCLauncher()
        {
            this.InitializeComponent();
            if (isLoggingEnable)
            {
                logger.Info("Starting DNG Converter Launcher " + VERSION_STRING);
                logger.Info(Thread.CurrentThread.CurrentUICulture.ToString());
            }
            // On the first start after an update the flag is still false. Upgrade then pulls in
            // settings from an earlier installed version, and they are loaded and saved with the
            // flag set, so later starts take the plain load path.
            if (!Properties.Settings.Default.IsUpdatedDone)
            {
                Properties.Settings.Default.Upgrade();
                LoadConfig();
                Properties.Settings.Default.IsUpdatedDone = true;
                SaveConfig();
                logger.Info("User config data is imported from previous version if exists.");
            }
            else
            {
                LoadConfig();
            }
            // Runs after LoadConfig because logLevel comes from the stored settings.
            ChangeLogLevel(logLevel);
            this.addInfoStrArray[ADDITIONAL_INFO_SRC_FILENAME] = "SrcFileName";
            this.addInfoStrArray[ADDITIONAL_INFO_CURRENT_DATETIME] = "CurrentDateTime";
            this.addInfoStrArray[ADDITIONAL_INFO_ISO] = "ISO";
            this.addInfoStrArray[ADDITIONAL_INFO_EXPOSURE_TIME] = "Exp";
            this.addInfoStrArray[ADDITIONAL_INFO_FNUMBER] = "FNumber";
            this.addInfoStrArray[ADDITIONAL_INFO_ORG_DATETIME] = "OrgDateTime";
            // A stored path is reused only if the file still exists; otherwise the search below
            // runs.
            if (File.Exists(this.dngcPathName) && !(this.dngcPathName == ""))
            {
                this.isExecutable = true;
            }
            else
            {
                // Searches the top-level folders that match the pattern under both program file
                // roots, recursively, and takes the first executable found. Either root may be
                // absent, hence the Exists checks.
                string programFilesPath = Environment.GetEnvironmentVariable("ProgramFiles");
                string programFilesX86Path = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
                this.dngcPathName = "";
                this.isExecutable = false;
                List<string> adobeFolders = new List<string>();
                if (Directory.Exists(programFilesPath))
                {
                    adobeFolders.AddRange(Directory.GetDirectories(programFilesPath, "adobe*", SearchOption.TopDirectoryOnly));
                }
                if (Directory.Exists(programFilesX86Path))
                {
                    adobeFolders.AddRange(Directory.GetDirectories(programFilesX86Path, "adobe*", SearchOption.TopDirectoryOnly));
                }
                foreach (string adobeFolder in adobeFolders)
                {
                    string[] files = Directory.GetFiles(adobeFolder, "Adobe DNG Converter.exe", SearchOption.AllDirectories);
                    if (files.Length != 0)
                    {
                        this.dngcPathName = files[0];
                        this.isExecutable = true;
                        break;
                    }
                }
                logger.Info("DNG Converter : " + this.dngcPathName);
                // The Pictures folder default is applied only in this branch, that is, when the
                // stored converter path was not usable.
                if (this.outFolderName == "")
                {
                    this.outFolderName = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                }
            }
            // Fills the labels from the fields just loaded, so it must come after LoadConfig.
            this.SetForm();
        }

        /// <summary>
        /// Copies the persisted settings into fields. The info list string is split on commas and
        /// each piece is parsed, so "0,2,3" gives [0, 2, 3]. An empty string leaves the list empty,
        /// and a non-numeric piece makes int.Parse throw.
        /// </summary>
        private void LoadConfig()
        {
            this.languageString = Properties.Settings.Default.LanguageString;
            this.currentLoadPath = Properties.Settings.Default.CurrentLoadPath;
            this.outFolderName = Properties.Settings.Default.OutputPath;
            this.dngcPathName = Properties.Settings.Default.DngPathName;
            this.prefixString = Properties.Settings.Default.PrefixString;
            this.isUseCompression = Properties.Settings.Default.IsUseCompression;
            this.isUseLinear = Properties.Settings.Default.IsUseLinear;
            this.jpegThumbnail = Properties.Settings.Default.JpegThmbnailOption;
            this.isUseSameFolder = Properties.Settings.Default.IsUseSameFolder;
            logLevel = Properties.Settings.Default.LogLevel;
            this.isUseFixedPointValueInExpTime = Properties.Settings.Default.IsUseFixedPointValueInExpTime;
            string addInfoIntListStr = Properties.Settings.Default.AddInfoIntListStr;
            this.addInfoIntList.Clear();
            if (addInfoIntListStr != "")
            {
                string[] strArray = addInfoIntListStr.Split(new char[] { ',' });
                for (int i = 0; i < strArray.Length; i++)
                {
                    this.addInfoIntList.Add(int.Parse(strArray[i]));
                }
            }
        }

        /// <summary>
        /// Inverse of LoadConfig: writes every field back and joins the info list with commas and
        /// no trailing separator. [0, 2] is stored as "0,2", and an empty list as an empty string.
        /// </summary>
        private void SaveConfig()
        {
            Properties.Settings.Default.LanguageString = this.languageString;
            Properties.Settings.Default.CurrentLoadPath = this.currentLoadPath;
            Properties.Settings.Default.OutputPath = this.outFolderName;
            Properties.Settings.Default.DngPathName = this.dngcPathName;
            Properties.Settings.Default.PrefixString = this.prefixString;
            Properties.Settings.Default.IsUseCompression = this.isUseCompression;
            Properties.Settings.Default.IsUseLinear = this.isUseLinear;
            Properties.Settings.Default.JpegThmbnailOption = this.jpegThumbnail;
            Properties.Settings.Default.IsUseSameFolder = this.isUseSameFolder;
            Properties.Settings.Default.LogLevel = logLevel;
            Properties.Settings.Default.IsUseFixedPointValueInExpTime = this.isUseFixedPointValueInExpTime;
            StringBuilder builder = new StringBuilder("");
            for (int i = 0; i < this.addInfoIntList.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(",");
                }
                builder.Append(this.addInfoIntList[i].ToString());
            }
            Properties.Settings.Default.AddInfoIntListStr = builder.ToString();
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Refreshes the UI from the fields. The format label previews names: prefix "P" with list
        /// [0, 2] shows P[SrcFileName]_[ISO].dng, and an empty list falls back to [SrcFileName].
        /// The status strip shows the compression and linear flags.
        /// </summary>
        private void SetForm()
        {
            this.labelOutFolder.Text = this.outFolderName;
            StringBuilder builder = new StringBuilder();
            builder.Append(this.prefixString);
            if (this.addInfoIntList.Count > 0)
            {
                for (int i = 0; i < this.addInfoIntList.Count; i++)
                {
                    if (i != 0)
                    {
                        builder.Append(PARAMETER_SEPARATOR);
                    }
                    builder.Append("[" + this.addInfoStrArray[this.addInfoIntList[i]] + "]");
                }
            }
            else
            {
                builder.Append("[" + this.addInfoStrArray[ADDITIONAL_INFO_SRC_FILENAME] + "]");
            }
            builder.Append(".dng");
            this.labelFormat.Text = builder.ToString();
            if (this.isUseCompression)
            {
                this.toolStripStatusLabelOption.Text = "Enable Compression";
            }
            else
            {
                this.toolStripStatusLabelOption.Text = "";
            }
            if (this.isUseLinear)
            {
                this.toolStripStatusLabelOption.Text = this.toolStripStatusLabelOption.Text + " | Linear";
            }
            // Setting Checked can raise RadioButtonDirctInput_CheckedChanged, which writes
            // isUseSameFolder back and toggles the browse controls.
            if (this.isUseSameFolder)
            {
                this.radioButtonUseSameFolder.Checked = true;
            }
            else
            {
                this.radioButtonDirctInput.Checked = true;
            }
        }

        /// <summary>
        /// Appends every selected file to both parallel lists without checking for duplicates. It
        /// also remembers the folder of the dialog's FileName for the next open.
        /// </summary>
        private void ButtonLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                Multiselect = true,
                InitialDirectory = this.currentLoadPath,
                Filter = "RAWファイル(*.cr2;*.crw;*.dng;*.nef;*.arw;*.raf;*.pef)|*.cr2;*.crw;*.dng;*.nef;*.arw;*.raf;*.pef|All files (*.*)|*.*"
            };

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                foreach (string filePath in dialog.FileNames)
                {
                    string item = Path.GetFileName(filePath);
                    this.srcFileStringList.Add(filePath);
                    this.listBoxSrcFiles.Items.Add(item);
                }
                this.currentLoadPath = Path.GetDirectoryName(dialog.FileName);
            }
        }

        /// <summary>
        /// Checks run in this order: converter present, at least one file, user confirmation. The
        /// batch then runs on the UI thread, so the window does not respond, apart from the
        /// explicit Refresh calls, until all files are done.
        /// </summary>
        private void ButtonRun_Click(object sender, EventArgs e)
        {
            if (!this.isExecutable)
            {
                MessageBox.Show("Sorry,Cannot find Adobe DNG Converter.", "error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                if (isLoggingEnable)
                {
                    logger.Error("Cannot find Adobe DNG Conerter.");
                }
            }
            else if (this.srcFileStringList.Count < 1)
            {
                MessageBox.Show("Please set src file(s).", "error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                if (isLoggingEnable)
                {
                    logger.Error("Not enough files.");
                }
            }
            else if (MessageBox.Show(this.srcFileStringList.Count + " DNG files will be created. Are you OK?", "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
            {
                if (isLoggingEnable)
                {
                    logger.Info("Canceled by user action.");
                }
            }
            else
            {
                if (isLoggingEnable)
                {
                    logger.Info("Starting Convert");
                }
                // Disabled to block a second run. It is re-enabled at the end, or when a missing
                // output stops the batch.
                this.buttonRun.Enabled = false;
                int count = this.srcFileStringList.Count;
                this.labelStatus.BackColor = Color.Red;

                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Reset();
                stopWatch.Start();
                int restEstimatedTime = 0;
                if (isLoggingEnable)
                {
                    logger.Debug("Starting to convert " + count + " files.");
                }
                for (int fileCount = 0; fileCount < count; fileCount++)
                {
                    // restEstimatedTime is 0 until the first file finishes, so a dash is shown
                    // instead of a number.
                    if (restEstimatedTime == 0)
                    {
                        this.labelStatus.Text = "Processing\nRemaining:" + (count - fileCount) + "/" + count + "\n- sec";
                    }
                    else
                    {
                        this.labelStatus.Text = "Processing\nRemaining:" + (count - fileCount) + "/" + count + "\n" + restEstimatedTime + "sec";
                    }
                    // Forces a repaint because the loop blocks the message loop.
                    this.Refresh();
                    // Arguments are rebuilt for each file from the current option flags. The
                    // defaults give " -u -p1 -dng1.3", followed by the quoted folder, temporary
                    // name and source path.
                    StringBuilder arguments = new StringBuilder("");
                    if (!this.isUseCompression)
                    {
                        arguments.Append(" -u");
                    }
                    else
                    {
                        arguments.Append("-c");
                    }
                    if (this.isUseLinear)
                    {
                        arguments.Append(" -l");
                    }
                    arguments.Append(this.jpegOptionString[this.jpegThumbnail]);
                    arguments.Append(this.dngVersionString[0]);

                    string srcFilePath = srcFileStringList[fileCount];
                    string workingPath;
                    if (isUseSameFolder)
                    {
                        workingPath = Path.GetDirectoryName(srcFilePath);
                    }
                    else
                    {
                        workingPath = outFolderName;
                    }
                    string origFileName = Path.GetFileNameWithoutExtension(Path.GetFileName(srcFilePath));

                    // One timestamp serves both the temporary name and the CurrentDateTime part. A
                    // source IMG.cr2 converts to _temp_, then the timestamp, then _IMG.dng in the
                    // working folder.
                    string nowDateTimeStr = DateTime.Now.ToString("yyyyMMdd-HHmmss");
                    string tempName = "_temp_" + nowDateTimeStr + "_" + origFileName + ".dng";
                    arguments.Append(" -d \"" + workingPath + "\" -o \"" + tempName + "\" \"" + srcFilePath + "\"");
                    Process proc = new Process
                    {
                        StartInfo = {
                        FileName = this.dngcPathName,
                        Arguments = arguments.ToString(),
                        CreateNoWindow = false,
                        UseShellExecute = true
                    }
                    };
                    if (isLoggingEnable)
                    {
                        logger.Debug("Starting Process:" + this.dngcPathName + " " + arguments.ToString());
                    }
                    // WaitForExit blocks until the converter exits, so files are converted one at
                    // a time.
                    proc.Start();
                    proc.WaitForExit();
                    proc.Dispose();
                    try
                    {
                        // A missing temporary output stops the whole batch, not just this file,
                        // and restores the ready state before returning.
                        if (!File.Exists(workingPath + Path.DirectorySeparatorChar + tempName))
                        {
                            logger.Error("File does not exist:" + workingPath + Path.DirectorySeparatorChar + tempName);
                            MessageBox.Show("File does not exist.", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            stopWatch.Stop();
                            this.buttonRun.Enabled = true;
                            this.labelStatus.BackColor = Color.Aqua;
                            this.labelStatus.Text = "READY";
                            return;
                        }
                        // Metadata is read from the converted file, not the source, so that file
                        // must exist first.
                        DngExif exif = new DngExif(workingPath + Path.DirectorySeparatorChar + tempName);
                        string[] addStrArray = new string[6];
                        addStrArray[ADDITIONAL_INFO_SRC_FILENAME] = origFileName;
                        addStrArray[ADDITIONAL_INFO_CURRENT_DATETIME] = nowDateTimeStr;

                        addStrArray[ADDITIONAL_INFO_ISO] = "ISO" + exif.IsoSpeed.ToString();
                        // ExposureTime is used as a numerator/denominator pair. 1/250 gives
                        // exp1-250sec and 2/1 gives exp2sec; with fixed-point enabled, 1/250 gives
                        // exp0-0040sec.
                        int exposureNumerator = exif.ExposureTime[0];
                        int exposureDenominator = exif.ExposureTime[1];
                        if (this.isUseFixedPointValueInExpTime)
                        {
                            float exposureSeconds = exposureNumerator / ((float)exposureDenominator);
                            addStrArray[ADDITIONAL_INFO_EXPOSURE_TIME] = "exp" + exposureSeconds.ToString("F4").Replace(".", ALTER_PERIOD) + "sec";
                        }
                        else if (exposureDenominator == 1)
                        {
                            addStrArray[ADDITIONAL_INFO_EXPOSURE_TIME] = "exp" + exposureNumerator + "sec";
                        }
                        else
                        {
                            addStrArray[ADDITIONAL_INFO_EXPOSURE_TIME] = "exp" + exposureNumerator + "-" + exposureDenominator + "sec";
                        }
                        addStrArray[ADDITIONAL_INFO_FNUMBER] = "F" + exif.FNumber.ToString().Replace(".", ALTER_PERIOD);
                        // Colons are removed and spaces become underscores, so the part can be
                        // used in a file name.
                        addStrArray[ADDITIONAL_INFO_ORG_DATETIME] = "org" + exif.CreateDateTime.Replace(":", "").Replace(" ", "_");
                        // The final name is the working folder and prefix, then the chosen parts
                        // joined by underscores in list order. With prefix P, list [0, 2] and ISO
                        // 100, IMG becomes PIMG_ISO100.dng. An empty list uses the source base
                        // name alone.
                        StringBuilder builder = new StringBuilder();
                        builder.Append(workingPath + Path.DirectorySeparatorChar + this.prefixString);
                        if (this.addInfoIntList.Count > 0)
                        {
                            for (int j = 0; j < this.addInfoIntList.Count; j++)
                            {
                                if (j != 0)
                                {
                                    builder.Append(PARAMETER_SEPARATOR);
                                }
                                builder.Append(addStrArray[this.addInfoIntList[j]]);
                            }
                        }
                        else
                        {
                            builder.Append(origFileName);
                        }
                        builder.Append(".dng");
                        // File.Move throws if the target already exists. The catch below then
                        // reports the error, and the temporary file keeps its name.
                        File.Move(workingPath + Path.DirectorySeparatorChar + tempName, builder.ToString());
                    }
                    catch (Exception exc)
                    {
                        // Errors for one file are shown and logged, and the loop goes on with the
                        // next file.
                        MessageBox.Show(exc.Message);
                        MessageBox.Show(exc.StackTrace);
                        if (isLoggingEnable)
                        {
                            logger.Error(exc.Message);
                            logger.Error(exc.StackTrace);
                        }
                    }
                    // Projects the remaining seconds from the average so far. 10000 ms after 2 of
                    // 5 files gives 10000*5/2 - 10000 = 15000 ms, shown as 15 sec.
                    long elapsedMilliseconds = stopWatch.ElapsedMilliseconds;
                    restEstimatedTime = (int)(((elapsedMilliseconds * count) / (fileCount + 1)) - elapsedMilliseconds) / 1000;
                }
                stopWatch.Stop();
                this.labelStatus.Text = "Finished";
                MessageBox.Show("Finished", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.buttonRun.Enabled = true;
                this.labelStatus.BackColor = Color.Aqua;
                this.labelStatus.Text = "READY";
            }
        }

        /// <summary>
        /// Updates both the label and outFolderName. Cancelling keeps the previous folder.
        /// </summary>
        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog
            {
                SelectedPath = this.outFolderName
            };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                this.labelOutFolder.Text = dialog.SelectedPath;
                this.outFolderName = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// Persists all settings on every close, including the dialog folders.
        /// </summary>
        private void FormDNGCLauncher_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.SaveConfig();
        }

        /// <summary>
        /// Passes this form to the modal config dialog. Once the dialog closes, the labels and log
        /// level are reapplied from the current fields.
        /// </summary>
        private void ButtonConfig_Click(object sender, EventArgs e)
        {
            FormConfig config = new FormConfig(this);
            config.ShowDialog();
            config.Dispose();
            this.SetForm();
            ChangeLogLevel(logLevel);
        }

        /// <summary>
        /// Clears both parallel lists together so their indices stay aligned.
        /// </summary>
        private void ButtonClear_Click(object sender, EventArgs e)
        {
            this.listBoxSrcFiles.Items.Clear();
            this.srcFileStringList.Clear();
        }

        /// <summary>
        /// Handles both checking and unchecking of the direct-input option, so isUseSameFolder
        /// follows the radio pair. The browse controls are enabled only for direct input.
        /// </summary>
        private void RadioButtonDirctInput_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonDirctInput.Checked)
            {
                this.labelOutFolder.Enabled = true;
                this.buttonBrowse.Enabled = true;
                this.isUseSameFolder = false;
            }
            else
            {
                this.labelOutFolder.Enabled = false;
                this.buttonBrowse.Enabled = false;
                this.isUseSameFolder = true;
            }
        }

        /// <summary>
        /// Accepts only file drops; any other data gets the no-drop effect.
        /// </summary>
        private void ListBoxSrcFiles_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.All;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// A dropped path is kept only if its lower-cased extension is in validExtensions: IMG.CR2
        /// matches .cr2, while folders and other files are skipped silently. The load folder comes
        /// from the last dropped path even if that path was rejected.
        /// </summary>
        private void ListBoxSrcFiles_DragDrop(object sender, DragEventArgs e)
        {
            string[] data = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            for (int i = 0; i < data.Length; i++)
            {
                string filename = data[i];
                string fileStr = Path.GetFileName(filename);
                string extension = Path.GetExtension(filename);
                foreach (string validExtension in validExtensions)
                {
                    if (extension.ToLower() == validExtension)
                    {
                        this.srcFileStringList.Add(filename);
                        this.listBoxSrcFiles.Items.Add(fileStr);
                    }
                }
            }
            this.currentLoadPath = Path.GetDirectoryName(data[data.Length - 1]);
        }

        /// <summary>
        /// Releases the designer components before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, applies localized resources and wires every event handler, so
        /// renaming a handler means updating its subscription here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormDNGCLauncher));
            this.listBoxSrcFiles = new ListBox();
            this.buttonConfig = new Button();
            this.buttonRun = new Button();
            this.buttonLoad = new Button();
            this.labelOutFolder = new Label();
            this.buttonBrowse = new Button();
            this.labelStatus = new Label();
            this.labelSrcFilesName = new Label();
            this.labelFormat = new Label();
            this.labelFileFormatName = new Label();
            this.buttonClear = new Button();
            this.statusStripStatus = new StatusStrip();
            this.toolStripStatusLabelOption = new ToolStripStatusLabel();
            this.groupBoxOutputFolder = new GroupBox();
            this.radioButtonUseSameFolder = new RadioButton();
            this.radioButtonDirctInput = new RadioButton();
            this.statusStripStatus.SuspendLayout();
            this.groupBoxOutputFolder.SuspendLayout();
            base.SuspendLayout();
            resources.ApplyResources(this.listBoxSrcFiles, "listBoxSrcFiles");
            this.listBoxSrcFiles.AllowDrop = true;
            this.listBoxSrcFiles.FormattingEnabled = true;
            this.listBoxSrcFiles.Name = "listBoxSrcFiles";
            this.listBoxSrcFiles.DragDrop += new DragEventHandler(this.ListBoxSrcFiles_DragDrop);
            this.listBoxSrcFiles.DragEnter += new DragEventHandler(this.ListBoxSrcFiles_DragEnter);
            resources.ApplyResources(this.buttonConfig, "buttonConfig");
            this.buttonConfig.Name = "buttonConfig";
            this.buttonConfig.UseVisualStyleBackColor = true;
            this.buttonConfig.Click += new EventHandler(this.ButtonConfig_Click);
            resources.ApplyResources(this.buttonRun, "buttonRun");
            this.buttonRun.Name = "buttonRun";
            this.buttonRun.UseVisualStyleBackColor = true;
            this.buttonRun.Click += new EventHandler(this.ButtonRun_Click);
            resources.ApplyResources(this.buttonLoad, "buttonLoad");
            this.buttonLoad.Name = "buttonLoad";
            this.buttonLoad.UseVisualStyleBackColor = true;
            this.buttonLoad.Click += new EventHandler(this.ButtonLoad_Click);
            resources.ApplyResources(this.labelOutFolder, "labelOutFolder");
            this.labelOutFolder.BorderStyle = BorderStyle.FixedSingle;
            this.labelOutFolder.Name = "labelOutFolder";
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new EventHandler(this.ButtonBrowse_Click);
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.BackColor = Color.Aqua;
            this.labelStatus.BorderStyle = BorderStyle.FixedSingle;
            this.labelStatus.Name = "labelStatus";
            resources.ApplyResources(this.labelSrcFilesName, "labelSrcFilesName");
            this.labelSrcFilesName.Name = "labelSrcFilesName";
            resources.ApplyResources(this.labelFormat, "labelFormat");
            this.labelFormat.BorderStyle = BorderStyle.FixedSingle;
            this.labelFormat.Name = "labelFormat";
            resources.ApplyResources(this.labelFileFormatName, "labelFileFormatName");
            this.labelFileFormatName.Name = "labelFileFormatName";
            resources.ApplyResources(this.buttonClear, "buttonClear");
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new EventHandler(this.ButtonClear_Click);
            resources.ApplyResources(this.statusStripStatus, "statusStripStatus");
            this.statusStripStatus.Items.AddRange(new ToolStripItem[] { this.toolStripStatusLabelOption });
            this.statusStripStatus.Name = "statusStripStatus";
            this.statusStripStatus.SizingGrip = false;
            this.statusStripStatus.Stretch = false;
            resources.ApplyResources(this.toolStripStatusLabelOption, "toolStripStatusLabelOption");
            this.toolStripStatusLabelOption.Name = "toolStripStatusLabelOption";
            resources.ApplyResources(this.groupBoxOutputFolder, "groupBoxOutputFolder");
            this.groupBoxOutputFolder.Controls.Add(this.radioButtonUseSameFolder);
            this.groupBoxOutputFolder.Controls.Add(this.radioButtonDirctInput);
            this.groupBoxOutputFolder.Controls.Add(this.labelOutFolder);
            this.groupBoxOutputFolder.Controls.Add(this.buttonBrowse);
            this.groupBoxOutputFolder.Name = "groupBoxOutputFolder";
            this.groupBoxOutputFolder.TabStop = false;
            resources.ApplyResources(this.radioButtonUseSameFolder, "radioButtonUseSameFolder");
            this.radioButtonUseSameFolder.Checked = true;
            this.radioButtonUseSameFolder.Name = "radioButtonUseSameFolder";
            this.radioButtonUseSameFolder.TabStop = true;
            this.radioButtonUseSameFolder.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.radioButtonDirctInput, "radioButtonDirctInput");
            this.radioButtonDirctInput.Name = "radioButtonDirctInput";
            this.radioButtonDirctInput.UseVisualStyleBackColor = true;
            this.radioButtonDirctInput.CheckedChanged += new EventHandler(this.RadioButtonDirctInput_CheckedChanged);
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.groupBoxOutputFolder);
            base.Controls.Add(this.statusStripStatus);
            base.Controls.Add(this.buttonClear);
            base.Controls.Add(this.labelFileFormatName);
            base.Controls.Add(this.labelFormat);
            base.Controls.Add(this.labelSrcFilesName);
            base.Controls.Add(this.labelStatus);
            base.Controls.Add(this.buttonLoad);
            base.Controls.Add(this.buttonRun);
            base.Controls.Add(this.buttonConfig);
            base.Controls.Add(this.listBoxSrcFiles);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Name = "FormDNGCLauncher";
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            base.FormClosing += new FormClosingEventHandler(this.FormDNGCLauncher_FormClosing);
            this.statusStripStatus.ResumeLayout(false);
            this.statusStripStatus.PerformLayout();
            this.groupBoxOutputFolder.ResumeLayout(false);
            this.groupBoxOutputFolder.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// The setter replaces the list reference, so the caller's list is shared with this form
        /// afterwards. Its values must stay between 0 and 5.
        /// </summary>
        public List<int> AddInfoIntList
        {
            get
            {
                return this.addInfoIntList;
            }
            set
            {
                this.addInfoIntList = value;
            }
        }

        /// <summary>
        /// Put verbatim at the start of every generated name and of the preview.
        /// </summary>
        public string PrefixString
        {
            get
            {
                return this.prefixString;
            }
            set
            {
                this.prefixString = value;
            }
        }

        public bool IsUseCompression
        {
            get
            {
                return this.isUseCompression;
            }
            set
            {
                this.isUseCompression = value;
            }
        }

        public bool IsUseLinear
        {
            get
            {
                return this.isUseLinear;
            }
            set
            {
                this.isUseLinear = value;
            }
        }

        public string LanguageString
        {
            get
            {
                return this.languageString;
            }
            set
            {
                this.languageString = value;
            }
        }

        /// <summary>
        /// Must stay between 0 and 2 because it indexes jpegOptionString.
        /// </summary>
        public int JpegThumbnailOption
        {
            get
            {
                return this.jpegThumbnail;
            }
            set
            {
                this.jpegThumbnail = value;
            }
        }

        /// <summary>
        /// Backed by a static field, so it affects all instances.
        /// </summary>
        public bool IsLoggingEnable
        {
            get
            {
                return isLoggingEnable;
            }
            set
            {
                isLoggingEnable = value;
            }
        }

        /// <summary>
        /// Backed by a static field; the change takes effect only when ChangeLogLevel is next
        /// called.
        /// </summary>
        public int LogLevel
        {
            get
            {
                return logLevel;
            }
            set
            {
                logLevel = value;
            }
        }

        public bool IsUseFixedPointValueInExpTime
        {
            get
            {
                return this.isUseFixedPointValueInExpTime;
            }
            set
            {
                this.isUseFixedPointValueInExpTime = value;
            }
        }
    }
}
