/*
 * Edits the secure-print ID and password and the user-box file name and number for a print job, on
 * a working copy of the current print settings. The job-hold mode, read from the live settings,
 * decides which group boxes are shown and what Save demands: hold On needs a job ID, while Store
 * and StorePrint need a box number. Save writes the copy back only when that check passes, then
 * closes. Cancel discards the copy, and if the live settings are in a hold mode whose required
 * value is missing, it falls back to hold Off. The isSaving flag keeps Cancel from applying that
 * fallback while a Save is running.
 */
using System;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class UserSettingsWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "USER_SETTINGS_WINDOW";

        /// <summary>
        /// Working clone of the current settings; the four edited settings come from here and are
        /// copied to the live settings only by Save.
        /// </summary>
        private PrintSettingsCollection copy;

        /// <summary>
        /// True for the duration of Save; Cancel skips its hold-mode fallback while it is set.
        /// </summary>
        private bool isSaving;

        public PrinterSetting SecurePrintID { get; set; }

        public PrinterSetting SecurePrintPassword { get; set; }

        public PrinterSetting BoxFilename { get; set; }

        public PrinterSetting BoxNumber { get; set; }

        public Option SavedSecurePrintIDFeature { get; set; }

        public Option SavedSecurePrintPasswordFeature { get; set; }

        public Option SavedBoxFilenameFeature { get; set; }

        public Option SavedBoxNumberFeature { get; set; }

        public PrinterSetting HoldSettingTemp { get; set; }

        public string BoxFilenameMaxLengthString { get; set; }

        public string BoxNumberMaxLengthString { get; set; }

        public string UserAuthenticationGroupTitle { get; set; }

        public string SecurePrintPasswordMaxLengthString { get; set; }

        public string SecurePrintIDMaxLengthString { get; set; }

        public string SecurePrintGroupBoxTitle { get; set; }

        public string SaveToUserBoxGroupBoxTitle { get; set; }

        public bool SaveToUserBoxGroupBoxVisibility { get; set; }
        public bool SecurePrintGroupBoxVisibility { get; set; }


        public UserSettingsWindowViewModel()
            : base(WINDOW_ID)
        {
            this.copy = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings);

            SecurePrintID = copy.SettingsList["ns0000:JobKMJobID"];
            SecurePrintPassword = copy.SettingsList["ns0000:JobHoldKey"];
            BoxFilename = copy.SettingsList["ns0000:JobBoxFName"];
            BoxNumber = copy.SettingsList["ns0000:JobBoxNum"];

            PrinterSettingDictionary settingsList = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList;
            // Taken from the live settings, not the copy; this window changes it only through
            // setNormalPrint.
            HoldSettingTemp = settingsList["ns0000:JobHold"];

            var printHelper = PrintHelper.GetInstance();

            //initialize title texts
            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_Title1");
            // Both visibilities are computed once; for example, hold On shows the secure-print
            // group and hides the user-box group, while hold Off shows both.
            SecurePrintGroupBoxVisibility = isDisableSecurePrintGroupBox();
            SaveToUserBoxGroupBoxVisibility = isDisableSaveToUserBoxGroupBox();
            SecurePrintGroupBoxTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_SecurePrintTitle1");
            SaveToUserBoxGroupBoxTitle = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_BoxSaveTitle1");
            SecurePrintIDMaxLengthString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_SecurePrintIDRange1");
            SecurePrintPasswordMaxLengthString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_SecurePrintPasswordRange1");
            BoxFilenameMaxLengthString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_BoxSaveFileRange1");
            BoxNumberMaxLengthString = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobUserSetDisplayName_BoxSaveBoxNumRange1");
        }

        public override void Default()
        {
            SecurePrintID.SetCurrentValue(string.Empty);
            SecurePrintPassword.SetCurrentValue(string.Empty);
            BoxFilename.SetCurrentValue(string.Empty);
            // The box number is cleared to null, the value the user-box checks treat as missing,
            // so after Default a save in Store or StorePrint mode is refused until a number is
            // entered.
            BoxNumber.SetCurrentValue(null);
        }

        public override void Save()
        {
            isSaving = true;
            string temp = HoldSettingTemp.GetCurrentValue().ToString();
            if (temp == "ns0000:On")
            {
                // Hold On: a blank job ID in the copy shows the no-input message and returns with
                // the window open and nothing copied.
                if (!validateInputValueForSecurityPrint(temp))
                {
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorNoInputMessage(
                        ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("SECUREPRINT_ALERT"));
                    isSaving = false;
                    return;
                }
                PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
                this.Close();
            }
            else if (temp == "ns0000:Store" || temp == "ns0000:StorePrint")
            {
                // Store or StorePrint: a null box number shows the out-of-range message quoting 1
                // to 999999999; that range appears only in the message and is not checked here.
                if (!validateInputValueForUserBox(temp))
                {
                    ServiceLocator.Default.GetService<IMessageHandler>().ShowInputErrorOutOfRangeMessage(
                        ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("SAVEINUSERBOX_ALERT"),
                        new Decimal(1),
                        new Decimal(999999999)
                        );
                    isSaving = false;
                    return;
                }
                else
                {
                    PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
                    this.Close();
                }
            }
            else
            {
                // Every other hold mode, such as Off or KMProof, needs no check and is saved as
                // is.
                PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(copy);
                this.Close();
            }
            // The failing branches clear isSaving before returning, and the passing branches clear
            // it here, so it never stays set after Save.
            isSaving = false;
        }

        public override void Cancel()
        {
            // The fallback checks the live settings, not the copy, because the copy is thrown away
            // on cancel.
            if (!isSaving)
            {
                string temp = HoldSettingTemp.GetCurrentValue().ToString();
                if (temp == "ns0000:On")
                {
                    if (!validateCurrentValueForSecurityPrint(temp))
                    {
                        // Example: hold On with an empty live job ID would leave a secure-print
                        // job without an ID, so the live hold mode is switched to Off.
                        setNormalPrint();
                    }
                }
                else if (temp == "ns0000:Store" || temp == "ns0000:StorePrint")
                {
                    if (!validateCurrentValueForUserBox(temp))
                    {
                        setNormalPrint();
                    }
                }
            }
            Result = WindowResult.Cancel;
            this.Close();
        }

        private void setNormalPrint()
        {
            // Writes straight to the live settings, outside the working copy, so the change stands
            // even though the window is cancelled.
            PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobHold"].SetCurrentValue("ns0000:Off");
        }

        /// <summary>
        /// The result is assigned to SecurePrintGroupBoxVisibility: true for On, Off, KMProof and
        /// KMCrtStore, while any other mode, such as Store, gives false.
        /// </summary>
        private bool isDisableSecurePrintGroupBox()
        {
            switch (HoldSettingTemp.GetCurrentValue().ToString())
            {
                case "ns0000:On":
                    return true;

                case "ns0000:Off":
                    return true;

                case "ns0000:KMProof":
                    return true;

                case "ns0000:KMCrtStore":
                    return true;
                default: return false;
            }
        }

        /// <summary>
        /// The result sets SaveToUserBoxGroupBoxVisibility: true for Store, StorePrint, Off,
        /// KMProof and KMCrtStore, while hold On and unlisted modes give false.
        /// </summary>
        private bool isDisableSaveToUserBoxGroupBox()
        {
            switch (HoldSettingTemp.GetCurrentValue().ToString())
            {

                case "ns0000:Store":
                    return true;

                case "ns0000:StorePrint":
                    return true;

                case "ns0000:Off":
                    return true;

                case "ns0000:KMProof":
                    return true;

                case "ns0000:KMCrtStore":
                    return true;

                default: return false;
            }
        }

        /// <summary>
        /// Checks the working copy before saving: only hold On with an exactly empty job ID fails,
        /// and any other selection passes.
        /// </summary>
        private bool validateInputValueForSecurityPrint(string currentSelection)
        {
            if (currentSelection == "ns0000:On")
            {
                if (copy.SettingsList["ns0000:JobKMJobID"].GetCurrentValue().ToString() == "")
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Store and StorePrint share one rule, a non-null box number in the copy; any non-null
        /// value passes, as does any other selection.
        /// </summary>
        private bool validateInputValueForUserBox(string currentSelection)
        {
            if (currentSelection == "ns0000:Store")
            {
                if (copy.SettingsList["ns0000:JobBoxNum"].GetCurrentValue() == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }

            }
            else if (currentSelection == "ns0000:StorePrint")
            {
                if (copy.SettingsList["ns0000:JobBoxNum"].GetCurrentValue() == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rule as validateInputValueForSecurityPrint, but read from the live settings for
        /// Cancel's fallback.
        /// </summary>
        private bool validateCurrentValueForSecurityPrint(string currentSelection)
        {
            if (currentSelection == "ns0000:On")
            {
                if (PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobKMJobID"].
                    GetCurrentValue().ToString() == "")
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rule as validateInputValueForUserBox, but read from the live settings for Cancel's
        /// fallback.
        /// </summary>
        private bool validateCurrentValueForUserBox(string currentSelection)
        {
            if (currentSelection == "ns0000:Store")
            {
                if (PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobBoxNum"].
                    GetCurrentValue() == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else if (currentSelection == "ns0000:StorePrint")
            {
                if (PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["ns0000:JobBoxNum"].
                    GetCurrentValue() == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return true;
        }
    }
}
