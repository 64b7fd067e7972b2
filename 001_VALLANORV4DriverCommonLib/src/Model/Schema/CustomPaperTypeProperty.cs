/*
 * Holds a custom paper's name, type and slot number as plain strings and an int. The values are
 * set once by the constructor and, because the setters are private, cannot be changed from
 * outside.
 */
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public class CustomPaperTypeProperty
    {
        public int CustomPaperNumber { get; private set; }

        public string CustomPaperName { get; private set; }

        public string CustomPaperType { get; private set; }

        public CustomPaperTypeProperty(string CustomPaperName, string CustomPaperType,int CustomPaperNumber)
        {
            this.CustomPaperName = CustomPaperName;
            this.CustomPaperType = CustomPaperType;
            this.CustomPaperNumber = CustomPaperNumber;
        }
    }
}
