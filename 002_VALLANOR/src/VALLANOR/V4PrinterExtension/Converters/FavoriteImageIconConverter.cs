/*
 * Turns a favorite's stored image data into an image for a WPF multi-binding. values[1] is tried
 * first: when it is non-null, its base64 text is decoded into a BitmapImage that is loaded from
 * memory and frozen. When values[1] is null, values[0] is read as a URI string and the image loads
 * from that location. If any input is still unset, DependencyProperty.UnsetValue is passed
 * through, so the binding uses its fallback.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace VALLANOR.V4PrinterExtension.Converters
{
    public class FavoriteImageIconConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null)
            {
                return false;
            }
            // One unresolved source is enough to return UnsetValue, so partly bound inputs never
            // reach the decoder or the URI constructor.
            for (var i = 0; i < values.Length; i++)
            {
                if (values[i] == DependencyProperty.UnsetValue)
                {
                    return DependencyProperty.UnsetValue;
                }
            }


            //The values[0] is ModePath  Value[1]  is Thumbnail
            if (values[1] != null)
            {
                byte[] bitmapData = System.Convert.FromBase64String(values[1] as String);

                BitmapImage biImg = new BitmapImage();
                // When decoding gives zero bytes, loading is skipped and the BitmapImage is
                // returned without BeginInit or EndInit.
                if (bitmapData.Length > 0)
                {
                    using (MemoryStream ms = new MemoryStream(bitmapData))
                    {
                        ms.Position = 0;
                        biImg.BeginInit();
                        biImg.StreamSource = ms;
                        // OnLoad makes EndInit read the whole stream at once. This is required
                        // because the using block disposes the MemoryStream straight after. Freeze
                        // then makes the image read-only and usable from other threads.
                        biImg.CacheOption = BitmapCacheOption.OnLoad;
                        biImg.CreateOptions = BitmapCreateOptions.None;
                        biImg.EndInit();
                        biImg.Freeze();
                    }
                }
                return biImg;
            }

            BitmapImage bmI = new BitmapImage();

            bmI.BeginInit();
            
            // RelativeOrAbsolute accepts both full and relative path strings, and the image is
            // then fetched from that location instead of from memory.
            bmI.UriSource = new Uri((string)values[0], UriKind.RelativeOrAbsolute);

            bmI.EndInit();

            return bmI;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
