/*
 * Three view models tie the print ticket's duplex setting to a booklet layout feature and keep the
 * two in step. Each Invoke runs InitViewModel before the base Invoke. InitViewModel reads features
 * from the shared settings dictionary of PrintSettingsManager, adds the booklet's on option to the
 * duplex feature's option list, and subscribes to duplex change events and to the collection's
 * constraints-completed event. When the duplex choice changes, the handlers switch the booklet
 * option off or on. In the first and third classes they also raise IsDuplexBookletConstrains, so
 * the next constraints pass sets the dependent sub-features and runs constraints again.
 * Sub-feature visibility is recomputed after each change and drives animation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Controls;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    #region "DuplexSettingViewModel" Class
    /// <summary>
    /// it uses for updating the Ticket Duplex Binding
    /// </summary>
    public class DuplexSettingViewModel : SettingViewModel
    {
        /// <summary>
        /// Backing field for IsVisibleCenterStapleFold, written only through the property so that
        /// change notification and animation fire; UpdateCenterStapleFoldVisiblity sets it true
        /// only for the ns0000:Bl4in1 booklet option with an available, visible staple fold
        /// feature.
        /// </summary>
        private bool _isVisibleCenterStapleFold = false;
        private bool _isSubFeatureVisible = false;
        /// <summary>
        /// Name of the duplex option seen at the last handled change; seeded in InitViewModel and
        /// shifted into previouslySelectedOption by DuplexSettingChanged.
        /// </summary>
        private string currSelectedOption;
        /// <summary>
        /// Duplex option name before the current one. It starts as null, which matches none of the
        /// three psk names, so the constraints handler may force the staple fold off on its first
        /// pass.
        /// </summary>
        private string previouslySelectedOption;
        /// <summary>
        /// Records whether the last assignment to IsVisibleCenterStapleFold changed the value, so
        /// IsSubFeatureVisible follows only on a real transition.
        /// </summary>
        private bool callaction = false;

        public DuplexSettingViewModel()
        {          
        }
        public PrinterSetting DuplexSetting { get; set; }
        public Feature BookletSetting { get; set; }
        public PrinterSetting CenterStapleFoldSetting { get; set; }
        public PrinterSetting DocumentCollateSetting { get; set; }
        /// <summary>
        /// Raised just before a handler changes the booklet option, so the following
        /// constraints-completed pass knows it must apply the sub-feature rules; that pass clears
        /// it again.
        /// </summary>
        public bool IsDuplexBookletConstrains { get; set; }

        public bool IsVisibleCenterStapleFold
        {
            get
            {
                return _isVisibleCenterStapleFold;
            }
            set
            {
                // Compared before the field is overwritten; assigning the same value still raises
                // PropertyChanged but leaves IsSubFeatureVisible alone.
                callaction = (_isVisibleCenterStapleFold != value);
                _isVisibleCenterStapleFold = value;
                OnPropertyChanged("IsVisibleCenterStapleFold");

                // With animation disallowed IsSubFeatureVisible keeps its old value, so the two
                // flags can differ until a later change while animation is allowed.
                if (callaction && PrintSettingsManager.GetInstance().AllowAnimation)
                {
                    IsSubFeatureVisible = _isVisibleCenterStapleFold;
                }
            }
        }

        /// <summary>
        /// Second visibility flag that follows IsVisibleCenterStapleFold only when the animation
        /// rule above lets it; its setter always notifies, even when the value does not change.
        /// </summary>
        public bool IsSubFeatureVisible
        {
            get
            {
                return _isSubFeatureVisible;
            }
            set
            {
                _isSubFeatureVisible = value;
                OnPropertyChanged("IsSubFeatureVisible");
            }
        }

        /// <summary>
        /// Returns false after hiding the staple fold when either the booklet or the staple fold
        /// feature is missing; callers use false to skip the rest of their work. Otherwise
        /// visibility needs all three: booklet option ns0000:Bl4in1, staple fold available, staple
        /// fold visible.
        /// </summary>
        private bool UpdateCenterStapleFoldVisiblity()
        {
            if (BookletSetting == null || CenterStapleFoldSetting == null)
            {
                IsVisibleCenterStapleFold = false;
                return false;
            }
            IsVisibleCenterStapleFold = (BookletSetting.CurrentlySelectedOption.OptionName == "ns0000:Bl4in1")
                && CenterStapleFoldSetting.IsAvailable
                && CenterStapleFoldSetting.IsVisible;
            return true;
        }

        /// <summary>
        /// The settings and event subscriptions must exist before the base Invoke runs.
        /// </summary>
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        
        private void InitViewModel()
        {
            // All features below are looked up by key in the current print settings collection,
            // the same collection whose constraints event is subscribed later.
            PrinterSettingDictionary settingsList = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;
            // The ns0000:DocumentKMDuplex entry is used only when the driver check passes and that
            // entry is available; otherwise the psk duplex feature is used. The display name
            // always comes from the psk key either way.
            if (PrintHelper.GetInstance().IsKMorMicrosoftInboxDriver() && settingsList["ns0000:DocumentKMDuplex"].IsAvailable)
                DuplexSetting = settingsList["ns0000:DocumentKMDuplex"];
            else
                DuplexSetting = settingsList["psk:JobDuplexAllDocumentsContiguously"];
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:JobDuplexAllDocumentsContiguously"));
            BookletSetting = settingsList["ns0000:JobLayout"] as Feature;
            CenterStapleFoldSetting = settingsList["ns0000:JobCStapleFold"];
            DocumentCollateSetting = settingsList["psk:DocumentCollate"];
            // Option merging and event wiring happen only when both the duplex and booklet
            // features exist and are available; without them the view model only loads icons and
            // computes visibility.
            if (DuplexSetting != null && DuplexSetting.IsAvailable && BookletSetting != null && BookletSetting.IsAvailable)
            {
                // The current duplex value is read before the booklet option is added, so it still
                // names a plain duplex choice.
                string currValue = DuplexSetting.GetCurrentValue().ToString();

                if ((DuplexSetting as Feature) != null)
                {
                    // Find returns null when the booklet has no ns0000:Bl4in1 option; nothing is
                    // added then, and the comparison below checks the selection against null.
                    Option bookletOn = BookletSetting.OptionList.Find(p => (p.OptionName == "ns0000:Bl4in1"));
                    if (bookletOn != null)
                    {
                        (DuplexSetting as Feature).AddOption(bookletOn);
                    }
                    // Shows booklet printing as the duplex choice when it is already active.
                    // Example: booklet on ns0000:Bl4in1 with duplex psk:TwoSidedLongEdge moves
                    // duplex to ns0000:Bl4in1, while a duplex value of psk:OneSided stays as it
                    // is.
                    if (BookletSetting.CurrentlySelectedOption == bookletOn)
                    {
                        if ((currValue == "psk:TwoSidedLongEdge") || (currValue == "psk:TwoSidedShortEdge"))
                        {
                            (DuplexSetting as Feature).SetCurrentOption("ns0000:Bl4in1");
                        }
                    }
                    // Seeds the option history with the duplex choice after the adjustment above.
                    currSelectedOption = (DuplexSetting as Feature).CurrentlySelectedOption.OptionName;
                }
                // Copies application settings into the print settings only when FSInitialization
                // is false.
                if (!PrintSettingsManager.GetInstance().FSInitialization)
                {
                    PrintSettingsManager.GetInstance().CurrentPrintSettings.ConvertAppSettingToPrintSetting();
                }
                // Cleared before subscribing so no stale request is handled by the first
                // constraints pass.
                IsDuplexBookletConstrains = false;
                // The handler is attached to the shared current settings collection, so it runs
                // after every constraints pass on any feature, not only on duplex.
                PrintSettingsManager.GetInstance().CurrentPrintSettings.OnConstraintsCompleted += new EventHandler<ConstraintsCompletedEventArgs>(_printSettingsCollection_OnConstraintsCompleted);

                // Two channels: PropertyChanged leads to DuplexSettingChanged, which also sets the
                // constraints flag, and SettingChanged leads to DuplexSettingSettingChanged, which
                // only syncs the booklet option.
                DuplexSetting.PropertyChanged += new PropertyChangedEventHandler(DuplexSettingChanged);
                DuplexSetting.SettingChanged += new PrinterSetting.PrintSettingChangedHandler(DuplexSettingSettingChanged);
                // Lists the booklet feature key as this setting's second-layer item.
                SecondLayerItems = new List<string> { "ns0000:JobLayout" };
            }
            // Icons load for any available duplex Feature, even when the booklet feature is
            // missing and the block above was skipped.
            if (DuplexSetting != null && DuplexSetting.IsAvailable && DuplexSetting is Feature)
            {
                FeatureOptionIconPathLoader.MakeFeatureIconConditions(DuplexSetting as Feature);
                (DuplexSetting as Feature).UpdateImagePaths();
            }
            // Runs last so visibility reflects any duplex selection changed above.
            UpdateCenterStapleFoldVisiblity();
        }

        /// <summary>
        /// Runs after each constraints pass on the shared collection. It first refreshes staple
        /// fold visibility, then applies one pending duplex/booklet request.
        /// </summary>
        void _printSettingsCollection_OnConstraintsCompleted(object sender, EventArgs e)
        {
            // The direct cast throws if the event arguments are of another type.
            ConstraintsCompletedEventArgs ee = (ConstraintsCompletedEventArgs)e;

            // Visibility is refreshed on every pass; when booklet or staple fold is missing there
            // is nothing further to set.
            if (!UpdateCenterStapleFoldVisiblity())
                return;

            // Acts only when a duplex handler raised the flag and the pass names a constrained
            // feature.
            if (IsDuplexBookletConstrains && ee.ConstrainedFeature != null)
            {
                if (ee.ConstrainedFeature.Name == "ns0000:JobLayout"
                    || ee.ConstrainedFeature.Name == "psk:JobDuplexAllDocumentsContiguously")
                {
                    // Cleared first, so that any further completed event, such as one caused by
                    // the DoConstraints call below, falls through this branch.
                    IsDuplexBookletConstrains = false;

                    Feature cStapleFold = CenterStapleFoldSetting as Feature;
                    if (cStapleFold != null)
                    {
                        // Visible means the staple fold is turned on. When hidden it is turned off
                        // only if the previous duplex option was not psk:OneSided or a psk
                        // two-sided option. Example: previous ns0000:Bl4in1, now psk:OneSided,
                        // turns it off; previous psk:TwoSidedLongEdge leaves it as it was.
                        if (IsVisibleCenterStapleFold)
                            cStapleFold.SetCurrentlySelectedOption(cStapleFold["ns0000:On"], false);
                        else if (previouslySelectedOption != "psk:OneSided" && previouslySelectedOption != "psk:TwoSidedLongEdge" && previouslySelectedOption != "psk:TwoSidedShortEdge")
                            cStapleFold.SetCurrentlySelectedOption(cStapleFold["ns0000:Off"], false);

                        // Constraints run again from the staple fold feature so that settings
                        // depending on it follow the new option.
                        cStapleFold.ParentCollection.DoConstraints(cStapleFold, false);
                    }
                    return;
                }

                // A pending request ending in a collate pass turns the booklet off and re-runs
                // constraints from it. The flag stays raised here, so later passes can still act
                // on it.
                if (ee.ConstrainedFeature.Name == "psk:DocumentCollate")
                {
                    BookletSetting.SetCurrentlySelectedOption(BookletSetting["ns0000:Off"], false);
                    BookletSetting.ParentCollection.DoConstraints(BookletSetting, false);
                }

            }
        }
        
        /// <summary>
        /// Reacts to any property of a feature named ns0000:JobLayout, but to duplex features only
        /// when CurrentlySelectedOption changed. The sender is cast directly to Feature, so any
        /// other sender type throws.
        /// </summary>
        void DuplexSettingChanged(object sender, EventArgs e)
        {
            if (sender == null)
                return;
            Feature feature = (Feature)sender;
            if (feature.Name == "ns0000:JobLayout"
                || ((feature.Name == "psk:JobDuplexAllDocumentsContiguously" || feature.Name == "ns0000:DocumentKMDuplex") && (e as PropertyChangedEventArgs).PropertyName == "CurrentlySelectedOption"))
            {
                if (DuplexSetting != null && DuplexSetting.IsAvailable)
                {                    

                    Feature DocumentCollateSettingFeature = DocumentCollateSetting as Feature;
                    // Both current option names are read before any change, so the collate branch
                    // below compares against the booklet option as it was.
                    string duplexFeatureSelectedOption = ((DuplexSetting as Feature).CurrentlySelectedOption.OptionName);
                    string bookletFeatureSelectedOption = (BookletSetting.CurrentlySelectedOption.OptionName);


                    // These six names count as plain one- or two-sided choices, so the booklet is
                    // forced off. The flag is raised first so the constraints pass that follows
                    // applies the sub-feature rules.
                    if (duplexFeatureSelectedOption == "psk:OneSided" ||
                        duplexFeatureSelectedOption == "psk:TwoSidedShortEdge" ||
                        duplexFeatureSelectedOption == "psk:TwoSidedLongEdge" ||
                        duplexFeatureSelectedOption == "ns0000:_1Sided" ||
                        duplexFeatureSelectedOption == "ns0000:_2Sided" ||
                        duplexFeatureSelectedOption == "ns0000:DuplexTumble")
                    {
                        IsDuplexBookletConstrains = true;
                        BookletSetting.SetCurrentlySelectedOption(BookletSetting["ns0000:Off"], false);
                    }
                    else
                    {
                        // With duplex on the booklet option, collation decides. Collated turns
                        // booklet Off into ns0000:Bl4in1, and uncollated turns ns0000:Bl4in1 into
                        // Off. A booklet already in the wanted state is left alone and the flag
                        // stays unset.
                        if (DocumentCollateSettingFeature.CurrentlySelectedOption.OptionName == "psk:Collated")
                        {
                            if (bookletFeatureSelectedOption == "ns0000:Off")
                            {
                                IsDuplexBookletConstrains = true;
                                BookletSetting.SetCurrentlySelectedOption(BookletSetting["ns0000:Bl4in1"], false);
                            }
                            
                        }
                        else
                        {
                             
                            if (bookletFeatureSelectedOption == "ns0000:Bl4in1")
                            {
                                IsDuplexBookletConstrains = true;
                                BookletSetting.SetCurrentlySelectedOption(BookletSetting["ns0000:Off"], false);
                            }
                        }
                    }
                    // History shifts only when the duplex feature is available, giving the
                    // constraints handler the option that was active before this change.
                    previouslySelectedOption = currSelectedOption;
                    currSelectedOption = duplexFeatureSelectedOption;
                }          
                // Visibility is recomputed for every matching event, even when the duplex feature
                // is unavailable.
                UpdateCenterStapleFoldVisiblity();
            }
                    
        }
        
        
        /// <summary>
        /// SettingChanged path: applies the same duplex-to-booklet mapping but always assigns the
        /// booklet option, does not check its current value and does not raise
        /// IsDuplexBookletConstrains, so no sub-feature rules follow from it.
        /// </summary>
        public void DuplexSettingSettingChanged(string settingName)
        {
            // Hides the staple fold and stops when the booklet or staple fold feature is missing;
            // the booklet option is then not synced.
            if (BookletSetting == null || CenterStapleFoldSetting == null)
            {
                IsVisibleCenterStapleFold = false;
                return;
            }

            Feature DocumentCollateSettingFeature = DocumentCollateSetting as Feature;
            if (DuplexSetting != null && DuplexSetting.IsAvailable)
            {
                string duplexFeatureSelectedOption = ((DuplexSetting as Feature).CurrentlySelectedOption.OptionName);

                if (duplexFeatureSelectedOption == "psk:OneSided" ||
                    duplexFeatureSelectedOption == "psk:TwoSidedShortEdge" ||
                    duplexFeatureSelectedOption == "psk:TwoSidedLongEdge" ||
                    duplexFeatureSelectedOption == "ns0000:_1Sided" ||
                    duplexFeatureSelectedOption == "ns0000:_2Sided" ||
                    duplexFeatureSelectedOption == "ns0000:DuplexTumble")
                {
                    BookletSetting.SetCurrentlySelectedOption(BookletSetting["ns0000:Off"], false);
                }
                else
                {

                    if (DocumentCollateSettingFeature.CurrentlySelectedOption.OptionName == "psk:Collated")
                    {
                        BookletSetting.SetCurrentlySelectedOption(BookletSetting["ns0000:Bl4in1"], false);                       
                    }
                    else
                    {
                        BookletSetting.SetCurrentlySelectedOption(BookletSetting["ns0000:Off"], false);                        
                    }
                }
            }                    
        }
    }
    #endregion
    #region "DuplexSettingViewModel2" Class
    /// <summary>
    /// it uses for updating the Ticket Duplex Binding
    /// </summary>
    public class DuplexSettingViewModel2 : SettingViewModel
    {
        public DuplexSettingViewModel2()
        {
        }
        /// <summary>
        /// This variant works with the ns0000:JobBooklet feature and its On/Off options instead of
        /// the layout feature, and has no sub-feature visibility.
        /// </summary>
        public PrinterSetting DuplexSetting { get; set; }
        public Feature BookletSetting { get; set; }
        public bool _ButtonIsEnabled;
        public string ButtonDisplayName { get; set; }

        /// <summary>
        /// Notifies only on a real change; InitViewModel resets it to false on each Invoke.
        /// </summary>
        public bool ButtonIsEnabled
        {
            get { return _ButtonIsEnabled; }
            set
            {
                if (_ButtonIsEnabled != value)
                {
                    _ButtonIsEnabled = value;
                    OnPropertyChanged("ButtonIsEnabled");
                }
            }
        }
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            PrinterSettingDictionary settingsList = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;
            // Always uses the psk duplex feature; there is no driver check here.
            DuplexSetting = settingsList["psk:JobDuplexAllDocumentsContiguously"];
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:JobDuplexAllDocumentsContiguously"));            
            ButtonDisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobLayout_Button");
            BookletSetting = settingsList["ns0000:JobBooklet"] as Feature;
            IsVisible = true;
            ButtonIsEnabled = false;
            if (DuplexSetting != null && DuplexSetting.IsAvailable && BookletSetting != null && BookletSetting.IsAvailable)
            {
                string currValue = DuplexSetting.GetCurrentValue().ToString();
                // The booklet's ns0000:On option is added to the duplex list, and duplex moves
                // onto it when booklet is on and duplex is two-sided.
                Option bookletOn = BookletSetting.OptionList.Find(p => (p.OptionName == "ns0000:On"));
                if (bookletOn != null)
                {
                    (DuplexSetting as Feature).AddOption(bookletOn);
                }
                if (BookletSetting.CurrentlySelectedOption == bookletOn)
                {
                    if ((currValue == "psk:TwoSidedLongEdge") || (currValue == "psk:TwoSidedShortEdge"))
                    {
                        (DuplexSetting as Feature).SetCurrentOption("ns0000:On");
                    }
                }

                // Only PropertyChanged is subscribed, and icons load only inside this branch, so
                // an unavailable booklet leaves the duplex icons unset.
                PrintSettingsManager.GetInstance().CurrentPrintSettings.OnConstraintsCompleted += new EventHandler<ConstraintsCompletedEventArgs>(DuplexSetting_OnConstraintsCompleted);
                DuplexSetting.PropertyChanged += new PropertyChangedEventHandler(DuplexSettingChanged);
                FeatureOptionIconPathLoader.MakeFeatureIconConditions(DuplexSetting as Feature);
                (DuplexSetting as Feature).UpdateImagePaths();
                SecondLayerItems = new List<string> { "ns0000:JobBooklet" };
            }
        }

        /// <summary>
        /// Any duplex option other than psk:OneSided and the two psk two-sided names, including the
        /// added ns0000:On, turns the booklet On; the three psk names turn it Off. The booklet
        /// command then re-queries whether it can run.
        /// </summary>
        void DuplexSettingChanged(object sender, EventArgs e)
        {
            if (DuplexSetting != null && DuplexSetting.IsAvailable
                && (e as PropertyChangedEventArgs).PropertyName == "CurrentlySelectedOption")
            {
                string featureOption = ((DuplexSetting as Feature).CurrentlySelectedOption.OptionName);
                if (featureOption == "psk:OneSided" ||
                    featureOption == "psk:TwoSidedShortEdge" ||
                    featureOption == "psk:TwoSidedLongEdge")
                {
                    BookletSetting.SetCurrentOption("ns0000:Off");
                }
                else
                {
                    BookletSetting.SetCurrentOption("ns0000:On");
                }
                (OpenBookletSettings as DelegateCommand).RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// Applies the same mapping after every constraints pass, whatever feature was constrained,
        /// without refreshing the command.
        /// </summary>
        void DuplexSetting_OnConstraintsCompleted(object sender, EventArgs e)
        {
            ConstraintsCompletedEventArgs ee = (ConstraintsCompletedEventArgs)e;
            if (DuplexSetting != null && DuplexSetting.IsAvailable)
            {
                string featureOption = ((DuplexSetting as Feature).CurrentlySelectedOption.OptionName);
                if (featureOption == "psk:OneSided" ||
                    featureOption == "psk:TwoSidedShortEdge" ||
                    featureOption == "psk:TwoSidedLongEdge")
                {
                    BookletSetting.SetCurrentOption("ns0000:Off");
                }
                else
                {
                    BookletSetting.SetCurrentOption("ns0000:On");
                }
            }
        }
        #region Open BookletSettings
        private bool canOpenBookletSettings()
        {
            return false;
        }
        /// <summary>
        /// Created on first read and then reused, so the instance DuplexSettingChanged casts to
        /// DelegateCommand is the one the view binds to.
        /// </summary>
        ICommand _openBookletSettings = null;
        public ICommand OpenBookletSettings
        {
            get
            {
                if (_openBookletSettings == null)
                    _openBookletSettings = new DelegateCommand((object o) => canOpenBookletSettings(),
                            (object o) => OpenBookletSettingsExecute());

                return _openBookletSettings;
            }
        }
        /// <summary>
        /// Builds a window view model for "Booklet" with this view model as owner and pushes it
        /// onto the current window stack.
        /// </summary>
        private void OpenBookletSettingsExecute()
        {
            var bkSettings = WindowViewModelFactory.GetWindowViewModel(this, "Booklet", null);
            
            WindowViewModelStackController.Current.Push(bkSettings, true);
        }
        
        #endregion
    }
    #endregion
    #region "DuplexSettingViewModel3" Class
    /// <summary>
    /// it uses for updating the Ticket Duplex CenterStapleFold
    /// </summary>
    public class DuplexSettingViewModel3 : SettingViewModel
    {
        /// <summary>
        /// Backing field set only through the property, which notifies and may run the view's
        /// staple fold animation callback.
        /// </summary>
        private bool _isVisibleCenterStapleFold = false;
        private bool _isMaintainOriginalSizeVisible = false;
        /// <summary>
        /// Starts empty and is seeded in InitViewModel. Unlike the first class it updates only
        /// after a constraints pass handles a request, so it holds the duplex option as of that
        /// pass.
        /// </summary>
        private string previouslySelectedOption = string.Empty;
        /// <summary>
        /// Shared by both visibility setters; each assigns it before reading, so one setter's
        /// result never leaks into the other.
        /// </summary>
        private bool callaction = false;
        /// <summary>
        /// Animation callbacks supplied by the view; each runs only on a real visibility change
        /// while animation is allowed, and null means no animation.
        /// </summary>
        private Action maintainOriginalSizeAction = null;
        private Action centerStapleFoldAction = null;

        public PrinterSetting DuplexSetting { get; set; }
        public Feature BookletSetting { get; set; }

        public PrinterSetting MaintainOriginalSizeSetting { get; set; }
        public PrinterSetting OutputPaperSizeSetting { get; set; }

        public PrinterSetting CenterStapleFoldSetting { get; set; }
        public PrinterSetting DocumentCollateSetting { get; set; }
        public bool IsDuplexBookletConstrains { get; set; }
        public bool IsVisibleCenterStapleFold
        {
            get
            {
                return _isVisibleCenterStapleFold;
            }
            set
            {
                callaction = (_isVisibleCenterStapleFold != value);
                _isVisibleCenterStapleFold = value;
                OnPropertyChanged("IsVisibleCenterStapleFold");

                if (centerStapleFoldAction != null && callaction && PrintSettingsManager.GetInstance().AllowAnimation)
                {
                    centerStapleFoldAction();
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
                callaction = (_isMaintainOriginalSizeVisible != value);
                _isMaintainOriginalSizeVisible = value;
                OnPropertyChanged("IsMaintainOriginalSizeVisible");

                if (maintainOriginalSizeAction != null && callaction && PrintSettingsManager.GetInstance().AllowAnimation)
                {
                    maintainOriginalSizeAction();
                }
            }
        }

        /// <summary>
        /// Replaces any callback set before; passing null turns the animation off.
        /// </summary>
        public void SetActionForMaintainOriginalSize(Action animation)
        {
            maintainOriginalSizeAction = animation;
        }

        public void SetActionForCenterStapleFold(Action animation)
        {
            centerStapleFoldAction = animation;
        }

        /// <summary>
        /// Returns false only when the booklet feature is missing. A missing staple fold or
        /// maintain-size feature just hides that one, so constraint handling still goes on.
        /// </summary>
        private bool UpdateSubFeaturesVisiblity()
        {
            if (BookletSetting == null)
            {
                IsMaintainOriginalSizeVisible = false;
                IsVisibleCenterStapleFold = false;
                return false;
            }
            bool isMarginShiftSettingsAvailable = (BookletSetting.CurrentlySelectedOption.OptionName == "ns0000:Bl4in1");

            IsMaintainOriginalSizeVisible = ((MaintainOriginalSizeSetting != null)
                && (isMarginShiftSettingsAvailable)
                && (MaintainOriginalSizeSetting.IsAvailable)
                && (MaintainOriginalSizeSetting.IsVisible));

            IsVisibleCenterStapleFold = ((CenterStapleFoldSetting != null)
                && (isMarginShiftSettingsAvailable)
                && (CenterStapleFoldSetting.IsAvailable)
                && (CenterStapleFoldSetting.IsVisible));

            return true;
        }

        public DuplexSettingViewModel3()
        {
            
        }

        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        private void InitViewModel()
        {
            PrinterSettingDictionary settingsList = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;
            if (PrintHelper.GetInstance().IsKMorMicrosoftInboxDriver() && settingsList["ns0000:DocumentKMDuplex"].IsAvailable)
                DuplexSetting = settingsList["ns0000:DocumentKMDuplex"];
            else
                DuplexSetting = settingsList["psk:JobDuplexAllDocumentsContiguously"];
            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:JobDuplexAllDocumentsContiguously"));
            BookletSetting = settingsList["ns0000:JobLayout"] as Feature;

            // The maintain-original-size view model is created before its setting is read; the
            // returned object is not kept here.
            SettingViewModelFactory.GetInstance().CreateViewModel("MaintainOriginalSizeUIType1", "ns0000:JobMaintainOrgSize");

            MaintainOriginalSizeSetting = settingsList["ns0000:JobMaintainOrgSize"];
            // Used only by DuplexSettingSettingChanged, which resets it when duplex leaves the
            // booklet option.
            OutputPaperSizeSetting = settingsList["ns0000:PageOutPSize"];
            CenterStapleFoldSetting = settingsList["ns0000:JobCStapleFold"];
            DocumentCollateSetting = settingsList["psk:DocumentCollate"];

            if (DuplexSetting != null && DuplexSetting.IsAvailable && BookletSetting != null && BookletSetting.IsAvailable)
            {
                string currValue = DuplexSetting.GetCurrentValue().ToString();

                if ((DuplexSetting as Feature) != null)
                {
                    Option bookletOn = BookletSetting.OptionList.Find(p => (p.OptionName == "ns0000:Bl4in1"));
                    if (bookletOn != null)
                    {
                        (DuplexSetting as Feature).AddOption(bookletOn);
                    }
                    if (BookletSetting.CurrentlySelectedOption == bookletOn)
                    {
                        if ((currValue == "psk:TwoSidedLongEdge") || (currValue == "psk:TwoSidedShortEdge"))
                        {
                            (DuplexSetting as Feature).SetCurrentOption("ns0000:Bl4in1");
                        }
                    }
                    // Seeds the history with the duplex option after the adjustment above.
                    previouslySelectedOption = (DuplexSetting as Feature).CurrentlySelectedOption.OptionName;
                }
                if (!PrintSettingsManager.GetInstance().FSInitialization)
                {
                    PrintSettingsManager.GetInstance().CurrentPrintSettings.ConvertAppSettingToPrintSetting();
                }
                IsDuplexBookletConstrains = false;
                PrintSettingsManager.GetInstance().CurrentPrintSettings.OnConstraintsCompleted += new EventHandler<ConstraintsCompletedEventArgs>(_printSettingsCollection_OnConstraintsCompleted);

                DuplexSetting.PropertyChanged += new PropertyChangedEventHandler(DuplexSettingChanged);
                DuplexSetting.SettingChanged += new PrinterSetting.PrintSettingChangedHandler(DuplexSettingSettingChanged);
                SecondLayerItems = new List<string> { "ns0000:JobLayout" };
            }
            if (DuplexSetting != null && DuplexSetting.IsAvailable && DuplexSetting is Feature)
            {
                FeatureOptionIconPathLoader.MakeFeatureIconConditions(DuplexSetting as Feature);
                (DuplexSetting as Feature).UpdateImagePaths();
            }
            UpdateSubFeaturesVisiblity();
        }

        void _printSettingsCollection_OnConstraintsCompleted(object sender, EventArgs e)
        {
            ConstraintsCompletedEventArgs ee = (ConstraintsCompletedEventArgs)e;

            // Refreshes both visibility flags on every pass and stops when the booklet feature is
            // missing.
            if (!UpdateSubFeaturesVisiblity())
                return;

            if (IsDuplexBookletConstrains && ee.ConstrainedFeature != null)
            {
                if (ee.ConstrainedFeature.Name == "ns0000:JobLayout"
                    || ee.ConstrainedFeature.Name == "psk:JobDuplexAllDocumentsContiguously")
                {
                    // Cleared first so later completed events, such as those from the
                    // DoConstraints calls below, skip this branch.
                    IsDuplexBookletConstrains = false;
                    Feature maintainOriginalSize = MaintainOriginalSizeSetting as Feature;
                    if (maintainOriginalSize != null)
                    {
                        // Same rule as the staple fold: on when visible, off only when the
                        // previous duplex option was not psk:OneSided or a psk two-sided name;
                        // constraints then re-run from it.
                        if (IsMaintainOriginalSizeVisible)
                            maintainOriginalSize.SetCurrentlySelectedOption(maintainOriginalSize["ns0000:On"], false);
                        else if (previouslySelectedOption != "psk:OneSided" && previouslySelectedOption != "psk:TwoSidedLongEdge" && previouslySelectedOption != "psk:TwoSidedShortEdge")
                            maintainOriginalSize.SetCurrentlySelectedOption(maintainOriginalSize["ns0000:Off"], false);


                        maintainOriginalSize.ParentCollection.DoConstraints(maintainOriginalSize, false);
                    }
                    Feature cStapleFold = CenterStapleFoldSetting as Feature;
                    if (cStapleFold != null)
                    {
                        if (IsVisibleCenterStapleFold)
                            cStapleFold.SetCurrentlySelectedOption(cStapleFold["ns0000:On"], false);
                        else if (previouslySelectedOption != "psk:OneSided" && previouslySelectedOption != "psk:TwoSidedLongEdge" && previouslySelectedOption != "psk:TwoSidedShortEdge")
                            cStapleFold.SetCurrentlySelectedOption(cStapleFold["ns0000:Off"], false);

                        cStapleFold.ParentCollection.DoConstraints(cStapleFold, false);
                    }
                    // Records the duplex option after this request is handled; the next request
                    // compares against it.
                    Feature duplex = DuplexSetting as Feature;
                    if (duplex != null)
                        previouslySelectedOption = duplex.CurrentlySelectedOption.OptionName;
                    return;
                }

                // A pending request ending in a collate pass turns the booklet off and re-runs
                // constraints, leaving the flag raised.
                if (ee.ConstrainedFeature.Name == "psk:DocumentCollate")
                {
                    BookletSetting.SetCurrentlySelectedOption(BookletSetting["ns0000:Off"], false);
                    BookletSetting.ParentCollection.DoConstraints(BookletSetting, false);
                }
            }
        }

        /// <summary>
        /// Same filter and booklet rules as the first class. There is no option history here, and
        /// both sub-feature flags are refreshed at the end.
        /// </summary>
        void DuplexSettingChanged(object sender, EventArgs e)
        {
            if (sender == null)
                return;
            Feature feature = (Feature)sender;
            if (feature.Name == "ns0000:JobLayout"
                || ((feature.Name == "psk:JobDuplexAllDocumentsContiguously" || feature.Name == "ns0000:DocumentKMDuplex") && (e as PropertyChangedEventArgs).PropertyName == "CurrentlySelectedOption"))
            {
                if (DuplexSetting != null && DuplexSetting.IsAvailable)
                {                  

                    Feature DocumentCollateSettingFeature = DocumentCollateSetting as Feature;
                    string duplexFeatureSelectedOption = ((DuplexSetting as Feature).CurrentlySelectedOption.OptionName);
                    string bookletFeatureSelectedOption = (BookletSetting.CurrentlySelectedOption.OptionName);


                    if (duplexFeatureSelectedOption == "psk:OneSided" ||
                        duplexFeatureSelectedOption == "psk:TwoSidedShortEdge" ||
                        duplexFeatureSelectedOption == "psk:TwoSidedLongEdge" ||
                        duplexFeatureSelectedOption == "ns0000:_1Sided" ||
                        duplexFeatureSelectedOption == "ns0000:_2Sided" ||
                        duplexFeatureSelectedOption == "ns0000:DuplexTumble")
                    {
                        IsDuplexBookletConstrains = true;
                        BookletSetting.SetCurrentlySelectedOption(BookletSetting["ns0000:Off"], false);
                    }
                    else
                    {
                        if (DocumentCollateSettingFeature.CurrentlySelectedOption.OptionName == "psk:Collated")
                        {
                            if (bookletFeatureSelectedOption == "ns0000:Off")
                            { 
                                IsDuplexBookletConstrains = true;
                                BookletSetting.SetCurrentlySelectedOption(BookletSetting["ns0000:Bl4in1"], false);
                            }                            
                        }
                        else
                        {
                            
                            if (bookletFeatureSelectedOption == "ns0000:Bl4in1")
                            {
                                IsDuplexBookletConstrains = true;
                                BookletSetting.SetCurrentlySelectedOption(BookletSetting["ns0000:Off"], false);
                            }
                        }
                    }
                }
                UpdateSubFeaturesVisiblity();
            }
                    
        }


        /// <summary>
        /// Beyond the booklet sync, a plain one- or two-sided duplex choice resets the output page
        /// size to ns0000:UsePaperSize and re-runs constraints from it. The guard still checks the
        /// staple fold feature, so without it nothing is synced.
        /// </summary>
        public void DuplexSettingSettingChanged(string settingName)
        {
            if (BookletSetting == null || CenterStapleFoldSetting == null)
            {
                IsVisibleCenterStapleFold = false;
                return;
            }

            Feature DocumentCollateSettingFeature = DocumentCollateSetting as Feature;
            if (DuplexSetting != null && DuplexSetting.IsAvailable)
            {
                string duplexFeatureSelectedOption = ((DuplexSetting as Feature).CurrentlySelectedOption.OptionName);

                if (duplexFeatureSelectedOption == "psk:OneSided" ||
                    duplexFeatureSelectedOption == "psk:TwoSidedShortEdge" ||
                    duplexFeatureSelectedOption == "psk:TwoSidedLongEdge" ||
                    duplexFeatureSelectedOption == "ns0000:_1Sided" ||
                    duplexFeatureSelectedOption == "ns0000:_2Sided" ||
                    duplexFeatureSelectedOption == "ns0000:DuplexTumble")
                {
                    BookletSetting.SetCurrentlySelectedOption(BookletSetting["ns0000:Off"], false);
                    // Skipped when the output page size entry is missing or is not a Feature.
                    Feature featureOutputPageSize = OutputPaperSizeSetting as Feature;
                    if (featureOutputPageSize != null)
                    {
                        featureOutputPageSize.SetCurrentlySelectedOption(featureOutputPageSize["ns0000:UsePaperSize"], false);
                        featureOutputPageSize.ParentCollection.DoConstraints(featureOutputPageSize, false);
                    }
                }
                else
                {

                    if (DocumentCollateSettingFeature.CurrentlySelectedOption.OptionName == "psk:Collated")
                    {
                        BookletSetting.SetCurrentlySelectedOption(BookletSetting["ns0000:Bl4in1"], false);                       
                    }
                    else
                    {
                        BookletSetting.SetCurrentlySelectedOption(BookletSetting["ns0000:Off"], false);                        
                    }
                }
            }                    
        }
    }
    #endregion
}
