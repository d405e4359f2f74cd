using System;
using System.IO;
using System.Windows.Forms;
using com.bridenia.RStacker;
using Xunit;
using RStackerForm = com.bridenia.RStacker.RStacker;

namespace com.bridenia.Tests
{
    [Collection("Forms")]
    public class RStackerSettingsTest : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "rstacker-" + Guid.NewGuid().ToString("N"));
        private readonly string appData = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public RStackerSettingsTest()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir); // application data: ActiveAreaList.xml
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            Directory.Delete(dir, true);
        }

        // Starts RStacker as Program.Main does on Mono, with its exe folder (config.dat) in dir
        private RStackerForm Start()
        {
            Program.pltid = PlatformID.Unix;
            Program.appExecPath = dir;
            var form = new RStackerForm();
            form.Show();
            return form;
        }

        [Fact]
        public void SettingsSurviveCloseAndStart()
        {
            FormHarness.RunOnUiThread(() => Assert.Empty(FormHarness.AnswerMessageBoxes(DialogResult.OK, () =>
            {
                RStackerForm form = Start();
                FormHarness.Find<RadioButton>(form, "radioButtonFlatStdPercentile").Checked = true;
                FormHarness.Find<TextBox>(form, "textBoxFlatStdPercentile").Text = "25";
                Assert.True(form.ValidateChildren());
                FormHarness.Find<TextBox>(form, "textBoxDarkPrefix").Text = "night_";
                FormHarness.Find<RadioButton>(form, "radioButtonDirectFolderApply").Checked = true;
                form.Close();
                Assert.True(File.Exists(Path.Combine(dir, RStackerForm.CONFIG_FILE_NAME)));

                form = Start();
                Assert.True(FormHarness.Find<RadioButton>(form, "radioButtonFlatStdPercentile").Checked);
                Assert.Equal("25", FormHarness.Find<TextBox>(form, "textBoxFlatStdPercentile").Text);
                Assert.Equal("night_", FormHarness.Find<TextBox>(form, "textBoxDarkPrefix").Text);
                Assert.True(FormHarness.Find<RadioButton>(form, "radioButtonDirectFolderApply").Checked);
                form.Close();
            })));
        }

        [Fact]
        public void InvalidFlatStandardIsRefused()
        {
            FormHarness.RunOnUiThread(() =>
            {
                RStackerForm form = Start();
                TextBox percentile = FormHarness.Find<TextBox>(form, "textBoxFlatStdPercentile");
                TextBox abs = FormHarness.Find<TextBox>(form, "textBoxFlatStdAbs");
                foreach (string[] values in new[] { new[] { "0", "1" }, new[] { "100.5", "1" }, new[] { "abc", "1" }, new[] { "", "1" }, new[] { "50", "0" }, new[] { "50", "1.5" } })
                {
                    percentile.Text = values[0];
                    abs.Text = values[1];
                    Assert.Single(FormHarness.AnswerMessageBoxes(DialogResult.OK, () => Assert.False(form.ValidateChildren())));
                }
                percentile.Text = "100";
                abs.Text = "3";
                Assert.True(form.ValidateChildren());
                form.Dispose();
            });
        }
    }
}
