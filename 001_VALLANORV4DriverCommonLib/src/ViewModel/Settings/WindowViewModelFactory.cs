/*
 * Turns a setting's dialog identifier into the view model for the window that edits that setting.
 * GetWindowViewModel looks the identifier up in the setting's DialogType map and passes the
 * resulting window-type string to CreateWindowViewModel. If that gives null, it tries each type in
 * the setting's DialogTypeCompatibility list for the same identifier, in order. Every failure
 * path, including an exception, shows a localized warning through IMessageHandler and returns
 * null, so callers must handle a null result.
 */
using System;
using System.Text;
using System.Windows;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    /// <summary>
    /// The class holds no state. Each successful call constructs a new view model, and nothing is
    /// cached between calls.
    /// </summary>
    public static class WindowViewModelFactory
    {
        #region Member Functions

        ///<summary>CreateWindowViewModel private static method will read the value passed via windowType. 
        ///Which is equal to the UI elements closely associated with the "single setting category".
        ///</summary>
        ///<param name="windowType">Type of the window.</param>
        ///<param name="settingVM">The setting vm.</param>
        ///<param name="feature">Feature type allow user to setup additional properties for the windows type. For example: IN.Custom..</param>
        private static WindowViewModel CreateWindowViewModel(string windowType, SettingViewModel settingVM, Model.Schema.Feature feature = null)
        {
            // Window types are matched by exact, case-sensitive string equality in the order
            // written here. The first match returns a new view model, and settingVM or feature is
            // passed only to the constructors that take them.
            if (windowType == "AboutWindowType1")
            {
                // Created the windows here. 
                return new VALLANOR.V4DriverCommonLib.ViewModel.Windows.AboutWindowViewModel();
            }
            if (windowType == "LanguageSettingWindowType1")
            {
                return new VALLANOR.V4DriverCommonLib.ViewModel.Windows.LanguageSettingsWindowViewModel();
            }

            if (windowType == "EditMyTabWindowsType1")
            {
                return new VALLANOR.V4DriverCommonLib.ViewModel.Windows.EditMyTabWindowViewModel();
            }

            if (windowType == "QualityAdjustmentWindowType1")
            {
                return new Windows.QualityAdjustmentWindowViewModel();
            }

            if (windowType == "PaperSettingsPerTrayWindowType1")
            {
                return new Windows.PaperSettingsPerTrayWindowViewModel();
            }

            // This window receives the originating settingVM as it is, and so do the secure print
            // and both user-box windows. The watermark and favorite windows instead require a more
            // specific setting type.
            if (windowType == "UserAuthenticationAccountTrackWindowType1") // 241_DA
            {
                return new Windows.UserAuthenticationAccountTrackWindowViewModel(settingVM);
            }

            if (windowType == "CombinationWindowType1")
            {
                return new Windows.CombinationSettingsWindowViewModel();
            }
            if (windowType == "PosterWindowType1")
            {
                return new Windows.PosterWindowViewModel();
            }
            if (windowType == "BookletWindowType1")
            {
                return new Windows.BookletWindowViewModel();
            }
            if (windowType == "BindingMarginWindowType1")
            {
                return new Windows.BindingMarginWindowViewModel();
            }
            if (windowType == "ImageShiftWindowType1")
            {
                return new Windows.ImageShiftSettingsWindowViewModel();
            }
            if (windowType == "PerPageWindowType1")
            {
                return new Windows.PerPageWindowViewModel();
            }
            // The watermark window is built only when settingVM is a WatermarkSettingViewModel.
            // Otherwise none of the later checks match this type either, the method returns null,
            // and the caller moves on to the compatibility list.
            if (windowType == "WatermarkWindowType1")
            {
                if (settingVM is WatermarkSettingViewModel)
                {
                    return new Windows.WatermarkWindowViewModel(settingVM as WatermarkSettingViewModel);
                }
            }
            if (windowType == "OverlayWindowType1")
            {
                return new Windows.EditOverlayWindowViewModel();
            }

            if (windowType == "CopySecurityWindowType1")
            {
                return new Windows.CopySecurityWindowViewModel();
            }

            if (windowType == "DateTimeWindowType1")
            {
                return new Windows.EditDateTimeWindowViewModel();
            }

            if (windowType == "PageNumberWindowType1")
            {
                return new Windows.EditPageNumberWindowViewModel();
            }
            if (windowType == "HeaderFooterWindowType1")
            {
                return new Windows.HeaderFooterWindowViewModel();
            }
            if (windowType == "SecurePrintWindowType1")
            {
                return new VALLANOR.V4DriverCommonLib.ViewModel.Windows.SecurePrintWindowViewModel(settingVM);
            }

            if (windowType == "SaveInUserBoxWindowType1")
            {
                return new VALLANOR.V4DriverCommonLib.ViewModel.Windows.SaveInUserBoxWindowViewModel(settingVM);
            }
            if (windowType == "SaveInUserBoxWindowType2")
            {
                return new VALLANOR.V4DriverCommonLib.ViewModel.Windows.SaveInUserBoxWindowViewModel2(settingVM);
            }

            if (windowType == "CarbonCopyWindowType1")
            {
                return new VALLANOR.V4DriverCommonLib.ViewModel.Windows.CarbonCopySettingsWindowViewModel();
            }

            // As with the watermark window, the add and edit favorite windows are built only from
            // a FavoriteSettingViewModel; any other setting leads to null.
            if (windowType == "AddFavoriteSettingsWindowsType1")
            {
                if (settingVM is FavoriteSettingViewModel)
                {
                    return new VALLANOR.V4DriverCommonLib.ViewModel.Windows.FavoriteSettingsAddWindowViewModel(settingVM as FavoriteSettingViewModel);
                }
            }

            if (windowType == "EditFavoriteSettingsWindowsType1")
            {
                if (settingVM is FavoriteSettingViewModel)
                {
                    return new VALLANOR.V4DriverCommonLib.ViewModel.Windows.FavoriteSettingsEditWindowViewModel(settingVM as FavoriteSettingViewModel);
                }
            }

            // The two custom paper size windows receive the feature argument, which stays null
            // when the caller leaves it out.
            if (windowType == "OriginalSizeWindowType1")
            {
                return new VALLANOR.V4DriverCommonLib.ViewModel.Windows.CustomInPaperSizeWindowViewModel(feature);
            }

            if (windowType == "OutputPaperSizeWindowType1")
            {
                return new VALLANOR.V4DriverCommonLib.ViewModel.Windows.CustomOutPaperSizeWindowViewModel(feature);
            }
            // Null means the window type is unknown, or it is known but settingVM was not of the
            // type that window requires.
            return null;

        }

        /// <summary>
        /// Gets the window view model.
        /// </summary>
        /// <param name="settingVM">The setting vm.</param>
        /// <param name="identifier">The identifer.</param>
        /// <param name="feature">The feature.</param>
        /// <returns></returns>
        public static WindowViewModel GetWindowViewModel(SettingViewModel settingVM, string identifier, Model.Schema.Feature feature = null)
        {
            // The whole lookup runs inside a try block. Any exception, whether from the maps or
            // from a view model constructor, ends in the catch block's warning and a null result.
            try
            {
                // A setting with no DialogType map, or with no entry for this identifier, has no
                // window to open. The warning names the setting's display name and the identifier.
                if (settingVM.DialogType == null || !settingVM.DialogType.ContainsKey(identifier))
                {
                    // Show the message to show in UI. 
                    Util.ServiceLocator.Default.GetService<Model.Schema.IMessageHandler>().ShowWarningMessage(Util.ServiceLocator.Default.GetService<Util.ILocalizedStringLookup>().GetString("MSG_ERROR_CUSTOM_WINDOW") + " " + settingVM.DisplayName + " : " + identifier, Util.ServiceLocator.Default.GetService<Util.ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
                    return null;
                }

                // The identifier is known to be present at this point, so this read gives the
                // primary window type to try.
                string reqWindowType = settingVM.DialogType[identifier];
                var tempWindowVM = CreateWindowViewModel(reqWindowType, settingVM, feature);

                // Example: the identifier maps to WatermarkWindowType1, but settingVM is not a
                // WatermarkSettingViewModel, so the first call returns null. If the compatibility
                // list holds OverlayWindowType1, the loop returns an EditOverlayWindowViewModel.
                // The first type that builds wins, and later types in the list are not tried.
                if (null == tempWindowVM)
                {
                    // We could not find our window yet. Lets check whether we have got some companion configurations available at our disposal to invoke whatever faults could be there.. 
                    foreach (var newWindowType in settingVM.DialogTypeCompatibility[identifier])
                    {
                        tempWindowVM = CreateWindowViewModel(newWindowType, settingVM, feature);
                        if (null != tempWindowVM)
                        {
                            break; // We found a recovery for the fault. so lets break. 
                        }
                    }
                }

                if (null != tempWindowVM)
                {
                    // We got our VM now. Lets return it. 
                    return tempWindowVM;
                }
                else
                {
                    // Reached when neither the mapped type nor any compatible type produced a view
                    // model. The message names only the mapped type reqWindowType, not the
                    // fallback types that were tried.
                    Util.ServiceLocator.Default.GetService<Model.Schema.IMessageHandler>().ShowWarningMessage(Util.ServiceLocator.Default.GetService<Util.ILocalizedStringLookup>().GetString("MSG_ERROR_CUSTOM_WINDOW") + " " + reqWindowType, Util.ServiceLocator.Default.GetService<Util.ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
                    return null;
                }

            }
            catch
            {
                // Show the message to show in UI. 
                Util.ServiceLocator.Default.GetService<Model.Schema.IMessageHandler>().ShowWarningMessage(Util.ServiceLocator.Default.GetService<Util.ILocalizedStringLookup>().GetString("MSG_ERROR_CUSTOM_WINDOW") + " " + settingVM.DisplayName + " : " + identifier, Util.ServiceLocator.Default.GetService<Util.ILocalizedStringLookup>().GetString("TITLE_INPUT_ERROR"));
                // Failures are shown to the user here and not rethrown, so callers only ever see a
                // null result.
                return null;
            }
        }
        #endregion
    }
}
