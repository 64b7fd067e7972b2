/*
 * Turns text setting values into WPF font, colour, alignment and angle values for text drawn on a
 * page. Each Get method stores its result in the matching Set property and returns it, so each
 * property holds the result of the last call to its method. Unknown or empty inputs fall back to a
 * fixed default instead of failing, except that GetFontSize converts any non-empty text.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace VALLANOR.V4PrinterExtension.Utility
{
    public class PerPageSettingsUtility
    {
        public FontStyle SetFontStyle { get; set; }
        public FontWeight SetFontWeight { get; set; }
        public SolidColorBrush SetFontColor { get; set; }
        public double SetFontSize { get; set; }
        public double SetAngle { get; set; }
        public FontFamily SetFontFamily { get; set; }
        public HorizontalAlignment SetVertical { get; set; }
        public VerticalAlignment SetHorizontal { get; set; }

        /// <summary>
        /// Vertical setting names yield a HorizontalAlignment: "Top" gives Left, "Bottom" gives
        /// Right, and anything else, the prefixed Center included, gives Center.
        /// </summary>
        public HorizontalAlignment GetVertical(String VerticalSetting)
        {
            switch (VerticalSetting)
            {
                case "Top":
                    SetVertical = HorizontalAlignment.Left;
                    break;
                case "Bottom":
                    SetVertical = HorizontalAlignment.Right;
                    break;
                case "ns0000:Center":
                    SetVertical = HorizontalAlignment.Center;
                    break;
                default:
                    SetVertical = HorizontalAlignment.Center;
                    break;
            }
            return SetVertical;
        }

        /// <summary>
        /// Horizontal setting names yield a VerticalAlignment: "Right" gives Top, "Left" gives
        /// Bottom, and anything else gives Center.
        /// </summary>
        public VerticalAlignment GetHorizontal(String HorizontalSetting)
        {
            switch (HorizontalSetting)
            {
                case "Right":
                    SetHorizontal = VerticalAlignment.Top;
                    break;
                case "Left":
                    SetHorizontal = VerticalAlignment.Bottom;
                    break;
                case "ns0000:Center":
                    SetHorizontal = VerticalAlignment.Center;
                    break;
                default:
                    SetHorizontal = VerticalAlignment.Center;
                    break;
            }
            return SetHorizontal;
        }

        /// <summary>
        /// Only "Flipped" gives -90 degrees; "Normal" and every other value give 90.
        /// </summary>
        public double GetAngle(String OrientationSetting)
        {
            switch (OrientationSetting)
            {
                case "Normal":
                    SetAngle = 90;
                    break;
                case "Flipped":
                    SetAngle = -90;
                    break;
                default:
                    SetAngle = 90;
                    break;
            }
            return SetAngle;
        }

        /// <summary>
        /// "Bold Italic" sets only the italic style here; its bold part comes from GetFontWeight,
        /// so both methods must be applied to render it.
        /// </summary>
        public FontStyle GetFontStyles(String StyleSetting)
        {
            switch (StyleSetting)
            {
                case "Italic":
                    SetFontStyle = FontStyles.Italic;
                    break;
                case "Bold Italic":
                    SetFontStyle = FontStyles.Italic;
                    break;
                default:
                    SetFontStyle = FontStyles.Normal;
                    break;
            }
            return SetFontStyle;
        }

        /// <summary>
        /// "Italic" alone gives Normal weight; only "Bold" and "Bold Italic" give Bold.
        /// </summary>
        public FontWeight GetFontWeight(String StyleSetting)
        {
            switch (StyleSetting)
            {
                case "Bold":
                    SetFontWeight = FontWeights.Bold;
                    break;
                case "Bold Italic":
                    SetFontWeight = FontWeights.Bold;
                    break;
                default:
                    SetFontWeight = FontWeights.Normal;
                    break;
            }
            return SetFontWeight;
        }

        /// <summary>
        /// Matching is case-sensitive, so e.g. "blue" or an unlisted colour falls back to black.
        /// </summary>
        public SolidColorBrush GetColor(String ColorSetting)
        {
            switch (ColorSetting)
            {
                case "Black":
                    SetFontColor = Brushes.Black;
                    break;
                case "Blue":
                    SetFontColor = Brushes.Blue;
                    break;
                case "Cyan":
                    SetFontColor = Brushes.Cyan;
                    break;
                case "Gray":
                    SetFontColor = Brushes.Gray;
                    break;
                case "Green":
                    SetFontColor = Brushes.Green;
                    break;
                case "Lime":
                    SetFontColor = Brushes.Lime;
                    break;
                case "Magenta":
                    SetFontColor = Brushes.Magenta;
                    break;
                case "Maroon":
                    SetFontColor = Brushes.Maroon;
                    break;
                case "Navy":
                    SetFontColor = Brushes.Navy;
                    break;
                case "Olive":
                    SetFontColor = Brushes.Olive;
                    break;
                case "Purple":
                    SetFontColor = Brushes.Purple;
                    break;
                case "Red":
                    SetFontColor = Brushes.Red;
                    break;
                case "Silver":
                    SetFontColor = Brushes.Silver;
                    break;
                case "Teal":
                    SetFontColor = Brushes.Teal;
                    break;
                case "Yellow":
                    SetFontColor = Brushes.Yellow;
                    break;
                default:
                    SetFontColor = Brushes.Black;
                    break;
            }
            return SetFontColor;
        }

        public double GetFontSize(String Size)
        {
            // An empty string keeps the default of 12.
            SetFontSize = 12;
            if (Size != "")
            {
                SetFontSize = Convert.ToDouble(Size);
            }
            return SetFontSize;
        }

        public FontFamily GetFontFamily(String FontNameSetting)
        {
            // An empty name keeps Arial.
            SetFontFamily = new FontFamily("Arial");
            if (FontNameSetting != "")
            {
                // Every "ns0000:" occurrence is removed before the remainder is used as the family
                // name.
                SetFontFamily = new FontFamily(FontNameSetting.Replace("ns0000:", ""));
            }
            return SetFontFamily;
        }
    }
}
