#region


using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using VALLANOR.V4DriverCommonLib;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Model.Constraints;
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;


#endregion

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    #region Feature

    /// <summary>
    ///  Features are printer settings that cannot take a specific value, 
    ///  ie they only have valid set of options for values 
    ///  for e.g. ns0000:JobBookletFinishing can have only ns0000: NoJobBookletFinishing, ns0000:BuiltinBooklet, 
    ///  ns0000:SphereProcessor, ns0000:Other options and can a value other than one of these options.
    /// </summary>
    public class Feature : PrinterSetting, IValueProvider
    {
        #region Fields

        /// <summary>
        /// Current and previous selection. The previous one is only one step deep; Revert and the
        /// disabled-option warning both go back to it.
        /// </summary>
        private Option _currentlySelectedOption;
        private Option _previouslySelectedOption;
        /// <summary>
        /// The binding edge as it was before the last UI change of orientation or N-up. An empty
        /// string means there is nothing to restore.
        /// </summary>
        private string _previousBindingEdgeValue;
        /// <summary>
        /// Set when custom or user paper is picked through the CurrentlySelectedOption setter. The
        /// dialog close handler reverts on cancel only while this is true, then clears it.
        /// </summary>
        private bool isSetToCustomPaperSize = false;

        /// <summary>
        /// Checked in list order, and the first condition that matches an option sets its icon.
        /// Copies of the feature share this same list instance.
        /// </summary>
        public List<ImageWithExpression> OptionIconConditions;

        #endregion Fields

        #region Constructor and Properties

        /// <summary>
        /// A new feature starts available and unlocked, with no options and no selection. It is
        /// saved as a plain print ticket feature.
        /// </summary>
        public Feature(string featureName)
        {
            this.Name = featureName;
            SaveType = SaveTypeEnum.FEATURE;
            OptionIconConditions = new List<ImageWithExpression>();
            IsAvailable = true;
            UnhideOptionsOnConstraints = true;
            OptionList = new List<Option>();
            IsLocked = false;
        }

        /// <summary>
        /// Indicated if the option values are to be excluded from constraint checks
        /// </summary>
        public bool IsExcludedFromConstraints { get; set; }

        /// <summary>
        /// Options are copied one by one and pointed at this feature, so the clone never shares
        /// Option objects with the source. The selection is matched by name with the
        /// case-insensitive indexer.
        /// </summary>
        public Feature(Feature copy) : base(copy)
        {
            IsLocked = copy.IsLocked;
            OptionList = new List<Option>();
            UnhideOptionsOnConstraints = copy.UnhideOptionsOnConstraints;
            foreach (var option in copy.OptionList)
            {
                var o = new Option(option);
                o.ParentFeature = this;
                OptionList.Add(o);
            }
            OptionIconConditions = copy.OptionIconConditions;
            if (copy.CurrentlySelectedOption != null)
            {
                // fromUI is false, so copying never runs constraints.
                SetCurrentlySelectedOption(this[copy.CurrentlySelectedOption.OptionName], false);
            }
            else
            {
                // Stored directly, with no change notification. It stays null when there are no
                // options.
                _currentlySelectedOption = OptionList.FirstOrDefault();
            }

            this.IsExcludedFromConstraints = copy.IsExcludedFromConstraints;
        }

        /// <summary>
        /// method to update paper type if necessary.
        /// only gets called for now when the currently selected bin is not autoselect.
        /// </summary>
        private void UpdatePaperType()
        {
            // Without a parent collection there are no sibling settings to read.
            if (this.ParentCollection == null)
            {
                return;
            }
            string currentlySelectedPageBin = this.ParentCollection.SettingsList["psk:PageInputBin"].GetCurrentValue() as string;
            if (currentlySelectedPageBin != "psk:AutoSelect")
            {
                string correspondingPaperUsageBin = Util.PaperSettingsManager.
                    GetInstance().GetJobInputBinFromPageInputBin(currentlySelectedPageBin);
                string currentlySelectedPageType = this.ParentCollection.SettingsList[correspondingPaperUsageBin].GetCurrentValue() as string;
                if(currentlySelectedPageType != null)
                {
                    Feature pageType = this.ParentCollection.SettingsList["psk:PageMediaType"] as Feature;
                    if (pageType != null)
                    {
                        Option option = pageType[currentlySelectedPageType];
                        if (option != null && option.IsEnabled)
                        {
                            // fromUI is false, so the media type change runs no constraints of its
                            // own.
                            pageType.SetCurrentlySelectedOption(option, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The single path for changing the selection. An option that is not in this feature's
        /// list, including null, is ignored. So is re-selecting the current option, and nothing
        /// fires in either case. When fromUI is true and there is a parent collection, constraints
        /// run with this feature as the changed setting.
        /// </summary>
        public void SetCurrentlySelectedOption(Option option, bool fromUI)
        {
            // Contains compares references, because Option does not override Equals. An option
            // with the same name taken from another feature or from a copy is rejected.
            if (!OptionList.Contains(option))
            {
                return;
            }

            // This also keeps _previouslySelectedOption from being overwritten with the current
            // option, which would make Revert do nothing.
            if (_currentlySelectedOption == option)
            {
                return;
            }

            var oldOption = _currentlySelectedOption;
            _previouslySelectedOption = _currentlySelectedOption;
            _currentlySelectedOption = option;

            //setting visibility of the option to true for jobduplexalldocumentscontiguously 
            //even if it is not supported in order to fool the constraints manager somehow - > temporarily. 
            if (Name == "psk:JobDuplexAllDocumentsContiguously")
            {
                if (option.IsEnabled && !option.IsVisible)
                {
                    option.IsVisible = true;
                }
            }

            //update correct paper type if necessary.
            if (option.IsEnabled && Name == "psk:PageInputBin")
            {
                UpdatePaperType();
            }
            // Raised before constraints run, so bindings see the new option even if constraints
            // then move it again.
            OnPropertyChanged("CurrentlySelectedOption");

            //if from UI - implies the change click came from UI and not as a result of a constraint in which case
            //we are doing nothing more than updating print settings to enable functionality in the driver.
            if (fromUI)
            {
                try
                {
                    if (ParentCollection != null)
                    {
                        // Cleared on every UI change, so a later Revert cannot restore a binding
                        // edge captured by an earlier change.
                        _previousBindingEdgeValue = "";
                        // whenver a user orientation is changed, page orientation is off, or sides page is changed and sides page is off
                        // binding edge changes, it can propagate w/in different settings, so we need to store the binding edge value before hand
                        if (Name == "psk:PageOrientation" || Name == "psk:JobNUpAllDocumentsContiguously")
                        {
                            // Adjusts the binding edge before constraints run, and keeps the edge
                            // as it was before the adjustment so Revert can restore it.
                            _previousBindingEdgeValue = UpdateBindingPosition(ParentCollection);
                        }

                        ParentCollection.DoConstraints(this, true);
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }

            // Raised on every accepted change, whether it came from the UI or not, because the
            // checkbox state follows the selection.
            OnPropertyChanged("IsFirstOptionChecked");
            // Constraints run above may have set this feature back to the old option. In that case
            // no setting change is reported.
            if (oldOption != _currentlySelectedOption)
            {
                settingChanged();
            }
        }

        /// <summary>
        /// Updates the binding position to where it should be visible; returns the current binding edge value
        /// </summary>
        /// <param name="CurrentPrintSettings"></param>
        /// <returns></returns>
        private string UpdateBindingPosition(PrintSettingsCollection CurrentPrintSettings)
        {
            var nUpCont = CurrentPrintSettings.SettingsList["psk:JobNUpAllDocumentsContiguously"];
            var docBindEdge = CurrentPrintSettings.SettingsList["psk:DocumentBinding"];
            var orientation = CurrentPrintSettings.SettingsList["psk:PageOrientation"];
            if (nUpCont != null && nUpCont.IsAvailable)
            {
                if (docBindEdge is Feature) // is Feature for now - do check for constraints for other types in the future
                {
                    Feature docBindEdgeFeature = (docBindEdge as Feature);
                    // psk:PageOrientation is read without a null check, so it must exist whenever
                    // the N-up feature is available.
                    string orient = (string)orientation.GetCurrentValue();
                    string nup = (string)nUpCont.GetCurrentValue();
                    string docBindEdgeValue = (string)docBindEdge.GetCurrentValue();
                    // if landscape use BindTop or something
                    if (orient == "psk:Landscape")
                    {
                        // if the nup is one of the two-up options, check the bind edge value
                        if (nup == "ns0000:_2" || nup == "ns0000:_6")
                        {
                            if (docBindEdgeValue == "psk:BindTop")
                            {
                                bool isLeftToRight = (PrintHelper.GetInstance().FlowDirection == System.Windows.FlowDirection.LeftToRight);
                                // fromUI is false, so there is no nested constraint pass; the
                                // caller runs constraints right after this.
                                docBindEdgeFeature.SetCurrentlySelectedOption(docBindEdgeFeature[isLeftToRight ? "psk:BindLeft" : "psk:BindRight"], false);
                            }
                        }
                        // otherwise if the current edge is set to left or right, set it to top
                        else
                        {
                            if (docBindEdgeValue == "psk:BindLeft" || docBindEdgeValue == "psk:BindRight")
                            {
                                docBindEdgeFeature.SetCurrentlySelectedOption(docBindEdgeFeature["psk:BindTop"], false);
                            }
                        }
                    }
                    // page orientation is portrait
                    else
                    {
                        // if the nup is one of the two-up options, check the bind edge value
                        if (nup == "ns0000:_2" || nup == "ns0000:_6")
                        {
                            if (docBindEdgeValue == "psk:BindLeft" || docBindEdgeValue == "psk:BindRight")
                            {
                                docBindEdgeFeature.SetCurrentlySelectedOption(docBindEdgeFeature["psk:BindTop"], false);
                            }
                        }
                        else if (docBindEdgeValue == "psk:BindTop")
                        {
                            bool isLeftToRight = (PrintHelper.GetInstance().FlowDirection == System.Windows.FlowDirection.LeftToRight);
                            docBindEdgeFeature.SetCurrentlySelectedOption(docBindEdgeFeature[isLeftToRight ? "psk:BindLeft" : "psk:BindRight"], false);
                        }
                    }
                    return docBindEdgeValue;
                }
            }
            return "";
        }

        /// <summary>
        /// Use this function to set the binding edge properly
        /// </summary>
        /// <param name="CurrentPrintSettings"></param>
        /// <param name="bindingEdgeValue"></param>
        private void SetBindingPosition(PrintSettingsCollection CurrentPrintSettings, string bindingEdgeValue)
        {
            Feature docBindEdge = CurrentPrintSettings.SettingsList["psk:DocumentBinding"] as Feature;
            if (docBindEdge != null && !String.IsNullOrEmpty(bindingEdgeValue))
            {
                docBindEdge.SetCurrentlySelectedOption(docBindEdge[bindingEdgeValue], false);
                // SetCurrentlySelectedOption raises nothing when the option is already selected,
                // so the notification is raised here to refresh bound views.
                docBindEdge.RefreshProperty("CurrentlySelectedOption");
            }
        }

        /// <summary>
        /// Open custom page size selection UI
        /// </summary>
        public DelegateCommand OpenCustomWindowCommand
        {
            get
            {
                return new DelegateCommand((p) =>
                {
                    // GetCurrentValue returns an empty string, not null, when nothing is selected,
                    // so Equals is safe to call here.
                    if (Name == "psk:PageMediaSize" && GetCurrentValue().Equals(KW.CUSTOM_SIZE_IN.NAME))
                    {
                        var vm = WindowViewModelFactory.GetWindowViewModel(SettingViewModelFactory.GetInstance().CreateViewModel("psk:PageMediaSize"), "CustomMediaSize", this);
                        // The handler removes itself on close, so reopening the dialog does not
                        // stack handlers.
                        vm.OnClosed += customPaperWindow_OnClosed;
                        WindowViewModelStackController.Current.Push(vm, true);
                    }
                    else if (Name == "ns0000:PageOutPSize" && GetCurrentValue().Equals("ns0000:UserPaper"))
                    {
                        var vm = WindowViewModelFactory.GetWindowViewModel(SettingViewModelFactory.GetInstance().CreateViewModel("ns0000:PageOutPSize"), "UserPaper", this);
                        vm.OnClosed += customPaperWindow_OnClosed;
                        WindowViewModelStackController.Current.Push(vm, true);
                    }
                    else if (Name == "ns0000:JobWmColor" && GetCurrentValue().Equals("ns0000:Other"))
                    {
                        // Reuses the open watermark window model if there is one, so the colour
                        // picker writes to it.
                        WatermarkWindowViewModel watermarkViewModel = WatermarkWindowViewModel.GetInstance();
                        if (watermarkViewModel == null)
                        {
                            watermarkViewModel = WindowViewModelFactory.GetWindowViewModel(SettingViewModelFactory.GetInstance().CreateViewModel("ns0000:JobWatermark"), "Watermark", this) as WatermarkWindowViewModel;
                        }
                        ColorPickerWindowViewModel vm = new ColorPickerWindowViewModel(watermarkViewModel);
                        WindowViewModelStackController.Current.Push(vm, true);
                    }
                });
            }
        }

        /// <summary>
        /// On cancel, the selection is reverted only if custom paper was chosen through the setter.
        /// Reopening the dialog while custom paper is already selected keeps that selection on
        /// cancel. On accept, the constraints that the setter skipped are run now.
        /// </summary>
        private void customPaperWindow_OnClosed(WindowViewModel vm)
        {
            vm.OnClosed -= customPaperWindow_OnClosed;
            if (vm.Result == WindowResult.Cancel)
            {
                if (isSetToCustomPaperSize)
                {
                    Revert();
                }
            }
            else
            {
                // ParentCollection must be set when the dialog closes with a result other than
                // cancel.
                ParentCollection.DoConstraints(this, true);
                OnPropertyChanged("CurrentlySelectedOption");
                if (Name == "psk:PageMediaSize")
                {
                    settingChanged();
                }
            }
            // Cleared on every close, whatever the result.
            isSetToCustomPaperSize = false;
        }

        public bool UnhideOptionsOnConstraints { get; set; }

        /// <summary>
        /// Get/Set the currently selected option value of the feature
        /// </summary>
        public virtual Option CurrentlySelectedOption
        {
            get
            {
                return _currentlySelectedOption;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                // value.ParentFeature must be set. This compares names only;
                // SetCurrentlySelectedOption still rejects a same-named option from another
                // instance.
                if (value.ParentFeature.Name != Name)
                {
                    return;
                }
                if (!value.IsEnabled)
                {
                    string errorMessage = "";
                    if (!string.IsNullOrEmpty(value.TooltipMessage))
                    {
                        // The option's own tooltip is used before asking the constraints manager.
                        errorMessage = "\n" + value.TooltipMessage;
                    }
                    else
                    {
                        PrintSettingsCollection collection = PrintSettingsManager.GetInstance().CurrentPrintSettings;

                        //Get the tooltip message
                        errorMessage = PrintSettingsCollection.ConstraintsManager.GetInstance().GetFeatureTooltip(collection, value.ParentFeature, value.OptionName);
                    }

                    // With a message handler, the revert waits until the user dismisses the
                    // warning. Without one, the revert is posted to the current
                    // SynchronizationContext, which must exist on the calling thread.
                    if (ServiceLocator.Default.GetService<IMessageHandler>() != null)
                    {
                        //Set back currently selected option for optional ui
                        SetCurrentlySelectedOption(value, false);

                        //Show "This option is not supported" message regardless of the constraint message
                        string message = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MSG_CONS_ALERT") + "\n";

                        if (errorMessage != "")
                        {
                            message = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MSG_CONS_ALLOW_ALERT") + "\n" + errorMessage + "\n";
                        }

                        // The callback restores with fromUI true, so constraints run again for the
                        // restored option.
                        ServiceLocator.Default.GetService<IMessageHandler>().ShowMessage(
                            message,
                            ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_CONS_ALERT"),
                            MessageButtonStyle.OK,
                            MessageIconStyle.Warning,
                            result =>
                             {
                                 //Setback currently selected option for UI
                                 SetCurrentlySelectedOption(_previouslySelectedOption, true);
                             });
                    }
                    else
                    {
                        //Set back currently selected option for optional ui
                        SetCurrentlySelectedOption(value, false);

                        //For Test Bench
                        System.Threading.SynchronizationContext.Current.Post((state) =>
                            {
                                //Setback currently selected option for UI
                                SetCurrentlySelectedOption(_previouslySelectedOption, false);
                            }, null);
                    }
                    return;
                }

                //For CUSTOM_PAPER_SIZE show Custom Paper Size window
                if ((Name == "psk:PageMediaSize" && value.OptionName == KW.CUSTOM_SIZE_IN.NAME)
                    || (Name == "ns0000:PageOutPSize" && value.OptionName == "ns0000:UserPaper"))
                {
                    // Custom and user paper are selected without constraints. Constraints run when
                    // their dialog closes, and a cancel reverts because of this flag.
                    isSetToCustomPaperSize = true;
                    SetCurrentlySelectedOption(value, false);
                    return;
                }

                // Excluded features never start a constraint pass, even for UI changes.
                if (IsExcludedFromConstraints)
                {
                    SetCurrentlySelectedOption(value, false);
                }
                else
                {
                    SetCurrentlySelectedOption(value, true);
                }

            }
        }

        /// <summary>
        /// Matches names exactly, with case, unlike the indexer. No match leaves the selection
        /// unchanged. If several options share the name, each is selected in turn and the last one
        /// stays.
        /// </summary>
        public void SetCurrentOption(string optionName)
        {
            for (int i = 0; i < OptionList.Count; i++)
            {
                if (optionName == OptionList[i].OptionName)
                {
                    SetCurrentlySelectedOption(OptionList[i], false);
                }
            }
        }

        //bool var to set the value of the first option (whether the first option is selected or not - in a checkbox setting)
        public bool IsFirstOptionChecked
        {
            get
            {
                if (OptionList.Count > 0)
                {
                    return (CurrentlySelectedOption != OptionList[0] ? true : false);
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (OptionList.Count == 0)
                {
                    return;
                }
                var option = (!value) ? OptionList[0] : OptionList[1];
                SetCurrentlySelectedOption(option, true);
                OnPropertyChanged("IsFirstOptionChecked");
            }
        }

        /// <summary>
        /// The inverse mapping around the second option: checked means the second option is not
        /// selected. True selects the first option and false selects the second. Needs at least two
        /// options.
        /// </summary>
        public bool IsFirstOptionChecked2
        {
            get
            {
                if (OptionList.Count > 1)
                {
                    return (CurrentlySelectedOption != OptionList[1] ? true : false);
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (OptionList.Count < 2)
                {
                    return;
                }
                var option = (!value) ? OptionList[1] : OptionList[0];
                SetCurrentlySelectedOption(option, true);
                OnPropertyChanged("IsFirstOptionChecked2");
            }
        }

        /// <summary>
        /// Get/Set the possible values that the feature can have.For e.g. ns0000:PageInputBinTray2 etc
        /// </summary>
        public virtual List<Option> OptionList { get; set; }

        /// <summary>
        /// Returns the option with the given name
        /// </summary>
        /// <param name="optionName">Name of the option to be returned </param>
        /// <returns>The option with the given name </returns>
        public Option GetOption(string optionName)
        {
            foreach (var option in OptionList)
            {
                if (option.OptionName == optionName)
                {
                    return option;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true if bt supports option with given name 
        /// false otherwise
        /// </summary>
        /// <param name="optionName">Name of the option to be returned </param>
        /// <returns>True if the option with the given name is supported by bt, false otherwise </returns>
        public virtual bool HasOption(string optionName)
        {
            foreach (var option in OptionList)
            {
                if (option.OptionName == optionName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get the option with the given name 
        /// </summary>
        /// <param name="optionName">The name of the option to be returned</param>
        /// <returns>returns a Option object with the option of the given name , returns null if option does not exist</returns>
        public Option this[string optionName]
        {
            get
            {
                return OptionList.FirstOrDefault(x => x.OptionName.ToLower() == optionName.ToLower());
            }
        }


        #endregion Constructor and Properties

        #region Methods

        #region AddOption
        /// <summary>
        /// adds an Option object to the option list for this feature
        /// </summary>
        /// <param name="option">An Option object containg the option name and image details if present</param>
        public void AddOption(Option option)
        {
            if (OptionList == null)
            {
                OptionList = new List<Option>();
            }
            if (option != null && option.OptionName != null)
            {
                option.ParentFeature = this;
                if (!OptionList.Any(x => x.OptionName.ToLower() == option.OptionName.ToLower()))
                {
                    OptionList.Add(option);
                }
            }
        }
        #endregion

        /// <summary>
        /// This method calls a helper method to set the value of this feature to the 
        /// current feature in the print ticket
        /// </summary>
        /// <param name="helper">PrintHelper object used to write the print ticket</param>
        public override void Save(PrintHelper helper)
        {
            switch (SaveType)
            {
                case SaveTypeEnum.FEATURE:
                    {
                        helper.SetFeatureSelectedOption(Name, CurrentlySelectedOption.OptionName);
                        break;
                    }
                case SaveTypeEnum.PARAMETER_INIT:
                    {
                        helper.SetParameterInitValue(Name, CurrentlySelectedOption.OptionName, "xsd:string");
                        break;
                    }
                case SaveTypeEnum.USER_PROPBAG:
                    {
                        // For example, "ns0000:JobWmColor" with "ns0000:Other" writes "WmColor" =
                        // "Other". Replace removes every "Job" or "Page" in the name, not only the
                        // leading one.
                        var propbagName = Name.Replace("ns0000:", string.Empty);
                        if (propbagName.IndexOf("Job") == 0)
                        {
                            propbagName = propbagName.Replace("Job", string.Empty); 
                        }
                        else if (propbagName.IndexOf("Page") == 0)
                        {
                            propbagName = propbagName.Replace("Page", string.Empty); 
                        }

                        helper.SetUserPropertyBagString(propbagName, CurrentlySelectedOption.OptionName.Replace("ns0000:", string.Empty), false, false); //Setting the value both in the user property bag and in the print ticket feature
                        helper.SetFeatureSelectedOption(Name, CurrentlySelectedOption.OptionName);                        
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns a clone of the current object 
        /// </summary>
        public override PrinterSetting Clone()
        {
            return new Feature(this);
        }

        #region PrinterSetting implementation

        /// <summary>
        /// Set the current value of the feature to a new value 
        /// against the attribute for the feature given in the print ticket
        /// </summary>
        /// <param name="value">The value of the attribute in the print ticket</param>
        public override void SetCurrentValue(object value)
        {
            SetCurrentlySelectedOption(this[(string)value], false);
        }

        /// <summary>
        /// Writes the field directly: no notification, the previous option is not updated, and an
        /// unknown name leaves the selection null.
        /// </summary>
        public override void SetCurrentOldValue(object value)
        {
            _currentlySelectedOption = this[(string)value];
        }

        /// <summary>
        /// Returns The value of the attribute for the feature in the current print ticket
        /// </summary>
        /// <returns></returns>
        public override object GetCurrentValue()
        {
            if (CurrentlySelectedOption == null)
            {
                return string.Empty;
            }
            return CurrentlySelectedOption.OptionName;
        }

        /// <summary>
        /// An option that matches no condition keeps its current image path.
        /// </summary>
        public void UpdateImagePaths()
        {
            if (OptionIconConditions == null || OptionIconConditions.Count == 0)
            {
                return;
            }

            //Traverse each of the conditions and for the first option that corresponds to the
            //condition, display the corresponding image and break out of the inner loop. 
            //Move to the next option.
            foreach (Option option in OptionList)
            {
                foreach (ImageWithExpression condition in OptionIconConditions)
                {
                    if (condition.Expression.EvaluateAsBoolean(option))
                    {
                        option.ImagePath = condition.ImagePath;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Options named in overrideOrder come first, in that order, and the rest keep their
        /// current relative order after them. For example, [A,B,C,D] with override [C,A] gives
        /// [C,A,B,D]. Original indexes break every tie, so the unstable List.Sort still keeps the
        /// order.
        /// </summary>
        public void SortOptions(List<string> overrideOrder)
        {
            List<string> originalOrder=new List<string>();
            foreach (Option option in OptionList)
            {
                originalOrder.Add(option.OptionName);
            }
            OptionList.Sort(new OptionSorter(originalOrder, overrideOrder).Comparison);    
        }

        private class OptionSorter
        {
            private List<string> originalOrder;
            private List<string> overrideOrder;

            public OptionSorter(List<string> originalOrder, List<string> overrideOrder)
            {
                this.originalOrder = originalOrder;
                this.overrideOrder = overrideOrder;
            }

            //return negative if a < b, 0 if a = b, positive if a > b.
            //First use the override order if possible.
            //If both options are not in the override, use the original order.
            //If one is and the other doesn't, the one in the override order is less.
            public int Comparison(Option a, Option b)
            {
                var aOverrideIndex = overrideOrder.IndexOf(a.OptionName);
                var bOverrideIndex = overrideOrder.IndexOf(b.OptionName);
                var aOriginalIndex = originalOrder.IndexOf(a.OptionName);
                var bOriginalIndex = originalOrder.IndexOf(b.OptionName);
                if (aOverrideIndex >= 0 && bOverrideIndex >= 0)
                {
                    return aOverrideIndex - bOverrideIndex;
                }
                else if (aOverrideIndex == -1 && bOverrideIndex == -1)
                {
                    return aOriginalIndex - bOriginalIndex;
                }
                else
                {
                    if (aOverrideIndex == -1)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
        }

        /// <summary>
        /// Option state is copied by position, and only when both lists have the same count, so the
        /// two lists must be in the same order. The selection is then copied by name without
        /// constraints, and IsEnabled is set last.
        /// </summary>
        public override void CopySetting(PrinterSetting setting)
        {
            this.IsVisible = setting.IsVisible;
            this.TooltipMessage = setting.TooltipMessage;
            this.TooltipTitle = setting.TooltipTitle;

            if (setting is Feature)
            {
                var toCopy = setting as Feature;
                UnhideOptionsOnConstraints = toCopy.UnhideOptionsOnConstraints;
                if (this.OptionList.Count == toCopy.OptionList.Count)
                {
                    for (int i = 0; i < this.OptionList.Count; i++)
                    {
                        this.OptionList[i].IsEnabled = toCopy.OptionList[i].IsEnabled;
                        this.OptionList[i].IsVisible = toCopy.OptionList[i].IsVisible;
                        this.OptionList[i].ErrorMessage = toCopy.OptionList[i].ErrorMessage;
                        this.OptionList[i].DisplayName = toCopy.OptionList[i].DisplayName;
                        this.OptionList[i].TooltipTitle = toCopy.OptionList[i].TooltipTitle;
                        this.OptionList[i].TooltipMessage = toCopy.OptionList[i].TooltipMessage;
                        this.OptionList[i].ConstrainedFeature = toCopy.OptionList[i].ConstrainedFeature;
                    }
                }
            }
            // Copied even when the option counts differ. An unknown name leaves the selection
            // unchanged.
            this.SetCurrentValue(setting.GetCurrentValue());
            this.IsEnabled = setting.IsEnabled;
        }

        /// <summary>
        /// Goes back one step only. If no change was ever made, the previous option is null and the
        /// selection stays. The binding edge is then restored if the last UI change captured one.
        /// </summary>
        public override void Revert()
        {
            SetCurrentlySelectedOption(_previouslySelectedOption, false);
            if (!String.IsNullOrEmpty(_previousBindingEdgeValue))
            {
                SetBindingPosition(this.ParentCollection, _previousBindingEdgeValue);
            }
        }
        #endregion  //PrinterSetting implementation

        #region IValueProvider implementation

        public object ProvideValue(object item)
        {
            throw new NotSupportedException();
        }


        #endregion // IValueProvider implementation


        /// <summary>
        /// Lets another feature raise a notification on this one, as SetBindingPosition does after
        /// a change that may not have raised one itself.
        /// </summary>
        public void RefreshProperty(string PropertyName)
        {
            OnPropertyChanged(PropertyName);
        }

        #endregion Methods
    }

    #endregion
}
