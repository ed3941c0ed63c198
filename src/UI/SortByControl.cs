/*
 * Draws a sort-order picker that replaces the standard combo box with its own header, list and
 * triangle. A click toggles ShowDropDown and updateDropDown grows or shrinks Height to match, then
 * repaints. OnPaint renders header and, when open, every row into the OffScreen buffer and copies
 * it to the screen in one draw. OnPaintBackground draws the border and list outline, and losing
 * focus closes the list. The brushes and pen are owned by the control and released in Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using MobileMonitor.Process;

namespace MobileMonitor.UI
{
    /// <summary>
    /// This control is used as a replacement of the standard combobox control.
    /// </summary>
    class SortByControl : OwnerDrawnComboBox
    {
        #region Fields (2)

        /// <summary>
        /// Only released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Made once from ForeColor, so a later ForeColor change does not recolor the triangle.
        /// </summary>
        private Brush foreColorBrush;
        private Brush backgroundBrush;
        /// <summary>
        /// Replaced in OnPaintBackground when DropDownBorderColor no longer matches its color.
        /// </summary>
        private Pen borderPen;
        public Color DropDownBorderColor { get; set; }

        /// <summary>
        /// Starting values at 96 DPI; the constructor overwrites all three with scaled ones.
        /// </summary>
        private int triangleHeight = 4;
        private int triangleWidth = 8;
        private int padding = 7;

        #endregion Fields

        

        #region Constructors (1)

        /// <summary>
        /// Constructor
        /// </summary>
        public SortByControl()
        {
            // Hooks the Click handler that opens and closes the list.
            InitializeComponent();

            // We are drawing the border so we don't want another one
            BorderStyle = BorderStyle.None;

            foreColorBrush = new SolidBrush(ForeColor);
            DropDownBorderColor = BackColor;
            borderPen = new Pen(DropDownBorderColor, 1);

            backgroundBrush = new SolidBrush(BackColor);
            // Added in the same order as the first four SortParameter values.
            Items.Add(Properties.Resources.Name);
            Items.Add(Properties.Resources.Address);
            Items.Add(Properties.Resources.SerialNumber);
            Items.Add(Properties.Resources.Status);

            ItemHeight = Utils.MeasureFontHeight(this, 1.2);
            // Math.Min caps the list height at MaxDropDownItems rows even if more items are added.
            MaxDropDownHeight = ItemHeight * Math.Min(Items.Count, MaxDropDownItems);
            MaxDropDownWidth = Items.Max((item) => Utils.MeasureFontWidth(this, item));

            // The cast truncates the scale factor: at 192 DPI it is 2 and triangleHeight is 8, but
            // at 144 DPI 1.5 becomes 1 and sizes stay as at 96 DPI.
            triangleHeight = 4 * (int)(CurrentAutoScaleDimensions.Width / 96);
            triangleWidth = 8 * (int)(CurrentAutoScaleDimensions.Width / 96);
            padding = 7 * (int)(CurrentAutoScaleDimensions.Width / 96);

            // The control is as wide as the widest of the four labels with a padding each side of
            // it and the triangle, so no entry is clipped in the open list or the header.
            Width = MaxDropDownWidth + padding + triangleWidth + padding;
        }

        #endregion Constructors

        #region Events handling


        private void SortByControl_Click(object sender, EventArgs e)
        {
            ShowDropDown = !ShowDropDown;
            updateDropDown();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Unscaled space between the header line and the first row.
            int dropDownGap = 5;

            int top = ControlHeight + dropDownGap;
            // Drawing goes into the base class's OffScreen image and is copied to the screen at
            // the end, so the control is updated in one draw.
            Graphics graphicsContext = Graphics.FromImage(OffScreen);

            try
            {
                graphicsContext.FillRectangle(backgroundBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

                if (ShowDropDown)
                {
                    using (SolidBrush windowBrush = new SolidBrush(SystemColors.Window))
                        graphicsContext.FillRectangle(windowBrush, 0, ControlHeight, ClientSize.Width, ClientSize.Height - ControlHeight);
                    using (Pen linePen = new Pen(ForeColor))
                        graphicsContext.DrawLine(linePen, 0, ControlHeight, ClientSize.Width, ControlHeight);

                    // Each row is ItemHeight tall; only the row at SelectedIndex gets the
                    // highlight fill and text color.
                    for (int i = 0; i < Items.Count; i++)
                    {
                        Color textColor;

                        if (SelectedIndex == i)
                        {
                            using (SolidBrush highlightBrush = new SolidBrush(SystemColors.Highlight))
                                graphicsContext.FillRectangle(highlightBrush, 0, top, ClientSize.Width, ItemHeight);
                            textColor = SystemColors.HighlightText;
                        }
                        else
                        {
                            textColor = SystemColors.ControlText;
                        }
                        using (SolidBrush textBrush = new SolidBrush(textColor))
                            graphicsContext.DrawString(Items[i], Font, textBrush, padding, top);
                        top += ItemHeight;
                    }
                }

                // Shows the chosen item when the list is closed, otherwise (or when SelectedIndex
                // is -1) the OrderBy prompt.
                String text;

                if (SelectedIndex >= 0 && !ShowDropDown)
                {
                    text = Items[SelectedIndex];
                }
                else
                {
                    text = Properties.Resources.OrderBy;
                }

                // The width right-aligns the text before the triangle: with width 169, text 60,
                // padding 7 and triangle 8 it starts at 169 - 60 - 7 - 8 - 7 = 87.
                SizeF size = graphicsContext.MeasureString(text, Font);
                int width = (int)size.Width;

                using (SolidBrush textBrush = new SolidBrush(SystemColors.ControlText))
                    graphicsContext.DrawString(text, Font, textBrush, ClientSize.Width - width - padding - triangleWidth - padding, 1);

                // Drawing dropdown triangle
                Point[] triangleVertices = new Point[]
                {
                    new Point(Width - padding - triangleWidth, ItemHeight / 2 - triangleHeight / 2),
                    new Point(Width - padding - triangleWidth / 2, ItemHeight / 2 + triangleHeight / 2),
                    new Point(Width - padding, ItemHeight / 2 - triangleHeight / 2)
                };

                // Points downward, centered on the first ItemHeight row; at 96 DPI its corners are
                // 15, 11 and 7 pixels from the right edge.
                graphicsContext.FillPolygon(foreColorBrush, triangleVertices);

                // Offset by one pixel so the border drawn in OnPaintBackground stays visible.
                e.Graphics.DrawImage(OffScreen, 1, 1);
            }
            finally
            {
                if (graphicsContext != null)
                {
                    graphicsContext.Dispose();
                }
            }
        }

        /// <summary>
        /// The base method is not called, so nothing else is painted under the border.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The pen is made again when DropDownBorderColor has changed since it was made.
            if (borderPen.Color != DropDownBorderColor)
            {
                borderPen.Dispose();
                borderPen = new Pen(DropDownBorderColor, 1);
            }

            // Width and height less one keep the right and bottom edges inside the client area.
            e.Graphics.DrawRectangle(borderPen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);

            if (ShowDropDown)
            {
                // Draw the outline of the dropdown
                Point[] points = new Point[]
                {
                    new Point(0, ControlHeight + 1),
                    new Point(0, ClientSize.Height - 1),
                    new Point(ClientSize.Width - 1, ClientSize.Height - 1),
                    new Point(ClientSize.Width - 1, ControlHeight)
                };

                using (Pen outlinePen = new Pen(ForeColor))
                    e.Graphics.DrawLines(outlinePen, points);
            }
        }

        /// <summary>
        /// Closes the list so it does not stay open after the user moves elsewhere.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            ShowDropDown = false;
            updateDropDown();

            base.OnLostFocus(e);
        }

        /// <summary>
        /// Updates the DropDown size and refreshes the view
        /// </summary>
        private void updateDropDown()
        {
            // Open height adds one padding below the rows; closed height is the header alone.
            if (ShowDropDown)
            {
                Height = MaxDropDownHeight + ControlHeight + padding;
            }
            else
            {
                Height = ControlHeight;
            }

            Refresh();
        }

        #endregion Events handling

        #region Required by generated code

        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The brushes and pen are GDI objects kept for the control's life (the pen is made
            // again when the border color changes); they are set to null so a second Dispose does
            // nothing.
            if (disposing && backgroundBrush != null)
            {
                backgroundBrush.Dispose();
                backgroundBrush = null;
            }

            if (disposing && foreColorBrush != null)
            {
                foreColorBrush.Dispose();
                foreColorBrush = null;
            }

            if (disposing && borderPen != null)
            {
                borderPen.Dispose();
                borderPen = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer size is 169 by 17 at 96 DPI with Dpi scaling; the constructor then sets Width
        /// from the measured labels.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SortByControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "SortByControl";
            this.Size = new System.Drawing.Size(169, 17);
            this.Click += new System.EventHandler(this.SortByControl_Click);
            this.ResumeLayout(false);

        }

        #endregion Required by generated code
    }
}
