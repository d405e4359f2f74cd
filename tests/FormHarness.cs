using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace com.bridenia.Tests
{
    // Plumbing for tests that drive real forms (under Mono + Xvfb)
    public static class FormHarness
    {
        // Runs action on its own STA (UI) thread and rethrows what it threw, or what its message loop or a worker thread
        // did not catch (which ends the program outside the test host)
        public static void RunOnUiThread(Action action, int timeoutMs = 120000)
        {
            Exception error = null;
            // Only the first exception is kept, whichever source reports it.
            ThreadExceptionEventHandler caught = (s, e) => error = error ?? e.Exception;
            UnhandledExceptionEventHandler uncaught = (s, e) => error = error ?? (Exception)e.ExceptionObject;
            Thread thread = new Thread(() =>
            {
                // Subscribed from inside the new thread before action runs; both handlers are
                // removed again whatever action does.
                Application.ThreadException += caught;
                AppDomain.CurrentDomain.UnhandledException += uncaught;
                try { action(); }
                catch (Exception e) { error = e; }
                finally { Application.ThreadException -= caught; AppDomain.CurrentDomain.UnhandledException -= uncaught; }
            });
            // Background, so a thread still stuck after the timeout does not keep the test process
            // alive.
            thread.IsBackground = true;
            // Must be set before Start; Windows Forms dialogs and drag and drop need a
            // single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(timeoutMs))
            {
                // what keeps it waiting: the forms still open on it
                throw new TimeoutException("UI thread did not finish; open: " + string.Join(", ", Application.OpenForms.Cast<Form>().ToList()
                    .Select(f => f.GetType().Name + " \"" + Text(f) + "\"")));
            }
            if (error != null)
            {
                // Rethrows with the original stack trace.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        // Runs action (on the UI thread); each form of this thread that opens meanwhile and matches is handed once to handle.
        // A handler that throws closes its form; the exception is rethrown after action.
        public static void HandleForms(Func<Form, bool> match, Action<Form> handle, Action action)
        {
            // A form that is hidden or does not match yet is looked at again on later ticks.
            HashSet<Form> seen = new HashSet<Form>();
            Exception error = null;
            // This timer ticks only while this thread's message loop runs, as under a modal window
            // that action shows; disposing it after action stops the ticks.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // Copied first, as handle may close forms and so change OpenForms during the
                    // loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // InvokeRequired is false only for forms of this thread; seen.Add comes
                        // last, so a form is marked only when it is handed over.
                        if (form.Visible && !form.InvokeRequired && match(form) && seen.Add(form))
                        {
                            // Closing the form ends its modal loop, so action can return and the
                            // exception surfaces.
                            try { handle(form); }
                            catch (Exception exc) { error = error ?? exc; form.Close(); }
                        }
                    }
                };
                timer.Start();
                action();
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        // What a form says: a Mono message box's message, else its title
        private static string Text(Form f)
        {
            FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return text != null ? (string)text.GetValue(f) : f.Text;
        }

        // Runs action (on the UI thread), answers every message box it opens with answer; returns their texts.
        // A worker thread's box is answered on its thread too, as the UI thread may wait for the worker without pumping.
        public static List<string> AnswerMessageBoxes(DialogResult answer, Action action)
        {
            List<string> texts = new List<string>();
            HashSet<Form> answered = new HashSet<Form>();
            Func<Form, bool> isBox = f => f.GetType().Name == "MessageBoxForm";
            Action<Form> answerBox = f =>
            {
                // Both timers may find the same box: the set lets each be answered and recorded
                // once, under the lock as worker threads answer too.
                lock (answered)
                {
                    if (!answered.Add(f)) return;
                    texts.Add(Text(f));
                }
                // Setting DialogResult closes a modal form with that result.
                f.DialogResult = answer;
            };
            // Thread-pool timer, first after 500 ms then every 500 ms: it sees boxes of any thread
            // and posts the answer to the box's own thread.
            using (new System.Threading.Timer(state =>
            {
                try
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                        if (f.Visible && isBox(f)) f.BeginInvoke(answerBox, f);
                }
                catch (Exception) { } // a form closing meanwhile
            }, null, 500, 500))
            {
                HandleForms(isBox, answerBox, action);
            }
            return texts;
        }

        // The control named name anywhere in root
        public static T Find<T>(Control root, string name) where T : Control
        {
            // Searches all descendants; Single throws unless exactly one control has the name.
            return (T)root.Controls.Find(name, true).Single();
        }
    }
}
