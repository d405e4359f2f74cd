namespace com.bridenia.RStacker{
    partial class RStacker{
        private void InitializeComponent(){
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RStacker));
			this.listBoxSrcFileDark = new System.Windows.Forms.ListBox();
			this.buttonAddDark = new System.Windows.Forms.Button();
			this.buttonRemoveDark = new System.Windows.Forms.Button();
			this.groupBoxSrcFileDark = new System.Windows.Forms.GroupBox();
			this.buttonDarkAllClear = new System.Windows.Forms.Button();
			this.checkBoxEnableDarkSubtractionFlat = new System.Windows.Forms.CheckBox();
			this.groupBoxDarkSubtractionFlat = new System.Windows.Forms.GroupBox();
			this.buttonDarkBrowseFlat = new System.Windows.Forms.Button();
			this.labelDarkFileFlat = new System.Windows.Forms.Label();
			this.groupBoxApplyFlat = new System.Windows.Forms.GroupBox();
			this.labelApplyFlatB = new System.Windows.Forms.Label();
			this.labelApplyFlatG = new System.Windows.Forms.Label();
			this.labelApplyFlatL = new System.Windows.Forms.Label();
			this.buttonApplyFlatBrowseB = new System.Windows.Forms.Button();
			this.buttonApplyFlatBrowseG = new System.Windows.Forms.Button();
			this.labelFlatApplyB = new System.Windows.Forms.Label();
			this.checkBoxIsUsePerChannelFlat = new System.Windows.Forms.CheckBox();
			this.labelFlatApplyG = new System.Windows.Forms.Label();
			this.buttonApplyFlatBrowse = new System.Windows.Forms.Button();
			this.labelFlatApply = new System.Windows.Forms.Label();
			this.checkBoxApplyFlat = new System.Windows.Forms.CheckBox();
			this.groupBoxCompositeDark = new System.Windows.Forms.GroupBox();
			this.radioButtonDarkSigmaMedian = new System.Windows.Forms.RadioButton();
			this.radioButtonDarkSigmaClip = new System.Windows.Forms.RadioButton();
			this.radioButtonDarkDarken = new System.Windows.Forms.RadioButton();
			this.radioButtonDarkLighten = new System.Windows.Forms.RadioButton();
			this.radioButtonDarkMedian = new System.Windows.Forms.RadioButton();
			this.radioButtonDarkAverage = new System.Windows.Forms.RadioButton();
			this.buttonRunDark = new System.Windows.Forms.Button();
			this.tabControlRStacker = new System.Windows.Forms.TabControl();
			this.tabPageCreateMasterFlat = new System.Windows.Forms.TabPage();
			this.labelStatusFlat = new System.Windows.Forms.Label();
			this.groupBoxFlatOutputFile = new System.Windows.Forms.GroupBox();
			this.checkBoxIsUseProcessInfoSuffixFlat = new System.Windows.Forms.CheckBox();
			this.groupBoxOutFolder = new System.Windows.Forms.GroupBox();
			this.radioButtonUseSameFolderFlat = new System.Windows.Forms.RadioButton();
			this.radioButtonDirectFolderFlat = new System.Windows.Forms.RadioButton();
			this.labelFlatOutFolder = new System.Windows.Forms.Label();
			this.buttonFlatOutBrowse = new System.Windows.Forms.Button();
			this.checkBoxIsSplitColor = new System.Windows.Forms.CheckBox();
			this.labelFlatPrefix = new System.Windows.Forms.Label();
			this.checkBoxFlatDateTimeSuffix = new System.Windows.Forms.CheckBox();
			this.textBoxFlatPrefix = new System.Windows.Forms.TextBox();
			this.radioButtonFlatAutoNaming = new System.Windows.Forms.RadioButton();
			this.radioButtonFlatDirectInput = new System.Windows.Forms.RadioButton();
			this.groupBoxFlatComposite = new System.Windows.Forms.GroupBox();
			this.checkBoxIsUseMedianFilterOnZeroPoint = new System.Windows.Forms.CheckBox();
			this.radioButtonFlatSigmaMedian = new System.Windows.Forms.RadioButton();
			this.radioButtonFlatSigmaClip = new System.Windows.Forms.RadioButton();
			this.checkBoxUseMedianFilterFlat = new System.Windows.Forms.CheckBox();
			this.radioButtonFlatDarken = new System.Windows.Forms.RadioButton();
			this.radioButtonFlatLighten = new System.Windows.Forms.RadioButton();
			this.radioButtonFlatMedian = new System.Windows.Forms.RadioButton();
			this.radioButtonFlatAverage = new System.Windows.Forms.RadioButton();
			this.buttonRunFlat = new System.Windows.Forms.Button();
			this.groupBoxsrcFileFlat = new System.Windows.Forms.GroupBox();
			this.buttonAllClearFlat = new System.Windows.Forms.Button();
			this.buttonRemoveFlat = new System.Windows.Forms.Button();
			this.buttonAddFlat = new System.Windows.Forms.Button();
			this.listBoxSrcFileFlat = new System.Windows.Forms.ListBox();
			this.tabPageCreateMasterDark = new System.Windows.Forms.TabPage();
			this.labelStatusDark = new System.Windows.Forms.Label();
			this.groupBoxDarkOutput = new System.Windows.Forms.GroupBox();
			this.checkBoxIsUseProcessInfoSuffixDark = new System.Windows.Forms.CheckBox();
			this.groupBoxOutFolderDark = new System.Windows.Forms.GroupBox();
			this.radioButtonUseSameFolderDark = new System.Windows.Forms.RadioButton();
			this.radioButtonDirectFolderDark = new System.Windows.Forms.RadioButton();
			this.buttonDarkOutBrowse = new System.Windows.Forms.Button();
			this.labelDarkOutFolder = new System.Windows.Forms.Label();
			this.labelDarkPrefix = new System.Windows.Forms.Label();
			this.checkBoxDarkDateTimeSuffix = new System.Windows.Forms.CheckBox();
			this.textBoxDarkPrefix = new System.Windows.Forms.TextBox();
			this.radioButtonDarkAutoNaming = new System.Windows.Forms.RadioButton();
			this.radioButtonDarkDirectFileName = new System.Windows.Forms.RadioButton();
			this.tabPageApplyDarkAndFlat = new System.Windows.Forms.TabPage();
			this.checkBoxIsUseMedianFilterApply = new System.Windows.Forms.CheckBox();
			this.labelStatusApply = new System.Windows.Forms.Label();
			this.groupBoxOutputFileApply = new System.Windows.Forms.GroupBox();
			this.checkBoxIsUseProcessInfoSuffixApply = new System.Windows.Forms.CheckBox();
			this.checkBoxDateTimeSuffixApply = new System.Windows.Forms.CheckBox();
			this.groupBoxFolderApply = new System.Windows.Forms.GroupBox();
			this.radioButtonUseSameFolderApply = new System.Windows.Forms.RadioButton();
			this.radioButtonDirectFolderApply = new System.Windows.Forms.RadioButton();
			this.buttonApplyOutBrowse = new System.Windows.Forms.Button();
			this.labelApplyOutFolder = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxApplyPrefix = new System.Windows.Forms.TextBox();
			this.buttonApply = new System.Windows.Forms.Button();
			this.groupBoxSrcFileApply = new System.Windows.Forms.GroupBox();
			this.buttonApplyAllClear = new System.Windows.Forms.Button();
			this.buttonRemoveApply = new System.Windows.Forms.Button();
			this.buttonAddApply = new System.Windows.Forms.Button();
			this.listBoxSrcFileApply = new System.Windows.Forms.ListBox();
			this.groupBoxDarkSubtractionApply = new System.Windows.Forms.GroupBox();
			this.buttonApplyDarkBrowse = new System.Windows.Forms.Button();
			this.labelDarkFileApply = new System.Windows.Forms.Label();
			this.checkBoxDarkSubtractionApply = new System.Windows.Forms.CheckBox();
			this.tabPageAbout = new System.Windows.Forms.TabPage();
			this.groupBoxFlatStandardPoint = new System.Windows.Forms.GroupBox();
			this.labelFlatStdPercentileUnit = new System.Windows.Forms.Label();
			this.textBoxFlatStdAbs = new System.Windows.Forms.TextBox();
			this.textBoxFlatStdPercentile = new System.Windows.Forms.TextBox();
			this.radioButtonFlatStdAbs = new System.Windows.Forms.RadioButton();
			this.radioButtonFlatStdPercentile = new System.Windows.Forms.RadioButton();
			this.radioButtonFlatStdAvg = new System.Windows.Forms.RadioButton();
			this.groupBoxActiveArea = new System.Windows.Forms.GroupBox();
			this.checkBoxIsUseRegisteredActiveArea = new System.Windows.Forms.CheckBox();
			this.buttonShowActiveAreaList = new System.Windows.Forms.Button();
			this.buttonGetActiveArea = new System.Windows.Forms.Button();
			this.groupBoxSigmaClip = new System.Windows.Forms.GroupBox();
			this.labelFactorValue = new System.Windows.Forms.Label();
			this.trackBarSigmaFactor = new System.Windows.Forms.TrackBar();
			this.labelSigmaClipFactor = new System.Windows.Forms.Label();
			this.labelSigmaClipIterate = new System.Windows.Forms.Label();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.groupBoxMaxSystem = new System.Windows.Forms.GroupBox();
			this.labelOnceReadThreshold = new System.Windows.Forms.Label();
			this.numericUpDownMaxCountAllReadMode = new System.Windows.Forms.NumericUpDown();
			this.labelMaxThreads = new System.Windows.Forms.Label();
			this.comboBoxMaxThreads = new System.Windows.Forms.ComboBox();
			this.groupBoxLogging = new System.Windows.Forms.GroupBox();
			this.comboBoxLoglevel = new System.Windows.Forms.ComboBox();
			this.buttonAbout = new System.Windows.Forms.Button();
			this.groupBoxMedianFilterConfig = new System.Windows.Forms.GroupBox();
			this.checkBoxIsShiftMinToZero = new System.Windows.Forms.CheckBox();
			this.labelBlueValue = new System.Windows.Forms.Label();
			this.labelGreenValue = new System.Windows.Forms.Label();
			this.labelRedValue = new System.Windows.Forms.Label();
			this.trackBarBlueSize = new System.Windows.Forms.TrackBar();
			this.trackBarGreenSize = new System.Windows.Forms.TrackBar();
			this.trackBarRedSize = new System.Windows.Forms.TrackBar();
			this.labelBSize = new System.Windows.Forms.Label();
			this.labelGSize = new System.Windows.Forms.Label();
			this.labelRSize = new System.Windows.Forms.Label();
			this.groupBoxLanguage = new System.Windows.Forms.GroupBox();
			this.comboBoxLanguage = new System.Windows.Forms.ComboBox();
			this.groupBoxSrcFileDark.SuspendLayout();
			this.groupBoxDarkSubtractionFlat.SuspendLayout();
			this.groupBoxApplyFlat.SuspendLayout();
			this.groupBoxCompositeDark.SuspendLayout();
			this.tabControlRStacker.SuspendLayout();
			this.tabPageCreateMasterFlat.SuspendLayout();
			this.groupBoxFlatOutputFile.SuspendLayout();
			this.groupBoxOutFolder.SuspendLayout();
			this.groupBoxFlatComposite.SuspendLayout();
			this.groupBoxsrcFileFlat.SuspendLayout();
			this.tabPageCreateMasterDark.SuspendLayout();
			this.groupBoxDarkOutput.SuspendLayout();
			this.groupBoxOutFolderDark.SuspendLayout();
			this.tabPageApplyDarkAndFlat.SuspendLayout();
			this.groupBoxOutputFileApply.SuspendLayout();
			this.groupBoxFolderApply.SuspendLayout();
			this.groupBoxSrcFileApply.SuspendLayout();
			this.groupBoxDarkSubtractionApply.SuspendLayout();
			this.tabPageAbout.SuspendLayout();
			this.groupBoxFlatStandardPoint.SuspendLayout();
			this.groupBoxActiveArea.SuspendLayout();
			this.groupBoxSigmaClip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarSigmaFactor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			this.groupBoxMaxSystem.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxCountAllReadMode)).BeginInit();
			this.groupBoxLogging.SuspendLayout();
			this.groupBoxMedianFilterConfig.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarBlueSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarGreenSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarRedSize)).BeginInit();
			this.groupBoxLanguage.SuspendLayout();
			this.SuspendLayout();
			// 
			// listBoxSrcFileDark
			// 
			this.listBoxSrcFileDark.AllowDrop = true;
			this.listBoxSrcFileDark.FormattingEnabled = true;
			resources.ApplyResources(this.listBoxSrcFileDark, "listBoxSrcFileDark");
			this.listBoxSrcFileDark.Name = "listBoxSrcFileDark";
			this.listBoxSrcFileDark.DragDrop += new System.Windows.Forms.DragEventHandler(this.listBoxSrcFileDark_DragDrop);
			this.listBoxSrcFileDark.DragEnter += new System.Windows.Forms.DragEventHandler(this.commonFileDragEnter);
			// 
			// buttonAddDark
			// 
			resources.ApplyResources(this.buttonAddDark, "buttonAddDark");
			this.buttonAddDark.Name = "buttonAddDark";
			this.buttonAddDark.UseVisualStyleBackColor = true;
			this.buttonAddDark.Click += new System.EventHandler(this.buttonAddDark_Click);
			// 
			// buttonRemoveDark
			// 
			resources.ApplyResources(this.buttonRemoveDark, "buttonRemoveDark");
			this.buttonRemoveDark.Name = "buttonRemoveDark";
			this.buttonRemoveDark.UseVisualStyleBackColor = true;
			this.buttonRemoveDark.Click += new System.EventHandler(this.buttonRemoveDark_Click);
			// 
			// groupBoxSrcFileDark
			// 
			this.groupBoxSrcFileDark.Controls.Add(this.buttonDarkAllClear);
			this.groupBoxSrcFileDark.Controls.Add(this.buttonRemoveDark);
			this.groupBoxSrcFileDark.Controls.Add(this.buttonAddDark);
			this.groupBoxSrcFileDark.Controls.Add(this.listBoxSrcFileDark);
			resources.ApplyResources(this.groupBoxSrcFileDark, "groupBoxSrcFileDark");
			this.groupBoxSrcFileDark.Name = "groupBoxSrcFileDark";
			this.groupBoxSrcFileDark.TabStop = false;
			// 
			// buttonDarkAllClear
			// 
			resources.ApplyResources(this.buttonDarkAllClear, "buttonDarkAllClear");
			this.buttonDarkAllClear.Name = "buttonDarkAllClear";
			this.buttonDarkAllClear.UseVisualStyleBackColor = true;
			this.buttonDarkAllClear.Click += new System.EventHandler(this.buttonDarkAllClear_Click);
			// 
			// checkBoxEnableDarkSubtractionFlat
			// 
			resources.ApplyResources(this.checkBoxEnableDarkSubtractionFlat, "checkBoxEnableDarkSubtractionFlat");
			this.checkBoxEnableDarkSubtractionFlat.Name = "checkBoxEnableDarkSubtractionFlat";
			this.checkBoxEnableDarkSubtractionFlat.UseVisualStyleBackColor = true;
			this.checkBoxEnableDarkSubtractionFlat.CheckedChanged += new System.EventHandler(this.checkBoxEnableDarkSubtractionFlat_CheckedChanged);
			// 
			// groupBoxDarkSubtractionFlat
			// 
			this.groupBoxDarkSubtractionFlat.Controls.Add(this.buttonDarkBrowseFlat);
			this.groupBoxDarkSubtractionFlat.Controls.Add(this.labelDarkFileFlat);
			this.groupBoxDarkSubtractionFlat.Controls.Add(this.checkBoxEnableDarkSubtractionFlat);
			resources.ApplyResources(this.groupBoxDarkSubtractionFlat, "groupBoxDarkSubtractionFlat");
			this.groupBoxDarkSubtractionFlat.Name = "groupBoxDarkSubtractionFlat";
			this.groupBoxDarkSubtractionFlat.TabStop = false;
			// 
			// buttonDarkBrowseFlat
			// 
			resources.ApplyResources(this.buttonDarkBrowseFlat, "buttonDarkBrowseFlat");
			this.buttonDarkBrowseFlat.Name = "buttonDarkBrowseFlat";
			this.buttonDarkBrowseFlat.UseVisualStyleBackColor = true;
			this.buttonDarkBrowseFlat.Click += new System.EventHandler(this.buttonDarkBrowseFlat_Click);
			// 
			// labelDarkFileFlat
			// 
			this.labelDarkFileFlat.AllowDrop = true;
			this.labelDarkFileFlat.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelDarkFileFlat, "labelDarkFileFlat");
			this.labelDarkFileFlat.Name = "labelDarkFileFlat";
			this.labelDarkFileFlat.DragDrop += new System.Windows.Forms.DragEventHandler(this.labelDarkFileFlat_DragDrop);
			this.labelDarkFileFlat.DragEnter += new System.Windows.Forms.DragEventHandler(this.commonFileDragEnter);
			// 
			// groupBoxApplyFlat
			// 
			this.groupBoxApplyFlat.Controls.Add(this.labelApplyFlatB);
			this.groupBoxApplyFlat.Controls.Add(this.labelApplyFlatG);
			this.groupBoxApplyFlat.Controls.Add(this.labelApplyFlatL);
			this.groupBoxApplyFlat.Controls.Add(this.buttonApplyFlatBrowseB);
			this.groupBoxApplyFlat.Controls.Add(this.buttonApplyFlatBrowseG);
			this.groupBoxApplyFlat.Controls.Add(this.labelFlatApplyB);
			this.groupBoxApplyFlat.Controls.Add(this.checkBoxIsUsePerChannelFlat);
			this.groupBoxApplyFlat.Controls.Add(this.labelFlatApplyG);
			this.groupBoxApplyFlat.Controls.Add(this.buttonApplyFlatBrowse);
			this.groupBoxApplyFlat.Controls.Add(this.labelFlatApply);
			this.groupBoxApplyFlat.Controls.Add(this.checkBoxApplyFlat);
			resources.ApplyResources(this.groupBoxApplyFlat, "groupBoxApplyFlat");
			this.groupBoxApplyFlat.Name = "groupBoxApplyFlat";
			this.groupBoxApplyFlat.TabStop = false;
			// 
			// labelApplyFlatB
			// 
			resources.ApplyResources(this.labelApplyFlatB, "labelApplyFlatB");
			this.labelApplyFlatB.Name = "labelApplyFlatB";
			// 
			// labelApplyFlatG
			// 
			resources.ApplyResources(this.labelApplyFlatG, "labelApplyFlatG");
			this.labelApplyFlatG.Name = "labelApplyFlatG";
			// 
			// labelApplyFlatL
			// 
			resources.ApplyResources(this.labelApplyFlatL, "labelApplyFlatL");
			this.labelApplyFlatL.Name = "labelApplyFlatL";
			// 
			// buttonApplyFlatBrowseB
			// 
			resources.ApplyResources(this.buttonApplyFlatBrowseB, "buttonApplyFlatBrowseB");
			this.buttonApplyFlatBrowseB.Name = "buttonApplyFlatBrowseB";
			this.buttonApplyFlatBrowseB.UseVisualStyleBackColor = true;
			this.buttonApplyFlatBrowseB.Click += new System.EventHandler(this.buttonApplyFlatBrowseB_Click);
			// 
			// buttonApplyFlatBrowseG
			// 
			resources.ApplyResources(this.buttonApplyFlatBrowseG, "buttonApplyFlatBrowseG");
			this.buttonApplyFlatBrowseG.Name = "buttonApplyFlatBrowseG";
			this.buttonApplyFlatBrowseG.UseVisualStyleBackColor = true;
			this.buttonApplyFlatBrowseG.Click += new System.EventHandler(this.buttonApplyFlatBrowseG_Click);
			// 
			// labelFlatApplyB
			// 
			this.labelFlatApplyB.AllowDrop = true;
			this.labelFlatApplyB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelFlatApplyB, "labelFlatApplyB");
			this.labelFlatApplyB.Name = "labelFlatApplyB";
			this.labelFlatApplyB.DragDrop += new System.Windows.Forms.DragEventHandler(this.labelFlatApplyB_DragDrop);
			this.labelFlatApplyB.DragEnter += new System.Windows.Forms.DragEventHandler(this.commonFileDragEnter);
			// 
			// checkBoxIsUsePerChannelFlat
			// 
			resources.ApplyResources(this.checkBoxIsUsePerChannelFlat, "checkBoxIsUsePerChannelFlat");
			this.checkBoxIsUsePerChannelFlat.Name = "checkBoxIsUsePerChannelFlat";
			this.checkBoxIsUsePerChannelFlat.UseVisualStyleBackColor = true;
			this.checkBoxIsUsePerChannelFlat.CheckedChanged += new System.EventHandler(this.checkBoxIsUsePerChannelFlat_CheckedChanged);
			// 
			// labelFlatApplyG
			// 
			this.labelFlatApplyG.AllowDrop = true;
			this.labelFlatApplyG.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelFlatApplyG, "labelFlatApplyG");
			this.labelFlatApplyG.Name = "labelFlatApplyG";
			this.labelFlatApplyG.DragDrop += new System.Windows.Forms.DragEventHandler(this.labelFlatApplyG_DragDrop);
			this.labelFlatApplyG.DragEnter += new System.Windows.Forms.DragEventHandler(this.commonFileDragEnter);
			// 
			// buttonApplyFlatBrowse
			// 
			resources.ApplyResources(this.buttonApplyFlatBrowse, "buttonApplyFlatBrowse");
			this.buttonApplyFlatBrowse.Name = "buttonApplyFlatBrowse";
			this.buttonApplyFlatBrowse.UseVisualStyleBackColor = true;
			this.buttonApplyFlatBrowse.Click += new System.EventHandler(this.buttonApplyFlatBrowse_Click);
			// 
			// labelFlatApply
			// 
			this.labelFlatApply.AllowDrop = true;
			this.labelFlatApply.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelFlatApply, "labelFlatApply");
			this.labelFlatApply.Name = "labelFlatApply";
			this.labelFlatApply.DragDrop += new System.Windows.Forms.DragEventHandler(this.labelFlatApply_DragDrop);
			this.labelFlatApply.DragEnter += new System.Windows.Forms.DragEventHandler(this.commonFileDragEnter);
			// 
			// checkBoxApplyFlat
			// 
			resources.ApplyResources(this.checkBoxApplyFlat, "checkBoxApplyFlat");
			this.checkBoxApplyFlat.Name = "checkBoxApplyFlat";
			this.checkBoxApplyFlat.UseVisualStyleBackColor = true;
			this.checkBoxApplyFlat.CheckedChanged += new System.EventHandler(this.checkBoxApplyFlat_CheckedChanged);
			// 
			// groupBoxCompositeDark
			// 
			this.groupBoxCompositeDark.Controls.Add(this.radioButtonDarkSigmaMedian);
			this.groupBoxCompositeDark.Controls.Add(this.radioButtonDarkSigmaClip);
			this.groupBoxCompositeDark.Controls.Add(this.radioButtonDarkDarken);
			this.groupBoxCompositeDark.Controls.Add(this.radioButtonDarkLighten);
			this.groupBoxCompositeDark.Controls.Add(this.radioButtonDarkMedian);
			this.groupBoxCompositeDark.Controls.Add(this.radioButtonDarkAverage);
			resources.ApplyResources(this.groupBoxCompositeDark, "groupBoxCompositeDark");
			this.groupBoxCompositeDark.Name = "groupBoxCompositeDark";
			this.groupBoxCompositeDark.TabStop = false;
			// 
			// radioButtonDarkSigmaMedian
			// 
			resources.ApplyResources(this.radioButtonDarkSigmaMedian, "radioButtonDarkSigmaMedian");
			this.radioButtonDarkSigmaMedian.Name = "radioButtonDarkSigmaMedian";
			this.radioButtonDarkSigmaMedian.TabStop = true;
			this.radioButtonDarkSigmaMedian.UseVisualStyleBackColor = true;
			// 
			// radioButtonDarkSigmaClip
			// 
			resources.ApplyResources(this.radioButtonDarkSigmaClip, "radioButtonDarkSigmaClip");
			this.radioButtonDarkSigmaClip.Name = "radioButtonDarkSigmaClip";
			this.radioButtonDarkSigmaClip.TabStop = true;
			this.radioButtonDarkSigmaClip.UseVisualStyleBackColor = true;
			// 
			// radioButtonDarkDarken
			// 
			resources.ApplyResources(this.radioButtonDarkDarken, "radioButtonDarkDarken");
			this.radioButtonDarkDarken.Name = "radioButtonDarkDarken";
			this.radioButtonDarkDarken.UseVisualStyleBackColor = true;
			// 
			// radioButtonDarkLighten
			// 
			resources.ApplyResources(this.radioButtonDarkLighten, "radioButtonDarkLighten");
			this.radioButtonDarkLighten.Name = "radioButtonDarkLighten";
			this.radioButtonDarkLighten.UseVisualStyleBackColor = true;
			// 
			// radioButtonDarkMedian
			// 
			resources.ApplyResources(this.radioButtonDarkMedian, "radioButtonDarkMedian");
			this.radioButtonDarkMedian.Name = "radioButtonDarkMedian";
			this.radioButtonDarkMedian.UseVisualStyleBackColor = true;
			// 
			// radioButtonDarkAverage
			// 
			resources.ApplyResources(this.radioButtonDarkAverage, "radioButtonDarkAverage");
			this.radioButtonDarkAverage.Checked = true;
			this.radioButtonDarkAverage.Name = "radioButtonDarkAverage";
			this.radioButtonDarkAverage.TabStop = true;
			this.radioButtonDarkAverage.UseVisualStyleBackColor = true;
			// 
			// buttonRunDark
			// 
			resources.ApplyResources(this.buttonRunDark, "buttonRunDark");
			this.buttonRunDark.Name = "buttonRunDark";
			this.buttonRunDark.UseVisualStyleBackColor = true;
			this.buttonRunDark.Click += new System.EventHandler(this.buttonRunDark_Click);
			// 
			// tabControlRStacker
			// 
			this.tabControlRStacker.Controls.Add(this.tabPageCreateMasterFlat);
			this.tabControlRStacker.Controls.Add(this.tabPageCreateMasterDark);
			this.tabControlRStacker.Controls.Add(this.tabPageApplyDarkAndFlat);
			this.tabControlRStacker.Controls.Add(this.tabPageAbout);
			resources.ApplyResources(this.tabControlRStacker, "tabControlRStacker");
			this.tabControlRStacker.Name = "tabControlRStacker";
			this.tabControlRStacker.SelectedIndex = 0;
			// 
			// tabPageCreateMasterFlat
			// 
			this.tabPageCreateMasterFlat.Controls.Add(this.labelStatusFlat);
			this.tabPageCreateMasterFlat.Controls.Add(this.groupBoxFlatOutputFile);
			this.tabPageCreateMasterFlat.Controls.Add(this.groupBoxFlatComposite);
			this.tabPageCreateMasterFlat.Controls.Add(this.buttonRunFlat);
			this.tabPageCreateMasterFlat.Controls.Add(this.groupBoxsrcFileFlat);
			this.tabPageCreateMasterFlat.Controls.Add(this.groupBoxDarkSubtractionFlat);
			resources.ApplyResources(this.tabPageCreateMasterFlat, "tabPageCreateMasterFlat");
			this.tabPageCreateMasterFlat.Name = "tabPageCreateMasterFlat";
			this.tabPageCreateMasterFlat.UseVisualStyleBackColor = true;
			// 
			// labelStatusFlat
			// 
			this.labelStatusFlat.BackColor = System.Drawing.Color.Aqua;
			this.labelStatusFlat.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelStatusFlat, "labelStatusFlat");
			this.labelStatusFlat.Name = "labelStatusFlat";
			// 
			// groupBoxFlatOutputFile
			// 
			this.groupBoxFlatOutputFile.Controls.Add(this.checkBoxIsUseProcessInfoSuffixFlat);
			this.groupBoxFlatOutputFile.Controls.Add(this.groupBoxOutFolder);
			this.groupBoxFlatOutputFile.Controls.Add(this.checkBoxIsSplitColor);
			this.groupBoxFlatOutputFile.Controls.Add(this.labelFlatPrefix);
			this.groupBoxFlatOutputFile.Controls.Add(this.checkBoxFlatDateTimeSuffix);
			this.groupBoxFlatOutputFile.Controls.Add(this.textBoxFlatPrefix);
			this.groupBoxFlatOutputFile.Controls.Add(this.radioButtonFlatAutoNaming);
			this.groupBoxFlatOutputFile.Controls.Add(this.radioButtonFlatDirectInput);
			resources.ApplyResources(this.groupBoxFlatOutputFile, "groupBoxFlatOutputFile");
			this.groupBoxFlatOutputFile.Name = "groupBoxFlatOutputFile";
			this.groupBoxFlatOutputFile.TabStop = false;
			// 
			// checkBoxIsUseProcessInfoSuffixFlat
			// 
			resources.ApplyResources(this.checkBoxIsUseProcessInfoSuffixFlat, "checkBoxIsUseProcessInfoSuffixFlat");
			this.checkBoxIsUseProcessInfoSuffixFlat.Name = "checkBoxIsUseProcessInfoSuffixFlat";
			this.checkBoxIsUseProcessInfoSuffixFlat.UseVisualStyleBackColor = true;
			this.checkBoxIsUseProcessInfoSuffixFlat.CheckedChanged += new System.EventHandler(this.checkBoxIsUseProcessInfoSuffixFlat_CheckedChanged);
			// 
			// groupBoxOutFolder
			// 
			this.groupBoxOutFolder.Controls.Add(this.radioButtonUseSameFolderFlat);
			this.groupBoxOutFolder.Controls.Add(this.radioButtonDirectFolderFlat);
			this.groupBoxOutFolder.Controls.Add(this.labelFlatOutFolder);
			this.groupBoxOutFolder.Controls.Add(this.buttonFlatOutBrowse);
			resources.ApplyResources(this.groupBoxOutFolder, "groupBoxOutFolder");
			this.groupBoxOutFolder.Name = "groupBoxOutFolder";
			this.groupBoxOutFolder.TabStop = false;
			// 
			// radioButtonUseSameFolderFlat
			// 
			resources.ApplyResources(this.radioButtonUseSameFolderFlat, "radioButtonUseSameFolderFlat");
			this.radioButtonUseSameFolderFlat.Checked = true;
			this.radioButtonUseSameFolderFlat.Name = "radioButtonUseSameFolderFlat";
			this.radioButtonUseSameFolderFlat.TabStop = true;
			this.radioButtonUseSameFolderFlat.UseVisualStyleBackColor = true;
			// 
			// radioButtonDirectFolderFlat
			// 
			resources.ApplyResources(this.radioButtonDirectFolderFlat, "radioButtonDirectFolderFlat");
			this.radioButtonDirectFolderFlat.Name = "radioButtonDirectFolderFlat";
			this.radioButtonDirectFolderFlat.UseVisualStyleBackColor = true;
			this.radioButtonDirectFolderFlat.CheckedChanged += new System.EventHandler(this.radioButtonDirectFolderFlat_CheckedChanged);
			// 
			// labelFlatOutFolder
			// 
			this.labelFlatOutFolder.AllowDrop = true;
			this.labelFlatOutFolder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelFlatOutFolder, "labelFlatOutFolder");
			this.labelFlatOutFolder.Name = "labelFlatOutFolder";
			this.labelFlatOutFolder.DragDrop += new System.Windows.Forms.DragEventHandler(this.labelFlatOutFolder_DragDrop);
			this.labelFlatOutFolder.DragEnter += new System.Windows.Forms.DragEventHandler(this.commonFileDragEnter);
			// 
			// buttonFlatOutBrowse
			// 
			resources.ApplyResources(this.buttonFlatOutBrowse, "buttonFlatOutBrowse");
			this.buttonFlatOutBrowse.Name = "buttonFlatOutBrowse";
			this.buttonFlatOutBrowse.UseVisualStyleBackColor = true;
			this.buttonFlatOutBrowse.Click += new System.EventHandler(this.buttonFlatOutBrowse_Click);
			// 
			// checkBoxIsSplitColor
			// 
			resources.ApplyResources(this.checkBoxIsSplitColor, "checkBoxIsSplitColor");
			this.checkBoxIsSplitColor.Name = "checkBoxIsSplitColor";
			this.checkBoxIsSplitColor.UseVisualStyleBackColor = true;
			// 
			// labelFlatPrefix
			// 
			resources.ApplyResources(this.labelFlatPrefix, "labelFlatPrefix");
			this.labelFlatPrefix.Name = "labelFlatPrefix";
			// 
			// checkBoxFlatDateTimeSuffix
			// 
			resources.ApplyResources(this.checkBoxFlatDateTimeSuffix, "checkBoxFlatDateTimeSuffix");
			this.checkBoxFlatDateTimeSuffix.Name = "checkBoxFlatDateTimeSuffix";
			this.checkBoxFlatDateTimeSuffix.UseVisualStyleBackColor = true;
			// 
			// textBoxFlatPrefix
			// 
			resources.ApplyResources(this.textBoxFlatPrefix, "textBoxFlatPrefix");
			this.textBoxFlatPrefix.Name = "textBoxFlatPrefix";
			// 
			// radioButtonFlatAutoNaming
			// 
			resources.ApplyResources(this.radioButtonFlatAutoNaming, "radioButtonFlatAutoNaming");
			this.radioButtonFlatAutoNaming.Name = "radioButtonFlatAutoNaming";
			this.radioButtonFlatAutoNaming.UseVisualStyleBackColor = true;
			// 
			// radioButtonFlatDirectInput
			// 
			resources.ApplyResources(this.radioButtonFlatDirectInput, "radioButtonFlatDirectInput");
			this.radioButtonFlatDirectInput.Checked = true;
			this.radioButtonFlatDirectInput.Name = "radioButtonFlatDirectInput";
			this.radioButtonFlatDirectInput.TabStop = true;
			this.radioButtonFlatDirectInput.UseVisualStyleBackColor = true;
			this.radioButtonFlatDirectInput.CheckedChanged += new System.EventHandler(this.radioButtonFlatDirectInput_CheckedChanged);
			// 
			// groupBoxFlatComposite
			// 
			this.groupBoxFlatComposite.Controls.Add(this.checkBoxIsUseMedianFilterOnZeroPoint);
			this.groupBoxFlatComposite.Controls.Add(this.radioButtonFlatSigmaMedian);
			this.groupBoxFlatComposite.Controls.Add(this.radioButtonFlatSigmaClip);
			this.groupBoxFlatComposite.Controls.Add(this.checkBoxUseMedianFilterFlat);
			this.groupBoxFlatComposite.Controls.Add(this.radioButtonFlatDarken);
			this.groupBoxFlatComposite.Controls.Add(this.radioButtonFlatLighten);
			this.groupBoxFlatComposite.Controls.Add(this.radioButtonFlatMedian);
			this.groupBoxFlatComposite.Controls.Add(this.radioButtonFlatAverage);
			resources.ApplyResources(this.groupBoxFlatComposite, "groupBoxFlatComposite");
			this.groupBoxFlatComposite.Name = "groupBoxFlatComposite";
			this.groupBoxFlatComposite.TabStop = false;
			// 
			// checkBoxIsUseMedianFilterOnZeroPoint
			// 
			resources.ApplyResources(this.checkBoxIsUseMedianFilterOnZeroPoint, "checkBoxIsUseMedianFilterOnZeroPoint");
			this.checkBoxIsUseMedianFilterOnZeroPoint.Name = "checkBoxIsUseMedianFilterOnZeroPoint";
			this.checkBoxIsUseMedianFilterOnZeroPoint.UseVisualStyleBackColor = true;
			this.checkBoxIsUseMedianFilterOnZeroPoint.CheckedChanged += new System.EventHandler(this.checkBoxIsUseNoiseReductionForMasterFlat_CheckedChanged);
			// 
			// radioButtonFlatSigmaMedian
			// 
			resources.ApplyResources(this.radioButtonFlatSigmaMedian, "radioButtonFlatSigmaMedian");
			this.radioButtonFlatSigmaMedian.Name = "radioButtonFlatSigmaMedian";
			this.radioButtonFlatSigmaMedian.TabStop = true;
			this.radioButtonFlatSigmaMedian.UseVisualStyleBackColor = true;
			// 
			// radioButtonFlatSigmaClip
			// 
			resources.ApplyResources(this.radioButtonFlatSigmaClip, "radioButtonFlatSigmaClip");
			this.radioButtonFlatSigmaClip.Name = "radioButtonFlatSigmaClip";
			this.radioButtonFlatSigmaClip.TabStop = true;
			this.radioButtonFlatSigmaClip.UseVisualStyleBackColor = true;
			// 
			// checkBoxUseMedianFilterFlat
			// 
			resources.ApplyResources(this.checkBoxUseMedianFilterFlat, "checkBoxUseMedianFilterFlat");
			this.checkBoxUseMedianFilterFlat.Name = "checkBoxUseMedianFilterFlat";
			this.checkBoxUseMedianFilterFlat.UseVisualStyleBackColor = true;
			this.checkBoxUseMedianFilterFlat.CheckedChanged += new System.EventHandler(this.checkBoxUseMedianFilterFlat_CheckedChanged);
			// 
			// radioButtonFlatDarken
			// 
			resources.ApplyResources(this.radioButtonFlatDarken, "radioButtonFlatDarken");
			this.radioButtonFlatDarken.Name = "radioButtonFlatDarken";
			this.radioButtonFlatDarken.UseVisualStyleBackColor = true;
			// 
			// radioButtonFlatLighten
			// 
			resources.ApplyResources(this.radioButtonFlatLighten, "radioButtonFlatLighten");
			this.radioButtonFlatLighten.Name = "radioButtonFlatLighten";
			this.radioButtonFlatLighten.UseVisualStyleBackColor = true;
			// 
			// radioButtonFlatMedian
			// 
			resources.ApplyResources(this.radioButtonFlatMedian, "radioButtonFlatMedian");
			this.radioButtonFlatMedian.Name = "radioButtonFlatMedian";
			this.radioButtonFlatMedian.UseVisualStyleBackColor = true;
			// 
			// radioButtonFlatAverage
			// 
			resources.ApplyResources(this.radioButtonFlatAverage, "radioButtonFlatAverage");
			this.radioButtonFlatAverage.Checked = true;
			this.radioButtonFlatAverage.Name = "radioButtonFlatAverage";
			this.radioButtonFlatAverage.TabStop = true;
			this.radioButtonFlatAverage.UseVisualStyleBackColor = true;
			// 
			// buttonRunFlat
			// 
			resources.ApplyResources(this.buttonRunFlat, "buttonRunFlat");
			this.buttonRunFlat.Name = "buttonRunFlat";
			this.buttonRunFlat.UseVisualStyleBackColor = true;
			this.buttonRunFlat.Click += new System.EventHandler(this.buttonFlat_Click);
			// 
			// groupBoxsrcFileFlat
			// 
			this.groupBoxsrcFileFlat.Controls.Add(this.buttonAllClearFlat);
			this.groupBoxsrcFileFlat.Controls.Add(this.buttonRemoveFlat);
			this.groupBoxsrcFileFlat.Controls.Add(this.buttonAddFlat);
			this.groupBoxsrcFileFlat.Controls.Add(this.listBoxSrcFileFlat);
			resources.ApplyResources(this.groupBoxsrcFileFlat, "groupBoxsrcFileFlat");
			this.groupBoxsrcFileFlat.Name = "groupBoxsrcFileFlat";
			this.groupBoxsrcFileFlat.TabStop = false;
			// 
			// buttonAllClearFlat
			// 
			resources.ApplyResources(this.buttonAllClearFlat, "buttonAllClearFlat");
			this.buttonAllClearFlat.Name = "buttonAllClearFlat";
			this.buttonAllClearFlat.UseVisualStyleBackColor = true;
			this.buttonAllClearFlat.Click += new System.EventHandler(this.buttonAllClearFlat_Click);
			// 
			// buttonRemoveFlat
			// 
			resources.ApplyResources(this.buttonRemoveFlat, "buttonRemoveFlat");
			this.buttonRemoveFlat.Name = "buttonRemoveFlat";
			this.buttonRemoveFlat.UseVisualStyleBackColor = true;
			this.buttonRemoveFlat.Click += new System.EventHandler(this.buttonRemoveFlat_Click);
			// 
			// buttonAddFlat
			// 
			resources.ApplyResources(this.buttonAddFlat, "buttonAddFlat");
			this.buttonAddFlat.Name = "buttonAddFlat";
			this.buttonAddFlat.UseVisualStyleBackColor = true;
			this.buttonAddFlat.Click += new System.EventHandler(this.buttonAddFlat_Click);
			// 
			// listBoxSrcFileFlat
			// 
			this.listBoxSrcFileFlat.AllowDrop = true;
			this.listBoxSrcFileFlat.FormattingEnabled = true;
			resources.ApplyResources(this.listBoxSrcFileFlat, "listBoxSrcFileFlat");
			this.listBoxSrcFileFlat.Name = "listBoxSrcFileFlat";
			this.listBoxSrcFileFlat.DragDrop += new System.Windows.Forms.DragEventHandler(this.listBoxSrcFileFlat_DragDrop);
			this.listBoxSrcFileFlat.DragEnter += new System.Windows.Forms.DragEventHandler(this.commonFileDragEnter);
			// 
			// tabPageCreateMasterDark
			// 
			this.tabPageCreateMasterDark.Controls.Add(this.labelStatusDark);
			this.tabPageCreateMasterDark.Controls.Add(this.groupBoxDarkOutput);
			this.tabPageCreateMasterDark.Controls.Add(this.groupBoxSrcFileDark);
			this.tabPageCreateMasterDark.Controls.Add(this.buttonRunDark);
			this.tabPageCreateMasterDark.Controls.Add(this.groupBoxCompositeDark);
			resources.ApplyResources(this.tabPageCreateMasterDark, "tabPageCreateMasterDark");
			this.tabPageCreateMasterDark.Name = "tabPageCreateMasterDark";
			this.tabPageCreateMasterDark.UseVisualStyleBackColor = true;
			// 
			// labelStatusDark
			// 
			this.labelStatusDark.BackColor = System.Drawing.Color.Aqua;
			this.labelStatusDark.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelStatusDark, "labelStatusDark");
			this.labelStatusDark.Name = "labelStatusDark";
			// 
			// groupBoxDarkOutput
			// 
			this.groupBoxDarkOutput.Controls.Add(this.checkBoxIsUseProcessInfoSuffixDark);
			this.groupBoxDarkOutput.Controls.Add(this.groupBoxOutFolderDark);
			this.groupBoxDarkOutput.Controls.Add(this.labelDarkPrefix);
			this.groupBoxDarkOutput.Controls.Add(this.checkBoxDarkDateTimeSuffix);
			this.groupBoxDarkOutput.Controls.Add(this.textBoxDarkPrefix);
			this.groupBoxDarkOutput.Controls.Add(this.radioButtonDarkAutoNaming);
			this.groupBoxDarkOutput.Controls.Add(this.radioButtonDarkDirectFileName);
			resources.ApplyResources(this.groupBoxDarkOutput, "groupBoxDarkOutput");
			this.groupBoxDarkOutput.Name = "groupBoxDarkOutput";
			this.groupBoxDarkOutput.TabStop = false;
			// 
			// checkBoxIsUseProcessInfoSuffixDark
			// 
			resources.ApplyResources(this.checkBoxIsUseProcessInfoSuffixDark, "checkBoxIsUseProcessInfoSuffixDark");
			this.checkBoxIsUseProcessInfoSuffixDark.Name = "checkBoxIsUseProcessInfoSuffixDark";
			this.checkBoxIsUseProcessInfoSuffixDark.UseVisualStyleBackColor = true;
			this.checkBoxIsUseProcessInfoSuffixDark.CheckedChanged += new System.EventHandler(this.checkBoxIsUseProcessInfoSuffixDark_CheckedChanged);
			// 
			// groupBoxOutFolderDark
			// 
			this.groupBoxOutFolderDark.Controls.Add(this.radioButtonUseSameFolderDark);
			this.groupBoxOutFolderDark.Controls.Add(this.radioButtonDirectFolderDark);
			this.groupBoxOutFolderDark.Controls.Add(this.buttonDarkOutBrowse);
			this.groupBoxOutFolderDark.Controls.Add(this.labelDarkOutFolder);
			resources.ApplyResources(this.groupBoxOutFolderDark, "groupBoxOutFolderDark");
			this.groupBoxOutFolderDark.Name = "groupBoxOutFolderDark";
			this.groupBoxOutFolderDark.TabStop = false;
			// 
			// radioButtonUseSameFolderDark
			// 
			resources.ApplyResources(this.radioButtonUseSameFolderDark, "radioButtonUseSameFolderDark");
			this.radioButtonUseSameFolderDark.Checked = true;
			this.radioButtonUseSameFolderDark.Name = "radioButtonUseSameFolderDark";
			this.radioButtonUseSameFolderDark.TabStop = true;
			this.radioButtonUseSameFolderDark.UseVisualStyleBackColor = true;
			this.radioButtonUseSameFolderDark.CheckedChanged += new System.EventHandler(this.radioButtonUseSameFolderDark_CheckedChanged);
			// 
			// radioButtonDirectFolderDark
			// 
			resources.ApplyResources(this.radioButtonDirectFolderDark, "radioButtonDirectFolderDark");
			this.radioButtonDirectFolderDark.Name = "radioButtonDirectFolderDark";
			this.radioButtonDirectFolderDark.UseVisualStyleBackColor = true;
			// 
			// buttonDarkOutBrowse
			// 
			resources.ApplyResources(this.buttonDarkOutBrowse, "buttonDarkOutBrowse");
			this.buttonDarkOutBrowse.Name = "buttonDarkOutBrowse";
			this.buttonDarkOutBrowse.UseVisualStyleBackColor = true;
			this.buttonDarkOutBrowse.Click += new System.EventHandler(this.buttonDarkOutBrowse_Click);
			// 
			// labelDarkOutFolder
			// 
			this.labelDarkOutFolder.AllowDrop = true;
			this.labelDarkOutFolder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelDarkOutFolder, "labelDarkOutFolder");
			this.labelDarkOutFolder.Name = "labelDarkOutFolder";
			this.labelDarkOutFolder.DragDrop += new System.Windows.Forms.DragEventHandler(this.labelDarkOutFolder_DragDrop);
			this.labelDarkOutFolder.DragEnter += new System.Windows.Forms.DragEventHandler(this.commonFileDragEnter);
			// 
			// labelDarkPrefix
			// 
			resources.ApplyResources(this.labelDarkPrefix, "labelDarkPrefix");
			this.labelDarkPrefix.Name = "labelDarkPrefix";
			// 
			// checkBoxDarkDateTimeSuffix
			// 
			resources.ApplyResources(this.checkBoxDarkDateTimeSuffix, "checkBoxDarkDateTimeSuffix");
			this.checkBoxDarkDateTimeSuffix.Name = "checkBoxDarkDateTimeSuffix";
			this.checkBoxDarkDateTimeSuffix.UseVisualStyleBackColor = true;
			// 
			// textBoxDarkPrefix
			// 
			resources.ApplyResources(this.textBoxDarkPrefix, "textBoxDarkPrefix");
			this.textBoxDarkPrefix.Name = "textBoxDarkPrefix";
			// 
			// radioButtonDarkAutoNaming
			// 
			resources.ApplyResources(this.radioButtonDarkAutoNaming, "radioButtonDarkAutoNaming");
			this.radioButtonDarkAutoNaming.Name = "radioButtonDarkAutoNaming";
			this.radioButtonDarkAutoNaming.UseVisualStyleBackColor = true;
			this.radioButtonDarkAutoNaming.CheckedChanged += new System.EventHandler(this.radioButtonDarkAutoNaming_CheckedChanged);
			// 
			// radioButtonDarkDirectFileName
			// 
			resources.ApplyResources(this.radioButtonDarkDirectFileName, "radioButtonDarkDirectFileName");
			this.radioButtonDarkDirectFileName.Checked = true;
			this.radioButtonDarkDirectFileName.Name = "radioButtonDarkDirectFileName";
			this.radioButtonDarkDirectFileName.TabStop = true;
			this.radioButtonDarkDirectFileName.UseVisualStyleBackColor = true;
			// 
			// tabPageApplyDarkAndFlat
			// 
			this.tabPageApplyDarkAndFlat.Controls.Add(this.checkBoxIsUseMedianFilterApply);
			this.tabPageApplyDarkAndFlat.Controls.Add(this.labelStatusApply);
			this.tabPageApplyDarkAndFlat.Controls.Add(this.groupBoxOutputFileApply);
			this.tabPageApplyDarkAndFlat.Controls.Add(this.buttonApply);
			this.tabPageApplyDarkAndFlat.Controls.Add(this.groupBoxSrcFileApply);
			this.tabPageApplyDarkAndFlat.Controls.Add(this.groupBoxDarkSubtractionApply);
			this.tabPageApplyDarkAndFlat.Controls.Add(this.groupBoxApplyFlat);
			resources.ApplyResources(this.tabPageApplyDarkAndFlat, "tabPageApplyDarkAndFlat");
			this.tabPageApplyDarkAndFlat.Name = "tabPageApplyDarkAndFlat";
			this.tabPageApplyDarkAndFlat.UseVisualStyleBackColor = true;
			// 
			// checkBoxIsUseMedianFilterApply
			// 
			resources.ApplyResources(this.checkBoxIsUseMedianFilterApply, "checkBoxIsUseMedianFilterApply");
			this.checkBoxIsUseMedianFilterApply.Name = "checkBoxIsUseMedianFilterApply";
			this.checkBoxIsUseMedianFilterApply.UseVisualStyleBackColor = true;
			this.checkBoxIsUseMedianFilterApply.CheckedChanged += new System.EventHandler(this.checkBoxIsUseMedianFilterApply_CheckedChanged);
			// 
			// labelStatusApply
			// 
			this.labelStatusApply.BackColor = System.Drawing.Color.Aqua;
			this.labelStatusApply.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelStatusApply, "labelStatusApply");
			this.labelStatusApply.Name = "labelStatusApply";
			// 
			// groupBoxOutputFileApply
			// 
			this.groupBoxOutputFileApply.Controls.Add(this.checkBoxIsUseProcessInfoSuffixApply);
			this.groupBoxOutputFileApply.Controls.Add(this.checkBoxDateTimeSuffixApply);
			this.groupBoxOutputFileApply.Controls.Add(this.groupBoxFolderApply);
			this.groupBoxOutputFileApply.Controls.Add(this.label2);
			this.groupBoxOutputFileApply.Controls.Add(this.textBoxApplyPrefix);
			resources.ApplyResources(this.groupBoxOutputFileApply, "groupBoxOutputFileApply");
			this.groupBoxOutputFileApply.Name = "groupBoxOutputFileApply";
			this.groupBoxOutputFileApply.TabStop = false;
			// 
			// checkBoxIsUseProcessInfoSuffixApply
			// 
			resources.ApplyResources(this.checkBoxIsUseProcessInfoSuffixApply, "checkBoxIsUseProcessInfoSuffixApply");
			this.checkBoxIsUseProcessInfoSuffixApply.Name = "checkBoxIsUseProcessInfoSuffixApply";
			this.checkBoxIsUseProcessInfoSuffixApply.UseVisualStyleBackColor = true;
			this.checkBoxIsUseProcessInfoSuffixApply.CheckedChanged += new System.EventHandler(this.checkBoxIsUseProcessInfoSuffixApply_CheckedChanged);
			// 
			// checkBoxDateTimeSuffixApply
			// 
			resources.ApplyResources(this.checkBoxDateTimeSuffixApply, "checkBoxDateTimeSuffixApply");
			this.checkBoxDateTimeSuffixApply.Checked = true;
			this.checkBoxDateTimeSuffixApply.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxDateTimeSuffixApply.Name = "checkBoxDateTimeSuffixApply";
			this.checkBoxDateTimeSuffixApply.UseVisualStyleBackColor = true;
			// 
			// groupBoxFolderApply
			// 
			this.groupBoxFolderApply.Controls.Add(this.radioButtonUseSameFolderApply);
			this.groupBoxFolderApply.Controls.Add(this.radioButtonDirectFolderApply);
			this.groupBoxFolderApply.Controls.Add(this.buttonApplyOutBrowse);
			this.groupBoxFolderApply.Controls.Add(this.labelApplyOutFolder);
			resources.ApplyResources(this.groupBoxFolderApply, "groupBoxFolderApply");
			this.groupBoxFolderApply.Name = "groupBoxFolderApply";
			this.groupBoxFolderApply.TabStop = false;
			// 
			// radioButtonUseSameFolderApply
			// 
			resources.ApplyResources(this.radioButtonUseSameFolderApply, "radioButtonUseSameFolderApply");
			this.radioButtonUseSameFolderApply.Checked = true;
			this.radioButtonUseSameFolderApply.Name = "radioButtonUseSameFolderApply";
			this.radioButtonUseSameFolderApply.TabStop = true;
			this.radioButtonUseSameFolderApply.UseVisualStyleBackColor = true;
			// 
			// radioButtonDirectFolderApply
			// 
			resources.ApplyResources(this.radioButtonDirectFolderApply, "radioButtonDirectFolderApply");
			this.radioButtonDirectFolderApply.Name = "radioButtonDirectFolderApply";
			this.radioButtonDirectFolderApply.UseVisualStyleBackColor = true;
			// 
			// buttonApplyOutBrowse
			// 
			resources.ApplyResources(this.buttonApplyOutBrowse, "buttonApplyOutBrowse");
			this.buttonApplyOutBrowse.Name = "buttonApplyOutBrowse";
			this.buttonApplyOutBrowse.UseVisualStyleBackColor = true;
			this.buttonApplyOutBrowse.Click += new System.EventHandler(this.buttonApplyOutBrowse_Click);
			// 
			// labelApplyOutFolder
			// 
			this.labelApplyOutFolder.AllowDrop = true;
			this.labelApplyOutFolder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelApplyOutFolder, "labelApplyOutFolder");
			this.labelApplyOutFolder.Name = "labelApplyOutFolder";
			this.labelApplyOutFolder.DragDrop += new System.Windows.Forms.DragEventHandler(this.labelApplyOutFolder_DragDrop);
			this.labelApplyOutFolder.DragEnter += new System.Windows.Forms.DragEventHandler(this.commonFileDragEnter);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// textBoxApplyPrefix
			// 
			resources.ApplyResources(this.textBoxApplyPrefix, "textBoxApplyPrefix");
			this.textBoxApplyPrefix.Name = "textBoxApplyPrefix";
			// 
			// buttonApply
			// 
			resources.ApplyResources(this.buttonApply, "buttonApply");
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.UseVisualStyleBackColor = true;
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// groupBoxSrcFileApply
			// 
			this.groupBoxSrcFileApply.Controls.Add(this.buttonApplyAllClear);
			this.groupBoxSrcFileApply.Controls.Add(this.buttonRemoveApply);
			this.groupBoxSrcFileApply.Controls.Add(this.buttonAddApply);
			this.groupBoxSrcFileApply.Controls.Add(this.listBoxSrcFileApply);
			resources.ApplyResources(this.groupBoxSrcFileApply, "groupBoxSrcFileApply");
			this.groupBoxSrcFileApply.Name = "groupBoxSrcFileApply";
			this.groupBoxSrcFileApply.TabStop = false;
			// 
			// buttonApplyAllClear
			// 
			resources.ApplyResources(this.buttonApplyAllClear, "buttonApplyAllClear");
			this.buttonApplyAllClear.Name = "buttonApplyAllClear";
			this.buttonApplyAllClear.UseVisualStyleBackColor = true;
			this.buttonApplyAllClear.Click += new System.EventHandler(this.buttonApplyAllClear_Click);
			// 
			// buttonRemoveApply
			// 
			resources.ApplyResources(this.buttonRemoveApply, "buttonRemoveApply");
			this.buttonRemoveApply.Name = "buttonRemoveApply";
			this.buttonRemoveApply.UseVisualStyleBackColor = true;
			this.buttonRemoveApply.Click += new System.EventHandler(this.buttonRemoveApply_Click);
			// 
			// buttonAddApply
			// 
			resources.ApplyResources(this.buttonAddApply, "buttonAddApply");
			this.buttonAddApply.Name = "buttonAddApply";
			this.buttonAddApply.UseVisualStyleBackColor = true;
			this.buttonAddApply.Click += new System.EventHandler(this.buttonAddApply_Click);
			// 
			// listBoxSrcFileApply
			// 
			this.listBoxSrcFileApply.AllowDrop = true;
			this.listBoxSrcFileApply.FormattingEnabled = true;
			resources.ApplyResources(this.listBoxSrcFileApply, "listBoxSrcFileApply");
			this.listBoxSrcFileApply.Name = "listBoxSrcFileApply";
			this.listBoxSrcFileApply.DragDrop += new System.Windows.Forms.DragEventHandler(this.listBoxSrcFileApply_DragDrop);
			this.listBoxSrcFileApply.DragEnter += new System.Windows.Forms.DragEventHandler(this.commonFileDragEnter);
			// 
			// groupBoxDarkSubtractionApply
			// 
			this.groupBoxDarkSubtractionApply.Controls.Add(this.buttonApplyDarkBrowse);
			this.groupBoxDarkSubtractionApply.Controls.Add(this.labelDarkFileApply);
			this.groupBoxDarkSubtractionApply.Controls.Add(this.checkBoxDarkSubtractionApply);
			resources.ApplyResources(this.groupBoxDarkSubtractionApply, "groupBoxDarkSubtractionApply");
			this.groupBoxDarkSubtractionApply.Name = "groupBoxDarkSubtractionApply";
			this.groupBoxDarkSubtractionApply.TabStop = false;
			// 
			// buttonApplyDarkBrowse
			// 
			resources.ApplyResources(this.buttonApplyDarkBrowse, "buttonApplyDarkBrowse");
			this.buttonApplyDarkBrowse.Name = "buttonApplyDarkBrowse";
			this.buttonApplyDarkBrowse.UseVisualStyleBackColor = true;
			this.buttonApplyDarkBrowse.Click += new System.EventHandler(this.buttonApplyDarkBrowse_Click);
			// 
			// labelDarkFileApply
			// 
			this.labelDarkFileApply.AllowDrop = true;
			this.labelDarkFileApply.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelDarkFileApply, "labelDarkFileApply");
			this.labelDarkFileApply.Name = "labelDarkFileApply";
			this.labelDarkFileApply.DragDrop += new System.Windows.Forms.DragEventHandler(this.labelDarkFileApply_DragDrop);
			this.labelDarkFileApply.DragEnter += new System.Windows.Forms.DragEventHandler(this.commonFileDragEnter);
			// 
			// checkBoxDarkSubtractionApply
			// 
			resources.ApplyResources(this.checkBoxDarkSubtractionApply, "checkBoxDarkSubtractionApply");
			this.checkBoxDarkSubtractionApply.Name = "checkBoxDarkSubtractionApply";
			this.checkBoxDarkSubtractionApply.UseVisualStyleBackColor = true;
			this.checkBoxDarkSubtractionApply.CheckedChanged += new System.EventHandler(this.checkBoxDarkSubtractionApply_CheckedChanged);
			// 
			// tabPageAbout
			// 
			this.tabPageAbout.Controls.Add(this.groupBoxFlatStandardPoint);
			this.tabPageAbout.Controls.Add(this.groupBoxActiveArea);
			this.tabPageAbout.Controls.Add(this.groupBoxSigmaClip);
			this.tabPageAbout.Controls.Add(this.groupBoxMaxSystem);
			this.tabPageAbout.Controls.Add(this.groupBoxLogging);
			this.tabPageAbout.Controls.Add(this.buttonAbout);
			this.tabPageAbout.Controls.Add(this.groupBoxMedianFilterConfig);
			this.tabPageAbout.Controls.Add(this.groupBoxLanguage);
			resources.ApplyResources(this.tabPageAbout, "tabPageAbout");
			this.tabPageAbout.Name = "tabPageAbout";
			this.tabPageAbout.UseVisualStyleBackColor = true;
			// 
			// groupBoxFlatStandardPoint
			// 
			this.groupBoxFlatStandardPoint.Controls.Add(this.labelFlatStdPercentileUnit);
			this.groupBoxFlatStandardPoint.Controls.Add(this.textBoxFlatStdAbs);
			this.groupBoxFlatStandardPoint.Controls.Add(this.textBoxFlatStdPercentile);
			this.groupBoxFlatStandardPoint.Controls.Add(this.radioButtonFlatStdAbs);
			this.groupBoxFlatStandardPoint.Controls.Add(this.radioButtonFlatStdPercentile);
			this.groupBoxFlatStandardPoint.Controls.Add(this.radioButtonFlatStdAvg);
			resources.ApplyResources(this.groupBoxFlatStandardPoint, "groupBoxFlatStandardPoint");
			this.groupBoxFlatStandardPoint.Name = "groupBoxFlatStandardPoint";
			this.groupBoxFlatStandardPoint.TabStop = false;
			// 
			// labelFlatStdPercentileUnit
			// 
			resources.ApplyResources(this.labelFlatStdPercentileUnit, "labelFlatStdPercentileUnit");
			this.labelFlatStdPercentileUnit.Name = "labelFlatStdPercentileUnit";
			// 
			// textBoxFlatStdAbs
			// 
			resources.ApplyResources(this.textBoxFlatStdAbs, "textBoxFlatStdAbs");
			this.textBoxFlatStdAbs.Name = "textBoxFlatStdAbs";
			this.textBoxFlatStdAbs.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxFlatStdAbs_Validating);
			// 
			// textBoxFlatStdPercentile
			// 
			resources.ApplyResources(this.textBoxFlatStdPercentile, "textBoxFlatStdPercentile");
			this.textBoxFlatStdPercentile.Name = "textBoxFlatStdPercentile";
			this.textBoxFlatStdPercentile.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxFlatStdPercentile_Validating);
			// 
			// radioButtonFlatStdAbs
			// 
			resources.ApplyResources(this.radioButtonFlatStdAbs, "radioButtonFlatStdAbs");
			this.radioButtonFlatStdAbs.Name = "radioButtonFlatStdAbs";
			this.radioButtonFlatStdAbs.UseVisualStyleBackColor = true;
			this.radioButtonFlatStdAbs.CheckedChanged += new System.EventHandler(this.radioButtonFlatStdAbs_CheckedChanged);
			// 
			// radioButtonFlatStdPercentile
			// 
			resources.ApplyResources(this.radioButtonFlatStdPercentile, "radioButtonFlatStdPercentile");
			this.radioButtonFlatStdPercentile.Name = "radioButtonFlatStdPercentile";
			this.radioButtonFlatStdPercentile.UseVisualStyleBackColor = true;
			this.radioButtonFlatStdPercentile.CheckedChanged += new System.EventHandler(this.radioButtonFlatStdPercentile_CheckedChanged);
			// 
			// radioButtonFlatStdAvg
			// 
			resources.ApplyResources(this.radioButtonFlatStdAvg, "radioButtonFlatStdAvg");
			this.radioButtonFlatStdAvg.Checked = true;
			this.radioButtonFlatStdAvg.Name = "radioButtonFlatStdAvg";
			this.radioButtonFlatStdAvg.TabStop = true;
			this.radioButtonFlatStdAvg.UseVisualStyleBackColor = true;
			this.radioButtonFlatStdAvg.CheckedChanged += new System.EventHandler(this.radioButtonFlatStdAvg_CheckedChanged);
			// 
			// groupBoxActiveArea
			// 
			this.groupBoxActiveArea.Controls.Add(this.checkBoxIsUseRegisteredActiveArea);
			this.groupBoxActiveArea.Controls.Add(this.buttonShowActiveAreaList);
			this.groupBoxActiveArea.Controls.Add(this.buttonGetActiveArea);
			resources.ApplyResources(this.groupBoxActiveArea, "groupBoxActiveArea");
			this.groupBoxActiveArea.Name = "groupBoxActiveArea";
			this.groupBoxActiveArea.TabStop = false;
			// 
			// checkBoxIsUseRegisteredActiveArea
			// 
			resources.ApplyResources(this.checkBoxIsUseRegisteredActiveArea, "checkBoxIsUseRegisteredActiveArea");
			this.checkBoxIsUseRegisteredActiveArea.Name = "checkBoxIsUseRegisteredActiveArea";
			this.checkBoxIsUseRegisteredActiveArea.UseVisualStyleBackColor = true;
			this.checkBoxIsUseRegisteredActiveArea.CheckedChanged += new System.EventHandler(this.checkBoxIsUseRegisteredActiveArea_CheckedChanged);
			// 
			// buttonShowActiveAreaList
			// 
			resources.ApplyResources(this.buttonShowActiveAreaList, "buttonShowActiveAreaList");
			this.buttonShowActiveAreaList.Name = "buttonShowActiveAreaList";
			this.buttonShowActiveAreaList.UseVisualStyleBackColor = true;
			this.buttonShowActiveAreaList.Click += new System.EventHandler(this.buttonShowActiveAreaList_Click);
			// 
			// buttonGetActiveArea
			// 
			resources.ApplyResources(this.buttonGetActiveArea, "buttonGetActiveArea");
			this.buttonGetActiveArea.Name = "buttonGetActiveArea";
			this.buttonGetActiveArea.UseVisualStyleBackColor = true;
			this.buttonGetActiveArea.Click += new System.EventHandler(this.buttonGetActiveArea_Click);
			// 
			// groupBoxSigmaClip
			// 
			this.groupBoxSigmaClip.Controls.Add(this.labelFactorValue);
			this.groupBoxSigmaClip.Controls.Add(this.trackBarSigmaFactor);
			this.groupBoxSigmaClip.Controls.Add(this.labelSigmaClipFactor);
			this.groupBoxSigmaClip.Controls.Add(this.labelSigmaClipIterate);
			this.groupBoxSigmaClip.Controls.Add(this.numericUpDown1);
			resources.ApplyResources(this.groupBoxSigmaClip, "groupBoxSigmaClip");
			this.groupBoxSigmaClip.Name = "groupBoxSigmaClip";
			this.groupBoxSigmaClip.TabStop = false;
			// 
			// labelFactorValue
			// 
			resources.ApplyResources(this.labelFactorValue, "labelFactorValue");
			this.labelFactorValue.Name = "labelFactorValue";
			// 
			// trackBarSigmaFactor
			// 
			resources.ApplyResources(this.trackBarSigmaFactor, "trackBarSigmaFactor");
			this.trackBarSigmaFactor.Maximum = 30;
			this.trackBarSigmaFactor.Minimum = 5;
			this.trackBarSigmaFactor.Name = "trackBarSigmaFactor";
			this.trackBarSigmaFactor.TickFrequency = 5;
			this.trackBarSigmaFactor.Value = 20;
			this.trackBarSigmaFactor.Scroll += new System.EventHandler(this.trackBarSigmaFactor_Scroll);
			// 
			// labelSigmaClipFactor
			// 
			resources.ApplyResources(this.labelSigmaClipFactor, "labelSigmaClipFactor");
			this.labelSigmaClipFactor.Name = "labelSigmaClipFactor";
			// 
			// labelSigmaClipIterate
			// 
			resources.ApplyResources(this.labelSigmaClipIterate, "labelSigmaClipIterate");
			this.labelSigmaClipIterate.Name = "labelSigmaClipIterate";
			// 
			// numericUpDown1
			// 
			resources.ApplyResources(this.numericUpDown1, "numericUpDown1");
			this.numericUpDown1.Maximum = new decimal(new int[] {
            MIN_COUNT_SIGMA_CLIP,
            0,
            0,
            0});
			this.numericUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
			// 
			// groupBoxMaxSystem
			// 
			this.groupBoxMaxSystem.Controls.Add(this.labelOnceReadThreshold);
			this.groupBoxMaxSystem.Controls.Add(this.numericUpDownMaxCountAllReadMode);
			this.groupBoxMaxSystem.Controls.Add(this.labelMaxThreads);
			this.groupBoxMaxSystem.Controls.Add(this.comboBoxMaxThreads);
			resources.ApplyResources(this.groupBoxMaxSystem, "groupBoxMaxSystem");
			this.groupBoxMaxSystem.Name = "groupBoxMaxSystem";
			this.groupBoxMaxSystem.TabStop = false;
			// 
			// labelOnceReadThreshold
			// 
			resources.ApplyResources(this.labelOnceReadThreshold, "labelOnceReadThreshold");
			this.labelOnceReadThreshold.Name = "labelOnceReadThreshold";
			// 
			// numericUpDownMaxCountAllReadMode
			// 
			resources.ApplyResources(this.numericUpDownMaxCountAllReadMode, "numericUpDownMaxCountAllReadMode");
			this.numericUpDownMaxCountAllReadMode.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
			this.numericUpDownMaxCountAllReadMode.Name = "numericUpDownMaxCountAllReadMode";
			this.numericUpDownMaxCountAllReadMode.Value = new decimal(new int[] {
            MIN_COUNT_SIGMA_CLIP,
            0,
            0,
            0});
			this.numericUpDownMaxCountAllReadMode.ValueChanged += new System.EventHandler(this.numericUpDownMaxCountAllReadMode_ValueChanged);
			// 
			// labelMaxThreads
			// 
			resources.ApplyResources(this.labelMaxThreads, "labelMaxThreads");
			this.labelMaxThreads.Name = "labelMaxThreads";
			// 
			// comboBoxMaxThreads
			// 
			this.comboBoxMaxThreads.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxMaxThreads, "comboBoxMaxThreads");
			this.comboBoxMaxThreads.Name = "comboBoxMaxThreads";
			this.comboBoxMaxThreads.SelectedIndexChanged += new System.EventHandler(this.comboBoxMaxThreads_SelectedIndexChanged);
			// 
			// groupBoxLogging
			// 
			this.groupBoxLogging.Controls.Add(this.comboBoxLoglevel);
			resources.ApplyResources(this.groupBoxLogging, "groupBoxLogging");
			this.groupBoxLogging.Name = "groupBoxLogging";
			this.groupBoxLogging.TabStop = false;
			// 
			// comboBoxLoglevel
			// 
			this.comboBoxLoglevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLoglevel.FormattingEnabled = true;
			this.comboBoxLoglevel.Items.AddRange(new object[] {
            resources.GetString("comboBoxLoglevel.Items"),
            resources.GetString("comboBoxLoglevel.Items1"),
            resources.GetString("comboBoxLoglevel.Items2"),
            resources.GetString("comboBoxLoglevel.Items3"),
            resources.GetString("comboBoxLoglevel.Items4"),
            resources.GetString("comboBoxLoglevel.Items5")});
			resources.ApplyResources(this.comboBoxLoglevel, "comboBoxLoglevel");
			this.comboBoxLoglevel.Name = "comboBoxLoglevel";
			this.comboBoxLoglevel.SelectionChangeCommitted += new System.EventHandler(this.comboBoxLoglevel_SelectionChangeCommitted);
			// 
			// buttonAbout
			// 
			resources.ApplyResources(this.buttonAbout, "buttonAbout");
			this.buttonAbout.Name = "buttonAbout";
			this.buttonAbout.UseVisualStyleBackColor = true;
			this.buttonAbout.Click += new System.EventHandler(this.buttonAbout_Click);
			// 
			// groupBoxMedianFilterConfig
			// 
			this.groupBoxMedianFilterConfig.Controls.Add(this.checkBoxIsShiftMinToZero);
			this.groupBoxMedianFilterConfig.Controls.Add(this.labelBlueValue);
			this.groupBoxMedianFilterConfig.Controls.Add(this.labelGreenValue);
			this.groupBoxMedianFilterConfig.Controls.Add(this.labelRedValue);
			this.groupBoxMedianFilterConfig.Controls.Add(this.trackBarBlueSize);
			this.groupBoxMedianFilterConfig.Controls.Add(this.trackBarGreenSize);
			this.groupBoxMedianFilterConfig.Controls.Add(this.trackBarRedSize);
			this.groupBoxMedianFilterConfig.Controls.Add(this.labelBSize);
			this.groupBoxMedianFilterConfig.Controls.Add(this.labelGSize);
			this.groupBoxMedianFilterConfig.Controls.Add(this.labelRSize);
			resources.ApplyResources(this.groupBoxMedianFilterConfig, "groupBoxMedianFilterConfig");
			this.groupBoxMedianFilterConfig.Name = "groupBoxMedianFilterConfig";
			this.groupBoxMedianFilterConfig.TabStop = false;
			// 
			// checkBoxIsShiftMinToZero
			// 
			resources.ApplyResources(this.checkBoxIsShiftMinToZero, "checkBoxIsShiftMinToZero");
			this.checkBoxIsShiftMinToZero.Name = "checkBoxIsShiftMinToZero";
			this.checkBoxIsShiftMinToZero.UseVisualStyleBackColor = true;
			this.checkBoxIsShiftMinToZero.CheckedChanged += new System.EventHandler(this.checkBoxIsShiftMinToZero_CheckedChanged);
			// 
			// labelBlueValue
			// 
			resources.ApplyResources(this.labelBlueValue, "labelBlueValue");
			this.labelBlueValue.Name = "labelBlueValue";
			// 
			// labelGreenValue
			// 
			resources.ApplyResources(this.labelGreenValue, "labelGreenValue");
			this.labelGreenValue.Name = "labelGreenValue";
			// 
			// labelRedValue
			// 
			resources.ApplyResources(this.labelRedValue, "labelRedValue");
			this.labelRedValue.Name = "labelRedValue";
			// 
			// trackBarBlueSize
			// 
			resources.ApplyResources(this.trackBarBlueSize, "trackBarBlueSize");
			this.trackBarBlueSize.Maximum = 32;
			this.trackBarBlueSize.Name = "trackBarBlueSize";
			this.trackBarBlueSize.TickFrequency = 5;
			this.trackBarBlueSize.Value = 2;
			this.trackBarBlueSize.Scroll += new System.EventHandler(this.trackBarBlueSize_Scroll);
			// 
			// trackBarGreenSize
			// 
			resources.ApplyResources(this.trackBarGreenSize, "trackBarGreenSize");
			this.trackBarGreenSize.Maximum = 32;
			this.trackBarGreenSize.Name = "trackBarGreenSize";
			this.trackBarGreenSize.TickFrequency = 5;
			this.trackBarGreenSize.Value = 2;
			this.trackBarGreenSize.Scroll += new System.EventHandler(this.trackBarGreenSize_Scroll);
			// 
			// trackBarRedSize
			// 
			resources.ApplyResources(this.trackBarRedSize, "trackBarRedSize");
			this.trackBarRedSize.Maximum = 32;
			this.trackBarRedSize.Name = "trackBarRedSize";
			this.trackBarRedSize.TickFrequency = 5;
			this.trackBarRedSize.Value = 2;
			this.trackBarRedSize.Scroll += new System.EventHandler(this.trackBarRedSize_Scroll);
			// 
			// labelBSize
			// 
			resources.ApplyResources(this.labelBSize, "labelBSize");
			this.labelBSize.Name = "labelBSize";
			// 
			// labelGSize
			// 
			resources.ApplyResources(this.labelGSize, "labelGSize");
			this.labelGSize.Name = "labelGSize";
			// 
			// labelRSize
			// 
			resources.ApplyResources(this.labelRSize, "labelRSize");
			this.labelRSize.Name = "labelRSize";
			// 
			// groupBoxLanguage
			// 
			this.groupBoxLanguage.Controls.Add(this.comboBoxLanguage);
			resources.ApplyResources(this.groupBoxLanguage, "groupBoxLanguage");
			this.groupBoxLanguage.Name = "groupBoxLanguage";
			this.groupBoxLanguage.TabStop = false;
			// 
			// comboBoxLanguage
			// 
			this.comboBoxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLanguage.FormattingEnabled = true;
			this.comboBoxLanguage.Items.AddRange(new object[] {
            resources.GetString("comboBoxLanguage.Items"),
            resources.GetString("comboBoxLanguage.Items1")});
			resources.ApplyResources(this.comboBoxLanguage, "comboBoxLanguage");
			this.comboBoxLanguage.Name = "comboBoxLanguage";
			this.comboBoxLanguage.SelectionChangeCommitted += new System.EventHandler(this.comboBoxLanguage_SelectionChangeCommitted);
			// 
			// RStacker
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControlRStacker);
			this.MaximizeBox = false;
			this.Name = APP_NAME;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RStacker_FormClosing);
			this.groupBoxSrcFileDark.ResumeLayout(false);
			this.groupBoxDarkSubtractionFlat.ResumeLayout(false);
			this.groupBoxDarkSubtractionFlat.PerformLayout();
			this.groupBoxApplyFlat.ResumeLayout(false);
			this.groupBoxApplyFlat.PerformLayout();
			this.groupBoxCompositeDark.ResumeLayout(false);
			this.groupBoxCompositeDark.PerformLayout();
			this.tabControlRStacker.ResumeLayout(false);
			this.tabPageCreateMasterFlat.ResumeLayout(false);
			this.groupBoxFlatOutputFile.ResumeLayout(false);
			this.groupBoxFlatOutputFile.PerformLayout();
			this.groupBoxOutFolder.ResumeLayout(false);
			this.groupBoxOutFolder.PerformLayout();
			this.groupBoxFlatComposite.ResumeLayout(false);
			this.groupBoxFlatComposite.PerformLayout();
			this.groupBoxsrcFileFlat.ResumeLayout(false);
			this.tabPageCreateMasterDark.ResumeLayout(false);
			this.groupBoxDarkOutput.ResumeLayout(false);
			this.groupBoxDarkOutput.PerformLayout();
			this.groupBoxOutFolderDark.ResumeLayout(false);
			this.groupBoxOutFolderDark.PerformLayout();
			this.tabPageApplyDarkAndFlat.ResumeLayout(false);
			this.tabPageApplyDarkAndFlat.PerformLayout();
			this.groupBoxOutputFileApply.ResumeLayout(false);
			this.groupBoxOutputFileApply.PerformLayout();
			this.groupBoxFolderApply.ResumeLayout(false);
			this.groupBoxFolderApply.PerformLayout();
			this.groupBoxSrcFileApply.ResumeLayout(false);
			this.groupBoxDarkSubtractionApply.ResumeLayout(false);
			this.groupBoxDarkSubtractionApply.PerformLayout();
			this.tabPageAbout.ResumeLayout(false);
			this.groupBoxFlatStandardPoint.ResumeLayout(false);
			this.groupBoxFlatStandardPoint.PerformLayout();
			this.groupBoxActiveArea.ResumeLayout(false);
			this.groupBoxActiveArea.PerformLayout();
			this.groupBoxSigmaClip.ResumeLayout(false);
			this.groupBoxSigmaClip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarSigmaFactor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			this.groupBoxMaxSystem.ResumeLayout(false);
			this.groupBoxMaxSystem.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxCountAllReadMode)).EndInit();
			this.groupBoxLogging.ResumeLayout(false);
			this.groupBoxMedianFilterConfig.ResumeLayout(false);
			this.groupBoxMedianFilterConfig.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarBlueSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarGreenSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarRedSize)).EndInit();
			this.groupBoxLanguage.ResumeLayout(false);
			this.ResumeLayout(false);

        }
    }
}
