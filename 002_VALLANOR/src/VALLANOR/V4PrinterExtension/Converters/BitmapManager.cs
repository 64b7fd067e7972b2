/*
 * Loads images from application resource URIs and keeps one BitmapImage per exact URI string in a
 * static dictionary, so every later request for the same string returns the same instance.
 * GetBitmap looks in the dictionary first and only on a miss calls GetBitmapImageFromUri, then
 * stores the result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows;

namespace VALLANOR.V4PrinterExtension.Converters
{
    public static class BitmapManager
    {
        private static Dictionary<string, BitmapImage> _bitmapCache = new Dictionary<string, BitmapImage>();

        /// <summary>
        /// Gets the bitmap.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <returns></returns>
        public static BitmapImage GetBitmap(string uri)
        {
            BitmapImage bitmap = null;

            if (_bitmapCache.TryGetValue(uri, out bitmap))
            {
                return bitmap;
            }

            bitmap = GetBitmapImageFromUri(uri);

            _bitmapCache.Add(uri, bitmap);
            return bitmap;
        }        

        private static BitmapImage GetBitmapImageFromUri(string uri)
        {
            var strmResourceInfo = Application.GetResourceStream(new Uri(uri));
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.StreamSource = strmResourceInfo.Stream;
            // OnLoad decodes the whole resource stream during EndInit, so the cached image does
            // not need the stream afterwards.
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
            bitmap.EndInit();
            return bitmap;
        }        
    }
}
