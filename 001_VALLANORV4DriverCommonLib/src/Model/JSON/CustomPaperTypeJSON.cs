/*
 * Pairs a custom paper type's display name with its type string.
 */
using System;

namespace VALLANOR.V4DriverCommonLib.Model.JSON
{
    public class CustomPaperTypeJSON
    {
        public string DisplayName { get; set; }

        public string Type { get; set; }
    }
}
