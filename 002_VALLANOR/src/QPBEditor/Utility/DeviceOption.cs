/*
 * Holds one device setting for the UI: its option items, the visible subset and the current
 * selection. Assigning SelectedOption does the work: with fromUI and IsfromUI true, a disabled
 * option is refused with a message; otherwise the old name goes to ParentCollection, the value is
 * stored and ParentCollection reapplies constraints. Each assignment resets fromUI to true, so
 * code that sets the selection clears fromUI right before every assignment.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace QPBEditor.Utility
{
    public class DeviceOption : ViewModelBase, IValueProvider
    {
        /// <summary>
        /// Consumed by each SelectedOption assignment, which resets it to true; false makes the
        /// next assignment skip the disabled check and the parent calls.
        /// </summary>
        public bool fromUI = true;
        /// <summary>
        /// Set only by the auto-configuration overload; while false, disabled options pass the
        /// check even when fromUI is true.
        /// </summary>
        public bool IsfromUI = true;

        private OptionListItemViewModel _SelectedOption;
        public DeviceSettingsCollection ParentCollection { get; set; }

        public OptionListItemViewModel SelectedOption
        {
            get
            {
                return _SelectedOption;

            }
            set
            {
                var savedPreviousValue = string.Empty;
                if (_SelectedOption != null)
                {
                    savedPreviousValue = _SelectedOption.Name;
                }
                // value must not be null. Refusal also needs an existing selection, so the first
                // assignment accepts even a disabled option.
                if (!value.IsEnabled && _SelectedOption != null && fromUI && IsfromUI)
                {
                    // do not set the value to selected option.
                    // dispaly error message
                    var messageHandler = ServiceLocator.Default.GetService<IMessageHandler>();
                    messageHandler.ShowMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(value.ErrorMessage) + "\n\n", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_CONS_ALERT"), MessageButtonStyle.OK, MessageIconStyle.Error, (result) =>
                    {
                        // reset it again with as is.
                        var tempSavedValue = _SelectedOption; // set again
                        // Notifying with null and then the kept option makes bindings re-read the
                        // property, so a list showing the refused pick goes back to the kept one.
                        _SelectedOption = null;
                        OnPropertyChanged("SelectedOption");
                        _SelectedOption = tempSavedValue;
                        OnPropertyChanged("SelectedOption");
                        fromUI = true;
                    });
                }
                else
                {
                    // for 3rd party devices, user can set them as disabled.
                    if(ParentCollection != null && fromUI)
                        ParentCollection.SavePreviousValues(this.PropertyName, savedPreviousValue);

                    // The old name is saved before this store and constraints run after it, so the
                    // parent sees the previous value first, then the new selection.
                    _SelectedOption = value;
                    
                    if (ParentCollection != null && fromUI)
                        ParentCollection.DoConstraints(this, true);
                }
                fromUI = true;
                OnPropertyChanged("SelectedOption");
            }
        }

        public void SetCurrentlySelectedOption(string name)
        {
            // Cleared before reading DisplayOptionList, because that getter may itself assign
            // SelectedOption and that assignment should also skip the parent calls.
            fromUI = false;
            var selected = DisplayOptionList.Where((o) => o.Name == name).FirstOrDefault();
            // Reading DisplayOptionList may assign SelectedOption, which sets fromUI back to true.
            fromUI = false;
            if (selected != null)
            {
                SelectedOption = selected;
            }
            else
            {
                SelectedOption = DisplayOptionList[0];
            }
        }

        /// <summary>
        /// Selects the first item in list order that names a visible, enabled option, else the
        /// first visible option. Example: items X then Y, with option X disabled, selects Y.
        /// </summary>
        public void SetCurrentlySelectedOption(List<AutoConfigItem> autoConfigItemList, bool? isFromUI = null)
        {
            fromUI = false;
            // Null means true; IsfromUI is set back to true when the method ends.
            if (isFromUI != null)
                IsfromUI = (bool)isFromUI;
            else
                IsfromUI = true;
            OptionListItemViewModel selected = null;
            foreach (var configItem in autoConfigItemList)
            {
                selected = DisplayOptionList.Where((o) => (o.Name == configItem.Name && o.IsEnabled)).FirstOrDefault();
                if (selected != null)
                {
                    // Cleared again since the DisplayOptionList read above may have reset it.
                    fromUI = false;
                    SelectedOption = selected;
                    IsfromUI = true;
                    break;
                }
            }
            if (selected == null)
            {
                //set none as default
                var firstOption = DisplayOptionList[0];
                fromUI = false;
                SelectedOption = firstOption;
            }
            IsfromUI = true;
        }



        /// <summary>
        /// Builds a new collection of visible options on each read. Side effect: if the selection
        /// is not among them, the first is selected; OptionList A (hidden), B, C with A selected
        /// returns B, C and selects B.
        /// </summary>
        public ObservableCollection<OptionListItemViewModel> DisplayOptionList
        {
            get
            {
                if (OptionList == null) return null;
                var retval = OptionList.Where(p => p.IsVisible).ToList();
                if (!retval.Contains(SelectedOption) && retval.Count > 0)
                    SelectedOption = retval[0];
                return new ObservableCollection<OptionListItemViewModel>(retval);


            }
        }

        public bool _IsEnabled = true;
        public List<OptionListItemViewModel> OptionList { get; set; }
        public string PropertyName { get; set; }
        public string DisplayName
        {
            get
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PropertyName);
            }
        }
        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                if (_IsEnabled != value)
                {
                    _IsEnabled = value;
                    OnPropertyChanged("IsEnabled");
                    OnPropertyChanged("SelectedDeviceOptionIsEnabled");
                }
            }
        }

        private bool _SelectedDeviceOptionIsEnabled = false;
        /// <summary>
        /// Stored flag AND IsEnabled: stored true with IsEnabled false reads false. The setter
        /// notifies even when unchanged.
        /// </summary>
        public bool SelectedDeviceOptionIsEnabled
        {
            get
            {
                return _SelectedDeviceOptionIsEnabled && _IsEnabled;
            }
            set
            {
                _SelectedDeviceOptionIsEnabled = value;
                OnPropertyChanged("SelectedDeviceOptionIsEnabled");
            }
        }
        public bool _IsVisible = true;
        public bool IsVisible
        {
            get
            {
                return _IsVisible;
            }
            set
            {
                if (_IsVisible != value)
                {
                    _IsVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        #region IValueProvider
        public object ProvideValue(object item)
        {
            throw new System.NotSupportedException();
        }
        #endregion Evaluation
    }

}
