using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using System;
using System.Linq;
using System.Reflection;
using System.Text;

namespace QPBEditor.ViewModels.Windows
{
    [Obfuscation(Exclude = true)]
    class AboutWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "QPB_ABOUT_WINDOW";

        /// <summary>
        /// The name of this application
        /// </summary>
        public string ApplicationName { get; set; }

        /// <summary>
        /// The version of this application: "X.X.X.X"
        /// </summary>
        public string ApplicationVersion { get; set; }

        /// <summary>
        /// The copyright information for this application
        /// </summary>
        public string ApplicationCopyright { get; set; }

        /// <summary>
        /// Get the localized string of Close button
        /// </summary>
        public string CloseLabel { get; set; }

        /// <summary>
        /// Get the localized string of Application Version
        /// </summary>
        public string AppVersionLabel { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public AboutWindowViewModel()
            : base(WINDOW_ID)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            Object[] appAttributes;

            // The assembly name attribute is of the form: "VALLANOR.V4PrinterExtension"
            appAttributes = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), true);
            if (appAttributes.Length > 0)
            {
                // The title attribute only gates this branch; in editor mode the fixed name
                // replaces it.
                if (PrintHelper.GetInstance().IsQPBEditor)
                {
                    ApplicationName = "Device Settings";
                }
                else
                {
                    ApplicationName = ((AssemblyTitleAttribute)appAttributes[0]).Title;
                }
            }

            // The application version is in the form: "X.X.X.X"
            ApplicationVersion = assembly.GetName().Version.ToString();

            // The application copyright is taken from the assembly copyright attribute
            appAttributes = assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), true);
            if (appAttributes.Length > 0)
            {
                //QPB Copyright {39}
                if (PrintHelper.GetInstance().IsQPBEditor)
                {
                    ApplicationCopyright = ((AssemblyCopyrightAttribute)appAttributes[0]).Copyright.Substring(0, 39);
                }
                else
                {
                    ApplicationCopyright = ((AssemblyCopyrightAttribute)appAttributes[0]).Copyright;
                }
            }

            AppVersionLabel = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("About_QPBEditorVersion");
            CloseLabel = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("DEV_SELECT_VERSION_INFO_CLOSE");
            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_ABOUT_TITLE");
        }

        public string LogoImagePath
        {

            // Pack URI into another assembly's resources, so the image must be embedded there
            // under this path.
            get { return @"/VALLANOR.V4PrinterExtension;Component/Resources\png\VALLANOR-Logo.png"; }
        }

        /// <summary>
        /// Save
        /// </summary>
        public override void Save()
        {
            Close();
        }
    }
}
