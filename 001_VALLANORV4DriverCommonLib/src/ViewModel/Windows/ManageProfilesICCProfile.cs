/*
 * Holds a file name and a profile string that raise change notifications through the base class
 * when set, plus a location string that raises none.
 */
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using Button = System.Windows.Controls.Button;
using Microsoft.Win32;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class ManageProfilesICCProfile:ViewModelBase
    {
        private string _filename;

        public string FileName
        {
            get { return _filename; }
            set
            {
                _filename = value;
                OnPropertyChanged("FileName");
            }
        }

        private string _profile;

        public string Profile
        {
            get { return _profile; }
            set
            {
                _profile = value;
                OnPropertyChanged("Profile");
            }
        }
        /// <summary>
        /// Location has no change notification, so a view bound to it will not see a new value
        /// assigned after construction.
        /// </summary>
        public string Location { get; set; }
        /// <summary>
        /// Constructeur
        /// </summary>
        public ManageProfilesICCProfile(string filename, string profile,string location)
        {
            // These assignments go through the setters, so FileName and Profile each raise a
            // notification during construction.
            FileName = filename;
            Profile = profile;
            Location = location;
        }
    }
}
