using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using System;
using System.Reflection;

namespace QPBEditor.ViewModels
{
    [System.Reflection.Obfuscation(Exclude = true)]
    class AboutWindowViewModel : WindowViewModel
    {
        #region additional constants

        public const string WINDOW_ID = "QPB_ABOUT_WINDOW";

        #endregion

        #region variables
        #endregion

        #region properties

        public string ApplicationName { get; set; }
        public string ApplicationVersion { get; set; }
        public string ApplicationCopyright { get; set; }
        public string CloseLabel { get; set; }
        public string AppVersionLabel { get; set; }

        #endregion

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public AboutWindowViewModel()
            : base(WINDOW_ID)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            // GetCustomAttributes returns an empty array when the attribute is absent, and in that
            // case ApplicationName stays null.
            object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), true);
            if (attributes.Length > 0)
            {
                if (PrintHelper.GetInstance().IsQPBEditor)
                {
                    ApplicationName = "Device Settings";
                }
                else
                {
                    ApplicationName = ((AssemblyTitleAttribute)attributes[0]).Title;
                }
                
            }

            ApplicationVersion = assembly.GetName().Version.ToString();

            attributes = assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), true);
            if (attributes.Length > 0)
            {
                if (PrintHelper.GetInstance().IsQPBEditor)
                {
                    ApplicationCopyright = ((AssemblyCopyrightAttribute)attributes[0]).Copyright.Substring(0, 39);
                }
                else
                {
                    ApplicationCopyright = ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
                }
            }
            AppVersionLabel = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("About_QPBEditorVersion");
            CloseLabel = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("DEV_SELECT_VERSION_INFO_CLOSE");
            this.Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_ABOUT_TITLE");
        }
        #endregion

        #region public methods

        public string LogoImagePath
        {
            // A fixed resource path, returned unchanged whichever branch the constructor took.
            get { return @"/VALLANOR.V4PrinterExtension;Component/Resources\png\VALLANOR-Logo.png"; }
        }

        public override void Save()
        {
            // Nothing on this view model is persisted, so saving just closes the window.
            this.Close();
        }

        #endregion

        #region private methods
        #endregion

        #region eventhandlers
        #endregion
    }
}
