using System;
using System.IO;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// Where the printing preferences leave the device-settings editor's init file: the Configure button
    /// writes it before the extension restarts (RestartPE), and the restarted extension opens the editor
    /// when it finds it.
    /// </summary>
    public sealed class DEVICE_SETTINGS
    {
        public const string QPB_EDITOR_INIT_FILE_NAME = "QPBEditorInit.txt";

        public static string GetQPBEditorInitFileLocation()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VALLANOR", "QPBEditor");
        }

        public static string GetQPBEditorInitFilePath()
        {
            return Path.Combine(GetQPBEditorInitFileLocation(), QPB_EDITOR_INIT_FILE_NAME);
        }
    }
}
