using VALLANOR.V4DriverCommonLib.ViewModel.Settings;
using System.Collections.Generic;

namespace QPBEditor.ViewModels.Settings
{
    /// <summary>
    /// The device's authentication server list, read as the print preferences' user
    /// authentication setting reads it.
    /// </summary>
    partial class UserAuthenticationAdminSettingViewModel
    {
        public Dictionary<short, string> getServerListSnmp()
        {
            return new UserAuthenticationAccountTrackSettingViewModel().getServerListSnmp();
        }

        public Dictionary<short, string> getServerListOpenApi()
        {
            return new UserAuthenticationAccountTrackSettingViewModel().getServerListOpenApi();
        }
    }
}
