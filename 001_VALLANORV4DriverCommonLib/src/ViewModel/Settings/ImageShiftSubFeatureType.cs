/*
 * Names the two page sides, front as 0 and back as 1.
 */
using System.Management;
using System.Xml.Serialization;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    public enum ImageShiftSubFeatureType
    {
        FRONTSIDE = 0,
        BACKSIDE = 1
    }
}
