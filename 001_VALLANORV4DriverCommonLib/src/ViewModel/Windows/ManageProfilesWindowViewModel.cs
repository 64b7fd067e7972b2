/*
 * Manages three pairs of ICC profile lists (RGB, simulation and destination), each split into
 * profiles offered by the printer and profiles kept for the driver. The constructor reads the
 * saved driver lists as JSON from the user property bag. It then fetches the printer's custom
 * profiles over SOAP into MibCustomRgbProfiles and MibCustomCmykProfiles, and GenerateProfileLists
 * fills the bound collections on the UI dispatcher. Commands move, add and delete rows, while the
 * edit-name setters clean names and flag empty or repeated file names; EditLocked and the Locked
 * and Select properties turn these flags into enabled states. Save stores the driver lists as JSON
 * and refreshes the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VALLANOR.PrinterExtensionLibrary.Types;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using VALLANOR.V4DriverCommonLib.Utility;
using System.Xml.Linq;
using VALLANOR.PrinterExtensionLibrary;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Input;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
	//Gets and Displays ICC Profiles
	public class ManageProfilesWindowViewModel : WindowViewModel
	{
		//Window ID
		public const string WINDOW_ID = "MANAGE_PROFILES_WINDOW";
		// temporary print settings for refresh on settings change
		private PrintSettingsCollection setting;
		/// <summary>
		/// Holds the CurrentPrintSettings object itself, while setting is a new
		/// PrintSettingsCollection built from it whose OnConstraintsCompleted event reloads the
		/// lists.
		/// </summary>
		private PrintSettingsCollection currentPrintSettings;
		private WindowViewModel parent;
		/// <summary>
		/// PrintHelper singleton used for the printer IP and for reading the saved lists from the
		/// user property bag; Save fetches the instance again into a local of the same name.
		/// </summary>
		private PrintHelper helper;
		//Textblock labels
		private string _reminder;
        /// <summary>
        /// Custom profiles reported by the printer, RGB in one list and CMYK in the other. They
        /// feed the Available collections and decide whether a deleted driver row goes back to
        /// Available and whether its file name may be edited. The CMYK list serves both simulation
        /// and destination.
        /// </summary>
        private List<ManageProfilesICCProfile> MibCustomRgbProfiles;
        private List<ManageProfilesICCProfile> MibCustomCmykProfiles;
        /// <summary>
        /// Driver lists as read from the user property bag at load. GenerateProfileLists uses them
        /// to keep already saved printer profiles out of Available, and Save clears and refills
        /// them from the Driver collections before serializing.
        /// </summary>
        private List<ManageProfilesICCProfile> SavedCustomRgbProfiles;
        private List<ManageProfilesICCProfile> SavedCustomSimProfiles;
        private List<ManageProfilesICCProfile> SavedCustomDestProfiles;

        /// <summary>
        /// Starts Visible in the constructor. It is shown when a New command adds a row or an
        /// edited file name is empty or repeated, and collapsed when the driver selection changes
        /// or the edited name becomes valid.
        /// </summary>
        private Visibility _warningVisibility;
        private ManageProfilesICCProfile _rgbAvailableSelected;
        private ManageProfilesICCProfile _rgbDriverSelected;
        private ManageProfilesICCProfile _simAvailableSelected;
        private ManageProfilesICCProfile _simDriverSelected;
        private ManageProfilesICCProfile _destAvailableSelected;
        private ManageProfilesICCProfile _destDriverSelected;
        /// <summary>
        /// Set by the file-name setters when the edited row's name is empty or shared with another
        /// row in the same driver list; any of them being true makes EditLocked false.
        /// </summary>
        private bool IsRgbDuplicate = false;
        private bool IsSimDuplicate = false;
        private bool IsDestDuplicate = false;
        /// <summary>
        /// Each command is built on the first read of its property and cached, so later reads
        /// return the same DelegateCommand instance.
        /// </summary>
        private DelegateCommand _rgbAddSelection;
        private DelegateCommand _rgbAddAll;
        private DelegateCommand _rgbRemove;
        private DelegateCommand _rgbNew;
        private DelegateCommand _simAddSelection;
        private DelegateCommand _simAddAll;
        private DelegateCommand _simRemove;
        private DelegateCommand _simNew;
        private DelegateCommand _destAddSelection;
        private DelegateCommand _destAddAll;
        private DelegateCommand _destRemove;
        private DelegateCommand _destNew;
        /// <summary>
        /// Shift_JIS encoder used to measure and cut file and profile names by byte count rather
        /// than by character count.
        /// </summary>
        private Encoding _ShiftJIS;
        /// <summary>
        /// Text shown for the selected driver row's names; the setters also copy the cut and
        /// cleaned value into that row.
        /// </summary>
        private string _rgbEditFileName;
        private string _rgbEditProfileName;
        private string _simEditFileName;
        private string _simEditProfileName;
        private string _destEditFileName;
        private string _destEditProfileName;
        /// <summary>
        /// Filled by getIccProfiles after the printer login, and read by
        /// GetIccProfileListOpenAPIWrapper.
        /// </summary>
        private IccProfileList _iccProfileList;

        /// <summary>
        /// Byte limits for names under Shift_JIS, set to 40 and 32 in the constructor; a name
        /// reaching its limit is cut to that many bytes.
        /// </summary>
        public int FileNameMaxLength { get; set; }
        public int ProfileNameMaxLength { get; set; }
        public string IconPath { get; set; }

        //Reminder messages
        public string Reminder
        {
            get { return _reminder; }
            set
            {
                _reminder = value;
                OnPropertyChanged("Reminder");
            }
        }
        /// <summary>
        /// Raises its own change notification so the warning text can appear and disappear as the
        /// edit setters and New commands change it.
        /// </summary>
        public Visibility WarningVisibility
        {
            get { return _warningVisibility; }
            set
            {
                _warningVisibility = value;
                OnPropertyChanged("WarningVisibility");
            }
        }
        /* RGB & SIM Profile Lists */
        public ObservableCollection<ManageProfilesICCProfile> RgbAvailableProfiles { get; set; }
        /// <summary>
        /// Each Available collection holds printer profiles not yet in the matching Driver
        /// collection. The Driver collections hold the rows that Save writes out, including blank
        /// rows added by the New commands.
        /// </summary>
        public ObservableCollection<ManageProfilesICCProfile> RgbDriverProfiles { get; set; }
        public ObservableCollection<ManageProfilesICCProfile> SimAvailableProfiles { get; set; }
        public ObservableCollection<ManageProfilesICCProfile> SimDriverProfiles { get; set; }
        public ObservableCollection<ManageProfilesICCProfile> DestAvailableProfiles { get; set; }
        public ObservableCollection<ManageProfilesICCProfile> DestDriverProfiles { get; set; }
        /// <summary>
        /// Only the add-enabling states depend on this selection, so only RgbAddSelect and RgbAny
        /// are re-raised.
        /// </summary>
        public ManageProfilesICCProfile RgbAvailableSelected
        {
            get { return _rgbAvailableSelected; }
            set
            {
                _rgbAvailableSelected = value;
                OnPropertyChanged("RgbAddSelect");
                OnPropertyChanged("RgbAny");
            }
        }
        /// <summary>
        /// Selecting a driver row loads its names through the edit setters rather than the backing
        /// fields, so the selected row's file name is cut, cleaned and checked for duplicates on
        /// every selection change.
        /// </summary>
        public ManageProfilesICCProfile RgbDriverSelected
        {
            get { return _rgbDriverSelected; }
            set
            {
                _rgbDriverSelected = value;
                if (value != null)
                {
                    RgbEditFileName = _rgbDriverSelected.FileName;
                    RgbEditProfileName = _rgbDriverSelected.Profile;
                }
                else
                {
                    RgbEditFileName = "";
                    RgbEditProfileName = "";
                }
                // The warning is collapsed after the edit setters run, so it hides any warning
                // they raised for the newly selected row; RgbNewExecute shows it again after
                // selecting its blank row.
                WarningVisibility = Visibility.Collapsed;
                // Every selection change replaces the reminder with the add-file label,
                // overwriting any fetch success or failure message.
                Reminder = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_ADDFILE");
                OnPropertyChanged("RgbEditFileName");
                OnPropertyChanged("RgbEditProfileName");
                // Whether the file name may be edited depends on the selected row, so it is
                // re-raised with every selection.
                OnPropertyChanged("RgbFileNameEditable");
                OnPropertyChanged("RgbProfileNameEditable");
                OnPropertyChanged("RgbRemSelect");
                OnPropertyChanged("RgbAny");
            }
        }
        /// <summary>
        /// Works as RgbAvailableSelected does, for the simulation lists.
        /// </summary>
        public ManageProfilesICCProfile SimAvailableSelected
        {
            get { return _simAvailableSelected; }
            set
            {
                _simAvailableSelected = value;
                OnPropertyChanged("SimAddSelect");
                OnPropertyChanged("SimAny");
            }
        }
        /// <summary>
        /// Same flow as RgbDriverSelected for the simulation lists: the edit setters run first, and
        /// the warning is collapsed after them.
        /// </summary>
        public ManageProfilesICCProfile SimDriverSelected
        {
            get { return _simDriverSelected; }
            set
            {
                _simDriverSelected = value;
                if (value != null)
                {
                    SimEditFileName = _simDriverSelected.FileName;
                    SimEditProfileName = _simDriverSelected.Profile;
                }
                else
                {
                    SimEditFileName = "";
                    SimEditProfileName = "";
                }
                WarningVisibility = Visibility.Collapsed;
                Reminder = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_ADDFILE");
                OnPropertyChanged("SimEditFileName");
                OnPropertyChanged("SimEditProfileName");
                OnPropertyChanged("SimFileNameEditable");
                OnPropertyChanged("SimProfileNameEditable");
                OnPropertyChanged("SimRemSelect");
                OnPropertyChanged("SimAny");
            }
        }
        /// <summary>
        /// Works as RgbAvailableSelected does, for the destination lists.
        /// </summary>
        public ManageProfilesICCProfile DestAvailableSelected
        {
            get { return _destAvailableSelected; }
            set
            {
                _destAvailableSelected = value;
                OnPropertyChanged("DestAddSelect");
                OnPropertyChanged("DestAny");
            }
        }
        /// <summary>
        /// Same flow as RgbDriverSelected for the destination lists.
        /// </summary>
        public ManageProfilesICCProfile DestDriverSelected
        {
            get { return _destDriverSelected; }
            set
            {
                _destDriverSelected = value;
                if (value != null)
                {
                    DestEditFileName = _destDriverSelected.FileName;
                    DestEditProfileName = _destDriverSelected.Profile;
                }
                else
                {
                    DestEditFileName = "";
                    DestEditProfileName = "";
                }
                WarningVisibility = Visibility.Collapsed;
                Reminder = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_ADDFILE");
                OnPropertyChanged("DestEditFileName");
                OnPropertyChanged("DestEditProfileName");
                OnPropertyChanged("DestFileNameEditable");
                OnPropertyChanged("DestProfileNameEditable");
                OnPropertyChanged("DestRemSelect");
                OnPropertyChanged("DestAny");
            }
        }
        /// <summary>
        /// True only when EditLocked allows editing, an available RGB profile is selected, and that
        /// profile's file name is not empty.
        /// </summary>
        public bool RgbAddSelect {
            get
            {
                if (!EditLocked)
                    return false;
                if (RgbAvailableSelected == null)
                    return false;
                if (string.IsNullOrEmpty(RgbAvailableSelected.FileName))
                    return false;
                return true;
            }
        }
        /// <summary>
        /// True only when EditLocked allows editing and the RGB Available collection exists and
        /// holds at least one profile.
        /// </summary>
        public bool RgbAny
        {
            get
            {
                if (!EditLocked)
                    return false;
                if (RgbAvailableProfiles == null)
                    return false;
                if (RgbAvailableProfiles.Count == 0)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// True only when EditLocked allows editing and the selected driver row has a non-empty
        /// file name. RgbRemoveExecute reads the selected row's FileName and Profile while building
        /// its prompt, so it needs a selection when it runs.
        /// </summary>
        public bool RgbRemSelect
        {
            get {
                if (!EditLocked)
                    return false;
                if (RgbDriverSelected == null)
                    return false;
                if (string.IsNullOrEmpty(RgbDriverSelected.FileName))
                    return false;
                return true;
            }
        }
        /// <summary>
        /// False while the simulation or destination driver list holds a row with an empty file
        /// name; blank rows in the RGB list itself are not checked here. Example: after SimNew adds
        /// a blank row, RgbLocked stays false until that row gets a file name.
        /// </summary>
        public bool RgbLocked
        {
            get
            {
                if ((SimDriverProfiles.Count > 0 && SimDriverProfiles.Any(x => x.FileName == ""))
                    || (DestDriverProfiles.Count > 0 && DestDriverProfiles.Any(x => x.FileName == "")))
                    return false;
                return true;
            }
        }
        public bool SimAddSelect {
            get {
                if (!EditLocked)
                    return false;
                if (SimAvailableSelected == null)
                    return false;
                if (string.IsNullOrEmpty(SimAvailableSelected.FileName))
                    return false;
                return true;
            }
        }
        public bool SimAny
        {
            get
            {
                if (!EditLocked)
                    return false;
                if (SimAvailableProfiles == null)
                    return false;
                if (SimAvailableProfiles.Count == 0)
                    return false;
                return true;
            }
        }
        public bool SimRemSelect {
            get {
                if (!EditLocked)
                    return false;
                if (SimDriverSelected == null)
                    return false;
                if (string.IsNullOrEmpty(SimDriverSelected.FileName))
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Same rule as RgbLocked, checking the RGB and destination driver lists.
        /// </summary>
        public bool SimLocked
        {
            get
            {
                if ((RgbDriverProfiles.Count > 0 && RgbDriverProfiles.Any(x => x.FileName == ""))
                    || (DestDriverProfiles.Count > 0 && DestDriverProfiles.Any(x => x.FileName == "")))
                    return false;
                return true;
            }
        }
        public bool DestAddSelect
        {
            get
            {
                if (!EditLocked)
                    return false;
                if (DestAvailableSelected == null)
                    return false;
                if (string.IsNullOrEmpty(DestAvailableSelected.FileName))
                    return false;
                return true;
            }
        }
        public bool DestAny
        {
            get
            {
                if (!EditLocked)
                    return false;
                if (DestAvailableProfiles == null)
                    return false;
                if (DestAvailableProfiles.Count == 0)
                    return false;
                return true;
            }
        }
        public bool DestRemSelect
        {
            get
            {
                if (!EditLocked)
                    return false;
                if (DestDriverSelected == null)
                    return false;
                if (string.IsNullOrEmpty(DestDriverSelected.FileName))
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Same rule as RgbLocked, checking the RGB and simulation driver lists.
        /// </summary>
        public bool DestLocked
        {
            get
            {
                if ((RgbDriverProfiles.Count > 0 && RgbDriverProfiles.Any(x => x.FileName == ""))
                    || (SimDriverProfiles.Count > 0 && SimDriverProfiles.Any(x => x.FileName == "")))
                    return false;
                return true;
            }
        }
        /// <summary>
        /// True only when no driver list holds a row with an empty file name and none of the three
        /// duplicate flags is set; every Select and Any property returns false otherwise. Example:
        /// after RgbNew, the blank row keeps this false until a name is typed that no other RGB row
        /// uses.
        /// </summary>
        public bool EditLocked
        {
            get
            {
                if ((RgbDriverProfiles.Count > 0 && RgbDriverProfiles.Any(x => x.FileName == "")) ||
                    (SimDriverProfiles.Count > 0 && SimDriverProfiles.Any(x=>x.FileName=="")) ||
                    (DestDriverProfiles.Count > 0 && DestDriverProfiles.Any(x=>x.FileName=="")))
                    return false;
				if (IsRgbDuplicate || IsSimDuplicate || IsDestDuplicate)
					return false;
                return true;
            }
        }
        public ICommand RgbAddSelection
        {
            get
            {
                if (_rgbAddSelection == null)
                    _rgbAddSelection = new DelegateCommand(o => RgbAddSelectionExecute());
                return _rgbAddSelection;
            }
        }

        /*
         * Add Rgb Profile From Available to Driver
         */
        private void RgbAddSelectionExecute()
        {
            //Add the selected profile to Rgb Driver List
            RgbDriverProfiles.Add(RgbAvailableSelected);
            //Remove the selected profile from Rgb Available List
            RgbAvailableProfiles.Remove(RgbAvailableSelected);
            // Clearing the selection through the property raises RgbAddSelect and RgbAny, so both
            // are re-read against the smaller Available collection.
            RgbAvailableSelected = null;
        }
        public ICommand RgbAddAll
        {
            get
            {
                if(_rgbAddAll == null)
                    _rgbAddAll = new DelegateCommand(o => RgbAddAllExecute());
                return _rgbAddAll;
            }
        }

        /*
         * Add all Rgb Profiles from Available to Driver
         */
        private void RgbAddAllExecute()
        {
            //Add all profiles in RgbAvailable to RgbDriver
            foreach (var profile in RgbAvailableProfiles)
            {
                // Profiles move as the same objects, in Available order, and are appended after
                // any existing driver rows.
                RgbDriverProfiles.Add(profile);
            }
            //Clear the RgbAvailable List
            RgbAvailableProfiles.Clear();
            // Clearing the selection raises RgbAddSelect and RgbAny, and both now read false
            // because Available is empty.
            RgbAvailableSelected = null;
        }

        public ICommand RgbRemove
        {
            get
            {
                if (_rgbRemove == null)
                    _rgbRemove = new DelegateCommand(o => RgbRemoveExecute());
                return _rgbRemove;
            }
        }

        /*
         * Remove selected Rgb Profile from Driver
         */
        private void RgbRemoveExecute()
        {
            //REMOVE SELECTED ITEM FROM DRIVER PROFILE
            IMessageHandler handler = ServiceLocator.Default.GetService<IMessageHandler>();
            // The prompt shows the localized confirmation text followed by the selected row's file
            // and profile names. The list changes happen only in the callback, and only on Yes.
            handler.ShowYesNoMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("CONFIRMDELETE_MSG")
                + "\n\n" + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_FILENAME")
                + ": " + RgbDriverSelected.FileName + "\n" + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PROFILENAME")
                + ": " + RgbDriverSelected.Profile, ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("CONFIRMDELETE_TITLE"), result =>
                {
                    if (result == MessageDialogResult.Yes)
                    {
                        //Add back to Available profiles if it's a MIB profile
                        foreach (var profile in MibCustomRgbProfiles)
                        {
                            // A row whose file name exactly matches a printer RGB profile is
                            // returned to Available as the same object, so it can be added again;
                            // rows typed in by hand are dropped.
                            if (profile.FileName.Equals(RgbDriverSelected.FileName))
                            {
                                RgbAvailableProfiles.Add(RgbDriverSelected);
                            }
                        }
                        //Remove selected item from RgbDriver
                        RgbDriverProfiles.Remove(RgbDriverSelected);
                        // Setting the selection to null runs the RgbDriverSelected setter, which
                        // passes empty names to the edit setters and re-raises the remove and
                        // editability states.
                        RgbDriverSelected = null;
                    }
                });

        }

        public ICommand RgbNew
        {
            get
            {
                if (_rgbNew == null)
                    _rgbNew = new DelegateCommand(o => RgbNewExecute());
                return _rgbNew;
            }
        }

        /*
         * Add a New Rgb row in Driver
         */
        private void RgbNewExecute()
        {
            // Adds a row with empty file and profile names and the disk label as its location. Its
            // empty file name makes EditLocked and the other lists' Locked properties false until
            // the row is named.
            RgbDriverProfiles.Add(new ManageProfilesICCProfile("", "", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DISK")));
            // Selecting the new last row sends its empty file name through RgbEditFileName, which
            // sets IsRgbDuplicate.
            RgbDriverSelected = RgbDriverProfiles[RgbDriverProfiles.Count - 1];
            // This must come after the selection, because the RgbDriverSelected setter collapses
            // the warning.
            WarningVisibility = Visibility.Visible;
        }

        public ICommand SimAddSelection
        {
            get
            {
                if (_simAddSelection == null)
                    _simAddSelection = new DelegateCommand(o => SimAddSelectionExecute());
                return _simAddSelection;
            }
        }

        /*
         * Add Sim Profile From Available to Driver
         */
        private void SimAddSelectionExecute()
        {
            //Add the selected profile to Sim Driver List
            SimDriverProfiles.Add(SimAvailableSelected);
            //Remove the selected profile from Sim Available List
            SimAvailableProfiles.Remove(SimAvailableSelected);
            // Clearing the selection raises SimAddSelect and SimAny.
            SimAvailableSelected = null;
        }
        public ICommand SimAddAll
        {
            get
            {
                if (_simAddAll == null)
                    _simAddAll = new DelegateCommand(o => SimAddAllExecute());
                return _simAddAll;
            }
        }

        /*
         * Add all Sim Profiles from Available to Driver
         */
        private void SimAddAllExecute()
        {
           //Add all profiles in SimAvailable to SimDriver
            foreach (var profile in SimAvailableProfiles)
            {
                SimDriverProfiles.Add(profile);
            }
            //Clear the SimAvailable List
            SimAvailableProfiles.Clear();
            // Clearing the selection raises SimAddSelect and SimAny, which both read false now
            // that Available is empty.
            SimAvailableSelected = null;
        }
        public ICommand SimRemove
        {
            get
            {
                if (_simRemove == null)
                    _simRemove = new DelegateCommand(o => SimRemoveExecute());
                return _simRemove;
            }
        }
        /*
        * Remove selected Sim Profile from Driver
        */
        private void SimRemoveExecute()
        {
            //REMOVE SELECTED ITEM FROM DRIVER PROFILE
            IMessageHandler handler = ServiceLocator.Default.GetService<IMessageHandler>();
            handler.ShowYesNoMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("CONFIRMDELETE_MSG")
                + "\n\n" + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_FILENAME")
                + ": " + SimDriverSelected.FileName + "\n" + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PROFILENAME")
                + ": " + SimDriverSelected.Profile, ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("CONFIRMDELETE_TITLE"), result =>
                {
                    if (result == MessageDialogResult.Yes)
                    {
                        //Add back to Available profiles if it's a MIB profile
                        foreach (var profile in MibCustomCmykProfiles)
                        {
                            if (profile.FileName.Equals(SimDriverSelected.FileName))
                            {
                                // Simulation rows are matched against the printer's CMYK profiles.
                                SimAvailableProfiles.Add(SimDriverSelected);
                                // Stops at the first match, so the row is returned to Available at
                                // most once.
                                break;
                            }
                        }
                        //REMOVE SELECTED ITEM FROM SIM DRIVER
                        SimDriverProfiles.Remove(SimDriverSelected);
                        // Runs the SimDriverSelected setter, which clears the simulation file-name
                        // edit value because SimEditFileName stores its value before checking the
                        // selection.
                        SimDriverSelected = null;
                    }
                });

        }

        public ICommand SimNew
        {
            get
            {
                if (_simNew == null)
                    _simNew = new DelegateCommand(o => SimNewExecute());
                return _simNew;
            }
        }

        /*
         * Add a New Sim row in Driver
         */
        private void SimNewExecute()
        {
            // The parameters of this are filename, profilename, and location.
            SimDriverProfiles.Add(new ManageProfilesICCProfile("", "", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DISK")));
            // Selecting the new row sends its empty name through SimEditFileName, which sets
            // IsSimDuplicate and so blocks editing.
            SimDriverSelected = SimDriverProfiles[SimDriverProfiles.Count - 1];
            // This must come after the selection, because the SimDriverSelected setter collapses
            // the warning.
            WarningVisibility = Visibility.Visible;
        }

        public ICommand DestAddSelection
        {
            get
            {
                if (_destAddSelection == null)
                    _destAddSelection = new DelegateCommand(o => DestAddSelectionExecute());
                return _destAddSelection;
            }
        }

        /*
         * Add Dest Profile From Available to Driver
         */
        private void DestAddSelectionExecute()
        {
            //Add the selected profile to Dest Driver List
            DestDriverProfiles.Add(DestAvailableSelected);
            //Remove the selected profile from Dest Available List
            DestAvailableProfiles.Remove(DestAvailableSelected);
            // Clearing the selection raises DestAddSelect and DestAny.
            DestAvailableSelected = null;
        }
        public ICommand DestAddAll
        {
            get
            {
                if (_destAddAll == null)
                    _destAddAll = new DelegateCommand(o => DestAddAllExecute());
                return _destAddAll;
            }
        }

        /*
         * Add all Dest Profiles from Available to Driver
         */
        private void DestAddAllExecute()
        {
            //Add all profiles in DestAvailable to DestDriver
            foreach (var profile in DestAvailableProfiles)
            {
                DestDriverProfiles.Add(profile);
            }
            //Clear the DestAvailable List
            DestAvailableProfiles.Clear();
            // Clearing the selection raises DestAddSelect and DestAny, which both read false now
            // that Available is empty.
            DestAvailableSelected = null;
        }
        public ICommand DestRemove
        {
            get
            {
                if (_destRemove == null)
                    _destRemove = new DelegateCommand(o => DestRemoveExecute());
                return _destRemove;
            }
        }
        /*
        * Remove selected Dest Profile from Driver
        */
        private void DestRemoveExecute()
        {
            //REMOVE SELECTED ITEM FROM DRIVER PROFILE
            IMessageHandler handler = ServiceLocator.Default.GetService<IMessageHandler>();
            handler.ShowYesNoMessage(ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("CONFIRMDELETE_MSG")
                + "\n\n" + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_FILENAME")
                + ": " + DestDriverSelected.FileName + "\n" + ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PROFILENAME")
                + ": " + DestDriverSelected.Profile, ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("CONFIRMDELETE_TITLE"), result =>
                {
                    if (result == MessageDialogResult.Yes)
                    {
                        //Add back to Available profiles if it's a MIB profile
                        foreach (var profile in MibCustomCmykProfiles)
                        {
                            // Destination rows are checked against the printer's CMYK profiles,
                            // the same list that feeds DestAvailableProfiles.
                            if (profile.FileName.Equals(DestDriverSelected.FileName))
                            {
                                DestAvailableProfiles.Add(DestDriverSelected);
                            }
                        }
                        //REMOVE SELECTED ITEM FROM DEST DRIVER
                        DestDriverProfiles.Remove(DestDriverSelected);
                        // Runs the DestDriverSelected setter, which clears the destination
                        // file-name edit value.
                        DestDriverSelected = null;
                    }
                });

        }

        public ICommand DestNew
        {
            get
            {
                if (_destNew == null)
                    _destNew = new DelegateCommand(o => DestNewExecute());
                return _destNew;
            }
        }

        /*
         * Add a New Dest row in Driver
         */
        private void DestNewExecute()
        {
            DestDriverProfiles.Add(new ManageProfilesICCProfile("", "", ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DISK")));
            // Selecting the new row sends its empty name through DestEditFileName, which sets
            // IsDestDuplicate.
            DestDriverSelected = DestDriverProfiles[DestDriverProfiles.Count - 1];
            // This must come after the selection, because the DestDriverSelected setter collapses
            // the warning.
            WarningVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Removes the characters the pattern lists, collapses runs of whitespace to single spaces,
        /// and drops backslashes. Example: my:file  name\x.icc loses its colon, its two spaces
        /// become one, and the backslash goes, which gives myfile namex.icc.
        /// </summary>
        private string removeInvalid(string input)
        {
            // In the pattern, the escaped asterisk is a literal asterisk. The class therefore
            // covers the double quote, <, >, ?, *, /, comma, colon, semicolon and |, but not the
            // backslash, which the last step removes.
            var search = new System.Text.RegularExpressions.Regex("[\"<>?\\*/,:;|]");
            input = search.Replace(input, string.Empty);
            // Whitespace runs, tabs and newlines included, become one space; a single leading or
            // trailing space is kept.
            return Regex.Replace(input, @"\s+", " ").Replace("\\", string.Empty);
        }

        /// <summary>
        /// Changing the RGB file name writes through to the selected driver row and re-checks that
        /// row against the rest of the RGB driver list.
        /// </summary>
        public string RgbEditFileName
        {
            get
            {
                return _rgbEditFileName;
            }
            set
            {
                if (RgbDriverSelected != null)
                {
                    // Length is measured in Shift_JIS bytes, so a double-byte character counts
                    // twice. With FileNameMaxLength 40, a name of 25 double-byte characters (50
                    // bytes) is cut to the 20 characters held in its first 40 bytes.
                    if (_ShiftJIS.GetByteCount(value) >= FileNameMaxLength)
                    {
                        _rgbEditFileName = _ShiftJIS.GetString(_ShiftJIS.GetBytes(value), 0, FileNameMaxLength);
                    }
                    else
                    {
                        _rgbEditFileName = value;
                    }
                    // Cleaning happens after the cut, so the stored name can end up shorter than
                    // the limit.
                    _rgbEditFileName = removeInvalid(_rgbEditFileName);
                    // The row object is changed in place, so the Driver collection holds the edit
                    // at once and Save writes it with no further step.
                    RgbDriverSelected.FileName = _rgbEditFileName;
                    // The count includes the row just edited, so a count above one means another
                    // RGB row shares the name. Example: with rows a.icc and a blank row, typing
                    // a.icc into the blank row gives a count of 2, shows the warning and sets
                    // IsRgbDuplicate.
                    var foundCount = RgbDriverProfiles.Where(x => x.FileName == _rgbEditFileName).Count();
                    if (string.IsNullOrEmpty(RgbDriverSelected.FileName) || foundCount > 1)
                    {
                        WarningVisibility = Visibility.Visible;
                        IsRgbDuplicate = true;
                    }
                    else
                    {
                        WarningVisibility = Visibility.Collapsed;
						IsRgbDuplicate = false;
                    }
                }
                // Raised whether or not a row is selected, because the empty-name checks in the
                // Locked and EditLocked properties depend on this list.
                OnPropertyChanged("SimLocked");
                OnPropertyChanged("DestLocked");
                OnPropertyChanged("EditLocked");
                OnPropertyChanged("RgbAddSelect");
                OnPropertyChanged("RgbAny");
                OnPropertyChanged("RgbRemSelect");
            }
        }

        /// <summary>
        /// Profile names are cut to ProfileNameMaxLength bytes but are not cleaned or checked for
        /// duplicates, and this setter raises no change notification.
        /// </summary>
        public string RgbEditProfileName
        {
            get
            {
                return _rgbEditProfileName;
            }
            set
            {
                if (RgbDriverSelected != null)
                {
                    if (_ShiftJIS.GetByteCount(value) >= ProfileNameMaxLength)
                    {
                        _rgbEditProfileName = _ShiftJIS.GetString(_ShiftJIS.GetBytes(value), 0, ProfileNameMaxLength);
                    }
                    else
                    {
                        _rgbEditProfileName = value;
                    }
                    RgbDriverSelected.Profile = _rgbEditProfileName;
                }
            }
        }

        public string SimEditFileName
        {
            get
            {
                return _simEditFileName;
            }
            set
            {
                // The raw value is stored first, so with no selected row the field still holds
                // what was set, including an empty string.
                _simEditFileName = value;
                if (SimDriverSelected != null)
                {
                    if (_ShiftJIS.GetByteCount(value) >= FileNameMaxLength)
                    {
                        _simEditFileName = _ShiftJIS.GetString(_ShiftJIS.GetBytes(value), 0, FileNameMaxLength);
                    }
                    else
                    {
                        _simEditFileName = value;
                    }
                    _simEditFileName = removeInvalid(_simEditFileName);
                    SimDriverSelected.FileName = _simEditFileName;
                    var foundCount = SimDriverProfiles.Where(x => x.FileName == _simEditFileName).Count();
                    if (string.IsNullOrEmpty(SimDriverSelected.FileName) || foundCount > 1)
                    {
                        WarningVisibility = Visibility.Visible;
                        IsSimDuplicate = true;
                    }
                    else
                    {
                        WarningVisibility = Visibility.Collapsed;
						IsSimDuplicate = false;
                    }
                }
                // The other lists' Locked states and EditLocked depend on empty names in this
                // list, so they are re-raised even when no row is selected.
                OnPropertyChanged("RgbLocked");
                OnPropertyChanged("DestLocked");
                OnPropertyChanged("EditLocked");
                OnPropertyChanged("SimAddSelect");
                OnPropertyChanged("SimAny");
                OnPropertyChanged("SimRemSelect");
            }
        }

        /// <summary>
        /// Same byte cut as RgbEditProfileName, with no cleaning and no duplicate check.
        /// </summary>
        public string SimEditProfileName
        {
            get
            {
                return _simEditProfileName;
            }
            set
            {
                if (SimDriverSelected != null)
                {
                    if (_ShiftJIS.GetByteCount(value) >= ProfileNameMaxLength)
                    {
                        _simEditProfileName = _ShiftJIS.GetString(_ShiftJIS.GetBytes(value), 0, ProfileNameMaxLength);
                    }
                    else
                    {
                        _simEditProfileName = value;
                    }
                    SimDriverSelected.Profile = _simEditProfileName;
                }
            }
        }

        public string DestEditFileName
        {
            get
            {
                return _destEditFileName;
            }
            set
            {
                // As in SimEditFileName, the raw value is kept when no destination row is
                // selected.
                _destEditFileName = value;
                if (DestDriverSelected != null)
                {
                    if (_ShiftJIS.GetByteCount(value) >= FileNameMaxLength)
                    {
                        _destEditFileName = _ShiftJIS.GetString(_ShiftJIS.GetBytes(value), 0, FileNameMaxLength);
                    }
                    else
                    {
                        _destEditFileName = value;
                    }
                    _destEditFileName = removeInvalid(_destEditFileName);
                    DestDriverSelected.FileName = _destEditFileName;
                    // Counts matching rows in the destination list only, so the same file name may
                    // also appear in the simulation list without a warning.
                    var foundCount = DestDriverProfiles.Where(x => x.FileName == _destEditFileName).Count();
                    if (string.IsNullOrEmpty(DestDriverSelected.FileName) || foundCount > 1)
                    {
                        WarningVisibility = Visibility.Visible;
                        IsDestDuplicate = true;
                    }
                    else
                    {
                        WarningVisibility = Visibility.Collapsed;
						IsDestDuplicate = false;
                    }
                }
                OnPropertyChanged("RgbLocked");
                OnPropertyChanged("SimLocked");
                OnPropertyChanged("EditLocked");
                OnPropertyChanged("DestAddSelect");
                OnPropertyChanged("DestAny");
                OnPropertyChanged("DestRemSelect");
            }
        }

        /// <summary>
        /// Same byte cut as RgbEditProfileName, applied to the selected destination row.
        /// </summary>
        public string DestEditProfileName
        {
            get
            {
                return _destEditProfileName;
            }
            set
            {
                if (DestDriverSelected != null)
                {
                    if (_ShiftJIS.GetByteCount(value) >= ProfileNameMaxLength)
                    {
                        _destEditProfileName = _ShiftJIS.GetString(_ShiftJIS.GetBytes(value), 0, ProfileNameMaxLength);
                    }
                    else
                    {
                        _destEditProfileName = value;
                    }
                    DestDriverSelected.Profile = _destEditProfileName;
                }
            }
        }

        /// <summary>
        /// False with no selection, and false when the selected row's file name exactly matches one
        /// of the printer's RGB profiles. Rows named after printer profiles therefore keep their
        /// file names, while typed-in rows can be renamed.
        /// </summary>
        public bool RgbFileNameEditable
        {
            get
            {
                if (RgbDriverSelected == null)
                    return false;
                foreach (var profile in MibCustomRgbProfiles)
                {
                    if (profile.FileName.Equals(RgbDriverSelected.FileName))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Same rule as RgbFileNameEditable, checked against the printer's CMYK profiles.
        /// </summary>
        public bool SimFileNameEditable
        {
            get
            {
                if (SimDriverSelected == null)
                    return false;
                foreach (var profile in MibCustomCmykProfiles)
                {
                    if (profile.FileName.Equals(SimDriverSelected.FileName))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Destination rows are checked against the same CMYK list as simulation rows.
        /// </summary>
        public bool DestFileNameEditable
        {
            get
            {
                if (DestDriverSelected == null)
                    return false;
                foreach (var profile in MibCustomCmykProfiles)
                {
                    if (profile.FileName.Equals(DestDriverSelected.FileName))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// The profile name of any selected row stays editable, printer profiles included.
        /// </summary>
        public bool RgbProfileNameEditable
        {
            get
            {
                if (RgbDriverSelected == null)
                    return false;
                return true;
            }
        }

        public bool SimProfileNameEditable
        {
            get
            {
                if (SimDriverSelected == null)
                    return false;
                return true;
            }
        }

        public bool DestProfileNameEditable
        {
            get
            {
                if (DestDriverSelected == null)
                    return false;
                return true;
            }
        }

        //Labels
        public string RgbColorTextTab { get; set; }
        public string LabelAvailableProfiles { get; set; }
        public string LabelFilename { get; set; }
        public string LabelProfile { get; set; }
        public string LabelProfileName { get; set; }
        public string LabelProfileList { get; set; }
        public string LabelLocation { get; set; }
        public string LabelIccAdd { get; set; }
        public string LabelAddAll { get; set; }
        public string LabelIccDelete { get; set; }
        public string LabelNew { get; set; }
        public string LabelSaveLocation { get; set; }
        public string LabelDisk { get; set; }
        public string LabelDestination { get; set; }

        /// <summary>
        /// Printer address copied from PrintHelper in the constructor; when it is empty,
        /// InitializeFields skips the profile fetch and shows the failure reminder.
        /// </summary>
        private string printerIP = "";

        //Constructor
        public ManageProfilesWindowViewModel(WindowViewModel parentWindow) : base(WINDOW_ID)
        {
            // Every edit setter uses this encoding to count and cut name bytes.
            _ShiftJIS = Encoding.GetEncoding("shift_jis");
            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MANAGE_PROFILE_TITLE");
            IconPath = "";
            helper = PrintHelper.GetInstance();
            printerIP = helper.IPAddress;
            // Limits in Shift_JIS bytes: 40 for file names and 32 for profile names.
            FileNameMaxLength = 40;
            ProfileNameMaxLength = 32;
            // The warning starts visible and stays so until a driver row is selected or a file
            // name passes the checks.
            WarningVisibility = Visibility.Visible;
            // The collections and Mib lists must exist before InitializeFields, which appends to
            // them, and before any Locked property is read, since those read Count directly.
            RgbAvailableProfiles = new ObservableCollection<ManageProfilesICCProfile>();
            RgbDriverProfiles = new ObservableCollection<ManageProfilesICCProfile>();
            SimAvailableProfiles = new ObservableCollection<ManageProfilesICCProfile>();
            SimDriverProfiles = new ObservableCollection<ManageProfilesICCProfile>();
            DestAvailableProfiles = new ObservableCollection<ManageProfilesICCProfile>();
            DestDriverProfiles = new ObservableCollection<ManageProfilesICCProfile>();
            MibCustomRgbProfiles = new List<ManageProfilesICCProfile>();
            MibCustomCmykProfiles = new List<ManageProfilesICCProfile>();
            // setting is a new collection built from the current settings, and its
            // OnConstraintsCompleted event runs InitializeFields again.
            setting = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);
            currentPrintSettings = PrintSettingsManager.GetInstance().CurrentPrintSettings;
            setting.OnConstraintsCompleted += Setting_OnConstraintsCompleted;
            parent = parentWindow;
            LabelAvailableProfiles = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_AVAILABLE_PROFILES");
            RgbColorTextTab = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobRgbColorText");
            LabelFilename = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_FILENAME");
            LabelProfile = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PROFILE");
            LabelLocation = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_LOCATION");
            LabelIccAdd = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_ICC_ADD");
            LabelAddAll = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_ADDALL");
            LabelIccDelete = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_ICC_DELETE");
            LabelProfileList = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PROFILE_LIST");
            LabelNew = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_NEW");
            LabelProfileName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_PROFILENAME");
            LabelSaveLocation = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_SAVELOCATION");
            LabelDisk = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DISK");
            LabelDestination = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DESTINATION");
            // Runs last, after the labels and collections are ready: it reads the saved lists,
            // contacts the printer and fills the bound collections.
            InitializeFields();
        }

        /// <summary>
        /// Builds the full request text, header plus body, that asks the printer for its ICC
        /// profile file information. The body is built first because the header needs its length.
        /// </summary>
        private string CreateSoapRequestIccProfile(OpenAPIConfiguration OpenAPIConfig, string authKey)
        {
            // The same ObtainCondition is sent for every protocol version; only the operator block
            // and the request name differ.
            XElement obtainCondition = new XElement("ObtainCondition",
                    new XElement("Type", "OffsetList"),
                    new XElement("OffsetRange",
                        new XElement("Start", "1"),
                        new XElement("Length", "20")),
                    new XElement("SpecifiedNo", "0"));

            // For major version 4 and above, the operator is sent as DriverUser with an empty
            // password and no auth key.
            XElement operatorInfo = new XElement("OperatorInfo",
                           new XElement("UserType", "DriverUser"),
                           new XElement("Password", ""));

            string responseString = "AppReqGetFileInfoForDriver";
            // Printers with a major version below 4 need the auth key from a prior login and the
            // AppReqGetFileInfo request name instead.
            if (OpenAPIConfig.VersionMajor < 4)
            {
                operatorInfo = new XElement("OperatorInfo", new XElement("AuthKey", authKey));
                responseString = "AppReqGetFileInfo";
            }

            string soapBody = SOAPUtil.CreateSOAPRequest(OpenAPIConfig.VersionMajor, OpenAPIConfig.VersionMinor, responseString,
                "IccProfile", obtainCondition, operatorInfo);
            // The header is given the body's length, so it is built after the body and placed in
            // front of it in the returned string.
            string soapHeader = SOAPUtil.CreateSoapRequestHeader(OpenAPIConfig.VersionMajor, OpenAPIConfig.VersionMinor, soapBody.Length, OpenAPIConfig.PrinterIP, OpenAPIConfig.Port);
            return soapHeader + soapBody;
        }

        /// <summary>
        /// Reads the ICC profile list through the OpenAPI service for the current printer IP. It
        /// loads the configuration, logs in, stores the result in _iccProfileList and starts a
        /// logout.
        /// </summary>
        public async void getIccProfiles()
        {
            var openAPI = ServiceProvider.Default.GetService<IOpenAPI>();
            var OpenAPIConfig = await openAPI.GetOpenAPIConfigurationAsync(PrintHelper.GetInstance().IPAddress);
            AuthenticatorOpenApi authenticator = new AuthenticatorOpenApi(OpenAPIConfig);
            // A login result other than kOAPINoErr stops the method with an exception before the
            // list is requested.
            if (await authenticator.LoginAsync(true) != OAPIErr.kOAPINoErr)
                throw new Exception("authenticator error");
            _iccProfileList = await authenticator.getIccProfileList();
            authenticator.LogoutAsync();
        }

        /// <summary>
        /// Gets ICC Profiles but uses OPEN API methods
        /// </summary>
        private void GetIccProfileListOpenAPIWrapper()
        {
            // Turns the list held in _iccProfileList into Mib entries. Entries whose source is not
            // InternalRom are kept: RGB ones go to MibCustomRgbProfiles and CMYK ones to
            // MibCustomCmykProfiles, each with the disk label as its location.
            IccProfileList IccProfiles = default(IccProfileList);
            try
            {
                getIccProfiles();
                IccProfiles = _iccProfileList;
                List<ManageProfilesICCProfile> copyMibCustomRgbProfiles = new List<ManageProfilesICCProfile>();
                foreach (var profile in IccProfiles.IccProfile)
                {
                    if (!profile.source.Equals("InternalRom"))
                    {
                        if (profile.colorSpace.Equals("RGB"))
                        {
                            copyMibCustomRgbProfiles.Add(new ManageProfilesICCProfile(profile.filename, profile.name,
                                ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DISK")));
                        }
                    }
                }
                // The RGB entries are appended before the CMYK pass, so an exception during the
                // CMYK pass leaves the RGB ones in place; the empty catch below swallows it.
                MibCustomRgbProfiles.AddRange(copyMibCustomRgbProfiles);
                List<ManageProfilesICCProfile> copyMibCustomCmykProfiles = new List<ManageProfilesICCProfile>();
                foreach (var profile in IccProfiles.IccProfile)
                {
                    if (!profile.source.Equals("InternalRom"))
                    {
                        if (profile.colorSpace.Equals("CMYK"))
                        {
                            copyMibCustomCmykProfiles.Add(new ManageProfilesICCProfile(profile.filename, profile.name,
                                ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DISK")));
                        }
                    }
                }
                MibCustomCmykProfiles.AddRange(copyMibCustomCmykProfiles);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sends the profile request to printerIP and returns the raw SOAP response, or an empty
        /// string when a login to an older printer yields no auth key. It also sets Reminder to the
        /// success or failure label.
        /// </summary>
        private string GetIccProfileList()
        {
            var soapRequest = string.Empty;
            var authKey = string.Empty;
            // A loading window is pushed while the configuration is read and the authenticator is
            // created, and it is closed before the login and the request.
            BidiLoadingWindowViewModel bidiLoading = new BidiLoadingWindowViewModel();
            WindowViewModelStackController.Current.Push(bidiLoading, false);
            OpenAPIConfiguration OpenAPIConfig = OpenAPIUtilDesktop.GetOpenAPIConfiguration(printerIP);
            AuthenticatorDesktop authenticator = new AuthenticatorDesktop(OpenAPIConfig);
            bidiLoading.Close();
            // Only major versions below 4 log in here; newer ones send an empty authKey and use
            // the DriverUser operator block in the request.
            if (OpenAPIConfig.VersionMajor < 4)
            {
                authKey = authenticator.Login();
                // An empty auth key ends the fetch with the failure reminder, and InitializeFields
                // then skips parsing.
                if (String.IsNullOrEmpty(authKey))
                {
                    Reminder = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_GETPROFILENG");
                    return "";
                }
            }
            soapRequest = CreateSoapRequestIccProfile(OpenAPIConfig, authKey);
            var response = OpenAPIUtilDesktop.SendSOAPRequest(OpenAPIConfig.PrinterIP, OpenAPIConfig.Port, OpenAPIConfig.IsSSL, soapRequest);
            // The logout mirrors the login and runs only for versions below 4.
            if (OpenAPIConfig.VersionMajor < 4)
                if (authenticator != null)
                    authenticator.Logout();
            // The success reminder is set once a response arrives, before its content is parsed.
            Reminder = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_GETPROFILEOK");
            return response;
        }

        /// <summary>
        /// Parses the SOAP response and returns the RGB profiles the printer reports, leaving out
        /// those whose source is InternalRom. Example: entries A (other source, RGB), B
        /// (InternalRom, RGB) and C (other source, CMYK) give only A.
        /// </summary>
        private List<ManageProfilesICCProfile> ParseCustomRgbProfiles(string soapResponse)
        {
            var root = SOAPUtil.ParseSOAPResponse(soapResponse);
            List<ManageProfilesICCProfile> profiles = new List<ManageProfilesICCProfile>();
            // Each IccProfile element needs Name, FileName, Source and ColorSpace children. If one
            // is missing, Value throws before anything is returned, InitializeFields catches the
            // exception, and nothing from that response is added.
            var iccProfile = root.Descendants("IccProfile").Select(d => new
            {
                name = d.Element("Name").Value,
                filename = d.Element("FileName").Value,
                source = d.Element("Source").Value,
                colorspace = d.Element("ColorSpace").Value
            }).ToList();
            foreach (var profile in iccProfile)
            {
                // The comparisons are exact and case-sensitive, so only the literal values
                // InternalRom and RGB match.
                if (!profile.source.Equals("InternalRom"))
                {
                    if (profile.colorspace.Equals("RGB"))
                    {
                        profiles.Add(new ManageProfilesICCProfile(profile.filename, profile.name,
                            ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DISK")));
                    }
                }
            }
            return profiles;
        }

        /// <summary>
        /// Same parsing as ParseCustomRgbProfiles, keeping non-InternalRom entries whose ColorSpace
        /// is CMYK; the result serves both simulation and destination.
        /// </summary>
        private List<ManageProfilesICCProfile> ParseCustomCmykProfiles(string soapResponse)
        {
            var root = SOAPUtil.ParseSOAPResponse(soapResponse);
            List<ManageProfilesICCProfile> profiles = new List<ManageProfilesICCProfile>();
            var iccProfile = root.Descendants("IccProfile").Select(d => new
            {
                name = d.Element("Name").Value,
                filename = d.Element("FileName").Value,
                source = d.Element("Source").Value,
                colorspace = d.Element("ColorSpace").Value
            }).ToList();
            foreach (var profile in iccProfile)
            {
                if (!profile.source.Equals("InternalRom"))
                {
                    if (profile.colorspace.Equals("CMYK"))
                    {
                        profiles.Add(new ManageProfilesICCProfile(profile.filename, profile.name,
                            ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DISK")));
                    }
                }
            }
            return profiles;
        }

        /*
        * This polls printer for profile list and retrieves last used/stored profiles in memory 
        * (these lists will be restored regardless if the attempt to get profiles fails)
        */
        private void InitializeFields()
        {
            //This shows last used/stored profile values as they are (including empty filename values)
            var savedProfilesRgb = helper.GetUserPropertyBagString("RgbIccProfiles", false, false);
            // Each saved list is a JSON array of profiles under its own property-bag key; an empty
            // or missing string starts an empty list instead.
            if (!string.IsNullOrEmpty(savedProfilesRgb))
            {
                // The stored text must deserialize to a list of profiles; this read sits outside
                // the try blocks below.
                SavedCustomRgbProfiles = JsonConvert.DeserializeObject<List<ManageProfilesICCProfile>>(savedProfilesRgb);
            }
            else
            {
                SavedCustomRgbProfiles = new List<ManageProfilesICCProfile>();
            }
            var savedProfilesSim = helper.GetUserPropertyBagString("SimIccProfiles", false, false);
            if (!string.IsNullOrEmpty(savedProfilesSim))
            {
                SavedCustomSimProfiles = JsonConvert.DeserializeObject<List<ManageProfilesICCProfile>>(savedProfilesSim);
            }
            else
            {
                SavedCustomSimProfiles = new List<ManageProfilesICCProfile>();
            }
            var savedProfilesDest = helper.GetUserPropertyBagString("DestIccProfiles", false, false);
            if (!string.IsNullOrEmpty(savedProfilesDest))
            {
                SavedCustomDestProfiles = JsonConvert.DeserializeObject<List<ManageProfilesICCProfile>>(savedProfilesDest);
            }
            else
            {
                SavedCustomDestProfiles = new List<ManageProfilesICCProfile>();
            }
            // With no printer address, no fetch is tried and only the saved lists are shown.
            if (!string.IsNullOrEmpty(printerIP))
            {
                try//to check if IP available
                {
                    //get IccProfile List via OPEN API either v4 or v3
                    string iccProfilesResponse = GetIccProfileList();

                    // An empty response, as after a failed login, skips parsing and leaves the Mib
                    // lists as they are.
                    if (!string.IsNullOrEmpty(iccProfilesResponse))
                    {
                        try
                        {
                            MibCustomRgbProfiles.AddRange(ParseCustomRgbProfiles(iccProfilesResponse));
                            MibCustomCmykProfiles.AddRange(ParseCustomCmykProfiles(iccProfilesResponse));
                        }
                        catch
                        {

                        }
                    }
                }
                catch
                {
                }
            }
            else
            {
                Reminder = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_GETPROFILENG");
            }
            // Dispatcher.Invoke runs GenerateProfileLists synchronously on the UI thread, because
            // it changes the ObservableCollections the window shows.
            Application.Current.Dispatcher.Invoke(new Action(() => GenerateProfileLists()));
        }

        /*
         * This generates/updates the list with the ICC Profiles and 
         * restores last used/stored profiles in memory (if any)
         */
        private void GenerateProfileLists()
        {
            // This copies currently used profiles to Drivers
            foreach (ManageProfilesICCProfile profile in SavedCustomRgbProfiles)
            {
                // Driver rows are fresh copies of the saved profiles, so edits in the window leave
                // the Saved lists untouched until Save refills them.
                ManageProfilesICCProfile profile2 = new ManageProfilesICCProfile(profile.FileName, profile.Profile, profile.Location);
                RgbDriverProfiles.Add(profile2);
            }
            foreach (ManageProfilesICCProfile profile in SavedCustomSimProfiles)
            {
                ManageProfilesICCProfile profile2 = new ManageProfilesICCProfile(profile.FileName, profile.Profile, profile.Location);
                SimDriverProfiles.Add(profile2);
            }
            foreach (ManageProfilesICCProfile profile in SavedCustomDestProfiles)
            {
                ManageProfilesICCProfile profile2 = new ManageProfilesICCProfile(profile.FileName, profile.Profile, profile.Location);
                DestDriverProfiles.Add(profile2);
            }
            foreach (ManageProfilesICCProfile Profile in MibCustomRgbProfiles)
            {
                // A printer profile is offered in Available only when no saved RGB row's file name
                // contains its file name. This is a substring check: a saved row myphoto.icc keeps
                // a printer profile photo.icc out of Available, as well as one named myphoto.icc.
                if ((SavedCustomRgbProfiles.FindAll(p => p.FileName.Contains(Profile.FileName)).Count == 0))
                {
                    ManageProfilesICCProfile profile2 = new ManageProfilesICCProfile(Profile.FileName, Profile.Profile, Profile.Location);
                    RgbAvailableProfiles.Add(profile2);
                }
            }
            // Each printer CMYK profile is checked separately against the saved simulation and
            // destination lists, so it may appear in both Available lists, in one, or in neither.
            foreach (ManageProfilesICCProfile Profile in MibCustomCmykProfiles)
            {
                if ((SavedCustomSimProfiles.FindAll(p => p.FileName.Contains(Profile.FileName)).Count == 0))
                {
                    ManageProfilesICCProfile profile2 = new ManageProfilesICCProfile(Profile.FileName, Profile.Profile, Profile.Location);
                    SimAvailableProfiles.Add(profile2);
                }
                if ((SavedCustomDestProfiles.FindAll(p => p.FileName.Contains(Profile.FileName)).Count == 0))
                {
                    // Each Available list gets its own copy, so the simulation and destination
                    // lists do not share row objects.
                    ManageProfilesICCProfile profile2 = new ManageProfilesICCProfile(Profile.FileName, Profile.Profile, Profile.Location);
                    DestAvailableProfiles.Add(profile2);
                }
            }
        }

        //This fires only on Desktop
        private void IccProfile_OnBidiResponseReceived(object sender, PrinterQueueEventArgs e)
        {
            // Reads the printer's ICC profiles from a bidi response into the Mib lists, then
            // rebuilds the window lists. Keys follow a fixed pattern: for profile 7, the source
            // key is \Printer.IccProfiles.Profile007:SourceType.
            Dictionary<string, string> DictStatus = BidiUtil.ParseBidiResultStringToDict(e.Response);
            //Major section header
            var key1 = @"\Printer.IccProfiles.Profile";
            var key3 = ":Name";
            var key4 = ":FileName";
            var key5 = ":ColorSpace";
            var key6 = ":SourceType";
            string _profileName;
            string _fileName;
            string _colorSpace;
            string _sourceType;
            // The profile count is the dictionary size divided by 4, one entry for each of the
            // four fields read below, and integer division drops any partial group. Example: 9
            // entries give 2 profiles, numbered 1 and 2.
            int num = DictStatus.Count() / 4;
            for (int i = 1; i < num + 1; i++)
            {
                try
                {
                    // The index is padded to three digits, so profile 12 reads keys beginning with
                    // \Printer.IccProfiles.Profile012.
                    _sourceType = key1 + i.ToString().PadLeft(3, '0') + key6;
                    // Entries whose source type is 1 are skipped, and colour spaces other than the
                    // two handled below add nothing.
                    if (!DictStatus[_sourceType].Equals("1"))
                    {
                        _colorSpace = key1 + i.ToString().PadLeft(3, '0') + key5;
                        _profileName = key1 + i.ToString().PadLeft(3, '0') + key3;
                        _fileName = key1 + i.ToString().PadLeft(3, '0') + key4;
                        if (DictStatus[_colorSpace].Equals("6"))
                        {
                            //6: RGB profile
                            MibCustomRgbProfiles.Add(new ManageProfilesICCProfile(DictStatus[_fileName], DictStatus[_profileName],
                                ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DISK")));
                        }
                        else if (DictStatus[_colorSpace].Equals("10"))
                        {
                            //10: CMYK profile
                            MibCustomCmykProfiles.Add(new ManageProfilesICCProfile(DictStatus[_fileName], DictStatus[_profileName],
                                ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_DISK")));
                        }
                    }
                }
                catch
                {
                    // A missing key ends the parse with the failure reminder; profiles added
                    // before it stay in the Mib lists, and the window lists are not rebuilt.
                    Reminder = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_GETPROFILENG");
                    return;
                }
            }
            Reminder = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_GETPROFILEOK");
            OnPropertyChanged("RgbAny");
            OnPropertyChanged("SimAny");
            OnPropertyChanged("DestAny");
            // Rebuilds the Available and Driver collections on the UI thread from the Saved lists
            // and the updated Mib lists.
            Application.Current.Dispatcher.Invoke(new Action(() => GenerateProfileLists()));
        }

        /// <summary>
        /// Reruns the whole load, including the property-bag read and the printer fetch, each time
        /// the copied settings finish their constraint pass.
        /// </summary>
        private void Setting_OnConstraintsCompleted(object sender, System.EventArgs e)
        {
            InitializeFields();
        }

        /*
         * SAVE BUTTON SET LIST VALUES TO REGISTRY AS JSON STRING
         */
        public override void Save()
        {
            // Copies the current Driver rows into the Saved lists, serializes each list as JSON
            // under the keys InitializeFields reads, then refreshes the parent and closes. Rows
            // with empty file names are saved as they are.
            PrintHelper helper = PrintHelper.GetInstance();
            SavedCustomRgbProfiles.Clear();
            foreach (ManageProfilesICCProfile profile in RgbDriverProfiles)
            {
                // After this, the Saved lists hold the same row objects as the Driver collections
                // rather than copies.
                SavedCustomRgbProfiles.Add(profile);
            }
            SavedCustomSimProfiles.Clear();
            foreach (ManageProfilesICCProfile profile in SimDriverProfiles)
            {
                SavedCustomSimProfiles.Add(profile);
            }
            SavedCustomDestProfiles.Clear();
            foreach (ManageProfilesICCProfile profile in DestDriverProfiles)
            {
                SavedCustomDestProfiles.Add(profile);
            }
            // These key names, RgbIccProfiles, SimIccProfiles and DestIccProfiles, must match the
            // ones read in InitializeFields.
            string jsonString = JsonConvert.SerializeObject(SavedCustomRgbProfiles);
            helper.SetUserPropertyBagString("RgbIccProfiles", jsonString, false, false);
            jsonString = JsonConvert.SerializeObject(SavedCustomSimProfiles);
            helper.SetUserPropertyBagString("SimIccProfiles", jsonString, false, false);
            jsonString = JsonConvert.SerializeObject(SavedCustomDestProfiles);
            helper.SetUserPropertyBagString("DestIccProfiles", jsonString, false, false);
            // The parent is refreshed before this window closes.
            parent.Refresh();
            Close();
        }
        public override void Cancel()
        {
            // Closes without writing, so the property bag keeps its previous values and the edited
            // Driver copies are dropped.
            Close();
        }
    }
}
