using System.Reflection;
using VALLANOR.V4DriverCommonLib.Util;
using QPBEditor.Utility;

namespace QPBEditor.ViewModels.Windows
{
    [Obfuscation(Exclude = true)]
    internal class SecurePrintSettingsWindowViewModel : VALLANOR.V4DriverCommonLib.ViewModel.WindowViewModel
    {
        public const string WINDOW_ID = "QPB_SECURE_PRINT_SETTINGS_WINDOW";
        private readonly PropertyListViewModel _main;
        public BooleanProperty SecurePrintOnlyFlag { get; set; }
        public BooleanProperty PrintWithoutPasswordFlag { get; set; }

        public SecurePrintSettingsWindowViewModel(PropertyListViewModel main) : base(WINDOW_ID)
        {
            if (null != main)
            {
                _main = main;
                // Clones keep the dialog's edits away from the main list until Save; Cancel leaves
                // the main list as it was.
                SecurePrintOnlyFlag = main.GetProperty("SecurePrintOnly_Flag").Clone() as BooleanProperty;
                SecurePrintOnlyFlag.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_SECURE_PRINT_ONLY");
                PrintWithoutPasswordFlag = main.GetProperty("PrintWithoutPassword_Flag").Clone() as BooleanProperty;
                PrintWithoutPasswordFlag.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PRINT_WITHOUT_PASSWORD_ALLOW");

                // Added for displaying different buttons when PrintWithoutPassword checkbox is checked
                Property pwp = main.GetProperty("PrintWithoutPassword_Flag");
                // The plain bool defaults to false when the flag is missing or not a
                // BooleanProperty, so the "not" companion then starts true.
                if (pwp != null && pwp is BooleanProperty)
                {
                    isPrintWithoutPassword = (pwp.Clone() as BooleanProperty).Checked;
                }

                // Kept as a separate inverse so the view can bind each button set to its own bool;
                // it is set here and in Default, and the radio group keeps the two in step otherwise.
                notIsPrintWithoutPassword = !isPrintWithoutPassword;
            }
        }

        public bool isPrintWithoutPassword { get; set; }
        public bool notIsPrintWithoutPassword { get; set; }

        /// <summary>
        /// The bound bool is written into the cloned flag first, so the value copied back to the
        /// main list reflects the button choice rather than the clone's original state.
        /// </summary>
        public override void Save()
        {
            // Added for displaying different buttons when PrintWithoutPassword checkbox is checked
            PrintWithoutPasswordFlag.Checked = isPrintWithoutPassword;

            _main.CopyFromProperty(SecurePrintOnlyFlag);
            _main.CopyFromProperty(PrintWithoutPasswordFlag);
            Close();
        }

        /// <summary>
        /// Resets the cloned flags and the bound bools; nothing reaches the main list until Save.
        /// </summary>
        public override void Default()
        {
            SecurePrintOnlyFlag.Checked = false;
            PrintWithoutPasswordFlag.Checked = true;
            isPrintWithoutPassword = PrintWithoutPasswordFlag.Checked;
            notIsPrintWithoutPassword = !isPrintWithoutPassword;
            OnPropertyChanged("isPrintWithoutPassword");
            OnPropertyChanged("notIsPrintWithoutPassword");
        }

        public string SecurePrintSettingsWindowTitle { get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_SECUREPRINTONLY_SETTINGS"); } }
        public string PrintWithoutPassword { get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PRINT_WITHOUT_PASSWORD"); } }
        public string PrintWithoutPasswordRestrict { get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PRINT_WITHOUT_PASSWORD_RESTRICT"); } }
        public string SecurePrintOnlyMessage { get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_SECUREPRINTONLY_MESSAGE"); } }
    }
}
