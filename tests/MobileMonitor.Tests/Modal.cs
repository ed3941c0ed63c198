using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace MobileMonitor.Tests
{
    /// <summary>
    /// Drives the modal dialogs a window's handler opens, as a user would: each step is given the
    /// topmost shown, enabled form (a dialog or a message box) once it is up, in order. A step that
    /// is refused leaves its dialog open for the next step; one that waits keeps the next step from
    /// its dialog, though not from a dialog it opens, until it returns. A dialog still open 30
    /// seconds after the steps run out, or a step that throws, closes every dialog and fails the test.
    /// </summary>
    internal static class Modal
    {
        public static void Answer(Action handler, params Action<Form>[] steps)
        {
            int next = 0;
            bool pending = false;
            var busy = new System.Collections.Generic.HashSet<Form>();
            System.Text.StringBuilder trace = new System.Text.StringBuilder();
            Exception failure = null;
            Stopwatch clock = Stopwatch.StartNew();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                Form[] shown = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray();
                if (clock.Elapsed > TimeSpan.FromSeconds(30))
                {
                    failure = failure ?? new TimeoutException("dialogs left open: " +
                        string.Join(", ", shown.Select(f => f.Text).ToArray()));
                    clock.Restart();
                    foreach (Form form in shown.Reverse())
                    {
                        form.Close();
                    }
                    return;
                }
                Form top = shown.LastOrDefault();
                trace.Append(top == null ? "-" : top.Text + (top.Enabled ? "" : "(disabled)")).Append(pending ? "p;" : ";");
                if (pending || top == null || !top.Enabled || busy.Contains(top))
                {
                    return;
                }
                if (failure != null)
                {
                    top.Close();
                    return;
                }
                if (next < steps.Length)
                {
                    // Run outside the Tick, since Mono holds back timers while a Tick runs, and a
                    // step may open a nested modal loop.
                    Action<Form> step = steps[next++];
                    pending = true;
                    top.BeginInvoke(new Action(delegate
                    {
                        pending = false;
                        clock.Restart();
                        busy.Add(top);
                        try
                        {
                            step(top);
                        }
                        catch (Exception e)
                        {
                            failure = failure ?? e;
                        }
                        busy.Remove(top);
                    }));
                }
            };
            FormDriver.Settle();
            timer.Start();
            try
            {
                handler();
            }
            finally
            {
                timer.Dispose();
            }
            if (failure != null)
            {
                throw new Exception("a dialog step failed", failure);
            }
            if (next < steps.Length)
            {
                throw new Exception((steps.Length - next) + " dialog steps were not reached: " + trace);
            }
        }

        public static bool IsMessageBox(Form form)
        {
            return form.GetType().Name == "MessageBoxForm";
        }

        /// <summary>Presses a message box's button, e.g. "OK" or "Yes".</summary>
        public static void Press(Form messageBox, string button)
        {
            if (!IsMessageBox(messageBox))
            {
                throw new InvalidOperationException("expected a message box, not " + messageBox.Text);
            }
            messageBox.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
        }

        /// <summary>The text a message box shows (Mono's MessageBoxForm keeps it in msgbox_text).</summary>
        public static string MessageText(Form messageBox)
        {
            return FormDriver.Get<string>(messageBox, "msgbox_text");
        }

        /// <summary>A step that checks for a message box and presses OK.</summary>
        public static void Ok(Form messageBox)
        {
            Press(messageBox, "OK");
        }

        /// <summary>A step that checks for a message box showing theText and presses OK.</summary>
        public static Action<Form> Ok(string theText)
        {
            return messageBox =>
            {
                Xunit.Assert.Equal(theText, MessageText(messageBox));
                Ok(messageBox);
            };
        }
    }
}
