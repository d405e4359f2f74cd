/*
 * Holds every user setting as a public read-write property whose default is set in its
 * initializer. A new instance, or one read by XmlSerializer from a file that lacks some elements,
 * therefore carries the defaults for those settings. Properties are grouped by tab: master flat,
 * master dark, apply, and settings.
 */
namespace com.bridenia.RStacker
{
    /// <summary>
    /// Settings kept in config.dat beside the exe (Mono), serialized by XmlSerializer.
    /// Defaults are those of Properties.Settings.
    /// </summary>
    public class UserFileConfig
    {
        // Create Master Flat
        public bool IsDarkSubtractionFlat { get; set; } = false;
        public bool IsUseOutputFileSuffixFlat { get; set; } = false;
        public bool IsUseMedianFilterFlat { get; set; } = false;
        public bool IsUseSameFolderFlat { get; set; } = false;
        public bool IsUseProcessInfoSuffixFlat { get; set; } = false;
        public bool IsUseSigmaClipFlat { get; set; } = false;
        public bool IsUseNoiseReductionForMasterFlat { get; set; } = false;
        public string FileNameStringDarkSubFileFlat { get; set; } = "";
        public int CompositeModeFlat { get; set; } = 0;
        public int OutputFileModeFlat { get; set; } = 0;
        public string OutputFolderNameFlat { get; set; } = "";
        public string OutputFilePrefixFlat { get; set; } = "";

        // Create Master Dark
        public bool IsUseOutputFileSuffixDark { get; set; } = false;
        public bool IsUseSameFolderDark { get; set; } = false;
        public bool IsUseProcessInfoSuffixDark { get; set; } = false;
        public bool IsUseSigmaClipDark { get; set; } = false;
        public int CompositeModeDark { get; set; } = 0;
        public int OutputFileModeDark { get; set; } = 0;
        public string OutputFolderNameDark { get; set; } = "";
        public string OutputFilePrefixDark { get; set; } = "";

        // Apply dark/flat
        public string OutputFilePrefixApply { get; set; } = "";
        public bool IsDarkSubtractionApply { get; set; } = false;
        public bool IsUseMedianFilterApply { get; set; } = false;
        public bool IsUseProcessInfoSuffixApply { get; set; } = false;
        public bool IsFlatFieldingApply { get; set; } = false;
        public bool IsFlatFieldingPerColorFileApply { get; set; } = false;
        public bool IsUseSameFolderApply { get; set; } = false;
        public string OutputFolderNameApply { get; set; } = "";
        public string FileNameStringFlatFileApply { get; set; } = "";
        public string FileNameStringFlatGFileApply { get; set; } = "";
        public string FileNameStringFlatBFileApply { get; set; } = "";
        public string FileNameStringDarkSubFileApply { get; set; } = "";

        // Settings tab
        public string LanguageString { get; set; } = "en";
        public int LogLevel { get; set; } = 0;
        public int MaxReadOnceModeFileCount { get; set; } = 10;
        /// <summary>
        /// These sigma-clip defaults equal the static ones in RStacker.Members.
        /// </summary>
        public float SigmaClipFactor { get; set; } = 2.0f;
        public int SigmaClipIteration { get; set; } = 5;
        /// <summary>
        /// In ImageFilterRawMedian's layout, 131842 is 0x00020302: R radius 2, G radius 3, B radius
        /// 2. Bits 24-28 are clear, so there is no minimum shift and every point is filtered.
        /// </summary>
        public uint MedianFilterParam { get; set; } = 131842u;
        public bool IsUseRegisteredActiveArea { get; set; } = false;
        public int FlatStdMode { get; set; } = 0;
        /// <summary>
        /// 50.0 and 1 both lie inside the ranges the apply tab's text boxes accept, and 1 is the
        /// smallest absolute value allowed.
        /// </summary>
        public double FlatStdPercentile { get; set; } = 50.0;
        public int FlatStdAbs { get; set; } = 1;
    }
}
