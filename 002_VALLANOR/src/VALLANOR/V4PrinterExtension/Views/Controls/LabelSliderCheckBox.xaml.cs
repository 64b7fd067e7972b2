/*
 * On load, measures the bound Feature's DisplayName in the Label's font. It turns the Feature's
 * label tooltip on when the text is wider than the Label's rendered width and off otherwise, so
 * only text that does not fit gets a tooltip.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// LabelSliderCheckBox.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelSliderCheckBox : UserControl
    {
        public LabelSliderCheckBox()
        {
            InitializeComponent();
        }

        private void LabelSliderCheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            Typeface typeface = new Typeface(Label.FontFamily, Label.FontStyle, Label.FontWeight, Label.FontStretch);
            // With a DataContext that is not a Feature, the text is still measured but no flag is
            // set.
            Feature data = Label.DataContext as Feature;
            string displayText = "";
            if (data != null && data.DisplayName != null)
            {
                displayText = data.DisplayName;
            }
            else
            {
                displayText = "";
            }
            FormattedText formattedText = new FormattedText(
                displayText,
                Thread.CurrentThread.CurrentCulture,
                Label.FlowDirection,
                typeface,
                Label.FontSize,
                Label.Foreground);
            if (data != null)
            {
                // The comparison is made once at load against ActualWidth; this code does not
                // re-measure after later resizes.
                if (formattedText.Width > Label.ActualWidth)
                {
                    data.IsLabelTooltipVisible = true;
                }
                else
                {
                    data.IsLabelTooltipVisible = false;
                }
            }
        }
    }
}
