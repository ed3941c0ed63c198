using System;
using System.Windows.Forms;
using System.Collections.Generic;
using MobileMonitor.Process;

namespace MobileMonitor.UI
{
    static class WinCE
    {
        static readonly int INDENT_OFFSET_X = 20;
        static readonly int INDENT_OFFSET_Y = 40;
        static readonly int MENUBAR_MAGIC_NUMBER = 15;

        /// <summary>
        /// Has an effect only on WinCE. The order matters: it makes room for the menu bar first,
        /// then enforces the minimum size, then indents, so the indent checks see the final size.
        /// </summary>
        public static void IndentResize(Form theForm, bool theMinimizeBox, bool theMaximizeBox)
        {
            // Don't do any menubar adjustment and offsets if not WinCE
            if (PlatformInfo.IsWinCE())
            {
                theForm.MinimizeBox = theMinimizeBox;
                theForm.MaximizeBox = theMaximizeBox;
                AdjustItemsForMenuSpace(theForm);
                ResizeForm(theForm);
                IndentForm(theForm);
            }
        }

        // Workaround for WinCE maximize issue
        public static void MaximizeFixMenu(Form theForm)
        {
            if (PlatformInfo.IsWinCE())
            {
                AdjustItemsForMenuSpace(theForm);
                ResizeForm(theForm);
                theForm.WindowState = FormWindowState.Maximized;
            }
        }

        /// <summary>
        /// Workaround for the oddity that is WinCE menubars.
        /// Separates all items from the top and adding a padding
        /// to make it look as if there was a new layout inside the form.
        /// </summary>
        /// <param name="theForm">Form to be operated on</param>
        private static void AdjustItemsForMenuSpace(Form theForm)
        {
            // Only forms that have a menu bar are changed; the padding is the font size plus a
            // fixed 15, so a 9-point font gives 24 pixels.
            if (theForm.Menu != null)
            {
                int padding = (int)(theForm.Font.Size + MENUBAR_MAGIC_NUMBER);

                // Memorize anchor states before overriding them 
                Dictionary<Control, AnchorStyles> controlAnchors = new Dictionary<Control, AnchorStyles>();

                // Each control is anchored to Top|Left for a while, so growing the form does not
                // stretch or move it. Its own anchors are put back afterwards.
                foreach (Control control in theForm.Controls)
                {
                    controlAnchors.Add(control, control.Anchor);
                    control.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                }

                theForm.Height += padding;
                foreach (Control control in theForm.Controls)
                {
                    // Shifting every control down by padding keeps the top band free for the menu
                    // bar.
                    control.Top += padding;
                    control.Anchor = controlAnchors[control];
                }
            }
        }        

        /// <summary>
        /// Each dimension gets at least half of the working area; a larger form is kept as it is.
        /// </summary>
        private static void ResizeForm(Form theForm)
        {
            theForm.Width = Math.Max(Screen.PrimaryScreen.WorkingArea.Width / 2, theForm.Width);
            theForm.Height = Math.Max(Screen.PrimaryScreen.WorkingArea.Height / 2, theForm.Height);
        }

        /// <summary>
        /// Each offset is used only if the form still fits with it; otherwise that coordinate is
        /// left unchanged.
        /// </summary>
        private static void IndentForm(Form theForm)
        {
            if (theForm.Width + INDENT_OFFSET_X < Screen.PrimaryScreen.WorkingArea.Width)
            {
                theForm.Left = INDENT_OFFSET_X;
            }

            if (theForm.Height + INDENT_OFFSET_Y < Screen.PrimaryScreen.WorkingArea.Height)
            {
                theForm.Top = INDENT_OFFSET_Y;
            }
        }

        public static void CenterNoMenu(Form theForm, bool theMinimizeBox, bool theMaximizeBox, bool maxHeight)
        {
            if (PlatformInfo.IsWinCE())
            {
                // We dont want no stinkin' menu on the FormLogin
                theForm.Menu = null;
                theForm.MinimizeBox = theMinimizeBox;
                theForm.MaximizeBox = theMaximizeBox;

                // These are centred positions. The clamps below keep the form on screen and never
                // let it go negative.
                int left = (Screen.PrimaryScreen.WorkingArea.Width / 2) - (theForm.Width / 2);
                int top = (Screen.PrimaryScreen.WorkingArea.Height / 2) - (theForm.Height / 2);

                // Only do the modification of form width and height when neccessary
                if (theForm.Width + left > Screen.PrimaryScreen.WorkingArea.Width)
                {
                    // I really dont want negative numbers
                    left = Math.Max(Screen.PrimaryScreen.WorkingArea.Width - theForm.Width, 0);
                }

                if (theForm.Height + top > Screen.PrimaryScreen.WorkingArea.Height)
                {
                    // I really dont want negative numbers
                    top = Math.Max(Screen.PrimaryScreen.WorkingArea.Height - theForm.Height, 0);
                }

                // Why cut halves, since the anchoring dont seem to work, the content 
                // should be maintained another way
                theForm.Top = top;
                theForm.Left = left;

                if (!maxHeight)
                {
                    // Without maxHeight, the form height is halved after it has been placed, using
                    // the top that was computed for the full height.
                    theForm.Height = theForm.Height / 2;
                }
            }
        }
    }
}
