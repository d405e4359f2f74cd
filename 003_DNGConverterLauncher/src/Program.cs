/*
 * Applies the saved language as the UI culture, showing a message if it fails, then runs the main
 * form.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace com.bridenia.DNGConverterLauncher
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            try
            {
                // Set before the form is built, so its localized resources load in this culture.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(com.bridenia.DNGConverterLauncher.Properties.Settings.Default.LanguageString, true);
            }
            catch
            {
                MessageBox.Show("error for UICulture setting");
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormDNGCLauncher());
        }
    }
}
