/*
 * Holds a print job's credentials: login name, password, authentication server index,
 * account-tracking name and password, and whether the job belongs to a private or a public user.
 * The overloaded constructors set subsets of these directly. The PrintSettingsCollection
 * constructor reads them from job settings, turns null values into empty strings and falls back to
 * server index "0" whenever the server setting cannot be used.
 */
using System;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4DriverCommonLib.Util
{
    public class UserCredential
    {
        public UserTypeEnum UserType { get; set; }
        public String Username { get; set; }
        public String Password { get; set; }
        public String ServerIndex { get; set; }
        public String AccountTrackName { get; set; }
        public String AccountTrackPassword { get; set; }

        public UserCredential()
        {

        }

        public UserCredential(UserTypeEnum userType)
        {
            this.UserType = userType;
        }

        public UserCredential(String username, String password)
        {
            this.Username = username;
            this.Password = password;
        }

        public UserCredential(String username, String password, String serverIndex)
        {
            this.Username = username;
            this.Password = password;
            this.ServerIndex = serverIndex;
        }

        public UserCredential(String username, String password, String accountTrackName, String accountTrackPassword)
        {
            this.Username = username;
            this.Password = password;

            this.AccountTrackName = accountTrackName;
            this.AccountTrackPassword = accountTrackPassword;
        }

        public UserCredential(String username, String password, String serverIndex, String accountTrackName, String accountTrackPassword)
        {
            this.Username = username;
            this.Password = password;
            this.ServerIndex = serverIndex;

            this.AccountTrackName = accountTrackName;
            this.AccountTrackPassword = accountTrackPassword;
        }

        public UserCredential(String username, String password, String serverIndex, String accountTrackName, String accountTrackPassword, UserTypeEnum userType)
        {
            this.Username = username;
            this.Password = password;
            this.ServerIndex = serverIndex;

            this.AccountTrackName = accountTrackName;
            this.AccountTrackPassword = accountTrackPassword;
            this.UserType = userType;
        }

        public UserCredential(PrintSettingsCollection printSettings)
        {
            // Settings are read from a new PrintSettingsCollection built from the argument; these
            // six lookups sit outside the try, so a failing lookup reaches the caller.
            PrintSettingsCollection printSettingsCopy = new PrintSettingsCollection(printSettings);
            PrinterSetting objBoxType = printSettingsCopy.SettingsList["ns0000:JobBoxType"];
            PrinterSetting objUserName = printSettingsCopy.SettingsList["ns0000:JobKMUsername"];
            PrinterSetting objUserPassword = printSettingsCopy.SettingsList["ns0000:JobKMUserkey2"];
            PrinterSetting objServerIndex = printSettingsCopy.SettingsList["ns0000:JobCertSrvNum"];
            PrinterSetting objAccountTrackName = printSettingsCopy.SettingsList["ns0000:JobSectName"];
            PrinterSetting objAccountTrackPassword = printSettingsCopy.SettingsList["ns0000:JobSectKey2"];

            // A setting whose current value is null yields an empty string, never null.
            this.Username = (objUserName.GetCurrentValue() == null ? "" : objUserName.GetCurrentValue().ToString());
            this.Password = (objUserPassword.GetCurrentValue() == null ? "" : objUserPassword.GetCurrentValue().ToString());
            this.AccountTrackName = (objAccountTrackName.GetCurrentValue() == null ? "" : objAccountTrackName.GetCurrentValue().ToString());
            this.AccountTrackPassword = (objAccountTrackPassword.GetCurrentValue() == null ? "" : objAccountTrackPassword.GetCurrentValue().ToString());

            // Check the authentication type. (User name & Password or only Password).
            try
            {
                // The as cast gives null when the setting is not a Feature, and that case is
                // handled like device authentication, with index "0".
                Feature userAuth = printSettingsCopy.SettingsList["ns0000:JobUserAuth"] as Feature;
                if (userAuth != null)
                {
                    // Authentication on the device itself uses index "0"; any other value is
                    // resolved from the server number setting.
                    if (userAuth.GetCurrentValue().ToString() == "ns0000:Device")
                    {
                        this.ServerIndex = "0";
                    }
                    else
                    {
                        Int32 objServerIndexValue;
                        // The first 13 characters of the server setting's value are dropped and
                        // the rest is parsed. Example: a remainder of "3" gives ServerIndex "3",
                        // while an empty or non-numeric remainder leaves 0 and gives "0". A value
                        // shorter than 13 characters makes Substring throw, and the catch also
                        // sets "0".
                        Int32.TryParse(objServerIndex.GetCurrentValue().ToString().Substring(13), out objServerIndexValue);
                        this.ServerIndex = objServerIndexValue.ToString();
                    }
                }
                else
                {
                    this.ServerIndex = "0";
                }
            }
            catch
            {
                this.ServerIndex = "0";
            }
            // Only the exact value "ns0000:Private" gives UserTypeEnum.User; any other value gives
            // Public. This line runs outside the try.
            this.UserType = objBoxType.GetCurrentValue().Equals("ns0000:Private") ? UserTypeEnum.User : UserTypeEnum.Public;
        }
    }
}
