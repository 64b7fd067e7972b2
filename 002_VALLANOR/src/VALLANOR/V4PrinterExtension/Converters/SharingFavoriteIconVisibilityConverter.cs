/*
 * Decides whether a favorite's sharing icon is shown, from a mode string in values[0] and a
 * nullable bool in values[1]. "ForceCollapseMode" always collapses the icon. Otherwise a true flag
 * shows it. A false flag hides it when the mode is "HiddenMode", which keeps its layout space, and
 * collapses it for every other mode.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VALLANOR.V4PrinterExtension.Converters
{
    public class SharingFavoriteIconVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null)
            {
                return Visibility.Collapsed;
            }
            if (values[0] == null)
            {
                return Visibility.Collapsed;
            }
            if (values.Length < 2)
            {
                return Visibility.Collapsed;
            }

            // Collapsed is the default for any mode string other than "HiddenMode". For example,
            // mode "HiddenMode" with flag false gives Hidden, while mode "Normal" with flag false
            // gives Collapsed.
            Visibility nonComputerNameVisibility = Visibility.Collapsed;
            switch (values[0].ToString())
            {
                case "HiddenMode":
                    nonComputerNameVisibility = Visibility.Hidden;
                    break;
                case "ForceCollapseMode":
                    return Visibility.Collapsed;
            }

            //if the FavoriteSetting is HiddenMode it will be hidden
            //otherwise it will be collapsed.

            bool? isAllow = values[1] as bool?;
            
            // A null or non-bool values[1] becomes an empty bool? and is treated like false.
            if (isAllow.HasValue && isAllow.Value)
            {
                return Visibility.Visible;
            }
            else
            {
                return nonComputerNameVisibility;
            }
        }

        private bool CheckUserAddFavorite(string defaultFSID)
        {
            if(defaultFSID.Contains("DefaultFS")|| defaultFSID.Contains("UntitledFS"))
            {
                return false;
            }
            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
