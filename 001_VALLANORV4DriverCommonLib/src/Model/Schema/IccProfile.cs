/*
 * Presents an ICC profile choice that merges a parent feature's built-in options with custom
 * profile files, and keeps the parent feature and a custom path parameter in step. The constructor
 * copies the parent's options except ns0000:Custom, adds one option per custom profile and works
 * out the starting selection from the parent and the parameter. Selecting a custom profile sets
 * the parent to ns0000:Custom and the parameter to its download path. A built-in option sets the
 * parent to the matching option and the parameter to "_invalid_". The selection is held in its own
 * field, apart from the base Feature's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public class IccProfile : Feature
    {
        #region Data Members

        private Feature parent;
        private CustomValueSetting parameter;
        private List<ManageProfilesICCProfile> customProfiles;
        private Option _selectedOption;

        #endregion Data Members

        /// <summary>
        /// Copies the Feature state and the fields declared in this class; the copy shares the
        /// parent feature and the parameter.
        /// </summary>
        public IccProfile(IccProfile iccProfile) : base (iccProfile)
        {
            parent = iccProfile.parent;
            parameter = iccProfile.parameter;
            customProfiles = iccProfile.customProfiles;
            // Re-resolves the selection to this copy's own option object by case-insensitive name,
            // because the base copy constructor creates new Option instances.
            _selectedOption = iccProfile._selectedOption == null ? null : this[iccProfile._selectedOption.OptionName];
        }

        public IccProfile(Feature parentFeature, CustomValueSetting customParameter, List<ManageProfilesICCProfile> customProfileList) : base(parentFeature.Name)
        {
            parent = parentFeature;
            parameter = customParameter;
            customProfiles = customProfileList;
            this.DisplayName = parent.DisplayName;
            this.OptionList = new List<Option>();
            foreach(Option option in parentFeature.OptionList)
            {
                // Leaves out the parent's custom entry; each custom profile appears as its own
                // option instead.
                if (option != parent["ns0000:Custom"])
                {
                    this.AddOption(new Option(option));
                }
            }
            foreach (ManageProfilesICCProfile profile in customProfileList)
            {
                string fileName = profile.FileName;
                if (!String.IsNullOrEmpty(profile.Profile))
                {
                    // Example: FileName "a.icc", Profile "P" and Location "L" give the display
                    // text "a.icc (P) L", while the option name stays the bare file name.
                    fileName = fileName + " (" + profile.Profile + ") " + profile.Location;
                }
                else 
                {
                    fileName = fileName + " " + profile.Location;
                }
                Option option = new Option(profile.FileName, fileName, null);
                option.IsVisible = true;
                option.IsEnabled = true;
                this.AddOption(option);
            }

            string parentOption = parentFeature.GetCurrentValue() as string;
            // set the current option to the custom profile if that is what is set
            if (parentOption != null && parentOption.Equals("ns0000:Custom"))
            {
                string parameterName = parameter.GetCurrentValue() as string;
                parameterName = Path.GetFileName(parameterName);                
                // Matches by substring of the parameter's file name. If no option contains it, the
                // selection falls back to the first option and the parameter is cleared to
                // "_invalid_".
                if (OptionList.FindAll(opt => opt.OptionName.Contains(parameterName)).Count > 0)
                {
                    _selectedOption = this[parameterName];
                }
                else
                {
                    _selectedOption = OptionList[0];
                    parameter.SetCurrentValue("_invalid_");
                }
            }
            else
            {
                _selectedOption = this[parentOption];
                parameter.SetCurrentValue("_invalid_");
            }
            IsEnabled = this.parent.IsEnabled;
        }

        public override PrinterSetting Clone()
        {
            return new IccProfile(this);
        }

        public override Option CurrentlySelectedOption
        {
            get
            {
                return _selectedOption;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                const string PROFILES_FILE_PATH = "%disk0%Downloaded_Profiles/";
                // if it's a custom profile option, then we need to set the parent to custom and the parameter to the custompath, to "_invalid_" otherwise
                if (parent.OptionList.FindAll(opt => opt.OptionName.Contains(value.OptionName)).Count == 0)
                {
                    parent.SetCurrentlySelectedOption(parent["ns0000:Custom"], true);
                    parameter.SetCurrentValue(PROFILES_FILE_PATH + value.OptionName);
                }
                else
                {
                    parameter.SetCurrentValue("_invalid_");
                    parent.SetCurrentlySelectedOption(parent[value.OptionName], true);
                }
                _selectedOption = value;
                OnPropertyChanged("CurrentlySelectedOption");

            }
        }
    }
}
