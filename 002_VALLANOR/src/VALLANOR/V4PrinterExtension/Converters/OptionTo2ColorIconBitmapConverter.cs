/*
 * Builds the two-colour quality icon for a preview. Convert reads the colour mode and the
 * two-colour type from the settings collection in values[0], and a pending settings dictionary in
 * values[1] may override them. Only when PrintHelper reports PCL and colour is on does
 * getTwoColorImage map the two-colour type to one of six PNG names. getImage then loads that PNG
 * through BitmapManager into the returned DrawingGroup. Any exception, including a missing
 * settings key, becomes an unset value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using VALLANOR.V4DriverCommonLib;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4PrinterExtension.Converters
{
    public class OptionTo2ColorIconBitmapConverter : IMultiValueConverter
    {
        public const string IMAGE_RESOURCES_PATH = "pack://application:,,,/VALLANOR.V4PrinterExtension;component/Resources/";

        /// <summary>
        /// Maps each icon file name to its resource subfolder and drawing offset. getImage indexes
        /// this dictionary directly, so a name not listed here throws KeyNotFoundException.
        /// </summary>
        Dictionary<string, ImageData> IMAGE_DATA = new Dictionary<string, ImageData>()
        {
            { "07_Quality_2color_B.png", new ImageData("png/viewicon/", new Point(0, 0)) },
            { "07_Quality_2color_C.png", new ImageData("png/viewicon/", new Point(0, 0)) },
            { "07_Quality_2color_G.png", new ImageData("png/viewicon/", new Point(0, 0)) },
            { "07_Quality_2color_M.png", new ImageData("png/viewicon/", new Point(0, 0)) },
            { "07_Quality_2color_R.png", new ImageData("png/viewicon/", new Point(0, 0)) },
            { "07_Quality_2color_Y.png", new ImageData("png/viewicon/", new Point(0, 0)) }
        };

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                return DependencyProperty.UnsetValue;
            }
            // Anything other than a settings collection in values[0] becomes null here.
            PrintSettingsCollection driverProperties = values[0] as PrintSettingsCollection;

            Dictionary<string, string> TempSetting = null;
            try
            {
                // The as cast itself cannot throw, but indexing values[1] throws
                // IndexOutOfRangeException when only one value is bound, and the empty catch
                // swallows it.
                TempSetting = values[1] as Dictionary<string, string>;
            }
            catch
            {
            }

            // Going on still needs driverProperties, because its lookups come first in the try. A
            // null collection therefore ends in the catch and returns unset.
            if (driverProperties == null && TempSetting == null)
            {
                return DependencyProperty.UnsetValue;
            }

            try
            {
                string color = driverProperties.SettingsList["psk:PageOutputColor"].GetCurrentValue() as string;
                string twoColor = driverProperties.SettingsList["ns0000:JobTColorType"].GetCurrentValue() as string;
                
                DrawingGroup tempImage = new DrawingGroup();

                if (TempSetting != null)
                {
                    // TryGetValue sets the out variable to null when the key is missing, so a
                    // dictionary without these keys clears the values read above. A null colour
                    // then throws in the check below and the result is unset.
                    TempSetting.TryGetValue("psk:PageOutputColor", out color);
                    TempSetting.TryGetValue("ns0000:JobTColorType", out twoColor);
                }

                // Without PCL, with colour not on, or with an empty two-colour type, the group
                // stays empty and an empty DrawingImage is returned instead of unset.
                if (PrintHelper.GetInstance().IsPCL && color.Equals("ns0000:On") && !String.IsNullOrEmpty(twoColor))
                {
                    // A null drawing, from an unrecognised type or a missing bitmap, is simply not
                    // added.
                    ImageDrawing imageA = getTwoColorImage(twoColor, color);
                    if (imageA != null) tempImage.Children.Add(imageA);
                }

                return new DrawingImage(tempImage);
            }
            catch
            {
                return DependencyProperty.UnsetValue;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        
        private ImageDrawing getTwoColorImage(string twoColor, string color)
        {
            // For example, ns0000:BlackR gives 07_Quality_2color_R.png. Any value outside the six
            // Black variants returns null.
            string fileName = "07_Quality_2color_";
            
            if (twoColor == "ns0000:BlackR")
            {
                return getImage(fileName + "R.png", color, true);
            }
            else if (twoColor == "ns0000:BlackG")
            {
                return getImage(fileName + "G.png", color, true);

            }
            else if (twoColor == "ns0000:BlackB")
            {
                return getImage(fileName + "B.png", color, true);

            }
            else if (twoColor == "ns0000:BlackC")
            {
                return getImage(fileName + "C.png", color, true);

            }
            else if (twoColor == "ns0000:BlackM")
            {
                return getImage(fileName + "M.png", color, true);

            }
            else if (twoColor == "ns0000:BlackY")
            {
                return getImage(fileName + "Y.png", color, true);
            }

            return null;
        }

        private ImageDrawing getImage(string imageName, string color, bool alpha = false)
        {
            ImageData data = IMAGE_DATA[imageName];

            // The resource path is the pack base, then the subfolder from IMAGE_DATA, then the
            // name, for example Resources/png/viewicon/07_Quality_2color_R.png.
            var bitmapImage = BitmapManager.GetBitmap(IMAGE_RESOURCES_PATH + IMAGE_DATA[imageName].ImagePath + imageName);

            // For grayscale, the bitmap is converted to Gray32Float, a format without an alpha
            // channel. When alpha is requested, the original bitmap is reused below as an opacity
            // mask so that transparent pixels stay transparent.
            if (color == "psk:Grayscale")
            {
                var grayBitmap = new System.Windows.Media.Imaging.FormatConvertedBitmap();
                grayBitmap.BeginInit();
                grayBitmap.Source = bitmapImage;
                grayBitmap.DestinationFormat = System.Windows.Media.PixelFormats.Gray32Float;
                grayBitmap.EndInit();

                // The drawing is placed at the stored offset and sized in pixels, one unit per
                // pixel.
                ImageDrawing tempImageDrawing = new ImageDrawing(grayBitmap, new Rect(data.Position, new Size(grayBitmap.PixelWidth, grayBitmap.PixelHeight)));

                if (alpha)
                {
                    var brush = new ImageBrush();
                    brush.ImageSource = bitmapImage;

                    DrawingImage maskedImage = new DrawingImage(
                        new DrawingGroup
                        {
                            Children = { tempImageDrawing },
                            OpacityMask = brush
                        }
                        );

                    // The masked image is sized from the DrawingImage's own Width and Height,
                    // which come from the bounds of the grey drawing.
                    return new ImageDrawing(maskedImage, new Rect(data.Position, new Size(maskedImage.Width, maskedImage.Height)));
                }
                else
                {
                    return tempImageDrawing;
                }
            }
            
            // On the colour path, a missing bitmap from BitmapManager gives null, and Convert
            // skips it.
            if(bitmapImage != null)
            {
                return new ImageDrawing(bitmapImage, new Rect(data.Position, new Size(bitmapImage.PixelWidth, bitmapImage.PixelHeight)));
            }

            return null;
        }
    }
}
