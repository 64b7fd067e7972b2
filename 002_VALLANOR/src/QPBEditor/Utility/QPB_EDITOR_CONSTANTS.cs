/*
 * Holds string constants naming editor settings and actions. Each one is a compile-time const, so
 * referencing assemblies embed its value and must be rebuilt when it changes.
 */
namespace QPBEditor.Utility
{
    public sealed class QPB_EDITOR_CONSTANTS
    {
        public const string OBTAIN_DEVICE = "ObtainDeviceSettings";
        public const string ENCRYPTION_PASSPHRASE = "EncyrptionPassphrase";
        public const string LOG_MESSAGE_BOX = "LogMessageBox";
        public const string SET_PAPER_NAME = "SetPaperName";
        public const string PAPER_TRAY_SETTINGS = "PaperTraySettings";
        public const string AUTHENTICATION_SETTINGS = "AuthenticationSettings";
        public const string SECURE_PRINT_SETTINGS = "SecurePrintSettings";
        public const string CUSTOMIZE_SETTINGS = "QPBEditorCustomizeSettings";
    }
}
