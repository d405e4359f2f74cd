using System;
using System.IO;
using System.Linq;
using System.Reflection;
using com.bridenia.RStacker;
using RStackerForm = com.bridenia.RStacker.RStacker;

namespace com.bridenia.Tests
{
    // Base of RStacker form tests: a temp folder dir serves as the exe folder (config.dat) and application data
    public abstract class RStackerStart : IDisposable
    {
        /// <summary>
        /// A fresh folder per test instance; Dispose deletes it with its contents.
        /// </summary>
        protected readonly string dir = Path.Combine(Path.GetTempPath(), "rstacker-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved for Dispose; a null value restores it unset.
        /// </summary>
        private readonly string appData = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        // The form's static settings and their values before any start: each start begins with them, as a new process does
        private static readonly FieldInfo[] statics = typeof(RStackerForm).GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
            .Where(f => !f.IsInitOnly && !f.IsLiteral && (f.FieldType.IsValueType || f.FieldType == typeof(string))).ToArray();
        /// <summary>
        /// Read once, when this class is first used; only value types and strings are copied back,
        /// so reference fields keep what the last start left.
        /// </summary>
        private static readonly object[] startValues = statics.Select(f => f.GetValue(null)).ToArray();

        protected RStackerStart()
        {
            Directory.CreateDirectory(dir);
            // On Mono the application data folder follows XDG_CONFIG_HOME, so ActiveAreaList.xml
            // lands under dir.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir); // application data: ActiveAreaList.xml
        }

        public virtual void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            Directory.Delete(dir, true);
        }

        // Starts RStacker as Program.Main does on Mono, with its exe folder (config.dat) in dir
        protected RStackerForm Start()
        {
            Program.pltid = PlatformID.Unix;
            Program.appExecPath = dir;
            // Reset before the constructor reads them.
            for (int i = 0; i < statics.Length; i++) statics[i].SetValue(null, startValues[i]);
            var form = new RStackerForm();
            // Show returns at once, leaving the form open on the calling (UI) thread.
            form.Show();
            return form;
        }
    }
}
