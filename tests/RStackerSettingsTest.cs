/*
 * Drives the real RStacker window through its controls, reading back what it shows. The
 * constructor points the form's log4net file appender into the test folder and saves the user's
 * recently-used file; Dispose puts both back. Raise, Drop, Commit, Scroll and Click reproduce user
 * gestures through protected event methods, and AnswerMessageBoxes answers the boxes these
 * gestures open. Each test runs its form on one UI thread and checks what survives a close and a
 * new Start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using com.bridenia.RStacker;
using com.bridenia.RStacker.RawImage;
using log4net.Appender;
using log4net.Core;
using Xunit;
using RStackerForm = com.bridenia.RStacker.RStacker;

namespace com.bridenia.Tests
{
    [Collection("Forms")]
    public class RStackerSettingsTest : RStackerStart
    {
        // Mono's file dialog adds the files it opens to the user's recently used files: put back as they were
        private readonly string recent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".recently-used");
        /// <summary>
        /// Null means the file did not exist, so Dispose deletes it instead of writing it back.
        /// </summary>
        private readonly byte[] recentSaved;
        private readonly RollingFileAppender log;
        private readonly string logFile;
        private readonly Level logThreshold;

        public RStackerSettingsTest()
        {
            // Read before any dialog opens, so the saved bytes are the user's.
            recentSaved = File.Exists(recent) ? File.ReadAllBytes(recent) : null;
            // RStacker's log file (LogFileAppender) is written in dir meanwhile
            RuntimeHelpers.RunClassConstructor(typeof(RStackerForm).TypeHandle);
            // Single throws unless exactly one appender has this name; the static constructor run
            // above comes first so the repository is set up before the lookup.
            log = (RollingFileAppender)log4net.LogManager.GetRepository(typeof(RStackerForm).Assembly).GetAppenders().Single(a => a.Name == "LogFileAppender");
            logFile = log.File;
            logThreshold = log.Threshold;
            log.File = Path.Combine(dir, "RStacker.log");
            // log4net applies a changed File only on ActivateOptions.
            log.ActivateOptions();
        }

        public override void Dispose()
        {
            log.File = logFile;
            // The threshold is restored too, as a test sets the log level through the window.
            log.Threshold = logThreshold;
            log.ActivateOptions();
            if (recentSaved == null) File.Delete(recent); else File.WriteAllBytes(recent, recentSaved);
            base.Dispose();
        }


        /// <summary>
        /// Creates an empty file, with its folders, under dir so a dropped path exists; returns its
        /// full path.
        /// </summary>
        private string Write(string name)
        {
            string path = Path.Combine(dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "");
            return path;
        }

        /// <summary>
        /// Pixel value for column x, row y: Raw(2,1) = 3000 + 14 + 13 = 3027.
        /// </summary>
        private static int Raw(int x, int y) { return 3000 + 7 * x + 13 * y; }

        // Raises a control's event as the user's gesture does, through its protected On... method
        private static void Raise(Control control, string method, EventArgs e)
        {
            // The parameter type is taken from e, so a DragEventArgs finds
            // OnDragDrop(DragEventArgs).
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }

        private static void Drop(Control control, string path)
        {
            // A single-file FileDrop, as a file dragged from a file manager carries.
            Raise(control, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, 0, 0, DragDropEffects.All, DragDropEffects.All));
        }

        private static void Commit(ComboBox combo, int index)
        {
            combo.SelectedIndex = index;
            // Setting SelectedIndex from code does not raise SelectionChangeCommitted, so it is
            // raised here as a user's choice would.
            Raise(combo, "OnSelectionChangeCommitted", EventArgs.Empty);
        }

        private static void Scroll(TrackBar bar, int value)
        {
            bar.Value = value;
            // Setting Value from code raises ValueChanged but not Scroll.
            Raise(bar, "OnScroll", EventArgs.Empty);
        }

        // Clicks a button on its tab, as the user does
        private static void Click(Form form, string button)
        {
            Button b = FormHarness.Find<Button>(form, button);
            // Walks up the parents to the button's tab page and selects it, so the button is shown
            // as when the user clicks it.
            Control c = b;
            while (!(c is TabPage)) c = c.Parent;
            ((TabControl)c.Parent).SelectedTab = (TabPage)c;
            b.PerformClick();
        }

        // What the window shows of the control named name
        private static string Shown(Form form, string name)
        {
            Control c = FormHarness.Find<Control>(form, name);
            // Each kind of control maps to the state it shows: checked state, selected index or
            // value; labels and text boxes give their Text.
            return c is RadioButton ? ((RadioButton)c).Checked.ToString() : c is CheckBox ? ((CheckBox)c).Checked.ToString() : c is ComboBox ? ((ComboBox)c).SelectedIndex.ToString()
                : c is TrackBar ? ((TrackBar)c).Value.ToString() : c is NumericUpDown ? ((NumericUpDown)c).Value.ToString() : c.Text;
        }

        // Dark tab: composes files (dropped on its list) beside the first one, answering every message box with OK
        private static List<string> ComposeDark(Form form, params string[] files)
        {
            foreach (string file in files)
            {
                // Each file goes on the source list as a separate drop, in order.
                Drop(FormHarness.Find<ListBox>(form, "listBoxSrcFileDark"), file);
            }
            FormHarness.Find<RadioButton>(form, "radioButtonDarkAutoNaming").Checked = true;
            FormHarness.Find<RadioButton>(form, "radioButtonUseSameFolderDark").Checked = true;
            // With auto naming and the same folder, a.dng composes to dark_a.dng beside it.
            return FormHarness.AnswerMessageBoxes(DialogResult.OK, () => Click(form, "buttonRunDark"));
        }

        [Fact]
        public void EverySettingOfConfigDatSurvivesCloseAndStart()
        {
            // Folder labels get the folder of a freshly written file, the others a file path;
            // every path exists when dropped.
            var drops = new Dictionary<string, string> { { "labelDarkOutFolder", Path.GetDirectoryName(Write("d/x.dng")) },
                { "labelFlatOutFolder", Path.GetDirectoryName(Write("f/x.dng")) }, { "labelApplyOutFolder", Write("a/x.dng") },
                { "labelDarkFileFlat", Write("d/dark.dng") }, { "labelFlatApply", Write("f/flat.dng") }, { "labelFlatApplyG", Write("f/flatG.dng") },
                { "labelFlatApplyB", Write("f/flatB.dng") }, { "labelDarkFileApply", Write("d/darkA.dng") } };
            var texts = new Dictionary<string, string> { { "textBoxDarkPrefix", "night_" }, { "textBoxFlatPrefix", "sky_" }, { "textBoxApplyPrefix", "cal_" },
                { "textBoxFlatStdPercentile", "25" }, { "textBoxFlatStdAbs", "300" } };
            // Language index 1 is saved as "ja", which the check after closing finds in
            // config.dat.
            var values = new Dictionary<string, int> { { "comboBoxLanguage", 1 }, { "comboBoxLoglevel", 3 }, { "numericUpDownMaxCountAllReadMode", 25 },
                { "numericUpDown1", 7 }, { "trackBarSigmaFactor", 23 }, { "trackBarRedSize", 3 }, { "trackBarGreenSize", 0 }, { "trackBarBlueSize", 5 } };
            // Radio buttons are checked and check boxes toggled below, so each of these differs
            // from its state at start.
            string[] boxes = { "radioButtonDarkSigmaMedian", "radioButtonDarkAutoNaming", "checkBoxDarkDateTimeSuffix", "checkBoxIsUseProcessInfoSuffixDark",
                "radioButtonUseSameFolderDark", "radioButtonFlatSigmaClip", "radioButtonFlatAutoNaming", "checkBoxFlatDateTimeSuffix",
                "checkBoxIsUseProcessInfoSuffixFlat", "checkBoxEnableDarkSubtractionFlat", "checkBoxUseMedianFilterFlat", "checkBoxIsUseMedianFilterOnZeroPoint",
                "radioButtonUseSameFolderFlat", "checkBoxDarkSubtractionApply", "radioButtonDirectFolderApply", "checkBoxIsUseMedianFilterApply",
                "checkBoxIsUseProcessInfoSuffixApply", "checkBoxApplyFlat", "checkBoxIsUsePerChannelFlat", "checkBoxIsShiftMinToZero",
                "checkBoxIsUseRegisteredActiveArea", "radioButtonFlatStdAbs" };
            // first and set are index-aligned with names.
            string[] names = boxes.Concat(drops.Keys).Concat(texts.Keys).Concat(values.Keys).ToArray();
            // a config.dat and an active-area list that cannot be read: their errors are shown, and closing writes new ones
            File.WriteAllText(Path.Combine(dir, RStackerForm.CONFIG_FILE_NAME), "<UserFileConfig><");
            Directory.CreateDirectory(Path.Combine(dir, "bridenia.com", "RStacker"));
            File.WriteAllText(Path.Combine(dir, "bridenia.com", "RStacker", "ActiveAreaList.xml"), "<ArrayOfActiveArea><");
            FormHarness.RunOnUiThread(() =>
            {
                RStackerForm form = null;
                // The first start shows five boxes, all answered OK.
                Assert.Equal(5, FormHarness.AnswerMessageBoxes(DialogResult.OK, () => form = Start()).Count);
                // Closing shows no box and writes both files anew.
                Assert.Empty(FormHarness.AnswerMessageBoxes(DialogResult.OK, form.Close));
                // Started outside AnswerMessageBoxes: a box here would block the thread until
                // RunOnUiThread times out, so reading the new files must raise none.
                form = Start();
                string[] first = names.Select(n => Shown(form, n)).ToArray();

                // every setting changed in the window as the user changes it
                List<string> boxTexts = FormHarness.AnswerMessageBoxes(DialogResult.OK, () =>
                {
                    foreach (string n in boxes)
                    {
                        Control c = FormHarness.Find<Control>(form, n);
                        // ^= true flips the check box whatever its start state.
                        if (c is RadioButton) ((RadioButton)c).Checked = true; else ((CheckBox)c).Checked ^= true;
                    }
                    foreach (var d in drops) Drop(FormHarness.Find<Label>(form, d.Key), d.Value);
                    foreach (var t in texts) FormHarness.Find<TextBox>(form, t.Key).Text = t.Value;
                    foreach (var v in values)
                    {
                        Control c = FormHarness.Find<Control>(form, v.Key);
                        if (c is ComboBox) Commit((ComboBox)c, v.Value);
                        else if (c is TrackBar) Scroll((TrackBar)c, v.Value);
                        else ((NumericUpDown)c).Value = v.Value;
                    }
                    // The entered percentile 25 and absolute 300 pass validation.
                    Assert.True(form.ValidateChildren());
                });
                // All these changes raise exactly one box, with this text.
                Assert.Equal(new[] { ResourceRStacker.MsgValidAfterRestarting }, boxTexts);
                string[] set = names.Select(n => Shown(form, n)).ToArray();
                // Where yields the names whose shown value did not change, so a failure lists
                // them.
                Assert.Empty(names.Where((n, i) => set[i] == first[i]));
                form.Close();
                Assert.Contains("<LanguageString>ja</LanguageString>", File.ReadAllText(Path.Combine(dir, RStackerForm.CONFIG_FILE_NAME)));

                form = Start();
                // Pairs of name and value, so a mismatch names its control.
                Assert.Equal(names.Select((n, i) => n + ": " + set[i]), names.Select(n => n + ": " + Shown(form, n)));
                form.Close();
            });
        }

        // Clicks Get Active Area and opens dng in the file dialog; returns the message boxes, answered with answer
        private static List<string> GetActiveArea(Form form, string dng, DialogResult answer)
        {
            // Boxes are answered around the whole click; within it the file dialog is filled in.
            return FormHarness.AnswerMessageBoxes(answer, () => FormHarness.HandleForms(f => f.GetType().Name == "DialogForm", f =>
            {
                // as the user does: into dng's folder first (the dialog opens in the last one, which may be gone), then dng
                foreach (string name in new[] { Path.GetDirectoryName(dng), dng })
                {
                    // Single requires the dialog to have exactly one editable combo box, the path
                    // entry.
                    f.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = name;
                    ((Button)f.AcceptButton).PerformClick();
                }
            }, () => Click(form, "buttonGetActiveArea")));
        }

        private static string ShowActiveAreaList(Form form)
        {
            // Showing the list opens exactly one box, whose text is the list.
            return FormHarness.AnswerMessageBoxes(DialogResult.OK, () => Click(form, "buttonShowActiveAreaList")).Single();
        }

        [Fact]
        public void RegisteredActiveAreaSurvivesStartAndShapesCr2OfItsModel()
        {
            const string model = "Canon EOS M";
            string a = Path.Combine(dir, "a.dng"), b = Path.Combine(dir, "b.dng"), m = Path.Combine(dir, "m.cr2"), x = Path.Combine(dir, "x.cr2");
            uint[] black = { 2048 };
            // a is 8x6 with CFA 1,0,2,1, listed as GRBG; b below is 6x4 with RGGB; both are the
            // same model, so the second registration asks about the first.
            RawFileWriter.WriteDng(a, model, 8, 6, Raw, black, new byte[] { 1, 0, 2, 1 });
            RawFileWriter.WriteDng(b, model, 6, 4, Raw, black, new byte[] { 0, 1, 1, 2 });
            // m has the registered model and x another, so only x lacks an area.
            RawFileWriter.WriteCr2(m, model, 8, 6, Raw, black);
            RawFileWriter.WriteCr2(x, "Canon EOS X", 8, 6, Raw, black);
            string question = model + ": Would you like to Overwrite(Yes), Delete(No) or Cancel(Cancel)?";
            string registered = "Active area of " + model + " is registered.";
            FormHarness.RunOnUiThread(() =>
            {
                RStackerForm form = Start();
                string c = Path.Combine(dir, "c.dng"); // compressed: load error 8, nothing registered
                RawFileWriter.WriteDng(c, model, 8, 6, Raw, black, new byte[] { 1, 0, 2, 1 }, true);
                Assert.Equal(new[] { ResourceRStacker.MsgFailedToLoadFile + c + " : (Unsupported compression method)" }, GetActiveArea(form, c, DialogResult.OK));
                Assert.Equal(new[] { registered }, GetActiveArea(form, a, DialogResult.OK));
                // Cancel keeps a's area: the list still shows GRBG, spanning 12-4=8 by 8-2=6.
                Assert.Equal(new[] { question }, GetActiveArea(form, b, DialogResult.Cancel));
                Assert.Equal(model + ":(4,2)-(12,8) CFA:GRBG(2x2)\n", ShowActiveAreaList(form));
                // No deletes the model's area, so the list below is empty.
                Assert.Equal(new[] { question, model + " is deleted." }, GetActiveArea(form, b, DialogResult.No));
                Assert.Equal("", ShowActiveAreaList(form));
                Assert.Equal(new[] { registered }, GetActiveArea(form, a, DialogResult.OK));
                // Yes overwrites with b's area, which the next Start lists as RGGB, 10-4=6 by
                // 6-2=4.
                Assert.Equal(new[] { question, registered }, GetActiveArea(form, b, DialogResult.Yes));
                FormHarness.Find<CheckBox>(form, "checkBoxIsUseRegisteredActiveArea").Checked = true;
                form.Close();
                // Closing wrote the list beside config.dat's folder tree under dir.
                Assert.True(File.Exists(Path.Combine(dir, "bridenia.com", "RStacker", "ActiveAreaList.xml")));

                form = Start();
                Assert.Equal(model + ":(4,2)-(10,6) CFA:RGGB(2x2)\n", ShowActiveAreaList(form));
                IRawImage image = RawImageFactory.CreateRawImage(m);
                // The form is handed over with the saved check box state, so loading uses the
                // registered area.
                image.Initialize(form, FormHarness.Find<CheckBox>(form, "checkBoxIsUseRegisteredActiveArea").Checked);
                // m is 8x6 on disk but loads as 6x4 in RGGB: the area registered from b.
                Assert.Equal(0, image.Load(m));
                Assert.Equal(new[] { 6, 4 }, new[] { image.ImageWidth, image.ImageHeight });
                Assert.Equal(new byte[] { 0, 1, 1, 2 }, image.CfaPattern);
                // a frame of a model without a registered area stops the composition with load error 80
                List<string> texts = ComposeDark(form, m, x);
                // The second box carries x's failure.
                Assert.Equal(ResourceRStacker.MsgFailedToLoadFile + x + " : (No registered active area for this model)", texts[1]);
                form.Close();
            });
        }

        [Fact]
        public void LogLevelDebugLogsACompositionAndOffNothing()
        {
            // The same path the constructor set for the appender.
            string logPath = Path.Combine(dir, "RStacker.log");
            string a = Path.Combine(dir, "a.dng"), b = Path.Combine(dir, "b.dng");
            RawFileWriter.WriteDng(a, "Canon EOS 6D", 8, 6, Raw, new uint[] { 2048 }, new byte[] { 0, 1, 1, 2 });
            // b's pixels are a's plus 10, so the two frames differ.
            RawFileWriter.WriteDng(b, "Canon EOS 6D", 8, 6, (x, y) => Raw(x, y) + 10, new uint[] { 2048 }, new byte[] { 0, 1, 1, 2 });
            FormHarness.RunOnUiThread(() =>
            {
                RStackerForm form = Start();
                // Index 4 is the level at which the DEBUG lines below are written.
                Commit(FormHarness.Find<ComboBox>(form, "comboBoxLoglevel"), 4);
                // The last box reports the end of the composition on its first line.
                Assert.Equal(ResourceRStacker.MsgFinished, ComposeDark(form, a, b).Last().Split('\n')[0]);
                string[] lines = File.ReadAllLines(logPath);
                Assert.Contains(lines, l => l.EndsWith(" DEBUG Src file:" + b));
                Assert.Contains(lines, l => l.EndsWith(" DEBUG  by All Read mode."));
                // The output is named after the first file and written beside it.
                Assert.Contains(lines, l => l.EndsWith(" DEBUG Starting to output a new file:" + Path.Combine(dir, "dark_a.dng")));

                // OFF: neither a composition nor an error (config.dat cannot be written) logs a line
                File.Delete(logPath);
                // Removed so the second run starts with no log and no earlier output.
                File.Delete(Path.Combine(dir, "dark_a.dng"));
                Commit(FormHarness.Find<ComboBox>(form, "comboBoxLoglevel"), 0);
                // Clears the dark list so only a and b are dropped again.
                Click(form, "buttonDarkAllClear");
                Assert.Equal(ResourceRStacker.MsgFinished, ComposeDark(form, a, b).Last().Split('\n')[0]);
                // A folder at the config path makes writing config.dat on close fail, which shows
                // an error box.
                Directory.CreateDirectory(Path.Combine(dir, RStackerForm.CONFIG_FILE_NAME));
                Assert.NotEmpty(FormHarness.AnswerMessageBoxes(DialogResult.OK, form.Close));
                // No log file counts as empty.
                Assert.Equal("", File.Exists(logPath) ? File.ReadAllText(logPath) : "");
            });
        }

        [Fact]
        public void InvalidFlatStandardIsRefused()
        {
            FormHarness.RunOnUiThread(() =>
            {
                RStackerForm form = Start();
                TextBox percentile = FormHarness.Find<TextBox>(form, "textBoxFlatStdPercentile");
                TextBox abs = FormHarness.Find<TextBox>(form, "textBoxFlatStdAbs");
                // Each pair holds one invalid value: percentile 0, above 100, not a number or
                // empty; absolute 0 or not an integer.
                foreach (string[] values in new[] { new[] { "0", "1" }, new[] { "100.5", "1" }, new[] { "abc", "1" }, new[] { "", "1" }, new[] { "50", "0" }, new[] { "50", "1.5" } })
                {
                    percentile.Text = values[0];
                    abs.Text = values[1];
                    // Each refusal shows exactly one box and fails validation.
                    Assert.Single(FormHarness.AnswerMessageBoxes(DialogResult.OK, () => Assert.False(form.ValidateChildren())));
                }
                // 100 is accepted, so the percentile's upper bound is inclusive.
                percentile.Text = "100";
                abs.Text = "3";
                Assert.True(form.ValidateChildren());
                form.Dispose();
            });
        }
    }
}
