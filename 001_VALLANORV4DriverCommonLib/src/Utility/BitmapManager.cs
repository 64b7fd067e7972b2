using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;

namespace VALLANOR.V4DriverCommonLib.Utility
{
    /// <summary>
    /// Static class for retrieving and caching bitmaps
    /// </summary>
    public static class BitmapManager
    {
        /// <summary>
        /// Cache keyed by the exact URI string, so two spellings of the same resource are loaded
        /// and stored separately. Entries are never removed, and the shared instance is handed to
        /// every caller.
        /// </summary>
        private static Dictionary<string, BitmapImage> _bitmapCache = new Dictionary<string, BitmapImage>();

        /// <summary>
        /// Load a BitmapImage.
        /// If the BitmapImage is loaded from the same URI and has previously been loaded with this method then 
        /// it returns the cached BitmapImage instance.
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static BitmapImage GetBitmap(string uri)
        {
            BitmapImage cachedBitmap = null;
            // A hit returns the same BitmapImage object as earlier calls, so callers must not
            // modify it.
            if (_bitmapCache.TryGetValue(uri, out cachedBitmap))
            {
                return cachedBitmap;
            }

            cachedBitmap = GetBitmapImageFromUri(uri);
            // Add throws on a duplicate key, so two threads that both miss on the same URI can
            // fail here; the dictionary is not locked.
            _bitmapCache.Add(uri, cachedBitmap);
            return cachedBitmap;
        }

        /// <summary>
        /// Returns a BitmapImage stream from the resource.
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        private static BitmapImage GetBitmapImageFromUri(string uri)
        {
            // Expects an absolute pack URI; a relative string makes the Uri constructor throw.
            var streamInfo = Application.GetResourceStream(new Uri(uri));
            
            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = streamInfo.Stream;
            // OnLoad decodes the whole image during EndInit, so the resource stream is no longer
            // needed once this method returns.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
            bitmapImage.EndInit();
            return bitmapImage;
        }
    }

}
