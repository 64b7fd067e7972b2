/*
 * Finishing capabilities as distinct bits, so one integer can carry several; for example, CSTAPLE
 * plus PUNCH2 gives 0x14.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public enum BDC3_FIN
    {
        BDCFIN_SHIFT = 0x1,
        BDCFIN_MAILBIN = 0x2,
        BDCFIN_CSTAPLE = 0x4,
        BDCFIN_SSTAPLE = 0x8,
        BDCFIN_PUNCH2 = 0x10,
        BDCFIN_PUNCH3 = 0x20,
        BDCFIN_PUNCH4 = 0x40,
        BDCFIN_HFOLD = 0x80,
        BDCFIN_MHFOLD = 0x100,
        BDCFIN_ZFOLD = 0x200,
        BDCFIN_ZGFOLD = 0x400,
        BDCFIN_TFOLD = 0x800,
        BDCFIN_MTFOLD = 0x1000,
        BDCFIN_DPFOLD = 0x2000,
        BDCFIN_GFOLD = 0x4000,
        BDCFIN_HFCS = 0x8000,
        BDCFIN_PBIND = 0x10000,
        BDCFIN_COVER = 0x20000,
        BDCFIN_TRIMMING = 0x40000,
        /// <summary>
        /// 0x80000 (bit 19) is left unused, so this member sits at bit 20.
        /// </summary>
        BDCFIN_PUNCHSWE4 = 0x100000,
    }
}
