/*
 * Memory kinds numbered from 1, one apart: RAM is 2, HDD is 3 and SSD, the last, is 17. A zeroed
 * value matches no member.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_MEMORY_TYPE
    {
        BDC3_MEM_OTHER = 1,
        BDC3_MEM_RAM,
        BDC3_MEM_HDD,
        BDC3_MEM_NVRAM,
        BDC3_MEM_COPY_RAM,
        BDC3_MEM_PRINTER_RAM,
        BDC3_MEM_COPY_HDD,
        BDC3_MEM_PRINTER_HDD,
        BDC3_MEM_COPY_NVRAM,
        BDC3_MEM_PRINTER_NVRAM,
        BDC3_MEM_BODY_RAM,
        BDC3_MEM_CONTROLLER_RAM,
        BDC3_MEM_BODY_HDD,
        BDC3_MEM_CONTROLLER_HDD,
        BDC3_MEM_BODY_NVRAM,
        BDC3_MEM_CONTROLLER_NVRAM,
        BDC3_MEM_SSD,
    }
}
