/*
 * Builds the duplex setting's view model and adds the booklet "On" option to the duplex option
 * list, so one duplex control also drives the booklet and maintain-original-size settings. Invoke
 * runs InitViewModel first, which fetches the three settings from the current print settings,
 * merges the option and subscribes to the duplex setting's PropertyChanged. DuplexSettingChanged
 * then turns each new duplex choice into booklet and maintain-original-size values, comparing it
 * against previouslySelectedOption, and recomputes whether the maintain-original-size sub-feature
 * is shown. The visibility setter runs a registered animation only when the value actually changes
 * and the manager allows animation.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public class DuplexSettingViewModel4 : SettingViewModel
    {
        #region fields
        /// <summary>
        /// Public backing field for ButtonIsEnabled; writing it directly skips the change
        /// notification the property raises.
        /// </summary>
        public bool _ButtonIsEnabled = false;

        #endregion

        /// <summary>
        /// DuplexSetting
        /// </summary>
        public PrinterSetting DuplexSetting { get; set; }


        /// <summary>
        /// BookletSetting
        /// </summary>
        public Feature BookletSetting { get; set; }


        private bool _isMaintainOriginalSizeVisible;

        /// <summary>
        /// Maintain Original Size setting object
        /// </summary>
        public PrinterSetting MaintainOriginalSizeSetting { get; set; }

        /// <summary>
        /// Option name of the duplex feature as last handled, so DuplexSettingChanged only rewrites
        /// booklet values when the selection really moves and repeated notifications leave them
        /// alone.
        /// </summary>
        private string previouslySelectedOption;

        public string ButtonDisplayName { get; set; }

        public bool ButtonIsEnabled
        {
            get 
            {
                return _ButtonIsEnabled;
            }
            set
            {
                if (_ButtonIsEnabled != value)
                {
                    _ButtonIsEnabled = value;

                    OnPropertyChanged("ButtonIsEnabled");
                }
            }
        }

        public bool IsMaintainOriginalSizeVisible
        {
            get
            {
                return _isMaintainOriginalSizeVisible;
            }
            set
            {
                // Records whether the value changes before it is overwritten; OnPropertyChanged
                // still fires on every set, but the animation runs only on a real change.
                callaction = (_isMaintainOriginalSizeVisible != value);

                _isMaintainOriginalSizeVisible = value;
                OnPropertyChanged("IsMaintainOriginalSizeVisible");
                if (maintainOriginalSizeAction != null && callaction)
                {
                    if (PrintSettingsManager.GetInstance().AllowAnimation)
                        maintainOriginalSizeAction.Invoke();
                }
            }
        }
        bool callaction;
        private Action maintainOriginalSizeAction;
        /// <summary>
        /// Stores a single callback, replacing any earlier one.
        /// </summary>
        public void SetActionForMaintainOriginalSize(Action animation)
        {
            maintainOriginalSizeAction = animation;
        }

        /// <summary>
        /// update the visibility of the sub features
        /// </summary>
        private void UpdateSubFeaturesVisiblity()
        {
            // The sub-feature shows only when booklet exists and is set to On, and the maintain
            // setting exists, is available and is visible; for example, booklet On with
            // MaintainOriginalSizeSetting.IsAvailable false gives false.
            if (BookletSetting == null)
            {
                IsMaintainOriginalSizeVisible = false;
                return;
            }

            bool bookletSelected = BookletSetting.CurrentlySelectedOption.OptionName == "ns0000:On";

            IsMaintainOriginalSizeVisible = (MaintainOriginalSizeSetting != null) && (bookletSelected) &&
                MaintainOriginalSizeSetting.IsAvailable && MaintainOriginalSizeSetting.IsVisible;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public DuplexSettingViewModel4()
        {
        }

        /// <summary>
        /// Init view model.
        /// </summary>
        public override void Invoke()
        {
            // InitViewModel runs first so the settings and DisplayName are filled in before the
            // base class Invoke runs.
            InitViewModel();
            base.Invoke();
        }

        /// <summary>
        /// Init view model
        /// </summary>
        private void InitViewModel()
        {
            VALLANOR.V4DriverCommonLib.Util.PrinterSettingDictionary SettingList = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;

            DuplexSetting = SettingList["psk:JobDuplexAllDocumentsContiguously"];

            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:JobDuplexAllDocumentsContiguously"));

            // 1st Layer Setting - "Layout" button
            ButtonDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobLayout_Button");
            // The "as" cast yields null when the entry is not a Feature, and that skips the merge
            // block below.
            BookletSetting = SettingList["ns0000:JobBooklet"] as Feature;
            IsVisible = true;
            // The button starts disabled, and canOpenBookletSettings returns false, so the command
            // never enables it.
            ButtonIsEnabled = false;

            // Sub Feature setting - "Maintain Original Size"
            SettingViewModelFactory.GetInstance().CreateViewModel("MaintainOriginalSizeUIType1", "ns0000:JobMaintainOrgSize");
            MaintainOriginalSizeSetting = SettingList["ns0000:JobMaintainOrgSize"];

            // Without both settings available, nothing is merged, no handler is attached and
            // visibility is never computed, so IsMaintainOriginalSizeVisible keeps its default
            // false.
            if (DuplexSetting != null && DuplexSetting.IsAvailable &&
                BookletSetting != null && BookletSetting.IsAvailable)
            {
                // The duplex value is read before the booklet option is added or selected, so it
                // reflects the plain duplex choice.
                string duplexName = DuplexSetting.GetCurrentValue().ToString();

                Feature duplexFeature = DuplexSetting as Feature;
                Option bookletOnOption;
                if (duplexFeature != null)
                {
                    // The same Option object from the booklet list is added to the duplex list, so
                    // it appears there as an extra duplex choice.
                    bookletOnOption = BookletSetting.OptionList.Find(p => p.OptionName == "ns0000:On");

                    if (bookletOnOption != null)
                        duplexFeature.AddOption(bookletOnOption);

                    // When booklet is already On and duplex is two-sided, the duplex selection
                    // moves to the booklet On option so the merged control shows booklet.
                    if (BookletSetting.CurrentlySelectedOption == bookletOnOption)
                    {
                        if (duplexName == "psk:TwoSidedLongEdge" ||
                            duplexName == "psk:TwoSidedShortEdge")
                        {
                            // maintain Layout selection "ON" based on Duplex selection
                            duplexFeature.SetCurrentOption("ns0000:On");
                        }
                    }
                    // Seeds the comparison value so the first change event is measured against the
                    // state left here.
                    previouslySelectedOption = duplexFeature.CurrentlySelectedOption.OptionName;
                }

                DuplexSetting.PropertyChanged += new PropertyChangedEventHandler(DuplexSettingChanged);

                // Icon conditions are built after the booklet option is added, so it is covered as
                // well.
                FeatureOptionIconPathLoader.MakeFeatureIconConditions(DuplexSetting as Feature);
                (DuplexSetting as Feature).UpdateImagePaths();

                SecondLayerItems = new List<string> { "ns0000:JobBooklet" };

                UpdateSubFeaturesVisiblity();
            }
        }

        private void DuplexSettingChanged(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            Feature settingFeature = (Feature)sender;

            // Example: duplex moves from psk:TwoSidedLongEdge to ns0000:On, which matches none of
            // the three names, so booklet and maintain-original-size are set On and
            // previouslySelectedOption becomes ns0000:On; choosing psk:OneSided afterwards sets
            // both Off.
            if(settingFeature.Name == "ns0000:JobBooklet" ||
                settingFeature.Name == "psk:JobDuplexAllDocumentsContiguously")
            {
                if (DuplexSetting != null && DuplexSetting.IsAvailable)
                {
                    string duplexSelected = (DuplexSetting as Feature).CurrentlySelectedOption.OptionName;

                    if (duplexSelected != previouslySelectedOption)
                    {
                        // Any selected option other than these three duplex names counts as
                        // booklet.
                        if (duplexSelected == "psk:OneSided"
                            || duplexSelected == "psk:TwoSidedShortEdge"
                            || duplexSelected == "psk:TwoSidedLongEdge")
                        {
                            BookletSetting.SetCurrentOption("ns0000:Off");
                            MaintainOriginalSizeSetting.SetCurrentValue("ns0000:Off");
                        }
                        else
                        {
                            BookletSetting.SetCurrentOption("ns0000:On");
                            MaintainOriginalSizeSetting.SetCurrentValue("ns0000:On");
                        }
                        previouslySelectedOption = duplexSelected;
                    }
                    
                    (OpenBookletSettings as DelegateCommand).RaiseCanExecuteChanged();
                }
            }

            // Visibility is recomputed on every notification, including those for other setting
            // names.
            UpdateSubFeaturesVisiblity();
        }

        private bool canOpenBookletSettings()
        {
            return false;  //disabling "layout.." button
        }

        #region commands
#region OpenBookletSettings command
        DelegateCommand _openBookletSettings;
        public ICommand OpenBookletSettings
        {
            get
            {
                if (_openBookletSettings == null)
                {
                    // Created once on first read; CanExecute is bound to canOpenBookletSettings.
                    _openBookletSettings = new DelegateCommand(o => canOpenBookletSettings(), o => OpenBookletSettingsExecute());
                }
                return _openBookletSettings;
            }
        }

        private void OpenBookletSettingsExecute()
        {
            WindowViewModelStackController.Current.Push(WindowViewModelFactory.GetWindowViewModel(this, "Booklet", null), true);
        }
#endregion
        #endregion
    }
}
