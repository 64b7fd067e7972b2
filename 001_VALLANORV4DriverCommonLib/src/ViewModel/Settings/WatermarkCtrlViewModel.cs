/*
 * Gathers the string keys for stored watermark properties and their default values, plus a small
 * item type for watermark list entries. Every constant in WATERMARK_DPB_KEYS has a same-named
 * default in WATERMARK_DEFAULTS, which adds one more, WATERMARKNAME.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using Registry = Microsoft.Win32.Registry;
using RegistryKey = Microsoft.Win32.RegistryKey;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    #region Keys, Defaults
    /// <summary>
    /// These are const fields, so their values are copied into calling code at build time; changing
    /// one requires callers to be rebuilt.
    /// </summary>
    public sealed class WATERMARK_DPB_KEYS
    {
        public const string WMID = "DefaultWMID";
        public const string NAME = "Name";
        public const string TEXT = "Text";
        /// <summary>
        /// COLOR holds a named color option, while COLORR, COLORG and COLORB hold separate channel
        /// values.
        /// </summary>
        public const string COLOR = "Color";
        public const string COLORR = "ColorR";
        public const string COLORG = "ColorG";
        public const string COLORB = "ColorB";
        public const string SIZE = "Size";
        public const string ANGLE = "Angle";
        public const string REPEAT = "Repeat";
        public const string FIRSTPAGEONLY = "FirstPageOnly";
        public const string FRAME = "Frame";
        public const string TRANSPARENT = "Transparent";
        public const string TRANSPARENTPERCENT = "TransparentPercent";
        public const string FONTSTYLE = "FontStyle";
        public const string POSX = "PosX";
        public const string POSY = "PosY";
        public const string FONT = "Font";
        public const string SHARING = "Sharing";
        public const string DEFAULTWATERMARK = "DefaultWatermark";
        public const string DEFAULTWATERMARKNAME = "DefaultWatermarkName";
        public const string DENSITY = "Density";
    }

    public sealed class WATERMARK_DEFAULTS
    {
        public const string WATERMARKNAME = "";
        public const string WMID = "-1";
        public const string NAME = "";
        public const string TEXT = "";
        /// <summary>
        /// The named default and the channel defaults agree: red pairs with 255, 0, 0.
        /// </summary>
        public const string COLOR = "ns0000:Red";
        public const int COLORR = 255;
        public const int COLORG = 0;
        public const int COLORB = 0;
        public const int SIZE = 72;
        public const int ANGLE = 0;
        public const string REPEAT = "ns0000:Off";
        public const string FIRSTPAGEONLY = "ns0000:Off";
        public const string FRAME = "ns0000:None";
        public const string TRANSPARENT = "ns0000:On";
        public const int TRANSPARENTPERCENT = 50;
        public const string FONTSTYLE = "ns0000:Regular";
        public const int POSX = 0;
        public const int POSY = 0;
        public const string FONT = "Arial";
        public const string SHARING = "ns0000:On";
        /// <summary>
        /// Stored as the text "true", so it is compared as a string rather than as a bool.
        /// </summary>
        public const string DEFAULTWATERMARK = "true";
        public const string DEFAULTWATERMARKNAME = "";
        public const int DENSITY = 128;
    }
    #endregion

    public class WatermarkCombo
    {
        public string WatermarkComboID { get; set; }
        public string WatermarkComboName { get; set; }
        public bool WatermarkComboSharing { get; set; }

        /// <summary>
        /// When omitted, watermarkSharing defaults to false, unlike the SHARING default of On.
        /// </summary>
        public WatermarkCombo(string watermarkID, string watermarkName, bool watermarkSharing = false)
        {
            WatermarkComboID = watermarkID;
            WatermarkComboName = watermarkName;
            WatermarkComboSharing = watermarkSharing;
        }
    }
}
