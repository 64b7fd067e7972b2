using System;

namespace VALLANOR.V4DriverCommonLib.Util
{
/// <summary>
/// Settings that steer user authentication. Flags not passed to a constructor default to false.
/// </summary>
public class PrinterConfiguration
    {
        public UserAuthenticationMode AuthenticationMode { get; set; }

        /// <summary>
        /// Verify login info at print time with server
        /// </summary>
        public bool DoVerify { get; set; }

        /// <summary>
        /// Flag for whether to display a popup on successful login
        /// </summary>
        public bool IsPopup { get; set; }

        /// <summary>
        /// Flag for whether the pojnt driver should login as "public user".
        /// </summary>
        public bool LoginAsPublicUser { get; set; }

        public bool EnableAccountTrack { get; set; }

        public bool AllowUsernameChange { get; set; }

        public bool AllowPasswordChange { get; set; }

        public PrinterConfiguration()
        {

        }

        public PrinterConfiguration(UserAuthenticationMode authMode)
        {
            this.AuthenticationMode = authMode;
        }

        /// <summary>
        /// With this overload, DoVerify, IsPopup and both Allow flags stay false.
        /// </summary>
        public PrinterConfiguration(UserAuthenticationMode authMode, bool bLoginAsPublicUser, bool enableAccountTrack)
        {
            this.AuthenticationMode = authMode;
            this.LoginAsPublicUser = bLoginAsPublicUser;
            this.EnableAccountTrack = enableAccountTrack;
        }

        /// <summary>
        /// This is the only overload that sets every property.
        /// </summary>
        public PrinterConfiguration(UserAuthenticationMode authMode, Boolean doVerify, Boolean popup, bool bLoginAsPublicUser, bool enableAccountTrack,
             bool allowUsernameChange, bool allowPasswordChange)
        {
            this.AuthenticationMode = authMode;
            this.DoVerify = doVerify;
            this.IsPopup = popup;
            this.LoginAsPublicUser = bLoginAsPublicUser;
            this.EnableAccountTrack = enableAccountTrack;

            this.AllowUsernameChange = allowUsernameChange;
            this.AllowPasswordChange = allowPasswordChange;
        }
    }
}
