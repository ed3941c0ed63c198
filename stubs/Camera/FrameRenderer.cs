using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;

namespace StandInCamera
{
    /// <summary>
    /// Draws the frames of one video stream: a grid of pan and tilt degrees seen through the
    /// current PTZ position, so a PTZ command shows in the picture, under the camera's name,
    /// the frame number, the channel and the position.
    /// </summary>
    internal sealed class FrameRenderer
    {
        private static readonly Color[] ChannelColors =
        {
            Color.FromArgb(20, 50, 90), Color.FromArgb(20, 80, 40), Color.FromArgb(90, 40, 20), Color.FromArgb(70, 20, 80)
        };

        /// <summary>libgdiplus crashes when several threads draw at once, so one frame is drawn at a time.</summary>
        private static readonly object DrawingLock = new object();

        private readonly string myName;
        private readonly int myChannel;
        private readonly Size mySize;
        /// <summary>Clockwise rotation in degrees: 0, 90, 180 or 270.</summary>
        private readonly int myRotation;
        private readonly ImageCodecInfo myCodec;
        private readonly EncoderParameters myQuality;

        public FrameRenderer(string theName, int theChannel, Size theSize, int theRotation, int theQuality)
        {
            myName = theName;
            myChannel = theChannel;
            mySize = theSize;
            myRotation = ((theRotation % 360) + 360) % 360;
            myCodec = ImageCodecInfo.GetImageEncoders().First(theCodec => theCodec.MimeType == "image/jpeg");
            myQuality = new EncoderParameters(1);
            myQuality.Param[0] = new EncoderParameter(Encoder.Quality, (long)Math.Max(1, theQuality));
        }

        /// <summary>Draws one frame and returns it as JPEG.</summary>
        public byte[] Render(int theFrame, PtzPosition thePtz)
        {
            lock (DrawingLock)
            {
                return Draw(theFrame, thePtz);
            }
        }

        private byte[] Draw(int theFrame, PtzPosition thePtz)
        {
            int aWidth = mySize.Width, aHeight = mySize.Height;
            bool aTurned = myRotation == 90 || myRotation == 270;
            using (Bitmap aBitmap = new Bitmap(aTurned ? aHeight : aWidth, aTurned ? aWidth : aHeight, PixelFormat.Format24bppRgb))
            {
                using (Graphics aGraphics = Graphics.FromImage(aBitmap))
                {
                    // Drawn upright in aWidth x aHeight and turned into the bitmap (libgdiplus's
                    // RotateFlip crashes on some sizes)
                    aGraphics.TranslateTransform(aBitmap.Width / 2f, aBitmap.Height / 2f);
                    aGraphics.RotateTransform(myRotation);
                    aGraphics.TranslateTransform(-aWidth / 2f, -aHeight / 2f);
                    aGraphics.SmoothingMode = SmoothingMode.AntiAlias;
                    aGraphics.Clear(ChannelColors[(myChannel - 1) % ChannelColors.Length]);
                    DrawGrid(aGraphics, thePtz);
                    DrawText(aGraphics, theFrame, thePtz);

                    // A block that runs along the bottom edge, one step a frame
                    int aBlock = Math.Max(4, aHeight / 30);
                    int aTrack = Math.Max(1, aWidth - aBlock);
                    aGraphics.FillRectangle(Brushes.Gold, (theFrame * aBlock) % aTrack, aHeight - aBlock, aBlock, aBlock);
                }
                using (MemoryStream aJpeg = new MemoryStream())
                {
                    aBitmap.Save(aJpeg, myCodec, myQuality);
                    return aJpeg.ToArray();
                }
            }
        }

        /// <summary>Lines at whole degrees of pan and tilt, and a ring at pan 0, tilt 0.</summary>
        private void DrawGrid(Graphics theGraphics, PtzPosition thePtz)
        {
            int aWidth = mySize.Width, aHeight = mySize.Height;
            double aDegreesPerPixel = thePtz.FieldOfView / aWidth;
            // The finest step of 1, 5, 10 or 30 degrees that keeps lines 40 pixels apart
            int aStep = new int[] { 1, 5, 10, 30 }.First(theStep => theStep / aDegreesPerPixel >= 40 || theStep == 30);
            float aFontSize = Math.Max(8, aHeight / 40f);

            using (Pen aPen = new Pen(Color.FromArgb(110, 255, 255, 255)))
            using (Font aFont = new Font(FontFamily.GenericSansSerif, aFontSize, GraphicsUnit.Pixel))
            {
                double aLeft = thePtz.Pan - aWidth / 2.0 * aDegreesPerPixel;
                for (int aPan = (int)Math.Ceiling(aLeft / aStep) * aStep; aPan <= aLeft + aWidth * aDegreesPerPixel; aPan += aStep)
                {
                    float anX = (float)((aPan - aLeft) / aDegreesPerPixel);
                    theGraphics.DrawLine(aPen, anX, 0, anX, aHeight);
                    theGraphics.DrawString(aPan.ToString(CultureInfo.InvariantCulture), aFont, Brushes.White, anX + 2, aHeight / 2f);
                }
                double aTop = thePtz.Tilt + aHeight / 2.0 * aDegreesPerPixel;
                for (int aTilt = (int)Math.Floor(aTop / aStep) * aStep; aTilt >= aTop - aHeight * aDegreesPerPixel; aTilt -= aStep)
                {
                    float aY = (float)((aTop - aTilt) / aDegreesPerPixel);
                    theGraphics.DrawLine(aPen, 0, aY, aWidth, aY);
                    theGraphics.DrawString(aTilt.ToString(CultureInfo.InvariantCulture), aFont, Brushes.White, aWidth / 2f, aY + 2);
                }

                float aRadius = (float)(5 / aDegreesPerPixel);
                float aHomeX = (float)((0 - aLeft) / aDegreesPerPixel), aHomeY = (float)((aTop - 0) / aDegreesPerPixel);
                using (Pen aRing = new Pen(Color.OrangeRed, 3))
                {
                    theGraphics.DrawEllipse(aRing, aHomeX - aRadius, aHomeY - aRadius, 2 * aRadius, 2 * aRadius);
                }
            }
            theGraphics.DrawLine(Pens.Yellow, aWidth / 2f - 10, aHeight / 2f, aWidth / 2f + 10, aHeight / 2f);
            theGraphics.DrawLine(Pens.Yellow, aWidth / 2f, aHeight / 2f - 10, aWidth / 2f, aHeight / 2f + 10);
        }

        private void DrawText(Graphics theGraphics, int theFrame, PtzPosition thePtz)
        {
            string aText = string.Format(CultureInfo.InvariantCulture,
                "{0}\nFrame {1}\nChannel {2}\nPan {3:0.0}  Tilt {4:0.0}  Zoom {5}",
                myName, theFrame, myChannel, thePtz.Pan, thePtz.Tilt, thePtz.Zoom);
            using (Font aFont = new Font(FontFamily.GenericSansSerif, Math.Max(9, mySize.Height / 20f), FontStyle.Bold, GraphicsUnit.Pixel))
            using (Brush aShade = new SolidBrush(Color.FromArgb(160, 0, 0, 0)))
            {
                SizeF aSize = theGraphics.MeasureString(aText, aFont);
                theGraphics.FillRectangle(aShade, 4, 4, aSize.Width + 8, aSize.Height + 8);
                theGraphics.DrawString(aText, aFont, Brushes.White, 8, 8);
            }
        }
    }
}
