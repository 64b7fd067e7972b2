using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Newtonsoft.Json;

namespace VALLANOR.V4DriverCommonLib.Util
{
    /// <summary>The device-settings editor mode: the restart that opens it and the window it centres on.</summary>
    public partial class PrintHelper
    {
        // The window is kept as object, so the class loads where WPF does not.
        private object _mainWindow;

        /// <summary>True while the extension runs as the device-settings editor.</summary>
        public bool IsQPBEditor { get; private set; }

        /// <summary>Set when the user asked for the editor; the closing window then restarts the extension.</summary>
        public bool IsRestartPrinterExtension { get; private set; }

        /// <summary>Where the editor centres its windows, and the device's page.</summary>
        public QPBEditorInitSettings QpbEditorInitSettings { get; private set; }

        /// <summary>The device's own web page.</summary>
        public string PresentationURL
        {
            get { return string.IsNullOrEmpty(IPAddress) ? string.Empty : "http://" + IPAddress + "/"; }
        }

        public System.Windows.Window MainWindow
        {
            get { return _mainWindow as System.Windows.Window; }
            set { _mainWindow = value; }
        }

        /// <summary>
        /// Asks for the editor: remembers the middle of the main window for it; the window's closing then
        /// writes the init file and restarts the extension.
        /// </summary>
        public void StartQPBEditorProcess()
        {
            string midLeft = string.Empty;
            string midTop = string.Empty;
            if (_mainWindow != null)
            {
                System.Windows.Window window = MainWindow;
                midLeft = (window.Left + window.Width / 2).ToString(System.Globalization.CultureInfo.InvariantCulture);
                midTop = (window.Top + window.Height / 2).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            QpbEditorInitSettings = new QPBEditorInitSettings(midLeft, midTop, PresentationURL);
            IsRestartPrinterExtension = true;
        }

        /// <summary>
        /// Reads (and removes) the init file the printing preferences left before restarting: when it is
        /// there, this start is the editor's.
        /// </summary>
        private void ReadQPBEditorInitFile()
        {
            string path = KW.DEVICE_SETTINGS.GetQPBEditorInitFilePath();
            if (!File.Exists(path))
                return;
            string json = EncryptionPInvoke.DecryptString(File.ReadAllText(path).Trim());
            File.Delete(path);
            if (string.IsNullOrEmpty(json))
                return;
            QpbEditorInitSettings = JsonConvert.DeserializeObject<QPBEditorInitSettings>(json);
            IsQPBEditor = true;
        }

        /// <summary>Lets every user of the machine read and write the file (the editor runs elevated).</summary>
        public void GrantAccess(string path)
        {
            try
            {
                FileSecurity security = File.GetAccessControl(path);
                security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null),
                    FileSystemRights.FullControl, AccessControlType.Allow));
                File.SetAccessControl(path, security);
            }
            catch (Exception)
            {
                // A file system without access lists: everyone who may open the folder may open the file.
            }
        }
    }
}
