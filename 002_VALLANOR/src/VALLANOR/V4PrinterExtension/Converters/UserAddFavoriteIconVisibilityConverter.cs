/*
 * Decides whether the icon for a user-added favorite is shown, using the same mode rules as the
 * sharing icon. "ForceCollapseMode" collapses it, and "HiddenMode" makes the not-shown state
 * Hidden instead of Collapsed. The icon is visible when values[1], read as a string, avoids the
 * "DefaultFS" and "UntitledFS" markers.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VALLANOR.V4PrinterExtension.Converters
{
    public class UserAddFavoriteIconVisibilityConverter : IMultiValueConverter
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

            // Only "HiddenMode" turns the not-shown result into Hidden. Every other mode string
            // leaves it Collapsed.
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

            if (values[1] != null && CheckUserAddFavorite(values[1].ToString()))
            {
                return Visibility.Visible;
            }
            else
            {
                // A null values[1] also lands here, so it behaves like a default or untitled ID.
                return nonComputerNameVisibility;
            }
        }

        /// <summary>
        /// Tests for the substrings anywhere in the ID, case-sensitively. "MyDefaultFS2" returns
        /// false, while "defaultfs" and "Office" return true.
        /// </summary>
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
