using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace com.bridenia.Tests
{
    /// <summary>
    /// Runs form code on its own STA thread and answers the message boxes it opens (Mono's MessageBoxForm).
    /// </summary>
    public static class FormHarness
    {
        /// <summary>Runs body on a new STA thread and rethrows what it throws.</summary>
        public static void RunSta(Action body)
        {
            Exception error = null;
            var thread = new Thread(() => { try { body(); } catch (Exception e) { error = e; } });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                throw new Exception("On the UI thread: " + error.Message, error);
        }

        /// <summary>Runs body on the current UI thread, answering every message box it opens; returns the boxes' texts.</summary>
        public static List<string> AnswerBoxes(DialogResult answer, Action body)
        {
            var texts = new List<string>();
            var answered = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (box.GetType().Name != "MessageBoxForm" || !answered.Add(box))
                        continue;
                    texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    box.DialogResult = answer;
                }
            };
            timer.Start();
            try { body(); }
            finally { timer.Dispose(); }
            return texts;
        }

        /// <summary>The control of that name anywhere in form.</summary>
        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }
    }
}
