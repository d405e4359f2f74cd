namespace com.bridenia.RStacker.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0" +
        ".0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        public Settings() {
        }
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }

        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool IsUpdatedDone {
            get {
                return ((bool)(this["IsUpdatedDone"]));
            }
            set {
                this["IsUpdatedDone"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsUseDarkSubtractionFlat {
            get {
                return ((bool)(this["IsUseDarkSubtractionFlat"]));
            }
            set {
                this["IsUseDarkSubtractionFlat"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsUseOutputFileDateTimeSuffixFlat {
            get {
                return ((bool)(this["IsUseOutputFileDateTimeSuffixFlat"]));
            }
            set {
                this["IsUseOutputFileDateTimeSuffixFlat"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FileNameStringDarkSubFileFlat {
            get {
                return ((string)(this["FileNameStringDarkSubFileFlat"]));
            }
            set {
                this["FileNameStringDarkSubFileFlat"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int CompositeModeFlat {
            get {
                return ((int)(this["CompositeModeFlat"]));
            }
            set {
                this["CompositeModeFlat"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int OutputFileModeFlat {
            get {
                return ((int)(this["OutputFileModeFlat"]));
            }
            set {
                this["OutputFileModeFlat"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OutputFolderNameFlat {
            get {
                return ((string)(this["OutputFolderNameFlat"]));
            }
            set {
                this["OutputFolderNameFlat"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OutputFilePrefixFlat {
            get {
                return ((string)(this["OutputFilePrefixFlat"]));
            }
            set {
                this["OutputFilePrefixFlat"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int OutputFileModeDark {
            get {
                return ((int)(this["OutputFileModeDark"]));
            }
            set {
                this["OutputFileModeDark"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OutputFolderNameDark {
            get {
                return ((string)(this["OutputFolderNameDark"]));
            }
            set {
                this["OutputFolderNameDark"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OutputFilePrefixDark {
            get {
                return ((string)(this["OutputFilePrefixDark"]));
            }
            set {
                this["OutputFilePrefixDark"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsUseOutputFileDateTimeSuffixDark {
            get {
                return ((bool)(this["IsUseOutputFileDateTimeSuffixDark"]));
            }
            set {
                this["IsUseOutputFileDateTimeSuffixDark"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int CompositeModeDark {
            get {
                return ((int)(this["CompositeModeDark"]));
            }
            set {
                this["CompositeModeDark"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OutputFilePrefixApply {
            get {
                return ((string)(this["OutputFilePrefixApply"]));
            }
            set {
                this["OutputFilePrefixApply"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsDarkSubtractionApply {
            get {
                return ((bool)(this["IsDarkSubtractionApply"]));
            }
            set {
                this["IsDarkSubtractionApply"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en")]
        public string LanguageString {
            get {
                return ((string)(this["LanguageString"]));
            }
            set {
                this["LanguageString"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsUseSameFolderFlat {
            get {
                return ((bool)(this["IsUseSameFolderFlat"]));
            }
            set {
                this["IsUseSameFolderFlat"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsUseSameFolderDark {
            get {
                return ((bool)(this["IsUseSameFolderDark"]));
            }
            set {
                this["IsUseSameFolderDark"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsUseMedianFilterFlat {
            get {
                return ((bool)(this["IsUseMedianFilterFlat"]));
            }
            set {
                this["IsUseMedianFilterFlat"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsUseMedianFilterApply {
            get {
                return ((bool)(this["IsUseMedianFilterApply"]));
            }
            set {
                this["IsUseMedianFilterApply"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("131842")]
        public uint MedianFilterParam {
            get {
                return ((uint)(this["MedianFilterParam"]));
            }
            set {
                this["MedianFilterParam"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsUseProcessInfoFlat {
            get {
                return ((bool)(this["IsUseProcessInfoFlat"]));
            }
            set {
                this["IsUseProcessInfoFlat"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsUseProcessInfoDark {
            get {
                return ((bool)(this["IsUseProcessInfoDark"]));
            }
            set {
                this["IsUseProcessInfoDark"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsUseProcessInfoApply {
            get {
                return ((bool)(this["IsUseProcessInfoApply"]));
            }
            set {
                this["IsUseProcessInfoApply"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OutputFolderNameApply {
            get {
                return ((string)(this["OutputFolderNameApply"]));
            }
            set {
                this["OutputFolderNameApply"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FileNameStringDarkSubFileApply {
            get {
                return ((string)(this["FileNameStringDarkSubFileApply"]));
            }
            set {
                this["FileNameStringDarkSubFileApply"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FileNameStringFlatFileApply {
            get {
                return ((string)(this["FileNameStringFlatFileApply"]));
            }
            set {
                this["FileNameStringFlatFileApply"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FileNameStringFlatGFileApply {
            get {
                return ((string)(this["FileNameStringFlatGFileApply"]));
            }
            set {
                this["FileNameStringFlatGFileApply"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FileNameStringFlatBFileApply {
            get {
                return ((string)(this["FileNameStringFlatBFileApply"]));
            }
            set {
                this["FileNameStringFlatBFileApply"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsFlatFieldingApply {
            get {
                return ((bool)(this["IsFlatFieldingApply"]));
            }
            set {
                this["IsFlatFieldingApply"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsFlatFieldingPerColorFileApply {
            get {
                return ((bool)(this["IsFlatFieldingPerColorFileApply"]));
            }
            set {
                this["IsFlatFieldingPerColorFileApply"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LogLevel {
            get {
                return ((int)(this["LogLevel"]));
            }
            set {
                this["LogLevel"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int MaxFileCountAllRead {
            get {
                return ((int)(this["MaxFileCountAllRead"]));
            }
            set {
                this["MaxFileCountAllRead"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public float FactorSigmaClip {
            get {
                return ((float)(this["FactorSigmaClip"]));
            }
            set {
                this["FactorSigmaClip"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int InterationSigmaClip {
            get {
                return ((int)(this["InterationSigmaClip"]));
            }
            set {
                this["InterationSigmaClip"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsUseSigmaClipFlat {
            get {
                return ((bool)(this["IsUseSigmaClipFlat"]));
            }
            set {
                this["IsUseSigmaClipFlat"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsUseSigmaClipDark {
            get {
                return ((bool)(this["IsUseSigmaClipDark"]));
            }
            set {
                this["IsUseSigmaClipDark"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsUseSameFolderApply {
            get {
                return ((bool)(this["IsUseSameFolderApply"]));
            }
            set {
                this["IsUseSameFolderApply"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int IsMedianShift {
            get {
                return ((int)(this["IsMedianShift"]));
            }
            set {
                this["IsMedianShift"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsUseMedianFilterOnZeroPoint {
            get {
                return ((bool)(this["IsUseMedianFilterOnZeroPoint"]));
            }
            set {
                this["IsUseMedianFilterOnZeroPoint"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsUseRegisteredActiveArea {
            get {
                return ((bool)(this["IsUseRegisteredActiveArea"]));
            }
            set {
                this["IsUseRegisteredActiveArea"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int FlatStdMode {
            get {
                return ((int)(this["FlatStdMode"]));
            }
            set {
                this["FlatStdMode"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public double FlatStdPercentile {
            get {
                return ((double)(this["FlatStdPercentile"]));
            }
            set {
                this["FlatStdPercentile"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int FlatStdAbs {
            get {
                return ((int)(this["FlatStdAbs"]));
            }
            set {
                this["FlatStdAbs"] = value;
            }
        }
    }
}
