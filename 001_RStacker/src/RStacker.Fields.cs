/*
 * Holds the shared declarations of the RStacker form, which implements IHost: integer codes for
 * stacking modes, color channels, flat reference modes and load results, the accepted raw file
 * extensions, the control fields and the option flags for the master dark, master flat and apply
 * tabs. The static dark image and the static read buffer are shared by every instance of the form.
 * The option fields carry plain defaults that other parts of the class read and update. Dispose
 * releases the component container before handing off to the base form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;
using System.Xml.Serialization;
using com.bridenia.RStacker.RawImage;

namespace com.bridenia.RStacker 
{
	/// <summary>
	/// RStacker
	/// </summary>
	public partial class RStacker : Form, IHost
	{
		private const string VERSION_STRING = "0.6.4";
		private const string APP_NAME = "RStacker";
		private const string COPYRIGHT_STRING = "Copyright 2011-2017 J.Doe (rstacker-author.example)";
		
		
		/// <summary>
		/// Stacking modes are plain int codes from 0 to 5, not an enum; calculateMode,
		/// compositeModeDark and compositeModeFlat each hold one of these codes and start at
		/// CALCULATE_MODE_AVERAGE.
		/// </summary>
		private const int CALCULATE_MODE_AVERAGE = 0;
		private const int CALCULATE_MODE_MEDIAN = 1;
		private const int CALCULATE_MODE_LIGHTEN = 2;
		private const int CALCULATE_MODE_DARKEN  = 3;
		/// <summary>
		/// The dark and flat composite groups below each declare six radio buttons, one named after
		/// each of these six modes.
		/// </summary>
		private const int CALCULATE_MODE_SIGMA_CLIP = 4;
		private const int CALCULATE_MODE_SIGMA_MEDIAN = 5;
			
		/// <summary>
		/// Channel codes 0, 1 and 2 can serve directly as indexes into a three-element per-channel
		/// array.
		/// </summary>
		private const int COLOR_RED = 0;
		private const int COLOR_GREEN = 1;
		private const int COLOR_BLUE = 2;

		private const int MINIMUM_COUNT_START_MULTI_THREAD = 2;
		private const int MIN_COUNT_SIGMA_CLIP = 10;
	
		private const int WAIT_TIME = 100;

		/// <summary>
		/// Both separators are public, so code outside this class can build paths with either
		/// style.
		/// </summary>
		public const string PATH_SEPARATOR_WINDOWS = @"\";
		public const string PATH_SEPARATOR_UNIX = @"/";
		public const string CONFIG_FILE_NAME = "config.dat";
		/// <summary>
		/// Each extension includes its leading dot and is lower case; validExtensions below gathers
		/// all three in this order.
		/// </summary>
		public const string DNG_EXTENSION_STRING = ".dng";
		public const string CR2_EXTENSION_STRING = ".cr2";
		public const string RAF_EXTENSION_STRING = ".raf";

		// Flat Standard Mode
		private const int FLAT_STD_MODE_AVERAGE = 0 ;
		/// <summary>
		/// These three codes pair with the average, percentile and absolute radio buttons in the
		/// flat standard point group; the percentile and absolute modes each have their own text
		/// box for a value.
		/// </summary>
		private const int FLAT_STD_MODE_PERCENTILE = 1 ;
		private const int FLAT_STD_MODE_ABS  = 2 ;		

		// 読み込みエラー
		private const int LOAD_SUCCESS = 0; // 成功
		/// <summary>
		/// The load result codes are not contiguous (0 to 3, then 7, 8, 80, 90 and 99), so a new
		/// code needs an unused number, not simply the next one in sequence, and LOAD_SUCCESS is
		/// the only zero value.
		/// </summary>
		private const int LOAD_ERROR_FILE_NOT_FOUND = 1; // ファイルが見つからない
		private const int LOAD_ERROR_UNSUPPORTED_FILE_TYPE = 2; // ファイル形式が非対象
		private const int LOAD_ERROR_CANNOT_GET_RAW_IMAGE_SIZE = 3; // rawファイルのサイズがとれない
		private const int LOAD_ERROR_CFA_PARAM = 7; // CFAのパラメータが非対象
		private const int LOAD_ERROR_UNSUPPORTED_COMPRESSION_METHOD = 8; // 非対応の圧縮方式
		private const int LOAD_ERROR_CANNOT_FIND_REGISTERED_DATA = 80; // activeareaの登録がない
		private const int LOAD_ERROR_MISMATCH_INNER_CHECK = 90; // 読み込んだ画像データの内部情報が一致しない
		private const int LOAD_ERROR_UNKNOWN = 99; // 不明
	
		/// <summary>
		/// Stays null unless something assigns a container, which is why Dispose checks it before
		/// use.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		// props
		private ListBox listBoxSrcFileDark;
		/// <summary>
		/// None of these control fields is initialized here, so each one is null until it is
		/// assigned.
		/// </summary>
		private Button buttonAddDark;
		private Button buttonRemoveDark;
		private GroupBox groupBoxSrcFileDark;
		private CheckBox checkBoxEnableDarkSubtractionFlat;
		private GroupBox groupBoxDarkSubtractionFlat;
		private Button buttonDarkBrowseFlat;
		private Label labelDarkFileFlat;
		private GroupBox groupBoxApplyFlat;
		private CheckBox checkBoxApplyFlat;
		private GroupBox groupBoxCompositeDark;
		private RadioButton radioButtonDarkLighten;
		private RadioButton radioButtonDarkMedian;
		private RadioButton radioButtonDarkAverage;
		private Button buttonRunDark;
		private Button buttonApplyFlatBrowse;
		private Label labelFlatApply;
		private RadioButton radioButtonDarkDarken;
		private TabControl tabControlRStacker;
		private TabPage tabPageCreateMasterDark;
		private TabPage tabPageCreateMasterFlat;
		private GroupBox groupBoxsrcFileFlat;
		private Button buttonRemoveFlat;
		private Button buttonAddFlat;
		private ListBox listBoxSrcFileFlat;
		private TabPage tabPageApplyDarkAndFlat;
		private GroupBox groupBoxDarkSubtractionApply;
		private Button buttonApplyDarkBrowse;
		private Label labelDarkFileApply;
		private CheckBox checkBoxDarkSubtractionApply;
		private GroupBox groupBoxSrcFileApply;
		private Button buttonRemoveApply;
		private Button buttonAddApply;
		private ListBox listBoxSrcFileApply;
		private Button buttonRunFlat;
		private Button buttonApply;
		private GroupBox groupBoxFlatComposite;
		private RadioButton radioButtonFlatDarken;
		private RadioButton radioButtonFlatLighten;
		private RadioButton radioButtonFlatMedian;
		private RadioButton radioButtonFlatAverage;
		private Button buttonDarkAllClear;
		private GroupBox groupBoxDarkOutput;
		private Button buttonDarkOutBrowse;
		private Label labelDarkOutFolder;
		private Label labelDarkPrefix;
		private CheckBox checkBoxDarkDateTimeSuffix;
		private TextBox textBoxDarkPrefix;
		private RadioButton radioButtonDarkAutoNaming;
		private RadioButton radioButtonDarkDirectFileName;
		private GroupBox groupBoxFlatOutputFile;
		private Button buttonFlatOutBrowse;
		private Label labelFlatOutFolder;
		private Label labelFlatPrefix;
		private CheckBox checkBoxFlatDateTimeSuffix;
		private TextBox textBoxFlatPrefix;
		private RadioButton radioButtonFlatAutoNaming;
		private RadioButton radioButtonFlatDirectInput;
		private Button buttonAllClearFlat;
		private TabPage tabPageAbout;
		private Label labelStatusFlat;
		private Label labelStatusDark;
		private Button buttonApplyFlatBrowseB;
		private Button buttonApplyFlatBrowseG;
		private Label labelFlatApplyB;
		private CheckBox checkBoxIsUsePerChannelFlat;
		private Label labelFlatApplyG;
		private Label labelStatusApply;
		private GroupBox groupBoxOutputFileApply;
		private Button buttonApplyOutBrowse;
		private Label labelApplyOutFolder;
		private Label label2;
		private TextBox textBoxApplyPrefix;
		private Button buttonApplyAllClear;
		private Label labelApplyFlatB;
		private Label labelApplyFlatG;
		private Label labelApplyFlatL;
		private CheckBox checkBoxIsSplitColor;
		private GroupBox groupBoxLanguage;
		private ComboBox comboBoxLanguage;
		private GroupBox groupBoxOutFolder;
		private RadioButton radioButtonUseSameFolderFlat;
		private RadioButton radioButtonDirectFolderFlat;
		private GroupBox groupBoxOutFolderDark;
		private RadioButton radioButtonUseSameFolderDark;
		private RadioButton radioButtonDirectFolderDark;
		private GroupBox groupBoxFolderApply;
		private CheckBox checkBoxUseMedianFilterFlat;
		private CheckBox checkBoxDateTimeSuffixApply;
		private CheckBox checkBoxIsUseMedianFilterApply;
		private GroupBox groupBoxMedianFilterConfig;
		private Button buttonAbout;
		private CheckBox checkBoxIsUseProcessInfoSuffixFlat;
		private CheckBox checkBoxIsUseProcessInfoSuffixDark;
		private CheckBox checkBoxIsUseProcessInfoSuffixApply;
		private GroupBox groupBoxLogging;
		private ComboBox comboBoxLoglevel;
		private GroupBox groupBoxMaxSystem;
		private ComboBox comboBoxMaxThreads;
		private NumericUpDown numericUpDownMaxCountAllReadMode;
		private Label labelMaxThreads;
		private Label labelOnceReadThreshold;
		private RadioButton radioButtonUseSameFolderApply;
		private RadioButton radioButtonDirectFolderApply;
		private GroupBox groupBoxSigmaClip;
		private Label labelSigmaClipFactor;
		private Label labelSigmaClipIterate;
		private NumericUpDown numericUpDown1;
		private Label labelFactorValue;
		private TrackBar trackBarSigmaFactor;
		private RadioButton radioButtonDarkSigmaMedian;
		private RadioButton radioButtonDarkSigmaClip;
		private RadioButton radioButtonFlatSigmaMedian;
		private RadioButton radioButtonFlatSigmaClip;
		private CheckBox checkBoxIsShiftMinToZero;
		private Label labelBlueValue;
		private Label labelGreenValue;
		private Label labelRedValue;
		private TrackBar trackBarBlueSize;
		private TrackBar trackBarGreenSize;
		private TrackBar trackBarRedSize;
		private Label labelBSize;
		private Label labelGSize;
		private Label labelRSize;
		private CheckBox checkBoxIsUseMedianFilterOnZeroPoint;
		private Button buttonGetActiveArea;
		private Button buttonShowActiveAreaList;
		private GroupBox groupBoxActiveArea;
		private CheckBox checkBoxIsUseRegisteredActiveArea;
		private GroupBox groupBoxFlatStandardPoint;
		private Label labelFlatStdPercentileUnit;
		private TextBox textBoxFlatStdAbs;
		private TextBox textBoxFlatStdPercentile;
		private RadioButton radioButtonFlatStdAbs;
		private RadioButton radioButtonFlatStdPercentile;
		private RadioButton radioButtonFlatStdAvg;

		// config file path
		public static string RStackerUserConfigPathName = "";

		// 読み込み可能な拡張子
		private static string[] validExtensions = new string[] {DNG_EXTENSION_STRING, CR2_EXTENSION_STRING, RAF_EXTENSION_STRING};


		// 現在使用している暗黒画像RawData情報	
		private static com.bridenia.RStacker.RawImage.IRawImage darkRawImageS = null;
		// 読み込みに利用する共通ワーク
		private static uint[] retImageUintArrayS = new uint[]{};

	
		// 暗黒画像のスタック方法
		private int calculateMode = CALCULATE_MODE_AVERAGE;
		// 暗黒滅算をするか
		private bool isDarkSubtractionFlat = false;
		// 出力のファイル名に接尾辞を使うか
		private bool isUseOutputFileSuffixFlat = false;
		// ランダムノイズ用のメディアンフィルタを利用するか
		private bool isUseMedianFilterFlat = false;
		// 暗黒画像だして元画像のフォルダにしてするか
		private bool isUseSameFolderFlat = false;
		// ファイル名に加工明細を含めるか
		private bool isUseProcessInfoSuffixFlat = false;
		// Flat画像をシグマクリップで算出するか
		private bool isUseSigmaClipFlat = false;
		// ゼロ点に対してのメディアンフィルタを利用するか		
		private bool isUseMedianFilterOnZeroPointFlat = false;
		// 出力モード 0 : 接頭辞 / 1:接頭辞＋ファイル名
		private int outputFileModeFlat = 0;

		// マスタフレームの横
		private Int32 masterWidth = 0;
		// マスタフレームの縦
		private Int32 masterHeight = 0;
		// Raw画像上のホワイトレベル
		private Int32 masterWhiteLevel = 4095;
		
		// 暗黒画像で出力のファイル名に接尾辞を使うか
		private bool isUseOutputFileSuffixDark = false;
		// 暗黒画像で元画像と同じフォルダにするだしか
		private bool isUseSameFolderDark = false;
		// 暗黒画像でファイル名に加工明細を含めるか
		private bool isUseProcessInfoSuffixDark = false;
		// Dark画像をシグマクリップで算出するか
		private bool isUseSigmaClipDark = false;
		// 出力モード 0 : 接頭辞 / 1:接頭辞＋ファイル名
		private int outputFileModeDark = 0;

		// 画像合成方法
		private int compositeModeDark = CALCULATE_MODE_AVERAGE;
		/// <summary>
		/// The flat stacking mode is stored apart from compositeModeDark and calculateMode, so each
		/// tab keeps its own choice; both start as average. Of the three same-folder flags, only
		/// the apply flag starts true, so applied results default to the source image's folder
		/// while dark and flat masters do not.
		/// </summary>
		private int compositeModeFlat = CALCULATE_MODE_AVERAGE;
		// 暗黒滅算をするか
		private bool isDarkSubtractionApply = false;
		// ランダムノイズ用のメディアンフィルタを利用するか
		private bool isUseMedianFilterApply = false;
		// ファイル名に加工明細を含めるか
		private bool isUseProcessInfoSuffixApply = false;		
		// 元画像と同じフォルダに出力するか
		private bool isUseSameFolderApply = true;
		// Flat画像を適用するか
		private bool isFlatFieldingApply = false;
		// 色毎のflatファイルを利用するか
		private bool isFlatFieldingPerColorFileApply = false;
		
		/// <summary>
		/// 使用している Resources のクリーンアップ
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// disposing is true only on an explicit Dispose call; on the finalizer path it is
			// false and managed objects such as the container are left alone.
			if (disposing)
			{			
				// The null check covers the case where no container was ever assigned, so Dispose
				// does not fail on a form without one.
				if (components != null)
				{
					components.Dispose();
				}
			}
			// The base form is disposed on both paths, after the container, so the form's own
			// resources are released even when disposing is false.
			base.Dispose(disposing);
		}

	}
}
