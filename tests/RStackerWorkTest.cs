using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using com.bridenia.RStacker;
using com.bridenia.RStacker.RawImage;
using Xunit;
using RStackerForm = com.bridenia.RStacker.RStacker;

namespace com.bridenia.Tests
{
    // The dark, flat and apply tabs run from the window on synthetic 6x6 frames; the written pixels are checked
    [Collection("Forms")]
    public class RStackerWorkTest : RStackerStart
    {
        /// <summary>
        /// BLACK is subtracted from every raw value; all raws used here lie above it.
        /// </summary>
        const int W = 6, H = 6, BLACK = 256;
        static readonly byte[] Rggb = { 0, 1, 1, 2 };
        RStackerForm form;

        // Raw value of a light, dark or flat frame at (x, y): a slope plus the frame's offset
        static int Raw(int x, int y, int offset) { return 1000 + 10 * x + 20 * y + offset; }

        /// <summary>
        /// Irregular values 300..370, above BLACK, so a misplaced dark pixel changes the result.
        /// </summary>
        static int DarkRaw(int x, int y) { return 300 + 7 * ((5 * x + 3 * y) % 11); }

        // The value RStacker holds for a raw value: (raw - black) << 8
        static long V(int raw) { return (long)(raw - BLACK) << 8; }

        static long V(int x, int y, int offset) { return V(Raw(x, y, offset)); }

        // Writes frame name (DNG or CR2 by its extension) in dir
        string Frame(string name, Func<int, int, int> raw, int width = W)
        {
            string path = Path.Combine(dir, name);
            if (name.EndsWith(".dng"))
                RawFileWriter.WriteDng(path, "Canon EOS 6D", width, H, raw, new uint[] { BLACK }, Rggb);
            else
                RawFileWriter.WriteCr2(path, "Canon EOS 6D", width, H, raw, new uint[] { BLACK });
            return path;
        }

        string Frame(string name, int offset, int width = W) { return Frame(name, (x, y) => Raw(x, y, offset), width); }

        // Pixels a written file loads with when RStacker computed value(x, y): whole raw units are saved
        static uint[] Expected(Func<int, int, long> value)
        {
            // Example at (0,0) averaging raws 1000, 1004, 5000: (744 + 748 + 4744) / 3 = 2078.67
            // raw units, stored as 2078 << 8.
            return Enumerable.Range(0, W * H).Select(i => (uint)(value(i % W, i / W) >> 8 << 8)).ToArray();
        }

        uint[] Load(string path)
        {
            IRawImage image = RawImageFactory.CreateRawImage(path);
            // false: no registered active area.
            image.Initialize(form, false);
            Assert.Equal(0, image.Load(path));
            return image.Image8bitLeftShiftValueUintArray;
        }

        T C<T>(string name) where T : Control { return FormHarness.Find<T>(form, name); }

        // Raises a control's event as the user does (OnDragDrop, OnScroll)
        void Raise(string control, string method, EventArgs e)
        {
            Control c = C<Control>(control);
            // Looked up by name alone; each method used takes one argument.
            c.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        // Drops files or a folder on a control
        void Drop(string control, params string[] paths)
        {
            Raise(control, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, paths), 0, 0, 0, DragDropEffects.All, DragDropEffects.All));
        }

        // Clicks a button on its tab and answers every message box with OK; returns their texts
        List<string> Click(string tab, string button)
        {
            // Its tab is selected first, so the button can be clicked.
            C<TabControl>("tabControlRStacker").SelectedTab = C<TabPage>(tab);
            return FormHarness.AnswerMessageBoxes(DialogResult.OK, () => C<Button>(button).PerformClick());
        }

        // Runs a tab's job; it must end with Finished
        void Run(string tab, string button)
        {
            List<string> texts = Click(tab, button);
            // All box texts go into the failure message.
            Assert.True(texts.Last().StartsWith(ResourceRStacker.MsgFinished), string.Join(" | ", texts));
        }

        void RunForm(Action body)
        {
            FormHarness.RunOnUiThread(() =>
            {
                form = Start();
                // Disposed even when body fails, so the next test starts without the form.
                try { body(); }
                finally { form.Dispose(); }
            });
        }

        // Auto-named output of the dark or flat tab in the sources' folder, with the process info suffix
        void AutoName(string tab, string prefix)
        {
            C<RadioButton>("radioButton" + tab + "AutoNaming").Checked = true;
            C<RadioButton>("radioButtonUseSameFolder" + tab).Checked = true;
            C<CheckBox>("checkBoxIsUseProcessInfoSuffix" + tab).Checked = true;
            C<TextBox>("textBox" + tab + "Prefix").Text = prefix;
        }

        [Fact]
        public void MasterDarkInEachMode()
        {
            string outDir = Path.Combine(dir, "out");
            Directory.CreateDirectory(outDir);
            RunForm(() =>
            {
                Drop("listBoxSrcFileDark", Frame("d0.dng", 0), Frame("d1.dng", 4), Frame("d2.dng", 4000));
                AutoName("Dark", "");
                C<RadioButton>("radioButtonDirectFolderDark").Checked = true;
                Drop("labelDarkOutFolder", outDir);
                // sigma factor 1.0: of three frames, one outlier lies sqrt(2) sigmas off their mean
                C<TrackBar>("trackBarSigmaFactor").Value = 10;
                // Setting Value does not raise Scroll.
                Raise("trackBarSigmaFactor", "OnScroll", EventArgs.Empty);
                // SigmaClip and SigmaMedian name their output Average and Median.
                var modes = new (string radio, string name, Func<int, int, long> value)[]
                {
                    ("Average", "Average", (x, y) => (V(x, y, 0) + V(x, y, 4) + V(x, y, 4000)) / 3),
                    ("Median", "Median", (x, y) => V(x, y, 4)),
                    ("Lighten", "Lighten", (x, y) => V(x, y, 4000)),
                    ("Darken", "Darken", (x, y) => V(x, y, 0)),
                    ("SigmaClip", "Average", (x, y) => (V(x, y, 0) + V(x, y, 4)) / 2),
                    ("SigmaMedian", "Median", (x, y) => (V(x, y, 0) + 2 * V(x, y, 4)) / 3), // outlier replaced by the median
                };
                foreach (var mode in modes)
                {
                    C<RadioButton>("radioButtonDark" + mode.radio).Checked = true;
                    C<TextBox>("textBoxDarkPrefix").Text = mode.radio + "_";
                    Run("tabPageCreateMasterDark", "buttonRunDark");
                    // Name: prefix, first source's name, mode, file count.
                    Assert.Equal(Expected(mode.value), Load(Path.Combine(outDir, mode.radio + "_d0_" + mode.name + "3files.dng")));
                }
            });
        }

        [Fact]
        public void MasterFlatFromCr2WithDarkThenSplitColour()
        {
            RunForm(() =>
            {
                Drop("listBoxSrcFileFlat", Frame("f0.CR2", 0), Frame("f1.CR2", 100), Frame("f2.CR2", 200));
                C<CheckBox>("checkBoxEnableDarkSubtractionFlat").Checked = true;
                Drop("labelDarkFileFlat", Frame("dark.CR2", DarkRaw));
                C<RadioButton>("radioButtonFlatAverage").Checked = true;
                AutoName("Flat", "flat_");
                // Raws of at least 1000 against a dark of at most 370, so no value goes negative.
                Func<int, int, long> flat = (x, y) => (V(x, y, 0) + V(x, y, 100) + V(x, y, 200)) / 3 - V(DarkRaw(x, y));
                Run("tabPageCreateMasterFlat", "buttonRunFlat");
                Assert.Equal(Expected(flat), Load(Path.Combine(dir, "flat_f0_Average3files_DarkSub.CR2")));

                C<CheckBox>("checkBoxIsSplitColor").Checked = true;
                Run("tabPageCreateMasterFlat", "buttonRunFlat");
                // Each colour's file holds that colour's pixels of the same flat; all other pixels
                // are 0.
                for (int c = 0; c < 3; c++)
                    Assert.Equal(Expected((x, y) => Rggb[y % 2 * 2 + x % 2] == c ? flat(x, y) : 0),
                        Load(Path.Combine(dir, "flat_f0_Average3files_DarkSub_" + "RGB"[c] + ".CR2")));
            });
        }

        [Fact]
        public void SequentialAverageWithDarkEqualsAllReadAverage()
        {
            RunForm(() =>
            {
                Drop("listBoxSrcFileFlat", Enumerable.Range(0, 6).Select(k => Frame("s" + k + ".dng", 30 * k)).ToArray());
                C<CheckBox>("checkBoxEnableDarkSubtractionFlat").Checked = true;
                Drop("labelDarkFileFlat", Frame("dark.dng", DarkRaw));
                C<RadioButton>("radioButtonFlatAverage").Checked = true;
                AutoName("Flat", "");
                // Each frame minus the dark, summed over offsets 0, 30 .. 150 and divided by 6.
                uint[] expected = Expected((x, y) => Enumerable.Range(0, 6).Sum(k => V(x, y, 30 * k) - V(DarkRaw(x, y))) / 6);
                // all read at once; read one by one on two threads (three files each); on one thread (3 threads > 6 / 2 files)
                foreach (var run in new (string prefix, int allRead, int threads)[] { ("all_", 10, 2), ("two_", 2, 2), ("one_", 2, 3) })
                {
                    // 10 ≥ 6 files reads all at once; 2 reads them one by one.
                    C<NumericUpDown>("numericUpDownMaxCountAllReadMode").Value = run.allRead;
                    // Index is the thread count minus one.
                    C<ComboBox>("comboBoxMaxThreads").SelectedIndex = run.threads - 1;
                    C<TextBox>("textBoxFlatPrefix").Text = run.prefix;
                    Run("tabPageCreateMasterFlat", "buttonRunFlat");
                    // All three runs must give the same pixels.
                    Assert.Equal(expected, Load(Path.Combine(dir, run.prefix + "s0_Average6files_DarkSub.dng")));
                }
            });
        }

        [Fact]
        public void ApplyDarkAndFlatUnderEachNormalisation()
        {
            string outDir = Path.Combine(dir, "out");
            Directory.CreateDirectory(outDir);
            RunForm(() =>
            {
                string[] lights = { Frame("l0.dng", 2000), Frame("l1.dng", 2300), Frame("l2.dng", 2600) };
                Drop("listBoxSrcFileApply", lights);
                C<CheckBox>("checkBoxDarkSubtractionApply").Checked = true;
                Drop("labelDarkFileApply", Frame("dark.dng", DarkRaw));
                C<CheckBox>("checkBoxApplyFlat").Checked = true;
                C<CheckBox>("checkBoxIsUseProcessInfoSuffixApply").Checked = true;
                C<RadioButton>("radioButtonDirectFolderApply").Checked = true;
                Drop("labelApplyOutFolder", outDir);
                // flat files of the whole frame (or of R), G and B, each of its own pattern
                Func<int, int, int>[] flats = Enumerable.Range(1, 3).Select(k => (Func<int, int, int>)((x, y) => 800 + 40 * ((k * x + 3 * y) % 7))).ToArray();
                Drop("labelFlatApply", Frame("flatR.dng", flats[0]));
                Drop("labelFlatApplyG", Frame("flatG.dng", flats[1]));
                Drop("labelFlatApplyB", Frame("flatB.dng", flats[2]));
                C<TextBox>("textBoxFlatStdPercentile").Text = "50";
                C<TextBox>("textBoxFlatStdAbs").Text = "700";
                // standard of a colour's flat values (ascending in index order)
                var standards = new (string radio, Func<List<long>, double> standard)[]
                {
                    ("Avg", v => v.Sum() / (double)v.Count),
                    ("Percentile", v => v.OrderBy(f => f).ElementAt(v.Count / 2)),
                    ("Abs", v => 700 << 8),
                };
                // Each standard with one flat and with per-colour flats; the standard is taken per
                // colour either way.
                foreach (bool perColour in new[] { false, true })
                    foreach (var std in standards)
                    {
                        C<CheckBox>("checkBoxIsUsePerChannelFlat").Checked = perColour;
                        C<RadioButton>("radioButtonFlatStd" + std.radio).Checked = true;
                        // The standard boxes must be valid before Apply runs.
                        Assert.True(form.ValidateChildren());
                        // Distinct per run, e.g. AvgFalse_, so each run's files are found apart.
                        string prefix = std.radio + perColour + "_";
                        C<TextBox>("textBoxApplyPrefix").Text = prefix;
                        Run("tabPageApplyDarkAndFlat", "buttonApply");
                        Func<int, int, int> colour = (x, y) => Rggb[y % 2 * 2 + x % 2];
                        // Without per-colour flats every colour uses the first flat.
                        Func<int, int, long> flat = (x, y) => V(flats[perColour ? colour(x, y) : 0](x, y));
                        double[] s = Enumerable.Range(0, 3).Select(c => std.standard(Enumerable.Range(0, W * H)
                            .Where(i => colour(i % W, i / W) == c).Select(i => flat(i % W, i / W)).ToList())).ToArray();
                        for (int k = 0; k < 3; k++)
                        {
                            string written = Assert.Single(Directory.GetFiles(outDir, prefix + "l" + k + "_DarkSub_Flat_*.dng"));
                            Assert.Matches(@"_DarkSub_Flat_\d{8}_\d{6}\.dng$", written);
                            // At (0,0), Abs, one flat: light 1744 - dark 44 = 1700 raw over 544 /
                            // 700 gives 2187.5, stored as 2187 << 8.
                            Assert.Equal(Expected((x, y) => (long)((V(x, y, 2000 + 300 * k) - V(DarkRaw(x, y))) / (flat(x, y) / s[colour(x, y)]))), Load(written));
                        }
                    }
            });
        }

        [Fact]
        public void RemoveTakesOutTheSelectedFileOnly()
        {
            RunForm(() =>
            {
                string[] files = { Frame("r0.dng", 0), Frame("r1.dng", 40), Frame("r2.dng", 80) };
                foreach (string tab in new[] { "Dark", "Flat", "Apply" })
                {
                    ListBox list = C<ListBox>("listBoxSrcFile" + tab);
                    Drop(list.Name, files);
                    // The list's parent's parent is its tab; selecting it lets the Remove button
                    // be clicked.
                    C<TabControl>("tabControlRStacker").SelectedTab = (TabPage)list.Parent.Parent;
                    // With nothing selected nothing is removed.
                    C<Button>("buttonRemove" + tab).PerformClick(); // nothing selected
                    list.SelectedIndex = 1;
                    C<Button>("buttonRemove" + tab).PerformClick();
                    // The list shows file names only.
                    Assert.Equal(new[] { "r0.dng", "r2.dng" }, list.Items.Cast<string>());
                }
                AutoName("Dark", "dark_");
                AutoName("Flat", "flat_");
                C<TextBox>("textBoxApplyPrefix").Text = "apply_";
                Run("tabPageCreateMasterDark", "buttonRunDark");
                Run("tabPageCreateMasterFlat", "buttonRunFlat");
                Run("tabPageApplyDarkAndFlat", "buttonApply");
                // Average of r0 and r2, the files left; named after r0, the first.
                uint[] average = Expected((x, y) => (V(x, y, 0) + V(x, y, 80)) / 2);
                Assert.Equal(average, Load(Path.Combine(dir, "dark_r0_Average2files.dng")));
                Assert.Equal(average, Load(Path.Combine(dir, "flat_r0_Average2files.dng")));
                // One file per light left; only the first 9 characters of each name are compared.
                Assert.Equal(new[] { "apply_r0_", "apply_r2_" }, Directory.GetFiles(dir, "apply_*").Select(f => Path.GetFileName(f).Substring(0, 9)).OrderBy(f => f));
            });
        }

        [Fact]
        public void ErrorsStopTheRunWithoutWritingAFile()
        {
            RunForm(() =>
            {
                string e0 = Frame("e0.dng", 0), e1 = Frame("e1.dng", 10), wide = Frame("wide.dng", 0, W + 2), missing = Path.Combine(dir, "missing.dng");
                string existing = Path.Combine(dir, "e_e0.dng");
                File.WriteAllText(existing, "old");
                AutoName("Dark", "e_");
                // Without the suffix the output name is e_e0.dng, the existing file.
                C<CheckBox>("checkBoxIsUseProcessInfoSuffixDark").Checked = false;
                Drop("listBoxSrcFileDark", e0);
                // A single source is refused.
                Assert.Equal(new[] { ResourceRStacker.MsgNotEnoughSrcFile }, Click("tabPageCreateMasterDark", "buttonRunDark"));
                Drop("listBoxSrcFileDark", e1);
                // An existing output stops the run and stays unchanged.
                Assert.Equal(new[] { ResourceRStacker.MsgAlreadySameFile }, Click("tabPageCreateMasterDark", "buttonRunDark"));
                Assert.Equal("old", File.ReadAllText(existing));

                // a dark file that does not exist, on the flat and the apply tab
                string noDark = ResourceRStacker.MsgDarkFileNotExistHead + missing + ResourceRStacker.MsgFileNotExistTail;
                Drop("listBoxSrcFileFlat", e0, e1);
                C<CheckBox>("checkBoxEnableDarkSubtractionFlat").Checked = true;
                Drop("labelDarkFileFlat", missing);
                Assert.Equal(new[] { noDark }, Click("tabPageCreateMasterFlat", "buttonRunFlat"));
                Drop("listBoxSrcFileApply", e0);
                C<CheckBox>("checkBoxDarkSubtractionApply").Checked = true;
                Drop("labelDarkFileApply", missing);
                Assert.Equal(new[] { noDark }, Click("tabPageApplyDarkAndFlat", "buttonApply"));

                // frames of different sizes, read at once (average) and one by one (lighten)
                C<TextBox>("textBoxDarkPrefix").Text = "size_";
                // Both must stop on the frame two pixels wider.
                foreach (string mode in new[] { "Average", "Lighten" })
                {
                    // Cleared, as drops add to the list.
                    C<Button>("buttonDarkAllClear").PerformClick();
                    Drop("listBoxSrcFileDark", e0, wide);
                    C<RadioButton>("radioButtonDark" + mode).Checked = true;
                    List<string> texts = Click("tabPageCreateMasterDark", "buttonRunDark");
                    Assert.Contains(texts, t => t.StartsWith("Mismatch Image Size") && t.EndsWith(wide));
                    Assert.DoesNotContain(texts, t => t.StartsWith(ResourceRStacker.MsgFinished));
                }
                // Only the files written here exist: no run wrote output.
                Assert.Equal(new[] { e0, e1, existing, wide }.OrderBy(f => f), Directory.GetFiles(dir, "*.dng").OrderBy(f => f));
            });
        }

        // A DNG that fails to load: Compression 7 (load error 8)
        string Unloadable(string name)
        {
            string path = Path.Combine(dir, name);
            RawFileWriter.WriteDng(path, "Canon EOS 6D", W, H, (x, y) => Raw(x, y, 0), new uint[] { BLACK }, Rggb, true);
            return path;
        }

        [Fact]
        public void AFileThatFailsToLoadStopsAOneByOneComposite()
        {
            RunForm(() =>
            {
                string[] frames = Enumerable.Range(0, 6).Select(k => Frame("t" + k + ".dng", 30 * k)).ToArray();
                string bad = Unloadable("bad.dng");
                C<ComboBox>("comboBoxMaxThreads").SelectedIndex = 1; // two threads, three files each
                C<RadioButton>("radioButtonFlatLighten").Checked = true;
                AutoName("Flat", "");
                // the dark; the first file of the second thread; a later file of it
                foreach (int at in new[] { -1, 3, 4 })
                {
                    C<Button>("buttonAllClearFlat").PerformClick();
                    Drop("listBoxSrcFileFlat", frames.Select((f, k) => k == at ? bad : f).ToArray());
                    // Dark subtraction only when the dark is the bad file; otherwise the bad dark
                    // label is not used.
                    C<CheckBox>("checkBoxEnableDarkSubtractionFlat").Checked = at < 0;
                    Drop("labelDarkFileFlat", bad);
                    List<string> texts = Click("tabPageCreateMasterFlat", "buttonRunFlat");
                    Assert.Contains(texts, t => t.StartsWith(ResourceRStacker.MsgFailedToLoadFile + bad));
                    // Besides the file's own error a general box shows.
                    Assert.Contains("Failed to Load File.", texts);
                    Assert.DoesNotContain(texts, t => t.StartsWith(ResourceRStacker.MsgFinished));
                }
                Assert.Empty(Directory.GetFiles(dir, "*Lighten*"));
            });
        }

        [Fact]
        public void ApplySkipsALightThatFailsToLoadAndStopsOnADarkOrFlatThatFails()
        {
            RunForm(() =>
            {
                string l0 = Frame("l0.dng", 2000), l2 = Frame("l2.dng", 2600), flat = Frame("flat.dng", 900), bad = Unloadable("bad.dng");
                C<ComboBox>("comboBoxMaxThreads").SelectedIndex = 0; // the files in turn
                Drop("listBoxSrcFileApply", l0, bad, l2);
                C<TextBox>("textBoxApplyPrefix").Text = "skip_";
                List<string> texts = Click("tabPageApplyDarkAndFlat", "buttonApply");
                Assert.Contains(ResourceRStacker.MsgFailedToLoadFile + bad + " : (Unsupported compression method)", texts);
                // A bad light is skipped: the run still finishes and the other two lights are
                // written.
                Assert.StartsWith(ResourceRStacker.MsgFinished, texts.Last());
                Assert.Equal(new[] { "skip_l0_", "skip_l2_" }, Directory.GetFiles(dir, "skip_*").Select(f => Path.GetFileName(f).Substring(0, 8)).OrderBy(f => f));

                C<Button>("buttonApplyAllClear").PerformClick();
                Drop("listBoxSrcFileApply", l0, l2);
                C<TextBox>("textBoxApplyPrefix").Text = "stop_";
                // the dark; the flat; the per-colour green and blue flats
                foreach (string failing in new[] { "Dark", "Flat", "G", "B" })
                {
                    // One bad file per run: the dark alone; the flat without per-colour; the green
                    // or blue flat with per-colour, where the first flat serves red.
                    C<CheckBox>("checkBoxDarkSubtractionApply").Checked = failing == "Dark";
                    Drop("labelDarkFileApply", bad);
                    C<CheckBox>("checkBoxApplyFlat").Checked = failing != "Dark";
                    C<CheckBox>("checkBoxIsUsePerChannelFlat").Checked = failing.Length == 1;
                    Drop("labelFlatApply", failing == "Flat" ? bad : flat);
                    Drop("labelFlatApplyG", failing == "G" ? bad : flat);
                    Drop("labelFlatApplyB", failing == "B" ? bad : flat);
                    texts = Click("tabPageApplyDarkAndFlat", "buttonApply");
                    Assert.Contains(texts, t => t.StartsWith(ResourceRStacker.MsgFailedToLoadFile + bad));
                    Assert.Contains("Failed to Load File.", texts);
                    Assert.DoesNotContain(texts, t => t.StartsWith(ResourceRStacker.MsgFinished));
                }
                // A failing dark or flat writes nothing at all.
                Assert.Empty(Directory.GetFiles(dir, "stop_*"));
            });
        }
    }
}
