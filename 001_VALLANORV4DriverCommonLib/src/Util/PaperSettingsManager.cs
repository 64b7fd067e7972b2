/*
 * Translates numeric device codes for trays, paper sizes, media types, feed directions and custom
 * paper types into print-schema names, and converts tray names between their page-level and
 * job-level forms. The shared instance from GetInstance also holds the current
 * DevicePaperSettingsCollection, which Create makes. Each lookup table is chosen on first use: the
 * per-series MIBMappingInfo parsed from the queue property bag's JSON when one exists, otherwise
 * the built-in default table. That choice is then cached in the instance. Each Get…From… method
 * returns a fixed fallback name when its key is missing, rather than failing.
 */
using VALLANOR.V4DriverCommonLib.Model.Schema;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace VALLANOR.V4DriverCommonLib.Util
{
    public class PaperSettingsManager
    {
        /// <summary>
        /// Holds the shared instance. The constructor is public, so an instance made with new has
        /// its own caches and collection.
        /// </summary>
        static PaperSettingsManager _manager = null;

        /// <summary>
        /// Stays null until Create runs; Add and CurrentDevicePaperSettingsCollection rely on it.
        /// </summary>
        public DevicePaperSettingsCollection _paperSettingsCollection;

        public PaperSettingsManager()
        {

        }

        static private System.Object objLock = new System.Object();

        /// <summary>
        /// Uses double-checked locking. The unlocked null test skips the lock once the instance
        /// exists, and the second test inside the lock stops two threads that both saw null from
        /// each creating an instance.
        /// </summary>
        public static PaperSettingsManager GetInstance()
        {
            if (_manager == null)
            {
                lock (objLock)
                {
                    if (_manager == null)
                    {
                        _manager = new PaperSettingsManager();
                    }
                }
            }
            return _manager;
        }

        /// <summary>
        /// Each call replaces the held collection with a new empty one. References returned earlier
        /// by this method or by the property keep pointing at the old collection.
        /// </summary>
        public DevicePaperSettingsCollection Create()
        {
            _paperSettingsCollection = new DevicePaperSettingsCollection();
            return _paperSettingsCollection;
        }

        public DevicePaperSettingsCollection CurrentDevicePaperSettingsCollection
        {
            get
            {
                return _paperSettingsCollection;
            }
        }

        /// <summary>
        /// Requires Create to have run first; with no collection this throws
        /// NullReferenceException.
        /// </summary>
        public void Add(PaperSettingsProperty paperProperty)
        {
            _paperSettingsCollection.Add(paperProperty);
        }

        /// <summary>
        /// Holds the mapping for the current series. It stays null when the bag has no string or no
        /// entry for that series, and in that case the property below reads and parses the bag
        /// again on every access.
        /// </summary>
        private MIBMappingInfo _MIBMappingInfo;

        public MIBMappingInfo MIBMappingInfo
        {
            get
            {
                if (_MIBMappingInfo == null)
                {
                    string currentSeries = PrintHelper.GetInstance().CurrentSeries;
                    string mibStrings = PrintHelper.GetInstance().GetQueuePropertyBagString("MIBMappingInfo");

                    // Expects an object keyed by series name, each value shaped like
                    // MIBMappingInfo, for example {"C754Series": {"InputTray": {"1":
                    // "ns0000:TRAY1"}}}. Json.NET converts the string keys into the int dictionary
                    // keys.
                    if (!string.IsNullOrEmpty(mibStrings))
                    {
                        Dictionary<string, MIBMappingInfo> allMIBMapping = JsonConvert.DeserializeObject<Dictionary<string, MIBMappingInfo>>(mibStrings);
                        // When the series key is missing, TryGetValue leaves the field null.
                        allMIBMapping.TryGetValue(currentSeries, out _MIBMappingInfo);
                    }
                }
                return _MIBMappingInfo;
            }
        }

        /// <summary>
        /// Used when no mapping is loaded. The keys follow the tray numbers of
        /// DevicePaperSettingsCollection's tray maps, with 5 and 6 both naming the LCT bin, just as
        /// both are "LCT" there.
        /// </summary>
        Dictionary<int, string> DefaultMIBTrayToPageInputBin = new Dictionary<int, string>()
        {
                        { 1, "ns0000:TRAY1" },  //POM_COM_PAPER_SOURCE_UNIT_1
                        { 2, "ns0000:TRAY2" },  //POM_COM_PAPER_SOURCE_UNIT_2
                        { 3, "ns0000:TRAY3" },  //POM_COM_PAPER_SOURCE_UNIT_3
                        { 4, "ns0000:TRAY4" },  //POM_COM_PAPER_SOURCE_UNIT_4
                        { 5, "ns0000:TRAYLCT" },//POM_COM_PAPER_SOURCE_UNIT_UTRAYSET
                        { 6, "ns0000:TRAYLCT" },//POM_COM_PAPER_SOURCE_UNIT_UTRAYSET
                        { 7, "psk:MANUAL" }     //POM_COM_PAPER_SOURCE_UNIT_UTRAYBRKT
        };

        private Dictionary<int, string> _MIBTrayToPageInputBin;

        /// <summary>
        /// The first access fixes the table: a loaded mapping's InputTray member is taken as is,
        /// otherwise the default above. Because the result is cached, a mapping that appears in the
        /// bag later, or a change of series, is not picked up by this instance.
        /// </summary>
        public Dictionary<int, string> MIBTrayToPageInputBin
        {
            get
            {
                if (_MIBTrayToPageInputBin == null)
                {
                    if (this.MIBMappingInfo != null)
                    {
                        _MIBTrayToPageInputBin = this.MIBMappingInfo.InputTray;
                    }
                    else
                    {
                        _MIBTrayToPageInputBin = DefaultMIBTrayToPageInputBin;
                    }
                }

                return _MIBTrayToPageInputBin;
            }
        }

        /// <summary>
        /// Maps device size codes to print-schema size names and is read by GetInputSizeFromMIB
        /// through MIBToPageMediaSize. Some values come from Util.KW.ORIGINAL_SIZE constants rather
        /// than literals.
        /// </summary>
        private Dictionary<int, string> DefaultMIBToPageMediaSize = new Dictionary<int, string>()
        {
                        { 259, "psk:ISOA3" },                   //POM_COM_PAPER_SIZE_A3
                        { 260, "psk:ISOA4" },                   //POM_COM_PAPER_SIZE_A4
                        { 261, "psk:ISOA5" },                   //POM_COM_PAPER_SIZE_A5
                        { 262, "psk:ISOA6" },                   //POM_COM_PAPER_SIZE_A6
                        { 516, "psk:JISB4" },                   //POM_COM_PAPER_SIZE_B4
                        { 517, "psk:JISB5" },                   //POM_COM_PAPER_SIZE_B5
                        { 518, "psk:JISB6" },                   //POM_COM_PAPER_SIZE_B6
                        { 773, "psk:ISOB5Envelope" },           //POM_COM_PAPER_SIZE_ENVELOPE_B5
                        { 1029, "psk:ISOC5Envelope" },          //POM_COM_PAPER_SIZE_ENVELOPE_C5
                        { 1285, "ns0000:P220MMX330MM" },        //POM_COM_PAPER_SIZE_SRA3
                        { 1540, "ns0000:P12X18" },              //POM_COM_PAPER_SIZE_12X18
                        { 1541, "psk:NorthAmericaTabloid" },
                        { 1547, "psk:NorthAmericaLegal" },      //POM_COM_PAPER_SIZE_NA_LEGAL8_1_2X14
                        { 1548, "ns0000:P8HALFX13HALF" },       //POM_COM_PAPER_SIZE_8_1_2X13_1_2
                        { 1549, "ns0000:P8HALFX13" },           //POM_COM_PAPER_SIZE_8_1_2X13
                        { 1551, "psk:NorthAmericaLetter" },     //POM_COM_PAPER_SIZE_LETTER8_1_2X11
                        { 1553, "ns0000:P8QUATX13" },           //POM_COM_PAPER_SIZE_8_1_4X13
                        { 1554, "ns0000:P8EIGHTHX13QUAT" },     //POM_COM_PAPER_SIZE_8_1_2X13_1_4
                        { 1556, "ns0000:P8X13" },               //POM_COM_PAPER_SIZE_8X13
                        { 1559, "psk:NorthAmericaExecutive" },  //POM_COM_PAPER_SIZE_EXEC
                        { 1560, "psk:NorthAmericaStatement" },  //POM_COM_PAPER_SIZE_INVOICE
                        { 2051, "ns0000:ROC8K" },               //POM_COM_PAPER_SIZE_COM8K
                        { 2052, "ns0000:ROC16K" },              //POM_COM_PAPER_SIZE_COM16K
                        { 2323, Util.KW.ORIGINAL_SIZE.SRA3 },               //POM_COM_PAPER_SIZE_SRA3
                        { 2562, "psk:JapanChou3Envelope" },     //POM_COM_PAPER_SIZE_CHOU3_ENVELOPE
                        { 2564, "psk:JapanChou4Envelope" },     //POM_COM_PAPER_SIZE_CHOU4_ENVELOPE
                        { 2578, "psk:JapanKaku2Envelope" },     //POM_COM_PAPER_SIZE_KAKU2_ENVELOPE
                        { 2579, "psk:ISOC4Envelope" },          //POM_COM_PAPER_SIZE_C4_ENVELOPE
                        { 2580, "psk:JapanKaku3Envelope" },     //POM_COM_PAPER_SIZE_KAKU3_ENVELOPE
                        { 2593, "psk:ISOC6Envelope" },          //POM_COM_PAPER_SIZE_C6_ENVELOPE,
                        { 2594, "psk:JapanYou4Envelope" },      //POM_COM_PAPER_SIZE_YOU4_ENVELOPE
                        { 2596, "ns0000:JapanKaku1Envelope" },  //POM_COM_PAPER_SIZE_KAKU1_ENVELOPE
                        { 2597, Util.KW.ORIGINAL_SIZE.ENVELOPE_YOU3 },      //POM_COM_PAPER_SIZE_YOU3_ENVELOPE
                        { 2826, "psk:ISODLEnvelope" },          //POM_COM_PAPER_SIZE_ENVELOPE_DL
                        { 3073, "psk:NorthAmericaMonarchEnvelope" },    //POM_COM_PAPER_SIZE_ENVELOPE_MONARCH
                        { 3074, Util.KW.ORIGINAL_SIZE.ENVELOPE_10 },    //POM_COM_PAPER_SIZE_ENVELOPE_COM10
                        { 3587, Util.KW.ORIGINAL_SIZE.HAGAKI },         //POM_COM_PAPER_SIZE_Hagaki
                        { 3602, Util.KW.ORIGINAL_SIZE.POSTCARD4x6  },   //POM_COM_PAPER_SIZE_POSTCARD_4x6
                        { 8451, "ns0000:WIDEA3" },              //POM_COM_PAPER_SIZE_WIDEA3
                        { 8452, "ns0000:WIDEA4" },              //POM_COM_PAPER_SIZE_WIDEA4
                        { 8453, "ns0000:WIDEA5" },              //POM_COM_PAPER_SIZE_WIDEA5
                        { 8708, "ns0000:WIDEB4" },              //POM_COM_PAPER_SIZE_WIDEB4
                        { 8709, "ns0000:WIDEB5" },              //POM_COM_PAPER_SIZE_WIDEB5
                        { 9733, "ns0000:WIDEP11X17" },          //POM_COM_PAPER_SIZE_WIDE_11_17
                        { 9743, "ns0000:WIDEP8HALFX11" },       //POM_COM_PAPER_SIZE_WIDE_8_1_2X11
                        { 9752, "ns0000:WIDEP5HALFX8HALF" },    //POM_COM_PAPER_SIZE_WIDE_5_1_2X8_1_2
        };

        private Dictionary<int, string> _MIBToPageMediaSize;

        /// <summary>
        /// Follows the same first-access caching as MIBTrayToPageInputBin, taking the loaded
        /// mapping's PaperSize member when there is one.
        /// </summary>
        public Dictionary<int, string> MIBToPageMediaSize
        {
            get
            {
                if (_MIBToPageMediaSize == null)
                {
                    if (this.MIBMappingInfo != null)
                    {
                        _MIBToPageMediaSize = this.MIBMappingInfo.PaperSize;
                    }
                    else
                    {
                        _MIBToPageMediaSize = DefaultMIBToPageMediaSize;
                    }
                }

                return _MIBToPageMediaSize;
            }
        }

        /// <summary>
        /// Keys are "type,color,side" strings exactly as GetPageMediaTypeFromMIB builds them, with
        /// side 1 for the second-side variant. A key with spaces or leading zeros never matches.
        /// Color 15 appears only with types 1 and 3841, and both give the same Color name as
        /// "3841,0,0".
        /// </summary>
        private Dictionary<string, string> DefaultMIBToPageMediaType = new Dictionary<string, string>()
        {
            // C754
            { "1,15,0", "ns0000:Color" },
            { "3841,15,0", "ns0000:Color" },

            { "1,0,0", Util.KW.MEDIA_TYPE.PLAIN },              //POM_COM_PAPER_TYPE_NORMAL, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "40,0,0", "ns0000:Envelope" },                    //POM_COM_PAPER_TYPE_COLORED, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "65,0,0", "ns0000:Transparency" },                //POM_COM_PAPER_TYPE_TRANSLUCENT, POM_COM_PAPER_COLOR_WHITE, FALSE

            { "113,0,0", "ns0000:User1_Plain" },                //POM_COM_PAPER_TYPE_USER1, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "114,0,0", "ns0000:User2_Plain" },                //POM_COM_PAPER_TYPE_USER2, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "115,0,0", "ns0000:User3_Thick1" },               //POM_COM_PAPER_TYPE_USER3, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "116,0,0", "ns0000:User4_Thick1Plus" },           //POM_COM_PAPER_TYPE_USER4, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "117,0,0", "ns0000:User5_Thick2" },               //POM_COM_PAPER_TYPE_USER5, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "118,0,0", "ns0000:User6_Thick3" },               //POM_COM_PAPER_TYPE_USER6, POM_COM_PAPER_COLOR_WHITE, FALSE

            { "135,0,0", "ns0000:CustomType01" },               //POM_COM_PAPER_TYPE_CUSTOM1, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "136,0,0", "ns0000:CustomType02" },               //POM_COM_PAPER_TYPE_CUSTOM2, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "137,0,0", "ns0000:CustomType03" },               //POM_COM_PAPER_TYPE_CUSTOM3, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "138,0,0", "ns0000:CustomType04" },               //POM_COM_PAPER_TYPE_CUSTOM4, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "139,0,0", "ns0000:CustomType05" },               //POM_COM_PAPER_TYPE_CUSTOM5, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "140,0,0", "ns0000:CustomType06" },               //POM_COM_PAPER_TYPE_CUSTOM6, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "141,0,0", "ns0000:CustomType07" },               //POM_COM_PAPER_TYPE_CUSTOM7, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "142,0,0", "ns0000:CustomType08" },               //POM_COM_PAPER_TYPE_CUSTOM8, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "143,0,0", "ns0000:CustomType09" },               //POM_COM_PAPER_TYPE_CUSTOM9, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "144,0,0", "ns0000:CustomType10" },               //POM_COM_PAPER_TYPE_CUSTOM10, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "145,0,0", "ns0000:CustomType11" },               //POM_COM_PAPER_TYPE_CUSTOM11, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "146,0,0", "ns0000:CustomType12" },               //POM_COM_PAPER_TYPE_CUSTOM12, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "147,0,0", "ns0000:CustomType13" },               //POM_COM_PAPER_TYPE_CUSTOM13, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "148,0,0", "ns0000:CustomType14" },               //POM_COM_PAPER_TYPE_CUSTOM14, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "149,0,0", "ns0000:CustomType15" },               //POM_COM_PAPER_TYPE_CUSTOM15, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "150,0,0", "ns0000:CustomType16" },               //POM_COM_PAPER_TYPE_CUSTOM16, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "151,0,0", "ns0000:CustomType17" },               //POM_COM_PAPER_TYPE_CUSTOM17, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "152,0,0", "ns0000:CustomType18" },               //POM_COM_PAPER_TYPE_CUSTOM18, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "153,0,0", "ns0000:CustomType19" },               //POM_COM_PAPER_TYPE_CUSTOM19, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "154,0,0", "ns0000:Recycled" },                   //POM_COM_PAPER_TYPE_RECYCLED, POM_COM_PAPER_COLOR_WHITE, FALSE

            { "161,0,0", "ns0000:Tab" },                        //POM_COM_PAPER_TYPE_TAB, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "162,0,0", "ns0000:Letterhead" },                 //POM_COM_PAPER_TYPE_LETTERHEAD, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "177,0,0", "ns0000:Special" },                    //POM_COM_PAPER_TYPE_USER1_2nd_PREPRINT, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "184,0,0", "ns0000:SingleSidedOnly" },            //POM_COM_PAPER_TYPE_SINGLE_SIDED_ONLY, POM_COM_PAPER_COLOR_WHITE, FALSE

            { "209,0,0", "ns0000:Thin1" },                      //POM_COM_PAPER_TYPE_THIN1, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "225,0,0", "ns0000:Thick1" },                     //POM_COM_PAPER_TYPE_THICK1, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "226,0,0", "ns0000:Thick2" },                     //POM_COM_PAPER_TYPE_THICK2, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "227,0,0", "ns0000:Thick3" },                     //POM_COM_PAPER_TYPE_THICK3, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "228,0,0", "ns0000:Thick4" },                     //POM_COM_PAPER_TYPE_THICK4, POM_COM_PAPER_COLOR_WHITE, FALSE
            { "234,0,0", "ns0000:Thick1Plus" },                 //POM_COM_PAPER_TYPE_THICK1_PLUS, POM_COM_PAPER_COLOR_WHITE, FALSE

            { "3841,0,0", "ns0000:Color" },     //Common: Color

            { "1,0,1", "ns0000:Plain_2nd" },                        //POM_COM_PAPER_TYPE_NORMAL, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "113,0,1", "ns0000:User1_Plain_2nd" },                //POM_COM_PAPER_TYPE_USER1, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "114,0,1", "ns0000:User2_Plain_2nd" },                //POM_COM_PAPER_TYPE_USER2, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "115,0,1", "ns0000:User3_Thick1_2nd" },               //POM_COM_PAPER_TYPE_USER3, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "116,0,1", "ns0000:User4_Thick1Plus_2nd" },           //POM_COM_PAPER_TYPE_USER4, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "117,0,1", "ns0000:User5_Thick2_2nd" },               //POM_COM_PAPER_TYPE_USER5, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "118,0,1", "ns0000:User6_Thick3_2nd" },               //POM_COM_PAPER_TYPE_USER6, POM_COM_PAPER_COLOR_WHITE, TRUE

            { "135,0,1", "ns0000:CustomType01_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM1, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "136,0,1", "ns0000:CustomType02_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM2, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "137,0,1", "ns0000:CustomType03_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM3, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "138,0,1", "ns0000:CustomType04_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM4, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "139,0,1", "ns0000:CustomType05_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM5, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "140,0,1", "ns0000:CustomType06_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM6, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "141,0,1", "ns0000:CustomType07_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM7, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "142,0,1", "ns0000:CustomType08_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM8, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "143,0,1", "ns0000:CustomType09_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM9, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "144,0,1", "ns0000:CustomType10_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM10, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "145,0,1", "ns0000:CustomType11_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM11, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "146,0,1", "ns0000:CustomType12_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM12, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "147,0,1", "ns0000:CustomType13_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM13, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "148,0,1", "ns0000:CustomType14_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM14, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "149,0,1", "ns0000:CustomType15_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM15, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "150,0,1", "ns0000:CustomType16_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM16, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "151,0,1", "ns0000:CustomType17_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM17, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "152,0,1", "ns0000:CustomType18_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM18, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "153,0,1", "ns0000:CustomType19_2nd" },               //POM_COM_PAPER_TYPE_CUSTOM19, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "154,0,1", "ns0000:Recycled_2nd" },                   //POM_COM_PAPER_TYPE_RECYCLED, POM_COM_PAPER_COLOR_WHITE, TRUE

            { "209,0,1", "ns0000:Thin1_2nd" },                      //POM_COM_PAPER_TYPE_THIN1, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "225,0,1", "ns0000:Thick1_2nd" },                     //POM_COM_PAPER_TYPE_THICK1, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "226,0,1", "ns0000:Thick2_2nd" },                     //POM_COM_PAPER_TYPE_THICK2, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "227,0,1", "ns0000:Thick3_2nd" },                     //POM_COM_PAPER_TYPE_THICK3, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "228,0,1", "ns0000:Thick4_2nd" },                     //POM_COM_PAPER_TYPE_THICK4, POM_COM_PAPER_COLOR_WHITE, TRUE
            { "234,0,1", "ns0000:Thick1Plus_2nd" },                 //POM_COM_PAPER_TYPE_THICK1_PLUS, POM_COM_PAPER_COLOR_WHITE, TRUE
        };

        private Dictionary<string, string> _MIBToPageMedia;

        /// <summary>
        /// Follows the same first-access caching, taking the loaded mapping's PaperType member when
        /// there is one.
        /// </summary>
        public Dictionary<string, string> MIBToPageMedia
        {
            get
            {
                if (_MIBToPageMedia == null)
                {
                    if (this.MIBMappingInfo != null)
                    {
                        _MIBToPageMedia = this.MIBMappingInfo.PaperType;
                    }
                    else
                    {
                        _MIBToPageMedia = DefaultMIBToPageMediaType;
                    }
                }

                return _MIBToPageMedia;
            }

        }

        /// <summary>
        /// Holds only codes 1 to 3. GetInputDirectionFromMIB turns any other code into SEF, not
        /// UNKNOWN.
        /// </summary>
        Dictionary<int, string> DefaultMIBToUserInputDirection = new Dictionary<int, string>()
        {
            {1, "UNKNOWN"},
            {2, "LEF"},
            {3, "SEF"}
        };

        private Dictionary<int, string> _MIBToUserInputDirection;

        /// <summary>
        /// Follows the same first-access caching, taking the loaded mapping's InputDirection member
        /// when there is one.
        /// </summary>
        public Dictionary<int, string> MIBToUserInputDirection
        {
            get
            {
                if (_MIBToUserInputDirection == null)
                {
                    if (this.MIBMappingInfo != null)
                    {
                        _MIBToUserInputDirection = this.MIBMappingInfo.InputDirection;
                    }
                    else
                    {
                        _MIBToUserInputDirection = DefaultMIBToUserInputDirection;
                    }
                }

                return _MIBToUserInputDirection;
            }
        }


        /// <summary>
        /// Keyed by the paper-type code alone, with no color or side. Some names differ from the
        /// media-type table: 1 gives "psk:Plain" and 65 gives "psk:Transparency" here, against
        /// Util.KW.MEDIA_TYPE.PLAIN and "ns0000:Transparency" there.
        /// </summary>
        Dictionary<int, string> DefaultCustomPaperType = new Dictionary<int, string>()
        {
            { 1, "psk:Plain" }, // Plain
            { 177, "ns0000:Special" },// Special
            { 40, "ns0000:Envelope" },// Envelope
            { 162, "ns0000:Letterhead" },// Letterhead
            { 184, "ns0000:SingleSidedOnly" },  //SingleSided
            { 225, "ns0000:Thick1" },
            { 226, "ns0000:Thick2" },
            { 227, "ns0000:Thick3" },
            { 228, "ns0000:Thick4" },
            { 65, "psk:Transparency" },
            { 161, "ns0000:Tab" },
            { 209, "ns0000:Thin1" },
            { 234, "ns0000:Thick1Plus" },
            { 113, "ns0000:User1_Plain" },// User1
            { 114, "ns0000:User2_Plain" },// User2
            { 115, "ns0000:User3_Thick1" },// User3
            { 116, "ns0000:User4_Thick1Plus" },// User4
            { 117, "ns0000:User5_Thick2" },// User5
            { 118, "ns0000:User6_Thick3" },// User6
            { 3841, "ns0000:Color" },// Color
            { 135, "ns0000:CustomType01" },// Custom1
            { 136, "ns0000:CustomType02" },// Custom2
            { 137, "ns0000:CustomType03" },// Custom3
            { 138, "ns0000:CustomType04" },// Custom4
            { 139, "ns0000:CustomType05" },// Custom5
            { 140, "ns0000:CustomType06" },// Custom6
            { 141, "ns0000:CustomType07" },// Custom7
            { 142, "ns0000:CustomType08" },// Custom8
            { 143, "ns0000:CustomType09" },// Custom9
            { 144, "ns0000:CustomType10" },// Custom10
            { 145, "ns0000:CustomType11" },// Custom11
            { 146, "ns0000:CustomType12" },// Custom12
            { 147, "ns0000:CustomType13" },// Custom13
            { 148, "ns0000:CustomType14" },// Custom14
            { 149, "ns0000:CustomType15" },// Custom15
            { 150, "ns0000:CustomType16" },// Custom16
            { 151, "ns0000:CustomType17" },// Custom17
            { 152, "ns0000:CustomType18" },// Custom18
            { 153, "ns0000:CustomType19" },// Custom19
            { 154, "ns0000:Recycled" },// Recycled
        };

        private Dictionary<int, string> _MIBToCustomPaperType;

        /// <summary>
        /// Follows the same first-access caching, taking the loaded mapping's CustomPaperType
        /// member when there is one.
        /// </summary>
        public Dictionary<int, string> MIBToCustomPaperType
        {
            get
            {
                if (_MIBToCustomPaperType == null)
                {
                    if (this.MIBMappingInfo != null)
                    {
                        _MIBToCustomPaperType = this.MIBMappingInfo.CustomPaperType;
                    }
                    else
                    {
                        _MIBToCustomPaperType = DefaultCustomPaperType;
                    }
                }

                return _MIBToCustomPaperType;
            }
        }

        /// <summary>
        /// With the default table, 135 gives ns0000:CustomType01; an unknown code gives
        /// Util.KW.MEDIA_TYPE.PLAIN.
        /// </summary>
        public string GetCustomPaperTypeFromMIB(int key)
        {
            string paperType = "";

            // On a miss, TryGetValue overwrites the initial empty string with null, so this
            // fallback assignment supplies the result.
            if (!MIBToCustomPaperType.TryGetValue(key, out paperType))
            {
                paperType = Util.KW.MEDIA_TYPE.PLAIN;
            }

            return paperType;
        }

        /// <summary>
        /// Looks up in two steps: tray code to page bin through MIBTrayToPageInputBin, then page
        /// bin to job bin through PageInputBinToJobTray. With the default table, 6 → ns0000:TRAYLCT
        /// → ns0000:JobInputBinLCT_MediaType. An unknown code such as 9 becomes ns0000:TRAY1 and so
        /// ns0000:JobInputBinTray1_MediaType. A loaded mapping that names a bin outside the six job
        /// entries also ends at the Tray1 job bin.
        /// </summary>
        public string GetInputTrayFromMIB(int key)
        {
            string inputTray = "";

            string pageInputBin = GetPageInputBinFromMIB(key);

            if (!PageInputBinToJobTray.TryGetValue(pageInputBin, out inputTray))
            {
                inputTray = "ns0000:JobInputBinTray1_MediaType";
            }

            return inputTray;
        }

        /// <summary>
        /// DevicePaperSettingsCollection uses this to filter trays against SupportedTrays. Because
        /// unknown codes fall back to ns0000:TRAY1, an unmapped tray is filtered as if it were tray
        /// 1.
        /// </summary>
        public string GetPageInputBinFromMIB(int key)
        {
            string pageInputBin = "";

            if (!MIBTrayToPageInputBin.TryGetValue(key, out pageInputBin))
            {
                pageInputBin = "ns0000:TRAY1";
            }

            return pageInputBin;
        }

        /// <summary>
        /// With the default table, 260 gives psk:ISOA4, and so does any unmapped code such as
        /// 99999, through the fallback.
        /// </summary>
        public string GetInputSizeFromMIB(int key)
        {
            string inputSize = "";

            if (!MIBToPageMediaSize.TryGetValue(key, out inputSize))
            {
                inputSize = "psk:ISOA4";
            }

            return inputSize;
        }

        /// <summary>
        /// With the default table, 2 gives LEF, 3 gives SEF and 1 gives UNKNOWN, but any unmapped
        /// code, including 0, gives SEF.
        /// </summary>
        public string GetInputDirectionFromMIB(int key)
        {
            string InputDirection = "";

            if (!MIBToUserInputDirection.TryGetValue(key, out InputDirection))
            {
                InputDirection = "SEF";
            }

            return InputDirection;
        }

        /// <summary>
        /// Joins type, color and side into the composite key and looks it up in MIBToPageMedia; an
        /// unmatched key gives Util.KW.MEDIA_TYPE.PLAIN. For example, (113, -1, true) clamps the
        /// color to 0, forms "113,0,1" and yields ns0000:User1_Plain_2nd.
        /// </summary>
        public string GetPageMediaTypeFromMIB(int iPaperType, int iPaperColor, bool iPaperSide)
        {
            string paperType = "";
            string paramPaperType = "";

            // Any negative color is treated as 0, so -1 and 0 select the same entry.
            if (iPaperColor < 0)
            {
                iPaperColor = 0;
            }

            if (iPaperSide)
            {
                paramPaperType = iPaperType.ToString() + "," + iPaperColor.ToString() + "," + "1";
            }
            else
            {
                paramPaperType = iPaperType.ToString() + "," + iPaperColor.ToString() + "," + "0";
            }

            if (!MIBToPageMedia.TryGetValue(paramPaperType, out paperType))
            {
                paperType = Util.KW.MEDIA_TYPE.PLAIN;
            }

            return paperType;
        }


        /// <summary>
        /// Maps job-level tray option names to page-level bin names, and PageInputBinToJobTray
        /// below is its exact inverse. An entry added to one needs its mirror in the other for
        /// conversions in both directions to agree.
        /// </summary>
        public Dictionary<string, string> JobTrayToPageInputBin = new Dictionary<string, string>()
        {
            { "ns0000:JobInputBinTray1_MediaType", "ns0000:TRAY1" },
            { "ns0000:JobInputBinTray2_MediaType", "ns0000:TRAY2" },
            { "ns0000:JobInputBinTray3_MediaType", "ns0000:TRAY3" },
            { "ns0000:JobInputBinTray4_MediaType", "ns0000:TRAY4" },
            { "ns0000:JobInputBinLCT_MediaType", "ns0000:TRAYLCT" },
            { "ns0000:JobInputBinManualFeed_MediaType", "psk:MANUAL" }
        };

        Dictionary<string, string> PageInputBinToJobTray = new Dictionary<string, string>()
        {
            { "ns0000:TRAY1", "ns0000:JobInputBinTray1_MediaType" },
            { "ns0000:TRAY2", "ns0000:JobInputBinTray2_MediaType" },
            { "ns0000:TRAY3", "ns0000:JobInputBinTray3_MediaType" },
            { "ns0000:TRAY4", "ns0000:JobInputBinTray4_MediaType" },
            { "ns0000:TRAYLCT", "ns0000:JobInputBinLCT_MediaType" },
            { "psk:MANUAL", "ns0000:JobInputBinManualFeed_MediaType" }
        };

        /// <summary>
        /// An unknown job bin falls back to ns0000:TRAY1.
        /// </summary>
        public string GetPageInputBinFromJobInputBin(string key)
        {
            string pageInputBin = "";

            if (!JobTrayToPageInputBin.TryGetValue(key, out pageInputBin))
            {
                pageInputBin = "ns0000:TRAY1";
            }

            return pageInputBin;
        }

        /// <summary>
        /// An unknown page bin falls back to ns0000:JobInputBinTray1_MediaType. Converting to the
        /// job form and back therefore returns the starting bin only for the six listed page bins.
        /// </summary>
        public string GetJobInputBinFromPageInputBin(string key)
        {
            string jobInputBin = "";

            if (!PageInputBinToJobTray.TryGetValue(key, out jobInputBin))
            {
                jobInputBin = "ns0000:JobInputBinTray1_MediaType";
            }

            return jobInputBin;
        }


    }

    /// <summary>
    /// Describes one series' entry in the MIBMappingInfo JSON, filled by Json.NET by property name.
    /// A member missing from the JSON stays null, and the matching property on PaperSettingsManager
    /// then caches that null rather than the default table.
    /// </summary>
    public class MIBMappingInfo
    {
        public Dictionary<int, string> InputTray { get; set; }
        public Dictionary<string, string> PaperType { get; set; }
        public Dictionary<int, string> PaperSize { get; set; }
        public Dictionary<int, string> InputDirection { get; set; }
        public Dictionary<int, string> CustomPaperType { get; set; }
    }
}
