/*
 * Records a control id with a column number; ToString returns only the id, so entries that differ
 * only by column print alike.
 */
namespace VALLANOR.V4DriverCommonLib.Model
{
    public class SavedMyTabSetting
    {
        public string ControlId { get; set; }
        public int Column { get; set; }

        public SavedMyTabSetting(string controlId)
        {
            ControlId = controlId;
        }

        public override string ToString()
        {
            return ControlId;
        }
    }
}
