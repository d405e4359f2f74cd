/*
 * Settings dialog that loads the current options from the parent launcher form, lets the user edit
 * them and writes them back only when OK is pressed with a valid prefix. The central part is an
 * ordered list of extra file-name fields. Two list boxes show the chosen and unchosen fields, each
 * mirrored by an index list that must stay in step with it by position. The add, remove, up and
 * down handlers change a list box and its index list together. The UI culture is set before the
 * designer code runs, so controls take their localized text from Settings.Default.LanguageString.
 */
using com.bridenia.DNGConverterLauncher.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace com.bridenia.DNGConverterLauncher
{
    public class FormConfig : Form
    {
        /// <summary>
        /// Indices into addInfoStrArray; addInfoIntList and noAddListIntList hold these numbers.
        /// </summary>
        private const int ADDITIONAL_INFO_SRC_FILENAME = 0;
        private const int ADDITIONAL_INFO_CURRENT_DATETIME = 1;
        private const int ADDITIONAL_INFO_ISO = 2;
        private const int ADDITIONAL_INFO_EXPOSURE_TIME = 3;
        private const int ADDITIONAL_INFO_FNUMBER = 4;
        private const int ADDITIONAL_INFO_ORG_DATETIME = 5;

        private FormDNGCLauncher fdngc;

        /// <summary>
        /// Language codes in the same order as comboBoxLanguage's items, so a combo index maps
        /// straight to a code.
        /// </summary>
        private readonly string[] langArray = new string[2] { "en", "ja" };

        private string[] addInfoStrArray = new string[6];

        /// <summary>
        /// Chosen fields in output order; entry i is the field shown at row i of listBoxApply.
        /// </summary>
        private List<int> addInfoIntList = new List<int>();
        /// <summary>
        /// Unchosen fields; entry i matches row i of listBoxNotApply.
        /// </summary>
        private List<int> noAddListIntList = new List<int>();
        private IContainer components;
        private Button buttonOK;
        private ListBox listBoxNotApply;
        private ListBox listBoxApply;
        private Button buttonAdd;
        private Button buttonNotApply;
        private Button buttonUp;
        private Button buttonDown;
        private Label labelApplyName;
        private GroupBox groupBoxOutputFileFormat;
        private Label labelPrefixName;
        private TextBox textBoxPrefix;
        private TabControl tabControlConfig;
        private TabPage tabPageOutputFile;
        private TabPage tabPageAbout;
        private Label labelCopyRight;
        private Label labelAppName;
        private TabPage tabPageMisc;
        private TabPage tabPageOption;
        private CheckBox checkBoxIsUseLinear;
        private CheckBox checkBoxIsUseCompress;
        private GroupBox groupBoxCommandOption;
        private Label labelLanguageName;
        private ComboBox comboBoxLanguage;
        private Label labelJpegSizeOptionName;
        private ComboBox comboBoxJpegThumbnail;
        private Label labelLoglevelName;
        private ComboBox comboBoxLogLevel;
        private CheckBox checkBoxIsUseFixedPointValueInExpTime;

        public FormConfig(FormDNGCLauncher parent)
        {
            // Set the initial state for Configuration form
            this.fdngc = parent;
            // Must come before InitializeComponent, because ApplyResources reads the resources for
            // the current UI culture.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Settings.Default.LanguageString, true);
            InitializeComponent();
            labelAppName.Text = labelAppName.Text + FormDNGCLauncher.VERSION_STRING;
            // Additional information list
            addInfoStrArray[ADDITIONAL_INFO_SRC_FILENAME] = "SrcFileName";
            addInfoStrArray[ADDITIONAL_INFO_CURRENT_DATETIME] = "CurrentDateTime";
            addInfoStrArray[ADDITIONAL_INFO_ISO] = "ISO";
            addInfoStrArray[ADDITIONAL_INFO_EXPOSURE_TIME] = "ExpTime";
            addInfoStrArray[ADDITIONAL_INFO_FNUMBER] = "FNumber";
            addInfoStrArray[ADDITIONAL_INFO_ORG_DATETIME] = "OrgDateTime";
            // Set variables and objects
            addInfoIntList = fdngc.AddInfoIntList;
            noAddListIntList.Add(ADDITIONAL_INFO_SRC_FILENAME);
            noAddListIntList.Add(ADDITIONAL_INFO_CURRENT_DATETIME);
            noAddListIntList.Add(ADDITIONAL_INFO_ISO);
            noAddListIntList.Add(ADDITIONAL_INFO_EXPOSURE_TIME);
            noAddListIntList.Add(ADDITIONAL_INFO_FNUMBER);
            noAddListIntList.Add(ADDITIONAL_INFO_ORG_DATETIME);
            // Set Additional information
            for (int i = 0; i < addInfoIntList.Count; i++)
            {
                // Rows are added in list order, and each chosen field is removed from the unchosen
                // list, leaving the complement: applied {0, 4} leaves {1, 2, 3, 5}. Each stored
                // value must be 0 to 5 or the array lookup throws.
                listBoxApply.Items.Add(addInfoStrArray[addInfoIntList[i]]);
                noAddListIntList.Remove(addInfoIntList[i]);
            }
            for (int i = 0; i < noAddListIntList.Count; i++)
            {
                listBoxNotApply.Items.Add(addInfoStrArray[noAddListIntList[i]]);
            }
            // Set prefix
            textBoxPrefix.Text = fdngc.PrefixString;
            // Set exposure time option
            checkBoxIsUseFixedPointValueInExpTime.Checked = fdngc.IsUseFixedPointValueInExpTime;
            // Set compress image option
            checkBoxIsUseCompress.Checked = this.fdngc.IsUseCompression;
            // Set gamma curve option
            this.checkBoxIsUseLinear.Checked = this.fdngc.IsUseLinear;
            // Set preview option
            comboBoxJpegThumbnail.SelectedIndex = this.fdngc.JpegThumbnailOption;
            // Set language
            int langInt = 0;
            // Falls back to index 0 ("en") when the stored code matches no entry.
            for (int i = 0; i < langArray.Length; i++)
            {
                if (langArray[i] == this.fdngc.LanguageString)
                    langInt = i;
            }
            this.comboBoxLanguage.SelectedIndex = langInt;
            // Set Log Level
            if (fdngc.LogLevel == 0)
            {
                // Set OFF in case logLevel == 0(NOTSET)
                this.comboBoxLogLevel.SelectedIndex = 0;
            }
            else
            {
                // The level number is used directly as a combo index; the combo has six entries,
                // so a value above 5 makes this assignment throw.
                this.comboBoxLogLevel.SelectedIndex = this.fdngc.LogLevel;
            }
        }

        #region EventHandling
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // Check Prefix before any setting is set
            string prefixStr = textBoxPrefix.Text;
            char[] chars = System.IO.Path.GetInvalidFileNameChars();
            // An invalid character keeps the dialog open and writes nothing back, since every
            // assignment comes after this check.
            if (prefixStr.IndexOfAny(chars) >= 0)
            {
                MessageBox.Show("Invalid characters exist in prefix");
                return;
            }
            // Values reach the parent only here; closing the dialog any other way skips these
            // assignments.
            fdngc.AddInfoIntList = addInfoIntList;
            fdngc.IsUseFixedPointValueInExpTime = checkBoxIsUseFixedPointValueInExpTime.Checked;
            // Compress Image Check Box
            fdngc.IsUseCompression = checkBoxIsUseCompress.Checked;
            // Linear Compress Image Check Box
            fdngc.IsUseLinear = checkBoxIsUseLinear.Checked;
            // Language
            fdngc.LanguageString = langArray[this.comboBoxLanguage.SelectedIndex];
            // Jpeg Thumbnail
            fdngc.JpegThumbnailOption = this.comboBoxJpegThumbnail.SelectedIndex;
            // Log level
            if (this.comboBoxLogLevel.SelectedIndex == 0)
            {
                // Index 0 means logging off: level 0 and logging disabled. Any other index is
                // stored as the level and turns logging on.
                this.fdngc.LogLevel = 0;
                this.fdngc.IsLoggingEnable = false;
            }
            else
            {
                this.fdngc.LogLevel = this.comboBoxLogLevel.SelectedIndex;
                this.fdngc.IsLoggingEnable = true;
            }
            // Set Prefix
            fdngc.PrefixString = prefixStr;
            this.Close();
        }

        private void ButtonAdd_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so the click does nothing; otherwise
            // the field moves to the end of the chosen list.
            int i = listBoxNotApply.SelectedIndex;
            if (i >= 0)
            {
                // The index is read before the row is removed, since the list box and its index
                // list are changed at the same position.
                int intVal = noAddListIntList[i];
                listBoxNotApply.Items.RemoveAt(i);
                noAddListIntList.RemoveAt(i);
                listBoxApply.Items.Add(addInfoStrArray[intVal]);
                addInfoIntList.Add(intVal);
            }
        }

        private void ButtonNotApply_Click(object sender, EventArgs e)
        {
            int j = listBoxApply.SelectedIndex;
            if (j >= 0)
            {
                int intVal = addInfoIntList[j];
                // The source file name field cannot be moved out of the chosen list; the user gets
                // a notice instead.
                if (intVal != ADDITIONAL_INFO_SRC_FILENAME)
                {
                    listBoxApply.Items.RemoveAt(j);
                    addInfoIntList.RemoveAt(j);
                    listBoxNotApply.Items.Add(addInfoStrArray[intVal]);
                    noAddListIntList.Add(intVal);
                }
                else
                {
                    MessageBox.Show("You cannot remove [SrcFileName].", "Information",
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        private void ButtonUp_Click(object sender, EventArgs e)
        {
            int j = listBoxApply.SelectedIndex;
            // Row 0 cannot move up. The row and its list entry are removed and reinserted one
            // place earlier, then reselected so repeated clicks keep moving it, e.g. j = 2 ends at
            // 1.
            if (j >= 1)
            {
                int intVal = addInfoIntList[j];
                listBoxApply.Items.RemoveAt(j);
                listBoxApply.Items.Insert(j - 1, addInfoStrArray[intVal]);
                addInfoIntList.RemoveAt(j);
                addInfoIntList.Insert(j - 1, intVal);
                listBoxApply.SelectedIndex = j - 1;
            }
        }

        private void ButtonDown_Click(object sender, EventArgs e)
        {
            int j = listBoxApply.SelectedIndex;
            // Mirror of the up move; the last row cannot move down.
            if (j >= 0 && j < listBoxApply.Items.Count - 1)
            {
                int intVal = addInfoIntList[j];
                listBoxApply.Items.RemoveAt(j);
                listBoxApply.Items.Insert(j + 1, addInfoStrArray[intVal]);
                addInfoIntList.RemoveAt(j);
                addInfoIntList.Insert(j + 1, intVal);
                listBoxApply.SelectedIndex = j + 1;
            }
        }

        private void ComboBoxLanguage_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Only informs the user: the choice is stored when OK is pressed, and this form's
            // culture was fixed in the constructor.
            MessageBox.Show("This configuration will be valid after restarting.", "Information",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        #endregion

        #region GeneratedCode
        protected override void Dispose(bool disposing)
        {
            // Designer-created components are released only on an explicit Dispose, not from a
            // finalizer.
            if (disposing &&
                 (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Combo items come from resources in fixed counts: three thumbnail options, six log levels
        /// and two languages. The constructor's index assignments and langArray depend on these
        /// counts and their order.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConfig));
            this.buttonOK = new System.Windows.Forms.Button();
            this.listBoxNotApply = new System.Windows.Forms.ListBox();
            this.listBoxApply = new System.Windows.Forms.ListBox();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonNotApply = new System.Windows.Forms.Button();
            this.buttonUp = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.labelApplyName = new System.Windows.Forms.Label();
            this.groupBoxOutputFileFormat = new System.Windows.Forms.GroupBox();
            this.checkBoxIsUseFixedPointValueInExpTime = new System.Windows.Forms.CheckBox();
            this.labelPrefixName = new System.Windows.Forms.Label();
            this.textBoxPrefix = new System.Windows.Forms.TextBox();
            this.tabControlConfig = new System.Windows.Forms.TabControl();
            this.tabPageOutputFile = new System.Windows.Forms.TabPage();
            this.tabPageOption = new System.Windows.Forms.TabPage();
            this.groupBoxCommandOption = new System.Windows.Forms.GroupBox();
            this.labelJpegSizeOptionName = new System.Windows.Forms.Label();
            this.comboBoxJpegThumbnail = new System.Windows.Forms.ComboBox();
            this.checkBoxIsUseLinear = new System.Windows.Forms.CheckBox();
            this.checkBoxIsUseCompress = new System.Windows.Forms.CheckBox();
            this.tabPageMisc = new System.Windows.Forms.TabPage();
            this.labelLoglevelName = new System.Windows.Forms.Label();
            this.comboBoxLogLevel = new System.Windows.Forms.ComboBox();
            this.labelLanguageName = new System.Windows.Forms.Label();
            this.comboBoxLanguage = new System.Windows.Forms.ComboBox();
            this.tabPageAbout = new System.Windows.Forms.TabPage();
            this.labelCopyRight = new System.Windows.Forms.Label();
            this.labelAppName = new System.Windows.Forms.Label();
            this.groupBoxOutputFileFormat.SuspendLayout();
            this.tabControlConfig.SuspendLayout();
            this.tabPageOutputFile.SuspendLayout();
            this.tabPageOption.SuspendLayout();
            this.groupBoxCommandOption.SuspendLayout();
            this.tabPageMisc.SuspendLayout();
            this.tabPageAbout.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // listBoxNotApply
            // 
            resources.ApplyResources(this.listBoxNotApply, "listBoxNotApply");
            this.listBoxNotApply.FormattingEnabled = true;
            this.listBoxNotApply.Name = "listBoxNotApply";
            // 
            // listBoxApply
            // 
            resources.ApplyResources(this.listBoxApply, "listBoxApply");
            this.listBoxApply.FormattingEnabled = true;
            this.listBoxApply.Name = "listBoxApply";
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.ButtonAdd_Click);
            // 
            // buttonNotApply
            // 
            resources.ApplyResources(this.buttonNotApply, "buttonNotApply");
            this.buttonNotApply.Name = "buttonNotApply";
            this.buttonNotApply.UseVisualStyleBackColor = true;
            this.buttonNotApply.Click += new System.EventHandler(this.ButtonNotApply_Click);
            // 
            // buttonUp
            // 
            resources.ApplyResources(this.buttonUp, "buttonUp");
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.UseVisualStyleBackColor = true;
            this.buttonUp.Click += new System.EventHandler(this.ButtonUp_Click);
            // 
            // buttonDown
            // 
            resources.ApplyResources(this.buttonDown, "buttonDown");
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.UseVisualStyleBackColor = true;
            this.buttonDown.Click += new System.EventHandler(this.ButtonDown_Click);
            // 
            // labelApplyName
            // 
            resources.ApplyResources(this.labelApplyName, "labelApplyName");
            this.labelApplyName.Name = "labelApplyName";
            // 
            // groupBoxOutputFileFormat
            // 
            resources.ApplyResources(this.groupBoxOutputFileFormat, "groupBoxOutputFileFormat");
            this.groupBoxOutputFileFormat.Controls.Add(this.checkBoxIsUseFixedPointValueInExpTime);
            this.groupBoxOutputFileFormat.Controls.Add(this.labelPrefixName);
            this.groupBoxOutputFileFormat.Controls.Add(this.textBoxPrefix);
            this.groupBoxOutputFileFormat.Controls.Add(this.labelApplyName);
            this.groupBoxOutputFileFormat.Controls.Add(this.buttonDown);
            this.groupBoxOutputFileFormat.Controls.Add(this.buttonUp);
            this.groupBoxOutputFileFormat.Controls.Add(this.buttonNotApply);
            this.groupBoxOutputFileFormat.Controls.Add(this.buttonAdd);
            this.groupBoxOutputFileFormat.Controls.Add(this.listBoxApply);
            this.groupBoxOutputFileFormat.Controls.Add(this.listBoxNotApply);
            this.groupBoxOutputFileFormat.Name = "groupBoxOutputFileFormat";
            this.groupBoxOutputFileFormat.TabStop = false;
            // 
            // checkBoxIsUseFixedPointValueInExpTime
            // 
            resources.ApplyResources(this.checkBoxIsUseFixedPointValueInExpTime, "checkBoxIsUseFixedPointValueInExpTime");
            this.checkBoxIsUseFixedPointValueInExpTime.Name = "checkBoxIsUseFixedPointValueInExpTime";
            this.checkBoxIsUseFixedPointValueInExpTime.UseVisualStyleBackColor = true;
            // 
            // labelPrefixName
            // 
            resources.ApplyResources(this.labelPrefixName, "labelPrefixName");
            this.labelPrefixName.Name = "labelPrefixName";
            // 
            // textBoxPrefix
            // 
            resources.ApplyResources(this.textBoxPrefix, "textBoxPrefix");
            this.textBoxPrefix.Name = "textBoxPrefix";
            // 
            // tabControlConfig
            // 
            resources.ApplyResources(this.tabControlConfig, "tabControlConfig");
            this.tabControlConfig.Controls.Add(this.tabPageOutputFile);
            this.tabControlConfig.Controls.Add(this.tabPageOption);
            this.tabControlConfig.Controls.Add(this.tabPageMisc);
            this.tabControlConfig.Controls.Add(this.tabPageAbout);
            this.tabControlConfig.Name = "tabControlConfig";
            this.tabControlConfig.SelectedIndex = 0;
            // 
            // tabPageOutputFile
            // 
            resources.ApplyResources(this.tabPageOutputFile, "tabPageOutputFile");
            this.tabPageOutputFile.Controls.Add(this.groupBoxOutputFileFormat);
            this.tabPageOutputFile.Name = "tabPageOutputFile";
            this.tabPageOutputFile.UseVisualStyleBackColor = true;
            // 
            // tabPageOption
            // 
            resources.ApplyResources(this.tabPageOption, "tabPageOption");
            this.tabPageOption.Controls.Add(this.groupBoxCommandOption);
            this.tabPageOption.Name = "tabPageOption";
            this.tabPageOption.UseVisualStyleBackColor = true;
            // 
            // groupBoxCommandOption
            // 
            resources.ApplyResources(this.groupBoxCommandOption, "groupBoxCommandOption");
            this.groupBoxCommandOption.Controls.Add(this.labelJpegSizeOptionName);
            this.groupBoxCommandOption.Controls.Add(this.comboBoxJpegThumbnail);
            this.groupBoxCommandOption.Controls.Add(this.checkBoxIsUseLinear);
            this.groupBoxCommandOption.Controls.Add(this.checkBoxIsUseCompress);
            this.groupBoxCommandOption.Name = "groupBoxCommandOption";
            this.groupBoxCommandOption.TabStop = false;
            // 
            // labelJpegSizeOptionName
            // 
            resources.ApplyResources(this.labelJpegSizeOptionName, "labelJpegSizeOptionName");
            this.labelJpegSizeOptionName.Name = "labelJpegSizeOptionName";
            // 
            // comboBoxJpegThumbnail
            // 
            resources.ApplyResources(this.comboBoxJpegThumbnail, "comboBoxJpegThumbnail");
            this.comboBoxJpegThumbnail.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxJpegThumbnail.FormattingEnabled = true;
            this.comboBoxJpegThumbnail.Items.AddRange(new object[] {
            resources.GetString("comboBoxJpegThumbnail.Items"),
            resources.GetString("comboBoxJpegThumbnail.Items1"),
            resources.GetString("comboBoxJpegThumbnail.Items2")});
            this.comboBoxJpegThumbnail.Name = "comboBoxJpegThumbnail";
            // 
            // checkBoxIsUseLinear
            // 
            resources.ApplyResources(this.checkBoxIsUseLinear, "checkBoxIsUseLinear");
            this.checkBoxIsUseLinear.Name = "checkBoxIsUseLinear";
            this.checkBoxIsUseLinear.UseVisualStyleBackColor = true;
            // 
            // checkBoxIsUseCompress
            // 
            resources.ApplyResources(this.checkBoxIsUseCompress, "checkBoxIsUseCompress");
            this.checkBoxIsUseCompress.Name = "checkBoxIsUseCompress";
            this.checkBoxIsUseCompress.UseVisualStyleBackColor = true;
            // 
            // tabPageMisc
            // 
            resources.ApplyResources(this.tabPageMisc, "tabPageMisc");
            this.tabPageMisc.Controls.Add(this.labelLoglevelName);
            this.tabPageMisc.Controls.Add(this.comboBoxLogLevel);
            this.tabPageMisc.Controls.Add(this.labelLanguageName);
            this.tabPageMisc.Controls.Add(this.comboBoxLanguage);
            this.tabPageMisc.Name = "tabPageMisc";
            this.tabPageMisc.UseVisualStyleBackColor = true;
            // 
            // labelLoglevelName
            // 
            resources.ApplyResources(this.labelLoglevelName, "labelLoglevelName");
            this.labelLoglevelName.Name = "labelLoglevelName";
            // 
            // comboBoxLogLevel
            // 
            resources.ApplyResources(this.comboBoxLogLevel, "comboBoxLogLevel");
            this.comboBoxLogLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLogLevel.FormattingEnabled = true;
            this.comboBoxLogLevel.Items.AddRange(new object[] {
            resources.GetString("comboBoxLogLevel.Items"),
            resources.GetString("comboBoxLogLevel.Items1"),
            resources.GetString("comboBoxLogLevel.Items2"),
            resources.GetString("comboBoxLogLevel.Items3"),
            resources.GetString("comboBoxLogLevel.Items4"),
            resources.GetString("comboBoxLogLevel.Items5")});
            this.comboBoxLogLevel.Name = "comboBoxLogLevel";
            // 
            // labelLanguageName
            // 
            resources.ApplyResources(this.labelLanguageName, "labelLanguageName");
            this.labelLanguageName.Name = "labelLanguageName";
            // 
            // comboBoxLanguage
            // 
            resources.ApplyResources(this.comboBoxLanguage, "comboBoxLanguage");
            this.comboBoxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLanguage.FormattingEnabled = true;
            this.comboBoxLanguage.Items.AddRange(new object[] {
            resources.GetString("comboBoxLanguage.Items"),
            resources.GetString("comboBoxLanguage.Items1")});
            this.comboBoxLanguage.Name = "comboBoxLanguage";
            this.comboBoxLanguage.SelectionChangeCommitted += new System.EventHandler(this.ComboBoxLanguage_SelectionChangeCommitted);
            // 
            // tabPageAbout
            // 
            resources.ApplyResources(this.tabPageAbout, "tabPageAbout");
            this.tabPageAbout.Controls.Add(this.labelCopyRight);
            this.tabPageAbout.Controls.Add(this.labelAppName);
            this.tabPageAbout.Name = "tabPageAbout";
            this.tabPageAbout.UseVisualStyleBackColor = true;
            // 
            // labelCopyRight
            // 
            resources.ApplyResources(this.labelCopyRight, "labelCopyRight");
            this.labelCopyRight.Name = "labelCopyRight";
            // 
            // labelAppName
            // 
            resources.ApplyResources(this.labelAppName, "labelAppName");
            this.labelAppName.Name = "labelAppName";
            // 
            // FormConfig
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlConfig);
            this.Controls.Add(this.buttonOK);
            this.Name = "FormConfig";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.groupBoxOutputFileFormat.ResumeLayout(false);
            this.groupBoxOutputFileFormat.PerformLayout();
            this.tabControlConfig.ResumeLayout(false);
            this.tabPageOutputFile.ResumeLayout(false);
            this.tabPageOption.ResumeLayout(false);
            this.groupBoxCommandOption.ResumeLayout(false);
            this.groupBoxCommandOption.PerformLayout();
            this.tabPageMisc.ResumeLayout(false);
            this.tabPageMisc.PerformLayout();
            this.tabPageAbout.ResumeLayout(false);
            this.tabPageAbout.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #endregion
    }
}
