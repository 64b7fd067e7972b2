namespace VALLANOR.V4DriverCommonLib.Model
{
    /// <summary>
    /// Generic enum listing various types of SPDLs supported.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public enum PDL
    {
        /// <summary>
        /// Placeholder for invalid value.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Identifies PCL as the supported SPDL.
        /// </summary>
        PCL = 1,

        /// <summary>
        /// Identifies XPS as the supported SPDL.
        /// </summary>
        XPS = 2,

        /// <summary>
        /// Identifies PS as the supported SPDL.
        /// </summary>
        PS = 3
    }

    /// <summary>
    /// Generic type of printer
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public enum PrinterType
    {
        /// <summary>
        /// Values are set explicitly, so stored or compared numbers stay the same if members are
        /// reordered or new ones are inserted.
        /// </summary>
        Color = 0,
        Mono = 1,
        Native = 2,
        PaperCut = 3,
    }
}
