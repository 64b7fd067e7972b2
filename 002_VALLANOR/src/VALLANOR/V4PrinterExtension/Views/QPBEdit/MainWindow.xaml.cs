/*
 * Code-behind for the quick-preset editor window, which is opened for a printer extension request.
 * The constructor reads a target centre point from PrintHelper's init settings and builds the view
 * model from the extension context. It sets the DataContext before InitializeComponent so bindings
 * resolve on the first load. It then shows or hides feature controls according to the customize
 * settings. Save validates the passphrase, then waits for the properties to be saved before
 * closing. Every close, whether saved, cancelled or invalid, cancels PEEventArgs.Request in the
 * Closed handler. On load the window is centred on the supplied point, or on the primary screen
 * when a value does not parse.
 */
using System;
using System.Windows;
using QPBEditor.ViewModels;
using QPBEditor.Utility;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.PrinterExtensionLibrary.Types;
using VALLANOR.PrinterExtensionLibrary;
using System.Windows.Markup;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using QPBEditor.Views;
using Microsoft.Win32;

namespace VALLANOR.V4PrinterExtension.Views.QPBEdit
{
    public partial class QPBEditorWindow : ViewModelCancellableWindowQPB
    {
        public PrinterExtensionEventArgs PEEventArgs { get; set; }

        public string PETopMid { get; set; }
        public string PELeftMid { get; set; }
        public QPBEditorWindow(object context)
        {
            PETopMid = PrintHelper.GetInstance().QpbEditorInitSettings.MidTop;
            PELeftMid = PrintHelper.GetInstance().QpbEditorInitSettings.MidLeft;
            // The window registers itself with the PrintHelper singleton before the view model is
            // created.
            PrintHelper.GetInstance().MainWindow = this;
            qpbVM = new QPBEditWindowViewModel(this, context as IPrinterExtensionContext);
            if (!qpbVM.IsValid)
            {
                // Close() is deferred until the window has loaded, so the remaining setup steps
                // still run first.
                Loaded += (s, e) => Close();
            }
            DataContext = qpbVM;
            Closed += QPBEditorWindow_Closed;
            InitializeComponent();
            // This must come after InitializeComponent, because it sets properties on named
            // elements that InitializeComponent creates.
            SetVisibility();
       }

        private void QPBEditorWindow_Closed(object sender, EventArgs e)
        {
            // The request is cancelled with code 1 on every close path, including after a
            // successful save.
            PEEventArgs.Request.Cancel(1, "User canceled the operation");
        }

        private async void Save_Click(object sender, RoutedEventArgs e)
        {
            // When the passphrase check fails, nothing is saved and the window stays open.
            if (qpbVM.ConfigureTab.CheckPassphraseIsValid())
            {
                // Awaiting the save means Close, and the cancel sent from the Closed handler,
                // happen only after the properties have been written.
                await qpbVM.SaveProperties();

                Close();
            }
        }


        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public QPBEditWindowViewModel qpbVM {set;get;}

        public void SetVisibility()
        {
            try
            {
                // Each feature flag below is compared to "Disable" without regard to case; any
                // other value shows the control.
                V4DriverCommonLib.Model.Schema.QPBEditorCustomizeSettings QPBSetting = QPBUtils.GetCustomizeSettings(qpbVM.GetPropertyList());

                // passphrase
                if (QPBSetting.EncryptionPassphrase.Equals("Disable", StringComparison.OrdinalIgnoreCase))
                {                     
                    // The passphrase controls use Hidden, which keeps their layout space. The
                    // other features use Collapsed, which removes theirs.
                    PassphraseCheckBox.Visibility = Visibility.Hidden;
                    PassphrasePasswordBox.Visibility = Visibility.Hidden;                     
                }
                else
                {                       
                    PassphraseCheckBox.Visibility = Visibility.Visible;
                    PassphrasePasswordBox.Visibility = Visibility.Visible;                     
                }

                // Set Name by User
                if (QPBSetting.SetPaperNameByUser.Equals("Disable", StringComparison.OrdinalIgnoreCase))
                {
                    SetPaperButton.Visibility = Visibility.Collapsed; 
                }
                else
                {
                    SetPaperButton.Visibility = Visibility.Visible; 
                }

                // Paper Tray
                if (QPBSetting.PaperTrayInformation.Equals("Disable", StringComparison.OrdinalIgnoreCase))
                {
                    PaperTrayInformationGrid.Visibility = Visibility.Collapsed;
                    PaperTrayButton.Visibility = Visibility.Collapsed;
                }
                else
                {
                    PaperTrayInformationGrid.Visibility = Visibility.Visible;
                    PaperTrayButton.Visibility = Visibility.Visible;
                }

                // Authentication
                if (QPBSetting.AuthenticationSettings.Equals("Disable", StringComparison.OrdinalIgnoreCase))
                {
                    AuthenticationButton.Visibility = Visibility.Collapsed;
                }
                else
                {
                    AuthenticationButton.Visibility = Visibility.Visible;
                }

                // Secure Print
                if (QPBSetting.SecurePrintSettings.Equals("Disable", StringComparison.OrdinalIgnoreCase))
                {
                    SecurePrintButton.Visibility = Visibility.Collapsed;
                }
                else
                {
                    SecurePrintButton.Visibility = Visibility.Visible;
                }

                // Title
                this.Title = ServiceLocator.Default.GetService<V4DriverCommonLib.Util.ILocalizedStringLookup>().GetString("LABEL_QPBEDITOR");
                
            }
            catch
            {
                // all setting visibility = hidden
                PassphraseCheckBox.Visibility = Visibility.Hidden;
                // Any exception above, including a null setting string reaching Equals, ends up
                // here. Every feature control is then hidden and the title is left unset.
                PassphrasePasswordBox.Visibility = Visibility.Hidden;
                 
                SetPaperButton.Visibility = Visibility.Hidden;
                PaperTrayInformationGrid.Visibility = Visibility.Hidden;
                PaperTrayButton.Visibility = Visibility.Hidden;
                AuthenticationButton.Visibility = Visibility.Hidden;
                SecurePrintButton.Visibility = Visibility.Hidden;
            }
        }

        // Move QPB editor to 'MID'
        private void ViewModelCancellableWindow_Loaded(object sender, RoutedEventArgs e)
        { 
            // check if the QPB editor needs to be moved
            if (!String.IsNullOrEmpty(PETopMid) && !String.IsNullOrEmpty(PELeftMid))
            { 
                double ParsedTopMid;
                double ParsedLeftMid;

                // The parsed centre is turned into a top-left corner. Example: MidTop "600" with a
                // Height of 400 gives a Top of 400, and a value that does not parse falls back to
                // half the primary screen height.
                if (double.TryParse(PETopMid, out ParsedTopMid))
                    ParsedTopMid = ParsedTopMid - (this.Height / 2);
                else
                    ParsedTopMid = System.Windows.SystemParameters.PrimaryScreenHeight / 2 - (this.Height / 2);

                if (double.TryParse(PELeftMid, out ParsedLeftMid))
                    ParsedLeftMid = ParsedLeftMid - (this.Width / 2);
                else
                    ParsedLeftMid = System.Windows.SystemParameters.PrimaryScreenWidth / 2 - (this.Width / 2);

                Top = ParsedTopMid;
                Left = ParsedLeftMid;
            }

            // This runs whether or not a centre point was supplied, and it runs after the Top and
            // Left adjustment above.
            currentScreen = GetCurrentScreen();
            MoveToScreenCenter(currentScreen);
        }
    }
}
