using com.bridenia.DNGConverterLauncher;
using com.bridenia.DNGConverterLauncher.Properties;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace com.bridenia.Tests
{
    // DNG Converter Launcher through its real forms, with the stand-in converter of stubs/
    [Collection("Forms")]
    public class DNGConverterLauncherTest : IDisposable
    {
        /// <summary>
        /// A new GUID is made per test class instance, and xUnit creates one instance per test, so
        /// tests never share a folder; Dispose deletes it along with everything written into it.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "dngc_" + Guid.NewGuid().ToString("N"));

        public DNGConverterLauncherTest()
        {
            Directory.CreateDirectory(dir);
            // the settings a fresh user starts with, name items SrcFileName, ISO, Exp, FNumber, OrgDateTime
            Settings s = Settings.Default;
            s.IsUpdatedDone = true;
            s.LanguageString = "en";
            s.DngPathName = "";
            s.PrefixString = "pre_";
            s.AddInfoIntListStr = "0,2,3,4,5";
            s.IsUseSameFolder = true;
            s.IsUseFixedPointValueInExpTime = false;
            s.IsUseCompression = false;
            s.IsUseLinear = false;
            s.JpegThmbnailOption = 1;
            s.LogLevel = 1;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        // ProgramFiles as the launcher's search sees it: the stand-in's folder parent, or a folder without it
        private void SetProgramFiles(bool withConverter)
        {
            string d = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(d, "stubs")))
            {
                d = Path.GetDirectoryName(d.TrimEnd(Path.DirectorySeparatorChar));
            }
            // The variable is process-wide. With the converter it becomes <root>/stubs/bin, where
            // root is found by walking up from the test binaries to the first folder holding
            // stubs.
            Environment.SetEnvironmentVariable("ProgramFiles", withConverter ? Path.Combine(d, "stubs", "bin") : dir);
        }

        // Minimal little-endian TIFF whose Exif IFD holds ExposureTime, FNumber, ISO and DateTimeOriginal
        private string WriteRaw(string name, int iso, int expNum, int expDen, int fNum, int fDen, string dateTime)
        {
            string path = Path.Combine(dir, name);
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(Encoding.ASCII.GetBytes("II*\0")); w.Write(8);
                // IFD0 at offset 8 is a 2-byte count, one 12-byte entry and a 4-byte next-IFD
                // value of 0. It ends at 8 + 2 + 12 + 4 = 26, where the Exif IFD pointer (tag
                // 0x8769, type LONG) sends the reader.
                w.Write((short)1); Entry(w, 0x8769, 4, 1, 26); w.Write(0);   // IFD0: Exif IFD at 26
                // Four entries make this IFD 2 + 4 x 12 + 4 = 54 bytes, ending at 80.
                // ExposureTime's RATIONAL sits at 80, FNumber's at 88 and the DateTimeOriginal
                // text at 96, while the SHORT ISO value fits in its entry.
                w.Write((short)4);                                             // Exif IFD, values from 80
                Entry(w, 0x829a, 5, 1, 80); Entry(w, 0x829d, 5, 1, 88);
                Entry(w, 0x8827, 3, 1, iso); Entry(w, 0x9003, 2, dateTime.Length + 1, 96); w.Write(0);
                w.Write(expNum); w.Write(expDen); w.Write(fNum); w.Write(fDen);
                w.Write(Encoding.ASCII.GetBytes(dateTime + "\0"));
            }
            return path;
        }

        private static void Entry(BinaryWriter w, int tag, int type, int count, int value)
        {
            // Writes one 12-byte IFD entry: tag, type, count, then the value or offset, all
            // little-endian as BinaryWriter writes them.
            w.Write((ushort)tag); w.Write((short)type); w.Write(count); w.Write(value);
        }

        // Drops files on the source list as the window's drag and drop does
        private static void Drop(Form form, params string[] files)
        {
            ListBox list = FormHarness.Find<ListBox>(form, "listBoxSrcFiles");
            // OnDragDrop is protected, so reflection calls it to raise the list's DragDrop event
            // with a FileDrop payload, as a real drop would.
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list,
                new object[] { new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.All, DragDropEffects.All) });
        }

        private static void Click(Form form, string button)
        {
            FormHarness.Find<Button>(form, button).PerformClick();
        }

        private string[] Files()
        {
            // Returns paths relative to the test folder in ordinal order, where upper case sorts
            // first: IMG_1.CR2, then b/IMG_2.cr2, then pre_IMG_1.
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(f => f.Substring(dir.Length + 1)).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void RunConvertsEachSourceAndNamesItFromExif()
        {
            SetProgramFiles(true);
            string raw1 = WriteRaw("IMG_1.CR2", 800, 30, 1, 28, 10, "2024:01:01 22:00:00");
            Directory.CreateDirectory(Path.Combine(dir, "b"));
            string raw2 = WriteRaw("b/IMG_2.cr2", 1600, 1, 250, 4, 1, "2024:01:02 03:04:05");
            FormHarness.RunOnUiThread(() =>
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                using (FormDNGCLauncher form = new FormDNGCLauncher())
                {
                    form.Show();
                    // The text file is dropped too, yet the confirmation counts only 2 files.
                    Drop(form, raw1, raw2, Path.Combine(dir, "notes.txt"));
                    Assert.Equal(new[] { "2 DNG files will be created. Are you OK?", "Finished" },
                        FormHarness.AnswerMessageBoxes(DialogResult.OK, () => Click(form, "buttonRun")));
                    // again for the second file alone, exposure as a fixed-point number
                    Click(form, "buttonClear");
                    Drop(form, raw2);
                    // With fixed-point exposure, 1/250 second is written as 0-0040 instead of
                    // 1-250, beside the earlier output.
                    form.IsUseFixedPointValueInExpTime = true;
                    FormHarness.AnswerMessageBoxes(DialogResult.OK, () => Click(form, "buttonRun"));
                }
            });
            // The names follow the Exif values: 30/1 s gives exp30sec, 28/10 gives F2-8, and
            // 2024:01:01 22:00:00 gives org20240101-220000. Each output lands beside its source,
            // and the sources stay in place.
            Assert.Equal(new[] {
                "IMG_1.CR2", "b/IMG_2.cr2",
                "b/pre_IMG_2_ISO1600_exp0-0040sec_F4_org20240102-030405.dng",
                "b/pre_IMG_2_ISO1600_exp1-250sec_F4_org20240102-030405.dng",
                "pre_IMG_1_ISO800_exp30sec_F2-8_org20240101-220000.dng" }, Files());
        }

        [Fact]
        public void ConfigOrdersNameItemsKeepsSrcFileNameAndRefusesInvalidPrefix()
        {
            SetProgramFiles(true);
            // Indexes 0 and 2 are SrcFileName and ISO, and the prefix is empty, so the final
            // prefix and item order come only from the dialog.
            Settings.Default.AddInfoIntListStr = "0,2";
            Settings.Default.PrefixString = "";
            string format = null;
            bool openAfterInvalidPrefix = false, compressAfterInvalidPrefix = true;
            string[] notApplied = null;
            FormHarness.RunOnUiThread(() =>
            {
                using (FormDNGCLauncher form = new FormDNGCLauncher())
                {
                    form.Show();
                    var texts = FormHarness.AnswerMessageBoxes(DialogResult.OK, () => FormHarness.HandleForms(f => f is FormConfig, config =>
                    {
                        ListBox apply = FormHarness.Find<ListBox>(config, "listBoxApply");
                        ListBox notApply = FormHarness.Find<ListBox>(config, "listBoxNotApply");
                        notApply.SelectedIndex = notApply.Items.IndexOf("FNumber");
                        Click((Form)config, "buttonAdd");          // SrcFileName, ISO, FNumber
                        apply.SelectedIndex = 2;
                        Click((Form)config, "buttonUp");           // SrcFileName, FNumber, ISO
                        apply.SelectedIndex = 0;
                        Click((Form)config, "buttonDown");         // FNumber, SrcFileName, ISO
                        Click((Form)config, "buttonNotApply");     // SrcFileName selected: refused
                        apply.SelectedIndex = 2;
                        Click((Form)config, "buttonNotApply");     // FNumber, SrcFileName
                        apply.SelectedIndex = 1;
                        Click((Form)config, "buttonDown");         // last one: stays
                        notApplied = notApply.Items.Cast<string>().ToArray();
                        FormHarness.Find<CheckBox>(config, "checkBoxIsUseCompress").Checked = true;
                        // A prefix with a slash makes OK refuse: the dialog stays open and the
                        // compression tick is not yet applied to the form.
                        FormHarness.Find<TextBox>(config, "textBoxPrefix").Text = "a/b";
                        Click((Form)config, "buttonOK");
                        openAfterInvalidPrefix = config.Visible;
                        compressAfterInvalidPrefix = form.IsUseCompression;
                        FormHarness.Find<TextBox>(config, "textBoxPrefix").Text = "pre_";
                        Click((Form)config, "buttonOK");
                    }, () => Click(form, "buttonConfig")));
                    Assert.Equal(new[] { "You cannot remove [SrcFileName].", "Invalid characters exist in prefix" }, texts);
                    format = FormHarness.Find<Label>(form, "labelFormat").Text;
                }
            });
            Assert.True(openAfterInvalidPrefix);
            Assert.False(compressAfterInvalidPrefix);
            // FNumber has left this list, and ISO, once put back, is appended at its end.
            Assert.Equal(new[] { "CurrentDateTime", "ExpTime", "OrgDateTime", "ISO" }, notApplied);
            // The label shows the prefix accepted at the second OK and the name items in their
            // final order.
            Assert.Equal("pre_[FNumber]_[SrcFileName].dng", format);
        }

        [Fact]
        public void RunWithoutConverterOrSourceOrWhenCanceledWritesNothing()
        {
            string raw = WriteRaw("IMG_3.dng", 100, 1, 1, 8, 1, "2024:02:03 04:05:06");
            FormHarness.RunOnUiThread(() =>
            {
                SetProgramFiles(false);
                using (FormDNGCLauncher form = new FormDNGCLauncher())
                {
                    form.Show();
                    Drop(form, raw);
                    // Without the converter, the run stops at this message before any
                    // confirmation, and nothing is written.
                    Assert.Equal(new[] { "Sorry,Cannot find Adobe DNG Converter." },
                        FormHarness.AnswerMessageBoxes(DialogResult.OK, () => Click(form, "buttonRun")));
                }
                SetProgramFiles(true);
                using (FormDNGCLauncher form = new FormDNGCLauncher())
                {
                    form.Show();
                    Assert.Equal(new[] { "Please set src file(s)." },
                        FormHarness.AnswerMessageBoxes(DialogResult.OK, () => Click(form, "buttonRun")));
                    Drop(form, raw);
                    // Cancelling the confirmation also stops the run, so only the source is left
                    // in the folder.
                    Assert.Equal(new[] { "1 DNG files will be created. Are you OK?" },
                        FormHarness.AnswerMessageBoxes(DialogResult.Cancel, () => Click(form, "buttonRun")));
                }
            });
            Assert.Equal(new[] { "IMG_3.dng" }, Files());
        }
    }
}
