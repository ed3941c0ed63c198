namespace MobileMonitor.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A control that shows a change in the average JPEG frame size.
    /// </summary>
    public class FocusIndicatorControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Size of the initial average JPEG frame.
        /// </summary>
        private int myInitialAverageSize;

        /// <summary>
        /// Largest average JPEG frame size seen since the last Reset call.
        /// </summary>
        private int myPeakAverageSize;

        /// <summary>
        /// Current average JPEG frame size.
        /// </summary>
        private int myCurrentAverageSize;

        /// <summary>
        /// Pen used for the border.
        /// </summary>
        private Pen myBorderPen;

        /// <summary>
        /// Pen used for the peak size indicator line.
        /// </summary>
        private Pen myPeakPen;

        /// <summary>
        /// Solid brush used for increases in JPEG frame size.
        /// </summary>
        private SolidBrush myHighBrush;

        /// <summary>
        /// Solid brush used for decreases in JPEG frame size.
        /// </summary>
        private SolidBrush myLowBrush;

        /// <summary>
        /// Solid brush used for the out-of-range parts of the control.
        /// </summary>
        private SolidBrush myBackBrush;

        /// <summary>
        /// Container for handling de-initialization.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Initializes a new instance of the FocusIndicatorControl class.
        /// </summary>
        public FocusIndicatorControl()
        {
            // The colors must be set before CreatePensAndBrushes, which reads them to build the
            // pens and brushes.
            InitializeComponent();

            HighColor = Color.Green;
            LowColor = Color.Red;
            PeakColor = Color.Blue;
            BorderColor = Color.Black;

            CreatePensAndBrushes();
            ResetIndicator();
        }

        /// <summary>
        /// Gets or sets the high color.
        /// </summary>
        public Color HighColor { get; set; }

        /// <summary>
        /// Gets or sets the low color.
        /// </summary>
        public Color LowColor { get; set; }

        /// <summary>
        /// Gets or sets the peak color.
        /// </summary>
        public Color PeakColor { get; set; }

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        public Color BorderColor { get; set; }

        /// <summary>
        /// Gets or sets the current average size.
        /// </summary>
        public int CurrentAverageSize
        {
            get
            {
                return myCurrentAverageSize;
            }

            set
            {
                // Setting the same value again does nothing, so no repaint is requested.
                if (value != myCurrentAverageSize)
                {
                    myCurrentAverageSize = value;

                    // The peak starts at zero after a reset, so the first positive value always
                    // becomes the peak; zero or negative values never raise it.
                    if (myCurrentAverageSize > myPeakAverageSize)
                    {
                        myPeakAverageSize = myCurrentAverageSize;
                    }

                    // Zero means there is no baseline yet, so the first nonzero value set after a
                    // reset becomes the starting value that all changes are measured against.
                    if (myInitialAverageSize == 0)
                    {
                        myInitialAverageSize = myCurrentAverageSize;
                    }

                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Resets the indicator to its initial state.
        /// </summary>
        public void ResetIndicator()
        {
            myInitialAverageSize = 0;
            myPeakAverageSize = 0;
            myCurrentAverageSize = 0;

            Invalidate();
        }

        /// <summary>
        /// Create the pens and brushes used for the control.
        /// </summary>
        private void CreatePensAndBrushes()
        {
            myBorderPen = new Pen(BorderColor);
            myHighBrush = new SolidBrush(HighColor);
            myLowBrush = new SolidBrush(LowColor);
            myPeakPen = new Pen(PeakColor);
            myBackBrush = new SolidBrush(BackColor);
        }

        /// <summary>
        /// Handler for painting the control.
        /// </summary>
        /// <param name="sender">The event origin.</param>
        /// <param name="e">Event arguments for the paint.</param>
        private void FocusIndicatorControl_Paint(object sender, PaintEventArgs e)
        {
            Rectangle clientBounds = ClientRectangle;

            // The colors may be set after construction, so the pens and brushes take them as they
            // are now.
            myBorderPen.Color = BorderColor;
            myHighBrush.Color = HighColor;
            myLowBrush.Color = LowColor;
            myPeakPen.Color = PeakColor;
            myBackBrush.Color = BackColor;

            // The width and height are reduced by one because DrawRectangle draws one pixel past
            // the given size.
            e.Graphics.DrawRectangle(myBorderPen, clientBounds.Left, clientBounds.Top, clientBounds.Width - 1, clientBounds.Height - 1);

            e.Graphics.FillRectangle(
                myBackBrush,
                clientBounds.Left + 1,
                clientBounds.Top + 1,
                clientBounds.Width - 2,
                clientBounds.Height - 2);

            int center = clientBounds.Left + (clientBounds.Width / 2);

            // No bars or peak line are drawn until a baseline exists, which also avoids dividing
            // by zero.
            if (myInitialAverageSize != 0)
            {
                int halfWidth = (clientBounds.Width / 2) - 1;

                // The value is the relative change from the baseline. With a 198 pixel control,
                // halfWidth is 98 and center is 99. A baseline of 200 and a current value of 250
                // give 0.25, so a bar 24 pixels wide (truncated from 24.5) is drawn right of
                // center.
                float percentage = (float)myCurrentAverageSize / myInitialAverageSize - 1;
                int width = (int)(halfWidth * (percentage));

                if (width > 0)
                {
                    // The bar is capped at the half width, so values at or above double the
                    // baseline fill the whole right side.
                    width = Math.Min(width, halfWidth);
                    e.Graphics.FillRectangle(myHighBrush, center, clientBounds.Top + 1, width, clientBounds.Height - 2);
                }
                else if (width < 0)
                {
                    // A drop extends left from the center. For example, 100 against 200 gives
                    // -0.5, so a 49 pixel bar starts at center - 49. A current value of zero gives
                    // exactly -halfWidth.
                    width = Math.Max(width, -halfWidth);
                    e.Graphics.FillRectangle(myLowBrush, center + width, clientBounds.Top + 1, -width, clientBounds.Height - 2);
                }

                percentage = (float)myPeakAverageSize / myInitialAverageSize - 1;
                width = (int)(halfWidth * (percentage));
                // Only the upper side is clamped here, because the peak is never below the current
                // value.
                width = Math.Min(width, halfWidth);
                e.Graphics.DrawLine(myPeakPen, center + width, clientBounds.Top + 1, center + width, clientBounds.Bottom - 2);
            }

            // The center line is drawn last so that it stays visible over both bars.
            e.Graphics.DrawLine(myBorderPen, center, clientBounds.Top, center, clientBounds.Bottom);
        }

        /// <summary>
        /// Clean-up event handler.
        /// </summary>
        /// <param name="disposing">If the control is disposing.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The pens and brushes are not held in components, so they are disposed here. Each is
            // set to null so that a second Dispose call skips it.
            if (disposing)
            {
                if (myBorderPen != null)
                {
                    myBorderPen.Dispose();
                    myBorderPen = null;
                }

                if (myPeakPen != null)
                {
                    myPeakPen.Dispose();
                    myPeakPen = null;
                }

                if (myHighBrush != null)
                {
                    myHighBrush.Dispose();
                    myHighBrush = null;
                }

                if (myLowBrush != null)
                {
                    myLowBrush.Dispose();
                    myLowBrush = null;
                }

                if (myBackBrush != null)
                {
                    myBackBrush.Dispose();
                    myBackBrush = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initalizes the data of the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Name = "FocusIndicatorControl";
            Size = new Size(198, 64);
            Paint += new PaintEventHandler(FocusIndicatorControl_Paint);

            ResumeLayout(false);
        }
    }
}
