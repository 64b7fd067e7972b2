/*
 * Builds the watermark preview image for a WPF multi-binding: seventeen bound values (text,
 * margins, angle, font, colour, frame, overlay, tiling, colour mode and fallback opacity) plus the
 * current page orientation from the print settings singleton. A portrait or landscape frame image
 * comes from BitmapManager, and the text is measured at a reduced font size. The text, optionally
 * framed, rotated and tiled, is drawn with GDI+ into a 100 by 140 bitmap, which is then converted
 * to grayscale if needed. That bitmap is encoded to BMP, reloaded as a BitmapImage and layered
 * over the frame in a DrawingGroup. Any exception makes the converter return UnsetValue.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

using System.Globalization;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace VALLANOR.V4PrinterExtension.Converters
{
    public class WatermarkPreviewBitmapConverter : IMultiValueConverter
    {

        /// <summary>
        /// Joined with an ImageData path and a file name, e.g. "png/page_v/" and "frame_V.png", to
        /// form the full pack URI of a frame image.
        /// </summary>
        public const string IMAGE_RESOURCES_PATH = "pack://application:,,,/VALLANOR.V4PrinterExtension;component/Resources/";
        /// <summary>
        /// Used when values[7] cannot be converted to a number; AdjustFontSize turns 72 into a 14
        /// pixel preview font.
        /// </summary>
        private const float DEFAULT_FONT_SIZE = 72f;
        /// <summary>
        /// The preview box is 100 wide by 140 tall; it sizes the frame drawing, the text bitmap and
        /// the tile count.
        /// </summary>
        private const int P_PREVIEW_BOX_HEIGHT = 140;
        private const int P_PREVIEW_BOX_WIDTH = 100;
        private const int P_PREVIEW_BOX_WFRAME_HEIGHT = 140;
        private const int P_PREVIEW_BOX_WFRAME_WIDTH = 100;
        /// <summary>
        /// Used when values[3] cannot be converted to a number.
        /// </summary>
        private const float DEFAULT_ANGLE = 0.0f;

        /// <summary>
        /// Return the name value for the Option, taking into account that the user could be hovering over
        /// an option which doesn't support enough settings and gives us unset value
        /// </summary>
        private string GetOptionName(object value)
        {
            // UnsetValue arrives when a binding path cannot be resolved; returning an empty string
            // makes every option-name comparison below fall through to its default branch.
            if (value == null || value == DependencyProperty.UnsetValue)
                return string.Empty;

            // view model uses the value of the control 
            return (value as Option).OptionName;
        }

        # region ImageData
        /// <summary>
        /// Gets and Sets Dictionary that contains all this converter's  png paths
        /// </summary>
        Dictionary<string, ImageData> IMAGE_DATA = new Dictionary<string, ImageData>() { 
            { "frame_V.png", new ImageData("png/page_v/",new Point(0,0))},
            { "frame_H.png", new ImageData("png/page_h/",new Point(0,0))} };
               
        #endregion

        /// <summary>
        /// Convert the properties into a Drawing Group for an Image
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Without a values array nothing can be drawn, so the binding gets UnsetValue.
            if (values == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // Declared outside the try so the catch block can dispose whichever of them were
            // created before a failure.
            System.Drawing.Brush brush = null;
            System.Drawing.Graphics gphs = null;
            System.Drawing.Drawing2D.Matrix myMatrix = null;

            try
            {
                // Any exception from this lookup or later in the try block, including an index
                // past the end of a short values array or a failed cast, ends in the catch and
                // returns UnsetValue.
                string physicalOutputOrientationValue = ((ObservableDictionary<string, PrinterSetting>)PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList)["PhysicalOutputOrientation"].GetCurrentValue() as string;

                // The binding order is fixed: indices 0 to 4 are raw values, 5 and 8 to 11 are
                // Option objects read by name, 6 is the colour Option, 7 the font size, 12 to 14
                // the custom RGB, 15 and 16 the fallback opacity.
                object text = values[0];
                object tmargin = values[1];
                object lmargin = values[2];
                object angle = values[3];
                object fontFamily = values[4];
                string fontStyleOption = GetOptionName(values[5]);
                object color = values[6];
                object fontSize = values[7];
                string frameStyle = GetOptionName(values[8]);
                string overlay = GetOptionName(values[9]);
                string watermarkCount = GetOptionName(values[10]);
                string colorOption = GetOptionName(values[11]);

                // Children are drawn in the order added, so the frame image goes first and the
                // text bitmap is added at the end.
                System.Windows.Media.DrawingGroup dg = new System.Windows.Media.DrawingGroup();

                float FONT_SIZE_REQUEST = 0;
                // Only the exact string "Landscape" selects the horizontal frame; any other value,
                // including null, selects the vertical one, and both fill the same 100 by 140
                // rectangle.
                if (physicalOutputOrientationValue == "Landscape")
                {
                    BitmapImage bitmapH6 = BitmapManager.GetBitmap(IMAGE_RESOURCES_PATH + IMAGE_DATA["frame_H.png"].ImagePath + "frame_H.png");
                    dg.Children.Add(new System.Windows.Media.ImageDrawing(bitmapH6, new Rect(new Point(0, 0), new Size(P_PREVIEW_BOX_WIDTH, P_PREVIEW_BOX_HEIGHT))));
                }
                else
                {
                    BitmapImage bitmapV6 = BitmapManager.GetBitmap(IMAGE_RESOURCES_PATH + IMAGE_DATA["frame_V.png"].ImagePath + "frame_V.png");
                    dg.Children.Add(new System.Windows.Media.ImageDrawing(bitmapV6, new Rect(new Point(0, 0), new Size(P_PREVIEW_BOX_WIDTH, P_PREVIEW_BOX_HEIGHT))));
                }


                try
                {
                    // A null value converts to 0, which AdjustFontSize raises to 3; a value that
                    // cannot be converted throws and falls back to 72.
                    FONT_SIZE_REQUEST = (float)System.Convert.ToDouble(fontSize);
                }
                catch { FONT_SIZE_REQUEST = DEFAULT_FONT_SIZE; }

                //Determining a good printer font size:
                Image measureBitmap = new Bitmap(1, 1);
                // The 1 by 1 bitmap exists only to supply a Graphics context for MeasureString.
                var measureGraphics = System.Drawing.Graphics.FromImage(measureBitmap);

                System.Drawing.FontStyle requestStyle = System.Drawing.FontStyle.Regular;
                // Only these three exact option names change the style; an empty name from an
                // unset binding or any other option gives Regular.
                if (fontStyleOption == "ns0000:Bold")
                {
                    requestStyle = System.Drawing.FontStyle.Bold;
                }
                else if (fontStyleOption == "ns0000:Italic")
                {
                    requestStyle = System.Drawing.FontStyle.Italic;
                }
                else if (fontStyleOption == "ns0000:BoldItalic")
                {
                    requestStyle = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic;
                }
                else
                {
                    requestStyle = System.Drawing.FontStyle.Regular;
                }

                // The size is in pixels after reduction, e.g. a request of 36 becomes 7; a null
                // font family throws here and ends in UnsetValue.
                System.Drawing.Font previewFont = new System.Drawing.Font(fontFamily.ToString(), AdjustFontSize(FONT_SIZE_REQUEST), requestStyle, System.Drawing.GraphicsUnit.Pixel);
                // The measured text size drives the frame size, the rotated bounding box and
                // therefore the tile pitch.
                SizeF textSize = measureGraphics.MeasureString(text.ToString(), previewFont);

                //Dispose of stuff.
                measureBitmap.Dispose();
                // Only the measuring objects are released; previewFont is still needed for
                // drawing.
                measureGraphics.Dispose();

                var r = values[12];
                var g = values[13];
                var b = values[14];

                int alpha = 0;
                // Overlay on draws the text at half opacity, 128 instead of 255.
                if (overlay == "ns0000:On")
                {
                    alpha = 128;
                }
                else
                {
                    alpha = 255;
                }

                System.Drawing.Color brushcolor;

                // If the colour option or any RGB component is unset, the text is black;
                // values[16] must be a bool and chooses whether values[15] supplies the alpha.
                if (color == DependencyProperty.UnsetValue || r == DependencyProperty.UnsetValue
                    || g == DependencyProperty.UnsetValue || b == DependencyProperty.UnsetValue)
                {
                    if ((bool)(values[16]))
                    {
                        int derivedValue = 0;
                        // A value that does not parse leaves 0, which is fully transparent; e.g.
                        // "200" with overlay on becomes 100, while a value above 255 makes
                        // FromArgb throw and the converter return UnsetValue.
                        int.TryParse(values[15].ToString(), out derivedValue);

                        if (overlay == "ns0000:On")
                        {
                            derivedValue = derivedValue / 2;
                        }

                        brushcolor = System.Drawing.Color.FromArgb(derivedValue, 0, 0, 0);
                    }
                    else
                    {
                        brushcolor = System.Drawing.Color.FromArgb(alpha, 0, 0, 0);
                    }
                }
                else
                {
                    // FromArgb(alpha, colour) keeps the option's RGB and replaces its alpha; the
                    // casts need r, g and b to be boxed ints.
                    brushcolor = System.Drawing.Color.FromArgb(alpha, GetFontColor((color as Option).OptionName, (int)r, (int)g, (int)b));
                }

                brush = new System.Drawing.SolidBrush(brushcolor);

                //Convert values to ints/floats
                // tmargin and lmargin are now percentages between -100 and 100
                // for on which side of the overall graphic to try and start the rendering.
                int tmarginPercent = 0;
                // The margins are percentages from -100 to 100; anything that cannot be converted
                // counts as 0, which means centred.
                try
                {
                    tmarginPercent = System.Convert.ToInt32(tmargin);
                }
                catch { tmarginPercent = 0; }

                int lmarginPercent = 0;
                try
                {
                    lmarginPercent = System.Convert.ToInt32(lmargin);
                }
                catch { lmarginPercent = 0; }

                float angleF = 0.0f;
                try
                {
                    angleF = (float)System.Convert.ToDouble(angle);
                }
                catch { angleF = DEFAULT_ANGLE; }

                //Create Base bitmap.
                Image img = null;
                // A new white 100 by 140 bitmap is made on each call, so no drawing carries over
                // from a previous preview.
                img = new Bitmap(P_PREVIEW_BOX_WIDTH, P_PREVIEW_BOX_HEIGHT);
                gphs = System.Drawing.Graphics.FromImage(img);
                gphs.Clear(System.Drawing.Color.White);

                float originalPrintedImageHorizontalExtent = textSize.Width;
                float originalPrintedImageVerticalExtent = textSize.Height;

                // Pixels added between tiles, only when a frame is drawn.
                int tileSpacing = 6;

                //Calculate rotation effects:
                //Tensions
                float frameWidthPercentOfPrintWidth = 0.25f;
                float frameHeightPercentOfPrintHeight = 0.25f;

                // The frame adds 25% of the text size in each direction, e.g. text of 40 by 10
                // gives insets of 10 and 2.5 and framed extents of 50 by 12.5.
                float frameHorizontalInset = originalPrintedImageHorizontalExtent * frameWidthPercentOfPrintWidth;
                float frameverticalInset = originalPrintedImageVerticalExtent * frameHeightPercentOfPrintHeight;

                if (frameStyle != "ns0000:None")
                {
                    originalPrintedImageHorizontalExtent = originalPrintedImageHorizontalExtent + frameHorizontalInset;
                    originalPrintedImageVerticalExtent = originalPrintedImageVerticalExtent + frameverticalInset;
                }

                // The box is centred on the origin so that rotating about the origin turns the
                // text about its own centre, e.g. 50 by 12.5 gives LTRB(-25, -6.25, 25, 6.25).
                RectangleF box = RectangleF.FromLTRB((-originalPrintedImageHorizontalExtent / 2.0f), (-originalPrintedImageVerticalExtent / 2.0f), originalPrintedImageHorizontalExtent / 2.0f, originalPrintedImageVerticalExtent / 2.0f);
                // The same negative angle is used as in the drawing matrix, so the bounding box
                // matches the drawn tile; at 90 degrees the 50 by 12.5 box becomes 12.5 wide and
                // 50 tall.
                RectangleF boundBox = GetRectBoundingBox(box, -angleF);

                #region Rotation pipeline stuff we need to create a new bounding box for the watermark+frame now that we have rotated it.
                float framedimages_rotatedHorizontal = boundBox.Width;
                float framedimages_rotatedVertical = boundBox.Height;

                if (frameStyle != "ns0000:None")
                {
                    // Spacing is added after rotation, so framed tiles are separated by the same
                    // gap along both screen axes whatever the angle.
                    framedimages_rotatedHorizontal = framedimages_rotatedHorizontal + tileSpacing;
                    framedimages_rotatedVertical = framedimages_rotatedVertical + tileSpacing;
                }
                #endregion

                // Tiles needed to span the box, rounded up; e.g. a pitch of 18.5 by 56 gives 100 /
                // 18.5 = 5.4, so 6 across, and 140 / 56 = 2.5, so 3 down.
                int tilesAcross = (int)Math.Ceiling(P_PREVIEW_BOX_WIDTH / framedimages_rotatedHorizontal);
                int tilesDown = (int)Math.Ceiling(P_PREVIEW_BOX_HEIGHT / framedimages_rotatedVertical);

                bool anotherTile = (watermarkCount == "ns0000:On");
                // With integer division, 3 tiles down gives rows -2 to 2, so there is one extra
                // tile past the needed count on each side and partly visible tiles at the edges
                // are drawn too.
                for (int tileRow = -tilesDown / 2 - 1; tileRow <= tilesDown / 2 + 1; tileRow++)
                {
                    for (int tileColumn = -tilesAcross / 2 - 1; tileColumn <= tilesAcross / 2 + 1; tileColumn++)
                    {
                        float centerXPoint;
                        float centerYPoint;
                        // Watermark count "ns0000:On" tiles the preview; any other value draws a
                        // single copy and both loops stop after the first pass.
                        if (anotherTile)
                        {
                            // Calculation: center prints just at the center of the preview image box
                            // ( originally 50,70, use the user's given percentages to adjust this horizontally and vertically 
                            // while making sure to start the first tile just on the grid you would expect to be there. )
                            centerXPoint = (P_PREVIEW_BOX_WIDTH / 2) + (framedimages_rotatedHorizontal * tileColumn) + (framedimages_rotatedHorizontal * (tmarginPercent / 100f));
                            // Tile centres sit at the box centre plus whole multiples of the
                            // pitch, shifted by the margin share of one pitch; tmargin moves along
                            // X and lmargin along Y, negated so that a positive lmargin moves up,
                            // e.g. tmargin 50 with pitch 18.5 shifts every column by 9.25.
                            centerYPoint = (P_PREVIEW_BOX_HEIGHT / 2) + (framedimages_rotatedVertical * tileRow) + (framedimages_rotatedVertical * (-1.0f) * (lmarginPercent / 100f));
                        }
                        else
                        {
                            //Starting Calculation: center prints just at the center of the preview image box
                            // ( originally 50,70, use the user's given percentages to adjust this horizontally and
                            // vertically while making sure to start the first tile just  on the grid you would expect to be there. )                           
                            centerXPoint = (P_PREVIEW_BOX_WIDTH / 2) + ((P_PREVIEW_BOX_WIDTH) * (tmarginPercent / 2f / 100f));
                            // A single copy moves half the box per 100%, e.g. tmargin 100 gives x
                            // = 50 + 50 = 100, the right edge, and lmargin 100 gives y = 70 - 70 =
                            // 0, the top edge.
                            centerYPoint = (P_PREVIEW_BOX_HEIGHT / 2) + ((P_PREVIEW_BOX_HEIGHT) * (-1.0f) * (lmarginPercent / 2f / 100f));
                        }

                        // Rotate is prepended after Translate, so each point is rotated about the
                        // text centre first and then moved to the tile centre.
                        myMatrix = new System.Drawing.Drawing2D.Matrix();
                        myMatrix.Translate(centerXPoint, centerYPoint);
                        myMatrix.Rotate(-angleF);
                        gphs.Transform = myMatrix;

                        // Square and Circle outline the enlarged box, shifted by twice the pen
                        // width, and the text is offset by half the inset so it sits inside the
                        // outline.
                        if (frameStyle == "ns0000:Square")
                        {
                            System.Drawing.Pen sqrPen = new Pen(brush);
                            gphs.DrawRectangle(sqrPen, new Rectangle((int)(box.X - sqrPen.Width * 2.0f), (int)(box.Y - sqrPen.Width * 2.0f), (int)originalPrintedImageHorizontalExtent, (int)originalPrintedImageVerticalExtent));
                            gphs.DrawString(text.ToString(), previewFont, brush, new PointF(box.X + frameHorizontalInset / 2.0f, box.Y + frameverticalInset / 2.0f));
                        }
                        else if (frameStyle == "ns0000:Circle")
                        {
                            Pen sqrPen = new Pen(brush);
                            gphs.DrawEllipse(sqrPen, new Rectangle((int)(box.X - sqrPen.Width * 2.0f), (int)(box.Y - sqrPen.Width * 2.0f), (int)originalPrintedImageHorizontalExtent, (int)originalPrintedImageVerticalExtent));
                            gphs.DrawString(text.ToString(), previewFont, brush, new PointF(box.X + frameHorizontalInset / 2.0f, box.Y + frameverticalInset / 2.0f));
                        }
                        else
                        {
                            // Without a frame the text's top left is placed at the box corner, so
                            // the text is centred on the tile centre.
                            gphs.DrawString(text.ToString(), previewFont, brush, new PointF(box.X, box.Y));
                        }

                        // If printing just one image, stop here.
                        if (!anotherTile) break;
                    }
                    // If printing just one image, stop here.
                    if (!anotherTile) break;
                }

                // Only if the Color isn't there might we need to convert it into Grayscale
                if (colorOption == "psk:Grayscale")
                {
                    // Convert the Base Bitmap to Grayscale.
                    img = ConvertToGrayscale(new Bitmap(img));
                }

                // The GDI+ bitmap is passed to WPF by encoding it as BMP into memory and decoding
                // it again.
                using (System.IO.MemoryStream memory = new System.IO.MemoryStream())
                {
                    img.Save(memory, System.Drawing.Imaging.ImageFormat.Bmp);
                    // The stream must be rewound after Save, or the BitmapImage would read from
                    // its end.
                    memory.Position = 0;

                    //Convert to Drawable bitmap.
                    BitmapImage previewBitmap = new BitmapImage();
                    previewBitmap.BeginInit();
                    previewBitmap.StreamSource = memory;
                    // OnLoad decodes everything during EndInit, so the image remains valid after
                    // the using block disposes the stream.
                    previewBitmap.CacheOption = BitmapCacheOption.OnLoad;
                    previewBitmap.EndInit();

                    // Drawn in the same rectangle as the frame and added after it, so it is
                    // layered above the frame.
                    dg.Children.Add(new System.Windows.Media.ImageDrawing(previewBitmap, new Rect(new Point(0, 0), new Size(P_PREVIEW_BOX_WIDTH, P_PREVIEW_BOX_HEIGHT))));
                }

                // Release managed resources that might be out there
                gphs.Dispose();
                brush.Dispose();
                myMatrix.Dispose();

                // DrawingImage wraps the group as an ImageSource for the bound Image.
                return new System.Windows.Media.DrawingImage(dg);
            }
            catch
            {
                // Release managed resources that might be out there, even though we threw an exception
                if (gphs != null) gphs.Dispose();
                if (brush != null) brush.Dispose();
                if (myMatrix != null) myMatrix.Dispose();
                // Returning UnsetValue lets WPF use the binding's fallback instead of a half-built
                // preview.
                return DependencyProperty.UnsetValue;
            }
        }

        /// <summary>
        /// Converts an rgb bitmap into a grayscale bitmap
        /// </summary>
        public static Bitmap ConvertToGrayscale(Bitmap original)
        {
            //create a blank bitmap the same size as original 
            Bitmap newBitmap = new Bitmap(original.Width, original.Height);

            //get a graphics object from the new image 
            Graphics g = Graphics.FromImage(newBitmap);

            //create the grayscale ColorMatrix 
            System.Drawing.Imaging.ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix(
               new float[][]
               {
                new float[] {.3f, .3f, .3f, 0, 0},
                new float[] {.59f, .59f, .59f, 0, 0},
                new float[] {.11f, .11f, .11f, 0, 0},
                new float[] {0, 0, 0, 1, 0},
                new float[] {0, 0, 0, 0,  1}
               });

            //create some image attributes 
            System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();

            //set the color matrix attribute 
            attributes.SetColorMatrix(colorMatrix);

            //draw the original image on the new image using the grayscale color matrix 
            g.DrawImage(
                original,
                new Rectangle(0, 0, original.Width, original.Height),
                0, 0, original.Width, original.Height,
                GraphicsUnit.Pixel,
                attributes
            );

            //dispose the Graphics object 
            g.Dispose();
            attributes.Dispose();
            // Each output pixel has R, G and B all set to 0.3R + 0.59G + 0.11B of the source pixel
            // and keeps its alpha; the source bitmap is left unchanged and the caller owns the
            // result.
            return newBitmap;
        }

        /// <summary>
        /// Sets the opacity of an image
        /// </summary>
        private Bitmap ChangeOpacity(Image img, float opacityvalue)
        {
            Bitmap bmp = new Bitmap(img.Width, img.Height);
            Graphics graphics = Graphics.FromImage(bmp);
            System.Drawing.Imaging.ColorMatrix colormatrix = new System.Drawing.Imaging.ColorMatrix();
            // Matrix33 scales the alpha channel, e.g. 0.5 halves every pixel's opacity.
            colormatrix.Matrix33 = opacityvalue;
            // The RGB diagonal and the homogeneous term are set to 1 so that colour passes through
            // unchanged.
            colormatrix.Matrix00 = colormatrix.Matrix11 = colormatrix.Matrix22 = colormatrix.Matrix44 = 1;
            System.Drawing.Imaging.ImageAttributes imgAttribute = new System.Drawing.Imaging.ImageAttributes();
            imgAttribute.SetColorMatrix(colormatrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);
            graphics.DrawImage(img, new Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, imgAttribute);
            graphics.Dispose();
            imgAttribute.Dispose();
            return bmp;
        }


        /// <summary>
        /// Returns a reduced font size for the preview, never lower than 3.
        /// </summary>
        private float AdjustFontSize(float size)
        {
            // The request is rounded to an int and divided by five with integer division, e.g. 72
            // gives 14 and 36 gives 7, while 10 gives 2, which is raised to 3.
            int initialFont = System.Convert.ToInt32(size);
            initialFont = initialFont / 5;

            // Anything lower than 3 doesn't look great when rendered, so override
            // lower values with a value of 3.
            if (initialFont < 3)
            {
                initialFont = 3;
            }
            return initialFont;
        }

        /// <summary>
        /// Return point value derived from centered Zero XY Point.
        /// </summary>
        private System.Drawing.Point AdjustPoint(Point winPoint, int widthImage, int heightImage, int widthFrame, int heightFrame)
        {
            // Gives the offset that centres the image in the frame, minus the requested offset,
            // e.g. frame 100 and image 40 give 30, and X = 5 gives 25.
            System.Drawing.Point point = new System.Drawing.Point(System.Convert.ToInt32(winPoint.X), System.Convert.ToInt32(winPoint.Y));
            if (point.X == 0)
                point.X = (int)(widthFrame / 2) - (int)(widthImage / 2);
            else
                point.X = (int)(widthFrame / 2) - (int)(widthImage / 2) - point.X;

            if (point.Y == 0)
                point.Y = (int)(heightFrame / 2) - (int)(heightImage / 2);
            else
                point.Y = (int)(heightFrame / 2) - (int)(heightImage / 2) - point.Y;

            return point;
        }
        /// <summary>
        /// Returns the font color for the given color option; the custom RGB values set by the user
        /// are used for the "Other" option.
        /// </summary>
        private System.Drawing.Color GetFontColor(string textColor, int r, int g, int b)
        {
            // Only exact option names match; an unknown or empty name falls through to Red, and
            // "ns0000:Other" needs r, g and b between 0 and 255 for FromArgb.
            if (textColor == "ns0000:Red")
                return System.Drawing.Color.FromArgb(255, 0, 0);
            if (textColor == "ns0000:Yellow")
                return System.Drawing.Color.FromArgb(255, 255, 0);
            if (textColor == "ns0000:Blue")
                return System.Drawing.Color.FromArgb(0, 0, 255);
            if (textColor == "ns0000:Green")
                return System.Drawing.Color.FromArgb(0, 255, 0);
            if (textColor == "ns0000:Magenta")
                return System.Drawing.Color.FromArgb(255, 0, 255);
            if (textColor == "ns0000:Cyan")
                return System.Drawing.Color.FromArgb(0, 255, 255);
            if (textColor == "ns0000:Black")
                return System.Drawing.Color.FromArgb(0, 0, 0);
            if (textColor == "ns0000:Other")
                return System.Drawing.Color.FromArgb(r, g, b);
            return System.Drawing.Color.Red;
        }

        //Gets the best bounding box for a rotated rectangle.
        private RectangleF GetRectBoundingBox(RectangleF inputRect, float angle)
        {
            // All four corners are rotated about the origin rather than the rectangle's centre, so
            // the result is centred only when the input is centred on the origin, as the box from
            // Convert is.
            System.Drawing.Drawing2D.Matrix rotation = new System.Drawing.Drawing2D.Matrix();
            rotation.Rotate(angle);

            PointF topleft = new PointF(inputRect.Left, inputRect.Top);
            PointF topright = new PointF(inputRect.Right, inputRect.Top);
            PointF bottomleft = new PointF(inputRect.Left, inputRect.Bottom);
            PointF bottomright = new PointF(inputRect.Right, inputRect.Bottom);
            PointF[] arr = { topleft, topright, bottomleft, bottomright };
            rotation.TransformPoints(arr);

            float xmin = Math.Min(Math.Min(Math.Min(arr[0].X, arr[1].X), arr[2].X), arr[3].X);

            float xmax = Math.Max(Math.Max(Math.Max(arr[0].X, arr[1].X), arr[2].X), arr[3].X);
            float ymin = Math.Min(Math.Min(Math.Min(arr[0].Y, arr[1].Y), arr[2].Y), arr[3].Y);

            float ymax = Math.Max(Math.Max(Math.Max(arr[0].Y, arr[1].Y), arr[2].Y), arr[3].Y);
            RectangleF retVal = RectangleF.FromLTRB(xmin, ymin, xmax, ymax);

            rotation.Dispose();

            return retVal;
        }

        /// <summary>
        /// Converting back is not supported.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The preview is output only, so the binding has to be one-way.
            throw new System.NotSupportedException();
        }
    }
}
