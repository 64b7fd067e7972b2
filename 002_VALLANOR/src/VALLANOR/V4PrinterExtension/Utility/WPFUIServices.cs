/*
 * Builds the window named by a string identifier and returns it as an IWindow. CreateWindow
 * compares the identifier against a fixed chain of exact string tests in order. For the first
 * match it constructs a new instance of that window class and wraps it in WPFWindowWrapper, so
 * callers only see the IWindow interface. Only the QPBEDIT_WINDOW branch passes userData on, and
 * an identifier that matches nothing throws.
 */
using VALLANOR.V4DriverCommonLib.View;
using VALLANOR.V4PrinterExtension.Views;
using VALLANOR.V4PrinterExtension.Views.Windows;
using System;
using VALLANOR.V4PrinterExtension.Views.QPBEdit;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4PrinterExtension.Utility
{
  /// <summary>
  ///   WPFUIServices Class : Service for adding window services
  /// </summary>
  sealed class WPFUIServices : IWindowFactory
  {
    /// <summary>
    ///   CreateWindow Method : Creates new window based on identifier
    /// </summary>
    /// <param name="identifier"> Identifier </param>
    /// <param name="userData"> Settings data </param>
    /// <returns> Returns new window </returns>
    public IWindow CreateWindow(string identifier, object userData = null)
    {
      // String == compares ordinally, so "ui_loading_window" or a trailing space does not match
      // and falls through to the exception at the end. Each branch returns at once, so the first
      // matching test wins.
      if (identifier == "UI_LOADING_WINDOW")
      {
        // Nothing is cached: two calls with the same identifier give two separate windows.
        return new WPFWindowWrapper(new UILoadingWindow());
      }
      if (identifier == "PRINT_PREFERENCE_WINDOW")
      {
        return new WPFWindowWrapper(new PrintPreferenceWindow());
      }
      if (identifier == "CUSTOM_PAPER_SIZE_WINDOW")
      {
        return new WPFWindowWrapper(new CustomPaperSizeWindow());
      }

      if (identifier == "CUSTOM_PAPER_SIZE_WINDOW")
      {
        return new WPFWindowWrapper(new CustomPaperSizeWindow());
      }
      // Identifiers map to classes only through this chain, so adding a window means adding a
      // branch with its identifier before the final throw.
      if (identifier == "USER_SETTINGS_WINDOW")
      {
        return new WPFWindowWrapper(new UserSettingsWindow());
      }

      if (identifier == "SECURE_PRINT_WINDOW")
      {
        return new WPFWindowWrapper(new SecurePrintWindow());
      }
      if (identifier == "SAVE_IN_USER_BOX_WINDOW")
      {
        return new WPFWindowWrapper(new SaveInUserBoxWindow());
      }
      // "SAVE_IN_USER_BOX_WINDOW_TYPE2" is matched by its full text. Sharing a prefix with
      // "SAVE_IN_USER_BOX_WINDOW" has no effect because the test is whole-string equality.
      if (identifier == "SAVE_IN_USER_BOX_WINDOW_TYPE2")
      {
        return new WPFWindowWrapper(new SaveInUserBoxWindowType2());
      }
      // The SMFP identifier picks its own class, UserSettingsSMFPWindow, rather than configuring
      // UserSettingsWindow.
      if (identifier == "USER_SETTINGS_SMFP_WINDOW")
      {
        return new WPFWindowWrapper(new UserSettingsSMFPWindow());
      }
      if (identifier == "USER_AUTHENTICATION_ACCOUNT_TRACK_WINDOW")
      {
        return new WPFWindowWrapper(new UserAuthenticationAccountTrackWindow());
      }

      if (identifier == "COMBINATION_SETTINGS_WINDOW")
      {
        return new WPFWindowWrapper(new CombinationSettingsWindow());
      }

      if (identifier == "ABOUT_WINDOW")
      {
        return new WPFWindowWrapper(new AboutWindow());
      }

      if (identifier == "CONSTRAINT_WINDOW")
      {
        return new WPFWindowWrapper(new ConstraintMsgBoxWindow());
      }
      if (identifier == "LOADING_WINDOW")
      {
        // This LoadingWindow comes from the QPBEditor.Views.Windows namespace and is a different
        // class from the UILoadingWindow returned for "UI_LOADING_WINDOW".
        return new WPFWindowWrapper(new QPBEditor.Views.Windows.LoadingWindow());
      }
      if (identifier == "LANGUAGE_SETTINGS_WINDOW")
      {
        return new WPFWindowWrapper(new LanguageSettingsWindow());
      }
      if (identifier == "SERVER_SETTING_WINDOW")
      {
        return new WPFWindowWrapper(new UserAuthenticationServerSettingWindow());
      }
      if (identifier == "USER_AUTH_WINDOW")
      {
        return new WPFWindowWrapper(new UserAuthWindow());
      }
      if (identifier == "ACCOUNT_TRACK_WINDOW")
      {
        return new WPFWindowWrapper(new AccountTrackWindow());
      }
      if (identifier == "EDIT_MY_TAB_WINDOW")
      {
        // The identifier names a window, but the class constructed here is EditMyTabView.
        return new WPFWindowWrapper(new EditMyTabView());
      }

      if (identifier == "EDIT_DATETIME_WINDOW")
      {
        return new WPFWindowWrapper(new EditDateTimeWindow());
      }
      if (identifier == "EDIT_PAGENUMBER_WINDOW")
      {
        return new WPFWindowWrapper(new EditPageNumberWindow());
      }

      if (identifier == "EDIT_COPYSECURITY_WINDOW")
      {
        return new WPFWindowWrapper(new CopySecurityWindow());
      }
      if (identifier == "EDIT_COPYSECURITY_STARTNUMBER_WINDOW")
        {
        return new WPFWindowWrapper(new CopySecurityStartNumberWindow());
      }
      if (identifier == "EDIT_COPYSECURITYADJUSTCOLOR_WINDOW")
      {
        return new WPFWindowWrapper(new CopySecurityAdjustColorWindow());
      }
      if (identifier == "CARBON_COPY_SETTINGS_WINDOW")
      {
        return new WPFWindowWrapper(new CarbonCopySettingsWindow());
      }

      if (identifier == "QUALITY_ADJUSTMENT_WINDOW")
      {
        return new WPFWindowWrapper(new QualityAdjustmentWindow());
      }

      if (identifier == "EDIT_COPYPROTECT_WINDOW")
      {
        return new WPFWindowWrapper(new CopyProtectWindow());
      }

      if (identifier == "IMAGE_SHIFT_SETTINGS_WINDOW")
      {
        return new WPFWindowWrapper(new ImageShiftWindow());
      }

      if (identifier == "IMAGE_SHIFT_SETTINGS_WINDOW_SMFP")
      {
        // "IMAGE_SHIFT_SETTINGS_WINDOW_SMFP" and "IMAGE_SHIFT_SETTINGS_WINDOW" are separate keys
        // that give two different classes, ImageShiftWindowSmfp and ImageShiftWindow.
        return new WPFWindowWrapper(new ImageShiftWindowSmfp());
      }

      if (identifier == "BINDING_MARGIN_WINDOW")
      {
        return new WPFWindowWrapper(new BindingMarginWindow());
      }
      if (identifier == "EDIT_COLORSETTINGS_WINDOW")
      {
        return new WPFWindowWrapper(new ColorSettingsWindow());
      }

      if (identifier == "EDIT_OVERLAY_WINDOW")
      {
        return new WPFWindowWrapper(new EditOverlayWindow());
      }
      if (identifier == "PAPER_SETTINGS_WINDOW")
      {
        return new WPFWindowWrapper(new PaperSettingsWindow());
      }
      if (identifier == "EDIT_DEVICE_OVERLAY_WINDOW")
      {
        return new WPFWindowWrapper(new EditDeviceOverlayWindow());
      }

      if (identifier == "BROWSE_DEVICE_OVERLAY_WINDOW")
      {
        return new WPFWindowWrapper(new BrowseDeviceOverlayWindow());
      }
      if (identifier == "MANAGE_PROFILES_WINDOW")
      {
        return new WPFWindowWrapper(new ManageProfilesWindow());
      }
      if (identifier == "BRIGHTNESS_ADJUSTMENT_WINDOW")
      {
        return new WPFWindowWrapper(new BrightnessAdjustmentWindow());
      }

      if (identifier == "EDIT_ICMSETTINGS_WINDOW")
      {
        return new WPFWindowWrapper(new IcmSettingsWindow());
      }
      if (identifier == "WATERMARK_SETTINGS_WINDOW")
      {
        return new WPFWindowWrapper(new WatermarkSettingsWindow());
      }
    
      // Each of the four PER_PAGE identifiers gives its own class. Because equality is exact,
      // "PER_PAGE_LIST_ITEM_NAME_WINDOW" gives PerPageListItemNameWindow, not
      // PerPageListItemWindow.
      if (identifier == "PER_PAGE_WINDOW")
      {
        return new WPFWindowWrapper(new PerPageWindow());
      }
      if (identifier == "PER_PAGE_LIST_ITEM_WINDOW")
      {
        return new WPFWindowWrapper(new PerPageListItemWindow());
      }
      if (identifier == "PER_PAGE_LIST_ITEM_NAME_WINDOW")
      {
        return new WPFWindowWrapper(new PerPageListItemNameWindow());
      }
      if (identifier == "PER_PAGE_PAGE_ITEM_WINDOW")
      {
        return new WPFWindowWrapper(new PerPagePageItemWindow());
      }
      if (identifier == "FAVORITE_SETTINGS_ADD_WINDOW")
      {
        return new WPFWindowWrapper(new FavoriteSettingsAddWindow());
      }
      if (identifier == "FAVORITE_SETTINGS_EDIT_WINDOW")
      {
        // The edit identifier builds FavoriteSettingsEditWindow2, so here the class name does not
        // follow the identifier text.
        return new WPFWindowWrapper(new FavoriteSettingsEditWindow2());
      }
      if (identifier == "FAVORITE_SETTINGS_EDIT_OPTION_WINDOW")
      {
        return new WPFWindowWrapper(new FavoriteSettingsEditOptionsWindow());
      }
      if (identifier == "COLOR_PICKER")
      {
        // "COLOR_PICKER" has no _WINDOW suffix and must be passed exactly as written.
        return new WPFWindowWrapper(new ColorPicker());
      }
      if (identifier == "EDIT_HEADER_FOOTER_WINDOW")
      {
        return new WPFWindowWrapper(new HeaderFooterWindow());
      }
      if (identifier == "EDIT_HEADERFOOTER_STARTNUMBER_WINDOW")
      {
        return new WPFWindowWrapper(new HeaderFooterStartNumberWindow());
      }
      if (identifier == "POSTER_SETTINGS_WINDOW")
      {
        return new WPFWindowWrapper(new PosterWindow());
      }

      if (identifier == "BOOKLET_SETTINGS_WINDOW")
      {
        return new WPFWindowWrapper(new BookletWindow());
      }

      if (identifier == "QPBEDIT_WINDOW")
      {
          // userData reaches a window only here, through the QPBEditorWindow constructor. Every
          // other branch accepts the argument and drops it, and it defaults to null when the
          // caller omits it.
          return new WPFWindowWrapper(new QPBEditorWindow(userData));
      }

      // Any unmatched identifier, null included, fails every test above and throws a plain
      // Exception. CreateWindow therefore never returns null.
      throw new Exception("Window identifier not found");
    }
  }
}
