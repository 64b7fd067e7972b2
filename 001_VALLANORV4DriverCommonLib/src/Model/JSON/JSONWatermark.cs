/*
 * Holds one watermark's settings as flat public properties: text, color as both a string and
 * separate red, green and blue integers, size, angle, position, font, density and several flags
 * kept as strings. The full constructor copies each argument into its property, and the
 * parameterless one leaves everything null or 0.
 */
using System.Reflection;

namespace VALLANOR.V4DriverCommonLib.Model.JSON
{
    [Obfuscation(Exclude = true)]
    public class JSONWatermark
    {
        public string defaultWMID { get; set; }
        public string name { get; set; }
        public string text { get; set; }
        public string color { get; set; }
        public int colorR { get; set; }
        public int colorG { get; set; }
        public int colorB { get; set; }
        public int size { get; set; }
        public int angle { get; set; }
        public string repeat { get; set; }
        public string firstPageOnly { get; set; }
        public string textFontBox { get; set; }
        public string transparent { get; set; }
        /// <summary>
        /// Stored as given; no range is enforced.
        /// </summary>
        public int transparentPercent { get; set; }
        public string fontStyle { get; set; }
        public int posX { get; set; }
        public int posY { get; set; }
        public string font { get; set; }
        public string sharing { get; set; }
        public string defaultWatermarkName { get; set; }
        public int density { get; set; }
        /// <summary>
        /// No constructor sets imagePath; it stays null until assigned.
        /// </summary>
        public string imagePath { get; set; }
        public int order { get; set; }       

            
        /// <summary>
        /// color and colorR, colorG, colorB are stored as given, with no check that they describe
        /// the same color. order defaults to 0 when omitted.
        /// </summary>
        public JSONWatermark(
            string defaultWMID,
            string name,
            string text,
            string color,
            int colorR,
            int colorG,
            int colorB,
            int size,
            int angle,
            string repeat,
            string firstPageOnly,
            string frame,
            string transparent,
            int transparentPercent,
            string fontStyle,
            int posX,
            int posY,
            string font,
            string sharing,
            string defaultWatermarkName,
            int density,
            int order = 0)
        {
            this.defaultWMID = defaultWMID;
            this.name = name;
            this.text = text;
            this.color = color;
            this.colorR = colorR;
            this.colorG = colorG;
            this.colorB = colorB;
            this.size = size;
            this.angle = angle;
            this.repeat = repeat;
            this.firstPageOnly = firstPageOnly;
            // The frame argument is stored in textFontBox, the only property whose parameter name
            // differs.
            this.textFontBox = frame;
            this.transparent = transparent;
            this.transparentPercent = transparentPercent;
            this.fontStyle = fontStyle;
            this.posX = posX;
            this.posY = posY;
            this.font = font;
            this.sharing = sharing;
            this.defaultWatermarkName = defaultWatermarkName;
            this.density = density;
            this.order = order;
        }

        //Required for deserializing
        public JSONWatermark()
        {
        }
    }
}
