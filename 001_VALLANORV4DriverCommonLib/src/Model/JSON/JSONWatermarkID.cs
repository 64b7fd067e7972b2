/*
 * Records an edit to a watermark: the defaultWMID it refers to plus the edited name and text, with
 * a parameterless constructor for deserializing.
 */
using System.Reflection;

namespace VALLANOR.V4DriverCommonLib.Model.JSON
{
    [Obfuscation(Exclude = true)]
    public class JSONWatermarkID
    {
        public string defaultWMID { get; set; }
        public string editedName { get; set; }
        public string editedText { get; set; }
        
        public JSONWatermarkID(
            string defaultWMID,
            string editedName,
            string editedText)
        {
            this.defaultWMID = defaultWMID;
            this.editedName = editedName;
            this.editedText = editedText;
        }

        //Required for deserializing
        public JSONWatermarkID()
        {
        }
    }
}
