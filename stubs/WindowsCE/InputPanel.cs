// Stand-in for the Pocket PC soft keyboard of Microsoft.WindowsCE.Forms: this machine has no soft
// keyboard, so the panel only keeps its Enabled state and reports the screen's working area.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel
    {
        private bool myEnabled;

        public event EventHandler EnabledChanged;

        public bool Enabled
        {
            get { return myEnabled; }
            set
            {
                if (myEnabled == value) return;
                myEnabled = value;
                if (EnabledChanged != null)
                {
                    EnabledChanged(this, EventArgs.Empty);
                }
            }
        }

        public Rectangle VisibleDesktop
        {
            get { return Screen.PrimaryScreen.WorkingArea; }
        }
    }

    public enum InputMode
    {
        Numeric
    }

    public static class InputModeEditor
    {
        /// <summary>
        /// Only a soft keyboard has input modes, so this does nothing here.
        /// </summary>
        public static void SetInputMode(Control control, InputMode mode)
        {
        }
    }
}
