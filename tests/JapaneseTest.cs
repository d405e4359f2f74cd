using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using com.bridenia.RStacker;
using LauncherSettings = com.bridenia.DNGConverterLauncher.Properties.Settings;
using Xunit;

namespace com.bridenia.Tests
{
    // Both programs started by their own Program.Main with the language setting Japanese
    [Collection("Forms")]
    public class JapaneseTest : RStackerStart
    {
        // Runs Main of program on a UI thread; returns the text of control when its window shows, then closes the window
        private static string TextAtStart(Type program, string control)
        {
            string text = null;
            // The first form that shows is handled; closing it ends Main's message loop, so Invoke
            // returns. A missing control throws, closes the form and fails the test.
            FormHarness.RunOnUiThread(() => FormHarness.HandleForms(f => true, f =>
            {
                text = FormHarness.Find<Control>(f, control).Text;
                f.Close();
            }, () => program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null)));
            return text;
        }

        [Fact]
        public void JapaneseSettingShowsJapaneseTextsAtTheNextStart()
        {
            // RStacker on Mono reads the language from config.dat beside its exe
            string config = Path.Combine(Application.StartupPath, "config.dat");
            // Deleted in finally, so later tests start without it.
            using (FileStream fs = File.Create(config))
                new XmlSerializer(typeof(UserFileConfig)).Serialize(fs, new UserFileConfig { LanguageString = "ja" });
            try { Assert.Equal("マスターダーク作成", TextAtStart(typeof(Program), "buttonRunDark")); }
            finally { File.Delete(config); }

            // Set in memory only; afterwards it is always set back to "en" and saved, whatever it
            // held before.
            LauncherSettings.Default.LanguageString = "ja";
            try { Assert.Equal("実行", TextAtStart(typeof(com.bridenia.DNGConverterLauncher.Program), "buttonRun")); }
            finally
            {
                LauncherSettings.Default.LanguageString = "en";
                LauncherSettings.Default.Save();
            }
        }
    }
}
