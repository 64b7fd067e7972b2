/*
 * Pairs a control's name with its ControlType in a small mutable struct, which is copied on every
 * assignment.
 */
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Utility;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using System;

namespace Utility.ControlLib
{
    public struct GraphicControl
    {
        // Get name
        public string Name { get; set; }
        // Get control Type
        public ControlType ControlType { get; set; }
    }

}
