/*
 * Edits the wake-on-LAN flag and MAC address on clones of the main list's properties. Save copies
 * both back only when the address is blank or well formed; otherwise it shows a message and the
 * dialog stays open.
 */
using VALLANOR.V4DriverCommonLib.Util;
using QPBEditor.Utility;
using System.Reflection;
using System.Text.RegularExpressions;

namespace QPBEditor.ViewModels.Windows
{
    [Obfuscation(Exclude = true)]
    internal class WakeOnLanWindowViewModel : VALLANOR.V4DriverCommonLib.ViewModel.WindowViewModel
    {
        public const string WINDOW_ID = "QPB_WAKE_ON_LAN_SETTINGS_WINDOW";
        private PropertyListViewModel _main;

        public WakeOnLanWindowViewModel(PropertyListViewModel main) : base(WINDOW_ID)
        {
            this._main = main;

            Property wk = main.GetProperty("WakeOnLanSetting_Flag");
            if(wk != null)
            {
                // Without the flag property neither clone is made, and Save and Default have
                // nothing to change.
                WakeOnLanFlag = wk.Clone() as BooleanProperty;
                WakeOnLanFlag.DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_AWAKE_POWER_SAVE_MODE");
                WakeOnLanMACAddress = main.GetProperty("WakeOnLanMacAddress").Clone();
            }
        }

        public BooleanProperty WakeOnLanFlag { get; set; }
        public Property WakeOnLanMACAddress { get; set; }

        public override void Save()
        {
            // Without the flag property there is nothing to copy back. An invalid address leaves
            // the dialog open and keeps the main list unchanged.
            if(WakeOnLanFlag == null)
            {
                Close();
            }
            else if(IsMacAddress(WakeOnLanMACAddress.Value))
            {
                _main.CopyFromProperty(WakeOnLanFlag);
                _main.CopyFromProperty(WakeOnLanMACAddress);
                Close();
            }
            else
            {
                MessageBoxEx.Show("Not a valid MAC Address");
            }
            
            
        }

        public override void Default()
        {
            if(WakeOnLanFlag != null)
            {
                WakeOnLanFlag.Checked = false;
                // This clears only the clones; the main list changes only through Save.
                WakeOnLanMACAddress.Value = "";
            }
        }

        private bool IsMacAddress(string text)
        {
            // A blank address counts as valid, so the value cleared by Default can be saved.
            if (text == "")
            {
                return true;
            }

            // Six hex pairs, each of the first five optionally followed by ':', '-' or '.'. For
            // example, 00-1A-2B-3C-4D-5E and 001A2B3C4D5E both match, and separators may be mixed.
            Regex checker = new Regex(@"^([0-9A-Fa-f]{2}[:\-.]?){5}([0-9A-Fa-f]{2})$");

            return checker.IsMatch(text);
        }

        public string WakeOnLanTitle { get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_WAKE_ON_LAN"); } }
        public string WakeOnLanMessage { get { return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MSG_WAKE_ON_LAN") + @"(0-9, A-F, a-f), Symbols (<:>(Colon), < . >(period), <->(hyphen)."; } }
    }
}
