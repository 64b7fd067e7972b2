/*
 * Backs the settings tab. It exposes localized labels, two authentication flags, and commands that
 * open sub-dialogs on the window stack. PopulateSettingsTabViewModel stores the property list that
 * those commands hand to their dialogs, so it needs to run before any of the settings commands are
 * used.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.View;
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4PrinterExtension.Views.QPBEdit;
using QPBEditor.Utility;
using QPBEditor.ViewModels.Windows;
using QPBEditor.Views.Windows;
using System.Reflection;

namespace QPBEditor.ViewModels
{
    [Obfuscation(Exclude = true)]
    public class SettingsTabViewModel : ViewModelBase
    {
        // backing fields
        private BooleanProperty _verifyBeforePrintingFlag;
        private BooleanProperty _popupAuthenticationDialogFlag;
        private DelegateCommand _openAuthSettingsWindowCommand;
        private DelegateCommand _openSecurePrintSettingsWindowCommand;
        private DelegateCommand _openWakeOnLANSettingsCommand;
        private DelegateCommand _openAboutCommand;
        /// <summary>
        /// The list handed to each settings dialog; it is the same list the main window saves.
        /// </summary>
        private PropertyListViewModel _propertyList;


        #region "constructor"
        /// <summary>
        /// Each command lambda reads _propertyList when it runs, not when it is created. A dialog
        /// therefore gets whatever list was last stored by PopulateSettingsTabViewModel.
        /// </summary>
        public SettingsTabViewModel()
        {
            _openAuthSettingsWindowCommand = new DelegateCommand(obj =>
            {
                WindowViewModelStackController.Current.Push(new AuthenticationSettingsWindowViewModel(_propertyList), new WPFWindowWrapper(new AuthenticationSettingsWindow()));
            });

            _openSecurePrintSettingsWindowCommand = new DelegateCommand(obj =>
            {
                WindowViewModelStackController.Current.Push(new SecurePrintSettingsWindowViewModel(_propertyList), new WPFWindowWrapper(new SecurePrintSettingsWindow()));
            });

            _openWakeOnLANSettingsCommand = new DelegateCommand(obj =>
            {
                WindowViewModelStackController.Current.Push(new WakeOnLanWindowViewModel(_propertyList), new WPFWindowWrapper(new WakeOnLanWindow()));
            });

            _openAboutCommand = new DelegateCommand(obj =>
            {
                // The About dialog takes no property list, so it does not depend on
                // PopulateSettingsTabViewModel having run.
                WindowViewModelStackController.Current.Push(new AboutWindowViewModel(), new WPFWindowWrapper(new AboutWindow()));
            });
        }
        #endregion

        /// <summary>
        /// Always stores the list for the commands. The two flag properties are bound only when
        /// IsSmall is true; otherwise they keep their previous values, which are null on a new
        /// instance.
        /// </summary>
        public void PopulateSettingsTabViewModel(PropertyListViewModel properties)
        {
            _propertyList = properties;
            if (IsSmall)
            {
                // The cast gives the flag the same BooleanProperty object held in the list, so
                // toggling it in the tab changes the value that gets saved.
                VerifyBeforePrintingFlag = properties.GetProperty("VerifyBeforePrinting_Flag") as BooleanProperty;
                // The stored display name is overwritten with the localized label for this tab.
                VerifyBeforePrintingFlag.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_VERIFY_AUTHENTICATION_SETTINGS_BEFORE_PRINTING");

                PopupAuthenticationDialogFlag = properties.GetProperty("PopupAuthenticationDialog_Flag") as BooleanProperty;
                PopupAuthenticationDialogFlag.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_POPUP_AUTHENTICATION_DIALOG_WHEN_PRINTING");

            }
        }

        /// <summary>
        /// The change notification fires only when a different object is assigned, not when the
        /// flag's own value changes.
        /// </summary>
        public BooleanProperty VerifyBeforePrintingFlag
        {
            get { return _verifyBeforePrintingFlag; }
            set
            {
                if (_verifyBeforePrintingFlag != value)
                {
                    _verifyBeforePrintingFlag = value;
                    OnPropertyChanged("VerifyBeforePrintingFlag");
                }
            }
        }

        public BooleanProperty PopupAuthenticationDialogFlag
        {
            get { return _popupAuthenticationDialogFlag; }
            set
            {
                if (_popupAuthenticationDialogFlag != value)
                {
                    _popupAuthenticationDialogFlag = value;
                    OnPropertyChanged("PopupAuthenticationDialogFlag");
                }
            }
        }


        public bool IsLarge { get; set; }
        public bool IsSmall { get; set; }

        /// <summary>
        /// These label getters look up the string on every read, so they follow the lookup service
        /// registered at startup rather than a cached copy.
        /// </summary>
        public string DisplayConstraintMessageLabel
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DISPLAY_CONSTRAINT_MESSAGE");
            }
        }

        public string DisplayPrintServerPropLabel
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DISPLAY_PRINT_SERVER_PROP");
            }
        }

        public string DisplayOutputMethodLabel
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DISPLAY_OUTPUT_METHOD");
            }
        }

        public string DisplayShareOverlayFilesLabel
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DISPLAY_SHARE_OVERLAY_FILES");
            }
        }

        public string SharedFolderSettingsTitle
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_SHARED_FOLDER_SETTINGS");
            }
        }

        public string AuthenticationSettingsTitle
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_AUTHENTICATION_SETTINGS");
            }
        }

        public string SecurePrintSettingsTitle
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_SECURE_PRINT_SETTINGS");
            }
        }

        public string AboutTitle
        {
            get
            {
                // The ellipsis is added after lookup, so the localized string itself does not
                // carry it.
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_ABOUT_TITLE") + "...";
            }
        }
        public string MyTabSettingsTitle
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_MY_TAB_SETTINGS");
            }
        }

        public string WakeOnLanSettingsTitle
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_WAKE_ON_LAN_SETTINGS");
            }
        }

        public DelegateCommand OpenAuthSettingsWindowCommand { get { return _openAuthSettingsWindowCommand; } }
        public DelegateCommand OpenSecurePrintSettingsWindowCommand { get { return _openSecurePrintSettingsWindowCommand; } }
        public DelegateCommand OpenWakeOnLANSettingsCommand { get { return _openWakeOnLANSettingsCommand; } }
        public DelegateCommand OpenAboutCommand { get { return _openAboutCommand; } }

    }
}
