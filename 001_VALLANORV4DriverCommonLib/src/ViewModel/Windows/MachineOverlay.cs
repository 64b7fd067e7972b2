namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// One overlay slot of the printer, as DeviceOverlayList shows it.
    /// </summary>
    public class MachineOverlay
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Size { get; set; }
        public string Orientation { get; set; }
        public string Color { get; set; }
        public string Resolution { get; set; }
        public string Date { get; set; }

        /// <summary>
        /// Takes every value of the other slot, so this object stays the one the list holds.
        /// </summary>
        public void CopyFieldsFrom(MachineOverlay other)
        {
            ID = other.ID;
            Name = other.Name;
            Size = other.Size;
            Orientation = other.Orientation;
            Color = other.Color;
            Resolution = other.Resolution;
            Date = other.Date;
        }
    }
}
