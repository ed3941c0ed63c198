using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace MobileMonitor.UI
{
    /// <summary>
    /// TextBox that accepts only integer input
    /// </summary>
    public class NumericTextBox : TextBox
    {
        private IContainer components;

        public int Value
        {
            get
            {
                // Empty text reads as 0, and so does text that the key filter lets through but
                // that is no whole number, such as "80.5" or "8,080".
                if (String.IsNullOrEmpty(Text))
                    return 0;

                try
                {
                    return Int32.Parse(Text, CultureInfo.CurrentCulture);
                }
                catch (OverflowException) //maybe too big or too small, no way to tell
                {
                    // Clamps by sign: "-99999999999" reads as Int32.MinValue and "99999999999" as
                    // Int32.MaxValue.
                    if (Text.StartsWith(CultureInfo.CurrentCulture.NumberFormat.NegativeSign, StringComparison.Ordinal))
                        return Int32.MinValue;
                    else
                        return Int32.MaxValue;
                }   
                catch (FormatException)
                {
                    return 0;
                }
            }
        }


        /// <summary>
        /// Off by default. When set, the space key also passes the filter.
        /// </summary>
        public bool AllowSpace {get; set;}

        /// <summary>
        /// default ctor
        /// </summary>
        public NumericTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// disable the ability to input alphabetic characters
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Raised first, so KeyPress subscribers see every key, even ones rejected below.
            // Accepted keys keep any Handled value a subscriber set.
            base.OnKeyPress(e);

            // fetch digit separators
            NumberFormatInfo numberFormat = CultureInfo.CurrentCulture.NumberFormat;
            string decimalSeparator = numberFormat.NumberDecimalSeparator;
            string groupSeparator = numberFormat.NumberGroupSeparator;
            // Keys are checked one at a time, not by position, so a sign or separator may land
            // anywhere in Text. Separators match only when the culture's string is one character.
            string negativeSign = numberFormat.NegativeSign;

            // determine if the keyed character is a digit or separator
            string keyInput = e.KeyChar.ToString();
            if (Char.IsDigit(e.KeyChar))
            {
                // do nothing
            }
            else if (keyInput.Equals(decimalSeparator) || keyInput.Equals(groupSeparator))
            {
                // do nothing
            }
            else if (keyInput.Equals(negativeSign))
            {
                // do nothing
            }
            // allow backspace
            else if (e.KeyChar == (char)Keys.Back)
            {
                // do nothing
            }
            // allow space character if appropriate
            else if (AllowSpace && e.KeyChar == (char)Keys.Space)
            {
                // do nothing
            }
            // non-integer character may be entered
            else
            {
                // disable the keypress
                e.Handled = true;
            }
        }

        /// <summary>
        /// Releases the designer components
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
