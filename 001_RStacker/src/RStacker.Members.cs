/*
 * Keeps the main form's shared state: a logger configured once from the program's config file,
 * static settings read by the workers, load-error messages, the reference image size of a run, and
 * the apply tab's flat-standard choice. The flat-standard mode follows whichever radio button was
 * turned on. The percentile and absolute values are copied in only when their text boxes validate,
 * so each field keeps its last accepted value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using log4net;
using log4net.Config;

namespace com.bridenia.RStacker
{
    public partial class RStacker : Form, IHost
    {
        // Logging (configured from the program's config file, RStacker.exe.config)
        private static readonly ILog logger = ConfigureLogger();
        private static bool isLoggingEnable = true;

        // Shared with the static workers
        private static bool isUseDarkS = false;
        private static bool isExecSigmaClip = false;
        private static bool isUseMedianFilterOnZeroPointS = false;
        private static bool isUseRegisteredActiveArea = false;
        private static List<uint[]> uintArrayListS = new List<uint[]>();
        private static bool isLoadFailedS = false; // a thread's file failed to load
        /// <summary>
        /// These defaults, 5 and 2.0, match the ones in UserFileConfig.
        /// </summary>
        private static int sigmaClipIteration = 5;
        private static float sigmaClipFactor = 2.0f;

        // Message of each load error code
        private static Dictionary<int, string> errorMsgDictionary = new Dictionary<int, string>()
        {
            { LOAD_SUCCESS, "Success" },
            { LOAD_ERROR_FILE_NOT_FOUND, "File not found" },
            { LOAD_ERROR_UNSUPPORTED_FILE_TYPE, "Unsupported file type" },
            { LOAD_ERROR_CANNOT_GET_RAW_IMAGE_SIZE, "Cannot get the raw image size" },
            { LOAD_ERROR_CFA_PARAM, "Unsupported CFA parameter" },
            { LOAD_ERROR_UNSUPPORTED_COMPRESSION_METHOD, "Unsupported compression method" },
            { LOAD_ERROR_CANNOT_FIND_REGISTERED_DATA, "No registered active area for this model" },
            { LOAD_ERROR_MISMATCH_INNER_CHECK, "Image data does not match its header" },
            { LOAD_ERROR_UNKNOWN, "Unknown error" }
        };
        // Names of calculate modes 0-3 in output file names
        private static string[] calcModeString = { "Average", "Median", "Lighten", "Darken" };
        private static string[] colorStringArray = { "R", "G", "B" };
        private static int cpuCount = Environment.ProcessorCount;

        // Reference image size of a run
        private int refImageWidth = 0;
        private int refImageHeight = 0;
        /// <summary>
        /// Starts unset, with a size of 0 x 0.
        /// </summary>
        private bool isSizeRefSet = false;

        /// <summary>
        /// The thread cap starts at the machine's processor count.
        /// </summary>
        private int maxThreadCount = cpuCount;
        private string ofdFilter = "";
        private int logLevel = 0;

        // Flat standard of the apply tab
        private int flatStdMode = FLAT_STD_MODE_AVERAGE;
        private double flatStdPercentile = 50.0;
        private int flatStdAbs = 1;

        private string activeAreaLibraryPath = "";
        private string activeAreaLibraryFile = "";
        // Order of the language box
        private string[] langArray = { "en", "ja" };
        private string appFullName = APP_NAME + " " + VERSION_STRING;

        /// <summary>
        /// Runs as the initializer of the first static field, so log4net is configured from the
        /// file next to the assembly, such as RStacker.exe.config for RStacker.exe, before the
        /// logger is fetched.
        /// </summary>
        private static ILog ConfigureLogger()
        {
            XmlConfigurator.Configure(new FileInfo(typeof(RStacker).Assembly.Location + ".config"));
            return LogManager.GetLogger(typeof(RStacker));
        }

        #region Flat standard event handlers
        private void radioButtonFlatStdAvg_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires when a button is turned off; writing only when Checked
            // keeps that event from touching the mode.
            if (radioButtonFlatStdAvg.Checked)
                flatStdMode = FLAT_STD_MODE_AVERAGE;
        }

        private void radioButtonFlatStdPercentile_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonFlatStdPercentile.Checked)
                flatStdMode = FLAT_STD_MODE_PERCENTILE;
        }

        private void radioButtonFlatStdAbs_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonFlatStdAbs.Checked)
                flatStdMode = FLAT_STD_MODE_ABS;
        }

        private void textBoxFlatStdPercentile_Validating(object sender, CancelEventArgs e)
        {
            double v;
            // Accepts values above 0 up to 100: 0 and 150 are refused, 100 is taken. Parsing
            // follows the current culture.
            if (double.TryParse(textBoxFlatStdPercentile.Text, out v) && v > 0 && v <= 100)
                flatStdPercentile = v;
            else
            {
                MessageBox.Show("Percentile: a number above 0 and at most 100.", ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Cancelling keeps focus in the box, and flatStdPercentile keeps its previous
                // value until a valid entry is made.
                e.Cancel = true;
            }
        }

        private void textBoxFlatStdAbs_Validating(object sender, CancelEventArgs e)
        {
            int v;
            // Only whole numbers above 0 pass, so 0, -3 or 1.5 are refused and flatStdAbs is left
            // unchanged.
            if (int.TryParse(textBoxFlatStdAbs.Text, out v) && v > 0)
                flatStdAbs = v;
            else
            {
                MessageBox.Show("Absolute value: a whole number above 0.", ResourceRStacker.CaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }
        #endregion
    }
}
