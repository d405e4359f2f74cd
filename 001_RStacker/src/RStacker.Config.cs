/*
 * Loads and saves the user's stacking settings and the per-camera active-area library, and sets up
 * the form for the current platform. The constructor picks the path separator, the library
 * location and the accepted raw extensions from Program.pltid. On Unix and macOS it reads an XML
 * file next to the executable (LoadFileConfig). On Windows it reads application Settings
 * (LoadConfig). Each loader copies one saved value into each matching field and then calls
 * LoadActiveAreaXML, and each saver writes the same fields back and then calls SaveActiveAreaXML,
 * so the loader and saver for a store must handle the same set of fields. GetActiveArea and the
 * logging members form the IHost side used by other code.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;
using com.bridenia.RStacker.RawImage;
using System.Runtime.InteropServices;
using com.bridenia;

namespace com.bridenia.RStacker
{
    public partial class RStacker : Form, IHost
    {
        /// <summary>
        /// Starts as the Windows separator and is set again in the constructor before any path is
        /// built with it, so every path built in this file uses the separator for the detected
        /// platform.
        /// </summary>
        private string pathSeparator = PATH_SEPARATOR_WINDOWS;   //0.6.3 Settings Path
        /// <summary>
        /// Read once at construction and written to the startup log entry so that log files record
        /// which runtime the program ran on.
        /// </summary>
        private readonly String clrVersionRuntime = System.Runtime.InteropServices.RuntimeEnvironment.GetSystemVersion();

        //RawImage object for file info
        //0.4.0 change using Genric.List
        private List<IRawImage> rawImageList = new List<IRawImage>();

//0.6.0
        private int maxReadOnceModeFileCount = 10;

        /// <summary>
        /// Replaced by the saved value in either loader, and written back by both savers.
        /// </summary>
        private string languageString = "en"; //0.2.1

        /// <summary>
        /// Full path of the dark frame used for subtraction when building the flat. The loaders
        /// clear it when the file no longer exists on disk, so a stale path is never kept.
        /// </summary>
        private string fileNameStringDarkSubFileFlat = "";
        private string outputFolderNameFlat = "";
        private string outputFilePrefixFlat = "comosite_";

        private string outputFolderNameDark = "";
        /// <summary>
        /// The default prefixes hold only until a loader runs and replaces them with saved values.
        /// </summary>
        private string outputFilePrefixDark = "dark_";
        //0.6.3
        private string openDialogDarkPathStringFlat = "";
        /// <summary>
        /// Start folders for the open-file dialogs. The flat dark folder is derived from the saved
        /// dark file path, or falls back to My Pictures in the constructor.
        /// </summary>
        private string openDialogAddPathStringFlat = "";
        private string openDialogAddPathStringDark = "";

       
        private uint[] flatRedUintArrayS = new uint[1];
        private uint[] flatGreenUintArrayS = new uint[1];
        private uint[] flatBlueUintArrayS = new uint[1];

        private string outputFolderNameApply = "";
        private string fileNameStringDarkSubFileApply = "";
        private string fileNameStringFlatFileApply = "";
        private string fileNameStringFlatGFileApply = "";
        private string fileNameStringFlatBFileApply = "";
        private string outputFilePrefixApply = "";
        private string openDialogAddPathStringApply = "";
        private string openDialogDarkPathStringApply = "";
        private string openDialogFlatPathStringApply = "";
        private string openDialogFlatGPathStringApply = "";
        private string openDialogFlatBPathStringApply = "";

        private string darkFileName = "";
        private string[] outputFileName = { "", "", "" };
        private double[] flatRedDoubleArrayS = new double[1];
        private double[] flatGreenDoubleArrayS = new double[1];
        private double[] flatBlueDoubleArrayS = new double[1];

        //0.3.0
        private uint medianFilterParam = 131842u;

        /// <summary>
        /// File lists chosen in the UI for the dark, flat and apply steps. None of them is saved by
        /// the config methods here.
        /// </summary>
        private List<string> srcDarkFileStringList = new List<string>();
        private List<string> srcFlatFileStringList = new List<string>();
        private List<string> srcApplyFileStringList = new List<string>();
        private List<string> applyNewFileNames = new List<string>();
        //0.4.0
        private List<string> srcFileStringList = new List<string>();

        //0.5.0
        private List<ActiveArea> activeAreaList = new List<ActiveArea>();
        /// <summary>
        /// Index of activeAreaList keyed by modelName, used by GetActiveArea. LoadActiveAreaXML
        /// rebuilds it from the list, so code that adds to the list must also add to the
        /// dictionary, or lookups will miss the new entry until the next load.
        /// </summary>
        private Dictionary<string, ActiveArea> activeAreaDictionary = new Dictionary<string, ActiveArea>();

        /// <summary>
        /// Wraps the static flag that gates the Info calls in the constructor and ChangeLogLevel.
        /// Setting it through this property changes the flag for every instance.
        /// </summary>
        public bool IsLoggingEnable
        {
            get { return RStacker.isLoggingEnable; }
            set { RStacker.isLoggingEnable = value; }
        }

        public string AppName { get { return APP_NAME; } }
        public string Version { get { return VERSION_STRING; } }

        /// <summary>
        /// The load must finish before the default-folder checks below. Those checks only fill in
        /// values that loading left empty, so they never overwrite a saved folder.
        /// </summary>
        public RStacker()
        {

            InitializeComponent();
            if (isLoggingEnable)
            {
                logger.Info("Starting RStacker " + RStacker.VERSION_STRING);
                logger.Info(" on CLR Version:" + clrVersionRuntime);
            }
            // The platform chooses both the settings store and the extension list. Unix and MacOSX
            // share one branch. Every other PlatformID, including unknown ones, takes the Windows
            // branch through default.
            switch (Program.pltid)
            {
                    case PlatformID.Unix:
                    case PlatformID.MacOSX:
                         pathSeparator = PATH_SEPARATOR_UNIX;
                         // Both branches build the same library path, ApplicationData/<vendor
                         // folder>/APP_NAME/ActiveAreaList.xml, joined with the platform separator
                         // chosen just above.
                         activeAreaLibraryPath = 	
                        System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + pathSeparator + "bridenia.com" + pathSeparator + APP_NAME;
                        activeAreaLibraryFile =
                            activeAreaLibraryPath + pathSeparator + "ActiveAreaList.xml";
                        // On Unix-like systems the literal upper-case forms are listed next to the
                        // constants, because the Windows list has only the constants.
                        validExtensions = new string[] { DNG_EXTENSION_STRING, @".DNG", CR2_EXTENSION_STRING, @".CR2", RAF_EXTENSION_STRING, @".RAF" };
                        ofdFilter = ResourceRStacker.FileDialogDngFilterUnix;
                            // Reads the XML config next to the executable instead of application
                            // Settings. If that file is missing, the field initializers above stay
                            // in effect.
                            LoadFileConfig();
                        break;
                    case PlatformID.Win32S:
                    case PlatformID.Win32NT:
                    case PlatformID.Win32Windows:
                    case PlatformID.WinCE:
                    default:
                         pathSeparator = PATH_SEPARATOR_WINDOWS;
                         activeAreaLibraryPath =
                                        System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + pathSeparator + "bridenia.com" + pathSeparator + APP_NAME;
                        activeAreaLibraryFile =
                            activeAreaLibraryPath + pathSeparator + "ActiveAreaList.xml";
                        validExtensions = new string[] { DNG_EXTENSION_STRING, CR2_EXTENSION_STRING, RAF_EXTENSION_STRING };
                        ofdFilter = ResourceRStacker.FileDialogDngFilter;
                        // ApplicationSettingsBase.Upgrade copies the values from a previous
                        // settings store into the current one. The flag stops this from running
                        // again. SaveConfig persists the flag, so the next start takes the else
                        // branch.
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
                        break;
            }

            // An empty folder means nothing was saved, or the loader cleared it. Each such folder
            // falls back to the user's My Pictures folder. The apply dialog paths are not
            // defaulted here.
            if (outputFolderNameDark == "")
            {
                outputFolderNameDark = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
            }
                        if (outputFolderNameFlat == "")
            {
                outputFolderNameFlat = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
            }
            if (outputFolderNameApply == "")
            {
                outputFolderNameApply = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
            }

            // LoadConfig and LoadFileConfig set this to "" when the saved dark file is missing, so
            // this fallback also covers a deleted dark frame.
            if (openDialogDarkPathStringFlat == "")
             {
                 openDialogDarkPathStringFlat = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
             }// end if
      
            // Runs last, after every field has its final loaded or defaulted value.
            SetFormInfo();   
        }//end RStacker

        /// <summary>
        /// TryGetValue overwrites tmp, so the ActiveArea created above is thrown away. When model_
        /// is not in the dictionary, the caller gets the type's default value, not an empty
        /// ActiveArea. A null model_ makes TryGetValue throw ArgumentNullException.
        /// </summary>
        public ActiveArea GetActiveArea(string model_)
        {
            ActiveArea tmp = new ActiveArea();
            activeAreaDictionary.TryGetValue(model_, out tmp);
            return tmp;
        }

        /// <summary>
        /// Logging Function.
        /// </summary>
        /// <param name="_logLevel">Loglevel Info/Debug/Warn/Error/Fatal</param>
        /// <param name="_message">Log Message String</param>
        public void Logging(Loglevel _logLevel, string _message)
        {
            // Logs at the given level even when isLoggingEnable is false. The logger's own
            // thresholds, set in ChangeLogLevel, decide what is written. Any level not listed here
            // is dropped without notice.
            switch (_logLevel)
            {
                case Loglevel.FATAL:
                    logger.Fatal(_message);
                    break;
                case Loglevel.ERROR:
                    logger.Error(_message);
                    break;
                case Loglevel.WARN:
                    logger.Warn(_message);
                    break;
                case Loglevel.INFO:
                    logger.Info(_message);
                    break;
                case Loglevel.DEBUG:
                    logger.Debug(_message);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Change Log Level according to setting value
        /// </summary>
        /// <param name="logLevel_">loglevel to be set</param>
        private void ChangeLogLevel(int logLevel_)
        {
            // The array index is the saved log level. For example, 0 selects Off, 3 selects Info
            // and 5 selects All, so the accepted range is 0 to 5.
            log4net.Core.Level[] loglevelArray = {
                log4net.Core.Level.Off,
                log4net.Core.Level.Error,
                log4net.Core.Level.Warn,
                log4net.Core.Level.Info,
                log4net.Core.Level.Debug,
                log4net.Core.Level.All };     
            // Only the appender named LogFileAppender is changed, and it must be a
            // RollingFileAppender or the cast throws. Any other appender keeps its threshold. A
            // level outside 0 to 5 changes nothing, including isLoggingEnable.
            foreach (log4net.Appender.IAppender irwlog in logger.Logger.Repository.GetAppenders())
            {
                if (irwlog.Name == "LogFileAppender" && logLevel_ >= 0 && logLevel_ < 6)
                {
                    log4net.Appender.RollingFileAppender rwlog =
                        (log4net.Appender.RollingFileAppender)irwlog;

                    rwlog.Threshold = loglevelArray[logLevel_];

                    // Level 0 (Off) also turns off the isLoggingEnable gate, so the guarded Info
                    // calls elsewhere are skipped too. Any other valid level turns the gate back
                    // on.
                    if (logLevel_ == 0)
                    {
                        isLoggingEnable = false;
                    }
                    else
                    {
                        isLoggingEnable = true;
                    }

                    if (isLoggingEnable)
                    {
                        logger.Info("Log Level threshold is set to " + loglevelArray[logLevel_].ToString());
                    }
                }
            }
        }

       /// <summary>
       /// Copies each value from application Settings into the matching field. Any exception stops
       /// the copy part way, so fields after the failing one keep their current values, and the
       /// error is shown in two message boxes. LoadActiveAreaXML runs after the try block, so the
       /// library is loaded even when reading settings fails.
       /// </summary>
       private void LoadConfig()
        {
            try
            {
                //20080623 change for Step2.0
                isDarkSubtractionFlat = Properties.Settings.Default.IsUseDarkSubtractionFlat;
                isUseOutputFileSuffixFlat = Properties.Settings.Default.IsUseOutputFileDateTimeSuffixFlat;
                isUseMedianFilterFlat = Properties.Settings.Default.IsUseMedianFilterFlat;
                isUseSameFolderFlat = Properties.Settings.Default.IsUseSameFolderFlat;
                isUseProcessInfoSuffixFlat = Properties.Settings.Default.IsUseProcessInfoFlat;
        //0.2.1
                isUseSigmaClipFlat = Properties.Settings.Default.IsUseSigmaClipFlat;
        //0.3.2
                isUseMedianFilterOnZeroPointFlat = Properties.Settings.Default.IsUseMedianFilterOnZeroPoint;

                fileNameStringDarkSubFileFlat = Properties.Settings.Default.FileNameStringDarkSubFileFlat;
                // File.Exists returns false for an empty or null path, so an unset dark file and a
                // deleted dark file are treated the same way: both the path and the dialog folder
                // are cleared.
                if (!File.Exists(fileNameStringDarkSubFileFlat))
                {
                    fileNameStringDarkSubFileFlat = "";
                    openDialogDarkPathStringFlat = "";
                }
                else
                {
                    openDialogDarkPathStringFlat = Path.GetDirectoryName(fileNameStringDarkSubFileFlat);                    
                }

                compositeModeFlat = Properties.Settings.Default.CompositeModeFlat;
                outputFileModeFlat = Properties.Settings.Default.OutputFileModeFlat;
                outputFolderNameFlat = Properties.Settings.Default.OutputFolderNameFlat;
                outputFilePrefixFlat = Properties.Settings.Default.OutputFilePrefixFlat;

                //Create Master Dark
                isUseOutputFileSuffixDark = Properties.Settings.Default.IsUseOutputFileDateTimeSuffixDark;
                isUseSameFolderDark = Properties.Settings.Default.IsUseSameFolderDark;
                isUseProcessInfoSuffixDark = Properties.Settings.Default.IsUseProcessInfoDark;
        //0.2.1
                isUseSigmaClipDark = Properties.Settings.Default.IsUseSigmaClipDark;
                compositeModeDark = Properties.Settings.Default.CompositeModeDark;
                outputFileModeDark = Properties.Settings.Default.OutputFileModeDark;
                outputFolderNameDark = Properties.Settings.Default.OutputFolderNameDark;
                outputFilePrefixDark = Properties.Settings.Default.OutputFilePrefixDark;

                //apply dark/flat 
                outputFilePrefixApply = Properties.Settings.Default.OutputFilePrefixApply;
                isDarkSubtractionApply = Properties.Settings.Default.IsDarkSubtractionApply;
                isUseMedianFilterApply = Properties.Settings.Default.IsUseMedianFilterApply;
                isUseProcessInfoSuffixApply = Properties.Settings.Default.IsUseProcessInfoApply;
                isFlatFieldingApply = Properties.Settings.Default.IsFlatFieldingApply;
                isFlatFieldingPerColorFileApply = Properties.Settings.Default.IsFlatFieldingPerColorFileApply;
                isUseSameFolderApply = Properties.Settings.Default.IsUseSameFolderApply;
                outputFolderNameApply = Properties.Settings.Default.OutputFolderNameApply;
                fileNameStringFlatFileApply = Properties.Settings.Default.FileNameStringFlatFileApply;
                fileNameStringFlatGFileApply = Properties.Settings.Default.FileNameStringFlatGFileApply;
                fileNameStringFlatBFileApply = Properties.Settings.Default.FileNameStringFlatBFileApply;
                fileNameStringDarkSubFileApply = Properties.Settings.Default.FileNameStringDarkSubFileApply;

    //0.2.1
                languageString = Properties.Settings.Default.LanguageString; 
                // Loaded here but not applied. ChangeLogLevel must be called with this value for
                // the appender threshold to change.
                logLevel = Properties.Settings.Default.LogLevel;

     //0.6.0
                maxReadOnceModeFileCount = Properties.Settings.Default.MaxFileCountAllRead;

                sigmaClipFactor = Properties.Settings.Default.FactorSigmaClip;
                sigmaClipIteration = Properties.Settings.Default.InterationSigmaClip;

                medianFilterParam = Properties.Settings.Default.MedianFilterParam;

                //0.5.0       
                isUseRegisteredActiveArea = Properties.Settings.Default.IsUseRegisteredActiveArea;


                //0.4.0
                flatStdMode = Properties.Settings.Default.FlatStdMode;
                // Unlike LoadFileConfig, this loader does not replace non-positive values of these
                // two settings with defaults.
                flatStdPercentile = Properties.Settings.Default.FlatStdPercentile;
                flatStdAbs = Properties.Settings.Default.FlatStdAbs;                

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show(ex.StackTrace);
            }
            LoadActiveAreaXML();
       }//LoadConfig

        /// <summary>
        /// Reads the XML file of UserFileConfig next to the executable. When the file is absent,
        /// nothing is assigned and the fields keep their initial values. Deserialization or I/O
        /// errors are shown in message boxes, and any fields not yet assigned stay as they were.
        /// The active-area library is loaded afterwards in every case.
        /// </summary>
        private void LoadFileConfig()
        {
            UserFileConfig ufc = new UserFileConfig();
            try
            {

                    String fileName =        Program.appExecPath + pathSeparator + CONFIG_FILE_NAME;
                    if (File.Exists(fileName))
                    {
                        {
                            // シリアライズされたデータを読み込む
                            XmlSerializer serializer =
                                new XmlSerializer(typeof(UserFileConfig));
                            // FileMode.Open, so the file is only read and never created here. The
                            // using block closes the stream before the fields are copied.
                            using (FileStream fs = new FileStream(fileName, FileMode.Open))
                            {
                                ufc = (UserFileConfig)serializer.Deserialize(fs);
                            }
                        }
                        //20080623 change for Step2.0
                        isDarkSubtractionFlat = ufc.IsDarkSubtractionFlat;
                        isUseOutputFileSuffixFlat = ufc.IsUseOutputFileSuffixFlat;
                        isUseMedianFilterFlat = ufc.IsUseMedianFilterFlat;
                        isUseSameFolderFlat = ufc.IsUseSameFolderFlat;
                        isUseProcessInfoSuffixFlat = ufc.IsUseProcessInfoSuffixFlat;
    //0.2.1
                        isUseSigmaClipFlat = ufc.IsUseSigmaClipFlat;
    //0.3.2
                        isUseMedianFilterOnZeroPointFlat = ufc.IsUseNoiseReductionForMasterFlat;

                        // The same existence check as in LoadConfig: a dark file that has moved or
                        // been deleted clears both the stored path and the dark dialog folder.
                        fileNameStringDarkSubFileFlat = ufc.FileNameStringDarkSubFileFlat;
                        if (!File.Exists(fileNameStringDarkSubFileFlat))
                        {
                            fileNameStringDarkSubFileFlat = "";
                            openDialogDarkPathStringFlat = "";
                        }
                        else
                        {
                            openDialogDarkPathStringFlat = Path.GetDirectoryName(fileNameStringDarkSubFileFlat);                    
                        }

                        // The mapping must match SaveFileConfig property for property. Note that
                        // IsUseNoiseReductionForMasterFlat feeds isUseMedianFilterOnZeroPointFlat
                        // despite the different names.
                        compositeModeFlat = ufc.CompositeModeFlat;
                        outputFileModeFlat = ufc.OutputFileModeFlat;
                        outputFolderNameFlat = ufc.OutputFolderNameFlat;
                        outputFilePrefixFlat = ufc.OutputFilePrefixFlat;


               //Create Master Dark
                        isUseOutputFileSuffixDark = ufc.IsUseOutputFileSuffixDark;
                        isUseSameFolderDark = ufc.IsUseSameFolderDark;
                        isUseProcessInfoSuffixDark = ufc.IsUseProcessInfoSuffixDark;
    //0.2.1
                        isUseSigmaClipDark = ufc.IsUseSigmaClipDark;
                        compositeModeDark = ufc.CompositeModeDark;
                        outputFileModeDark = ufc.OutputFileModeDark;
                        outputFolderNameDark = ufc.OutputFolderNameDark;
                        outputFilePrefixDark = ufc.OutputFilePrefixDark;

                 //apply dark/flat 
                        outputFilePrefixApply = ufc.OutputFilePrefixApply;
                        isDarkSubtractionApply = ufc.IsDarkSubtractionApply;
                        isUseMedianFilterApply = ufc.IsUseMedianFilterApply;
                        isUseProcessInfoSuffixApply = ufc.IsUseProcessInfoSuffixApply;
                        isFlatFieldingApply = ufc.IsFlatFieldingApply;
                        isFlatFieldingPerColorFileApply = ufc.IsFlatFieldingPerColorFileApply;
                        isUseSameFolderApply = ufc.IsUseSameFolderApply;
                        outputFolderNameApply = ufc.OutputFolderNameApply;
                        fileNameStringFlatFileApply = ufc.FileNameStringFlatFileApply;
                        fileNameStringFlatGFileApply = ufc.FileNameStringFlatGFileApply;
                        fileNameStringFlatBFileApply = ufc.FileNameStringFlatBFileApply;
                        fileNameStringDarkSubFileApply = ufc.FileNameStringDarkSubFileApply;

    //0.2.1
                        languageString = ufc.LanguageString;
                        logLevel = ufc.LogLevel;
    //0.6.0
                        maxReadOnceModeFileCount = ufc.MaxReadOnceModeFileCount;

                        sigmaClipFactor = ufc.SigmaClipFactor;
                        sigmaClipIteration = ufc.SigmaClipIteration;

                        medianFilterParam = ufc.MedianFilterParam;

                        //0.5.0       
                        isUseRegisteredActiveArea = ufc.IsUseRegisteredActiveArea;

                        //0.4.0
                        flatStdMode = ufc.FlatStdMode;
                        flatStdPercentile = ufc.FlatStdPercentile;
                        // A missing element deserializes to 0.0, so an older or hand-edited file
                        // gets 50.0 instead of a zero percentile. For example, a stored value of
                        // -3 also becomes 50.0.
                        if (flatStdPercentile <= 0.0)
                        {
                            flatStdPercentile = 50.0;
                        }
                        flatStdAbs = ufc.FlatStdAbs;
                        // The same guard for the absolute value: any value of 0 or less becomes 1.
                        if (flatStdAbs <= 0)
                        {
                            flatStdAbs = 1;
                        }                    
                    }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show(ex.StackTrace);
            }
            LoadActiveAreaXML();
       }//LoadFileConfig
       
        /// <summary>
        /// Load active Area from xml file
        /// </summary>
       private void LoadActiveAreaXML()
       {
            try
            {
                if (File.Exists(activeAreaLibraryFile))
                {
                    XmlSerializer aaserializer =
                        new XmlSerializer(typeof(List<ActiveArea>));
                    using (StreamReader sr = new StreamReader(
                        activeAreaLibraryFile, new UTF8Encoding(false)))
                    {
                        // Reads without a byte-order mark, which matches SaveActiveAreaXML writing
                        // UTF-8 with no BOM.
                        activeAreaList = (List<ActiveArea>)aaserializer.Deserialize(sr);
                    }

                    // Clearing first keeps the dictionary in step with the newly read list.
                    // Dictionary.Add throws on a duplicate modelName. That exception is caught
                    // below, leaving the dictionary with only the entries added before the
                    // duplicate while the list holds all of them.
                    activeAreaDictionary.Clear();
                    for (int i = 0; i < activeAreaList.Count; i++)
                    {
                        activeAreaDictionary.Add(activeAreaList[i].modelName, activeAreaList[i]);
                    }
               }
            }
            catch (Exception ex) 
            {
                // The first message tells the user to register the areas again, then the error
                // details follow in two more boxes.
                MessageBox.Show(ResourceRStacker.MsgReregist);
                MessageBox.Show(ex.Message);
                MessageBox.Show(ex.StackTrace);
              }
       }//LoadActiveAreaXML

         /// <summary>
         /// Writes each field back to application Settings in the same pairing LoadConfig reads,
         /// then saves the active-area library. Settings.Save runs first, so a failure in the
         /// library save does not undo the settings save. Exceptions from the settings part are not
         /// caught here.
         /// </summary>
         private void SaveConfig()
        {
            //20080623 change for Step2.0
            Properties.Settings.Default.IsUseDarkSubtractionFlat = isDarkSubtractionFlat ;
            Properties.Settings.Default.IsUseOutputFileDateTimeSuffixFlat = isUseOutputFileSuffixFlat;
            Properties.Settings.Default.IsUseSameFolderFlat = isUseSameFolderFlat;
            Properties.Settings.Default.IsUseMedianFilterFlat = isUseMedianFilterFlat;
            Properties.Settings.Default.IsUseProcessInfoFlat = isUseProcessInfoSuffixFlat;

            Properties.Settings.Default.FileNameStringDarkSubFileFlat = fileNameStringDarkSubFileFlat;

            Properties.Settings.Default.CompositeModeFlat = compositeModeFlat;
            Properties.Settings.Default.OutputFileModeFlat = outputFileModeFlat;
            Properties.Settings.Default.OutputFolderNameFlat = outputFolderNameFlat;
            Properties.Settings.Default.OutputFilePrefixFlat = outputFilePrefixFlat;
    //0.2.1
            Properties.Settings.Default.IsUseSigmaClipFlat = isUseSigmaClipFlat;
    //0.3.2
            Properties.Settings.Default.IsUseMedianFilterOnZeroPoint = isUseMedianFilterOnZeroPointFlat;

            //Create Master Dark
            Properties.Settings.Default.IsUseOutputFileDateTimeSuffixDark = isUseOutputFileSuffixDark;
            Properties.Settings.Default.IsUseSameFolderDark = isUseSameFolderDark;
            Properties.Settings.Default.IsUseProcessInfoDark = isUseProcessInfoSuffixDark;
            Properties.Settings.Default.OutputFileModeDark = outputFileModeDark;
            Properties.Settings.Default.OutputFolderNameDark = outputFolderNameDark;
            Properties.Settings.Default.OutputFilePrefixDark = outputFilePrefixDark;
            Properties.Settings.Default.CompositeModeDark = compositeModeDark;
    //0.2.1
            Properties.Settings.Default.IsUseSigmaClipDark = isUseSigmaClipDark;

            //apply dark/flat 
            Properties.Settings.Default.OutputFilePrefixApply = outputFilePrefixApply;
            Properties.Settings.Default.IsDarkSubtractionApply = isDarkSubtractionApply;
            Properties.Settings.Default.IsUseMedianFilterApply = isUseMedianFilterApply;
            Properties.Settings.Default.IsUseProcessInfoApply = isUseProcessInfoSuffixApply;
            Properties.Settings.Default.IsFlatFieldingApply = isFlatFieldingApply;
            Properties.Settings.Default.IsFlatFieldingPerColorFileApply = isFlatFieldingPerColorFileApply;
            Properties.Settings.Default.IsUseSameFolderApply = isUseSameFolderApply;
            Properties.Settings.Default.OutputFolderNameApply = outputFolderNameApply;
            Properties.Settings.Default.FileNameStringDarkSubFileApply = fileNameStringDarkSubFileApply;
            Properties.Settings.Default.FileNameStringFlatFileApply = fileNameStringFlatFileApply;
            Properties.Settings.Default.FileNameStringFlatGFileApply = fileNameStringFlatGFileApply;
            Properties.Settings.Default.FileNameStringFlatBFileApply = fileNameStringFlatBFileApply;
    //0.2.1
            Properties.Settings.Default.LanguageString = languageString;
            // This stores the numeric level only. The current appender threshold is not read back
            // here.
            Properties.Settings.Default.LogLevel = logLevel;

    //0.6.0
            Properties.Settings.Default.MaxFileCountAllRead = maxReadOnceModeFileCount;

            Properties.Settings.Default.FactorSigmaClip = sigmaClipFactor;
            Properties.Settings.Default.InterationSigmaClip = sigmaClipIteration;

            Properties.Settings.Default.MedianFilterParam = medianFilterParam;

        //0.5.0
            Properties.Settings.Default.IsUseRegisteredActiveArea = isUseRegisteredActiveArea;

        //0.4.0
            Properties.Settings.Default.FlatStdMode = flatStdMode;
            Properties.Settings.Default.FlatStdPercentile = flatStdPercentile ;
            Properties.Settings.Default.FlatStdAbs = flatStdAbs;

            Properties.Settings.Default.Save();
            SaveActiveAreaXML();
       }

        /// <summary>
        /// Serializes the fields into a UserFileConfig and writes it next to the executable, the
        /// same path LoadFileConfig reads. If the executable's directory does not exist, an error
        /// is logged and no file is written. The active-area library is saved in every case, even
        /// after a failure.
        /// </summary>
        private void SaveFileConfig()
        {

            String fileName = "";
            String fname = "";
            try
            {
                fileName = Program.appExecPath + pathSeparator + CONFIG_FILE_NAME;
                // The directory check uses the executable path plus a trailing separator.
                fname = Program.appExecPath + pathSeparator;
                if (Directory.Exists(fname))
                {
                    UserFileConfig ufc = new UserFileConfig();

                    //20080623 change for Step2.0
                    ufc.IsDarkSubtractionFlat = isDarkSubtractionFlat;
                    ufc.IsUseOutputFileSuffixFlat = isUseOutputFileSuffixFlat;
                    ufc.IsUseMedianFilterFlat = isUseMedianFilterFlat;
                    ufc.IsUseSameFolderFlat = isUseSameFolderFlat;
                    ufc.IsUseProcessInfoSuffixFlat = isUseProcessInfoSuffixFlat;
    //0.2.1
                    ufc.IsUseSigmaClipFlat = isUseSigmaClipFlat;
    //0.3.2
                    ufc.IsUseNoiseReductionForMasterFlat = isUseMedianFilterOnZeroPointFlat;

                    ufc.FileNameStringDarkSubFileFlat = fileNameStringDarkSubFileFlat;
                    ufc.CompositeModeFlat = compositeModeFlat;
                    ufc.OutputFileModeFlat = outputFileModeFlat;
                    ufc.OutputFolderNameFlat = outputFolderNameFlat;
                    ufc.OutputFilePrefixFlat = outputFilePrefixFlat;


                    //Create Master Dark
                    ufc.IsUseOutputFileSuffixDark = isUseOutputFileSuffixDark;
                    ufc.IsUseSameFolderDark = isUseSameFolderDark;
                    ufc.IsUseProcessInfoSuffixDark = isUseProcessInfoSuffixDark;
    //0.2.1
                    ufc.IsUseSigmaClipDark = isUseSigmaClipDark;
                    ufc.CompositeModeDark = compositeModeDark;
                    ufc.OutputFileModeDark = outputFileModeDark;
                    ufc.OutputFolderNameDark = outputFolderNameDark;
                    ufc.OutputFilePrefixDark = outputFilePrefixDark;

                    //apply dark/flat 
                    ufc.OutputFilePrefixApply = outputFilePrefixApply;
                    ufc.IsDarkSubtractionApply = isDarkSubtractionApply;
                    ufc.IsUseMedianFilterApply = isUseMedianFilterApply;
                    ufc.IsUseProcessInfoSuffixApply = isUseProcessInfoSuffixApply;
                    ufc.IsFlatFieldingApply = isFlatFieldingApply;
                    ufc.IsFlatFieldingPerColorFileApply = isFlatFieldingPerColorFileApply;
                    ufc.IsUseSameFolderApply = isUseSameFolderApply;
                    ufc.OutputFolderNameApply = outputFolderNameApply;
                    ufc.FileNameStringFlatFileApply = fileNameStringFlatFileApply;
                    ufc.FileNameStringFlatGFileApply = fileNameStringFlatGFileApply;
                    ufc.FileNameStringFlatBFileApply = fileNameStringFlatBFileApply;
                    ufc.FileNameStringDarkSubFileApply = fileNameStringDarkSubFileApply;

    //0.2.1
                    ufc.LanguageString = languageString;
                    ufc.LogLevel = logLevel;

    //0.6.0
                    ufc.MaxReadOnceModeFileCount = maxReadOnceModeFileCount;

                    ufc.SigmaClipFactor = sigmaClipFactor;
                    ufc.SigmaClipIteration = sigmaClipIteration;

                    ufc.MedianFilterParam = medianFilterParam;

        //0.5.0
                    ufc.IsUseRegisteredActiveArea = isUseRegisteredActiveArea;

        //0.4.0
                    ufc.FlatStdMode = flatStdMode;
                    ufc.FlatStdPercentile = flatStdPercentile;
                    ufc.FlatStdAbs = flatStdAbs;

                    // シリアライズ・オブジェクト作成
                    XmlSerializer serializer =
                        new XmlSerializer(typeof(UserFileConfig));
                    // FileMode.Create replaces an existing config file completely, so the file
                    // always holds exactly the current field values.
                    using (FileStream fs = new FileStream(fileName, FileMode.Create))
                    {
                        // データを XML 形式で保存
                        serializer.Serialize(fs, ufc);
                    }
                }
                else
                {
                    // Only logged, not shown, unlike the exception path below.
                    logger.Error("Directory(" + fname + ") does not exist.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show(ex.StackTrace);
                // fileName is declared outside the try block so that the failing path can still be
                // logged here.
                logger.Error("FileName:" + fileName);
                logger.Error(ex.Message);
                logger.Error(ex.StackTrace);
            }
            SaveActiveAreaXML();
       }

       /// <summary>
       /// Save Active Area list to xml file.
       /// </summary>
       private void SaveActiveAreaXML()
       {

            try
            {
                {
                    // The library folder is under ApplicationData and may not exist on first use.
                    // CreateDirectory also creates any missing parent folders.
                    if (!Directory.Exists(activeAreaLibraryPath))
                    {
                        Directory.CreateDirectory(activeAreaLibraryPath);  
                    }
                    XmlSerializer serializer =
                                         new XmlSerializer(typeof(List<ActiveArea>));
                    // append is false, so each save replaces the file with the list as it is now,
                    // including an empty list.
                    using (StreamWriter sw = new StreamWriter(activeAreaLibraryFile,           
                                false, new UTF8Encoding(false)))
                    {
                        serializer.Serialize(sw, activeAreaList);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only shown to the user. The settings saved before this call are kept.
                MessageBox.Show(ex.Message);
                MessageBox.Show(ex.StackTrace);
            }
        }
    }//end of partial class
}//end namespace
