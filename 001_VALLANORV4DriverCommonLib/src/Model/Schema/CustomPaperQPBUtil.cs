/*
 * Reads custom paper settings once from the PrintHelper customize settings and caches them in
 * static fields, then uses them to map numbered custom paper slots onto media-type options.
 * GetCustomPapers reads the numbered name and type settings from PrintSettingsManager's current
 * settings. UpdatePrintSettingsCollection takes those papers and writes their names into the
 * display names of the matching options on the tray and page media-type features of a given
 * collection. It then copies that collection back into the current settings and runs constraints
 * over them.
 */
using VALLANOR.V4DriverCommonLib.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    //infor for custom paper ,it store data from cmp
    public static class CustomPaperQPBUtil
    {
        /// <summary>
        /// Stays null until the first read of QPBSupportedCustomMediaTypeNo and is never reset
        /// afterwards, so later changes to the customize settings are not seen.
        /// </summary>
        static int? _QPBSupportedCustomMediaTypeNo { get; set; }
        public static int QPBSupportedCustomMediaTypeNo
        {
            get
            {
                if (_QPBSupportedCustomMediaTypeNo == null)
                {
                    _QPBSupportedCustomMediaTypeNo = VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().GetCustomizeSettings().SupportedCustomMediaSizeNo;

                }
                // Safe to unwrap because the line above assigns a plain int whenever the cache was
                // null.
                return _QPBSupportedCustomMediaTypeNo.Value;
            }
        }

        static List<string> _QPBSupportedPaperTypes { get; set; }
        /// <summary>
        /// Returns the cached list instance itself, so a caller that modifies it changes what every
        /// later read returns.
        /// </summary>
        public static List<string> QPBSupportedPaperTypes
        {
            get
            {
                if (_QPBSupportedPaperTypes == null)
                {
                    var supportedPaperTypesFromCmp = VALLANOR.V4DriverCommonLib.Util.PrintHelper.GetInstance().GetCustomizeSettings();
                    // Only a null list falls back to the fixed defaults below; an empty list from
                    // the settings is cached as it is.
                    if (supportedPaperTypesFromCmp.SupportedCustomPaperTypes != null)
                        _QPBSupportedPaperTypes = supportedPaperTypesFromCmp.SupportedCustomPaperTypes;
                    else
                        _QPBSupportedPaperTypes = new List<string>() { 
                                                KW.MEDIA_TYPE.PLAIN,
                                                "ns0000:Special",
                                                "ns0000:Envelope",
                                                "ns0000:Letterhead",
                                                "ns0000:SingleSidedOnly",
                                                "ns0000:Thick1",
                                                "ns0000:Thick1Plus",
                                                "ns0000:Thick2",
                                                "ns0000:Thick3",
                                                "ns0000:Thick4",
                                                "ns0000:Thin1",
                                                "ns0000:Color",
                                                "ns0000:Transparency",
                                                "ns0000:Tab",
                                                "ns0000:User1_Plain",
                                                "ns0000:User2_Plain",
                                                "ns0000:User3_Thick1",
                                                "ns0000:User4_Thick1Plus",
                                                "ns0000:User5_Thick2",
                                                "ns0000:User6_Thick3"
                                            };

                }
                return _QPBSupportedPaperTypes;
            }
        }
        /// <summary>
        /// Slots are numbered from 1 up to QPBSupportedCustomMediaTypeNo inclusive, so a count of 3
        /// reads QPB_CustomPaperTypeName1..3 and QPB_CustomPaperTypeType1..3; a count of 0 gives an
        /// empty list.
        /// </summary>
        public static List<CustomPaperTypeViewModel> GetCustomPapers()
        {
           List<CustomPaperTypeViewModel> _customPapers = new List<CustomPaperTypeViewModel>();
           PrintSettingsCollection _printSettings = new PrintSettingsCollection(PrintSettingsManager.GetInstance().CurrentPrintSettings); 
           for (int i = 1; i <=QPBSupportedCustomMediaTypeNo; i++)
           {
               PrinterSetting CustomPaperName= _printSettings["QPB_CustomPaperTypeName"+i.ToString()];
               PrinterSetting CustomPaperType = _printSettings["QPB_CustomPaperTypeType"+i.ToString()];
               CustomPaperTypeViewModel paperType = new CustomPaperTypeViewModel(CustomPaperName, CustomPaperType, i);
               // A slot is kept only when both its name and its type setting are available; its
               // number is kept as given, so the result can skip numbers.
               if (CustomPaperName.IsAvailable && CustomPaperType.IsAvailable)
               {
                _customPapers.Add(paperType);
               }
               
               
           }
           return _customPapers;
            
        }

        /// <summary>
        /// A null collection returns at once, and then the current settings are neither updated nor
        /// constrained.
        /// </summary>
        public static void UpdatePrintSettingsCollection(PrintSettingsCollection _printSettingsCollection)
        {
            if (_printSettingsCollection == null)
            {
                return;
            }
            // Any id that is absent from the collection or is not a Feature fails the type check
            // below and is skipped.
            string[] paperTypeFeatureIds = new string[]{ 
                "ns0000:JobInputBinTray1_MediaType", 
                "ns0000:JobInputBinTray2_MediaType",
                "ns0000:JobInputBinTray3_MediaType",
                "ns0000:JobInputBinTray4_MediaType",
                "ns0000:JobInputBinLCT_MediaType",
                "ns0000:JobInputBinManualFeed_MediaType",
                "psk:PageMediaType"
                };

            List<CustomPaperTypeViewModel> customPapers = GetCustomPapers();

            foreach (string paperTypeFeatureId in paperTypeFeatureIds)
            {
                if (_printSettingsCollection[paperTypeFeatureId] is Feature)
                {
                    Feature paperTypeFeature = (Feature)(_printSettingsCollection[paperTypeFeatureId]);
                    var paperTypeOptions = paperTypeFeature.OptionList;

                    var twoSidedLocalizedText =  ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("PageMediaType_Side2");

                    foreach (var customPaper in customPapers)
                    {
                        // The number is padded to two digits, so paper 3 gives
                        // "ns0000:CustomType03" and its two-sided option
                        // "ns0000:CustomType03_2nd", while paper 12 gives "ns0000:CustomType12".
                        var baseOptionName = String.Format("{0}{1:D2}", "ns0000:CustomType", customPaper.CustomPaperNumber);
                        var oneSidedOption = paperTypeOptions.FirstOrDefault(opt => opt.OptionName == baseOptionName);
                        var twoSidedOption = paperTypeOptions.FirstOrDefault(opt => opt.OptionName == baseOptionName + "_2nd");

                        string customMediaTypeDisplayName = customPaper.CustomPaperName.GetCurrentValue().ToString();
                        string customMediaTypeType = customPaper.CustomPaperType.GetCurrentValue() as string;

                        if (oneSidedOption != null)
                        {
                            oneSidedOption.DisplayName = customMediaTypeDisplayName;
                        }

                        if (twoSidedOption != null)
                        {
                            // For a paper named "Heavy", this gives "Heavy (" followed by the
                            // localized PageMediaType_Side2 text and ")".
                            twoSidedOption.DisplayName = customMediaTypeDisplayName + " (" + twoSidedLocalizedText + ")";
                        }

                        // A custom type that PrintSettingsCollection does not treat as two-sided
                        // cannot keep its two-sided option selected, so the selection moves back
                        // to the one-sided option.
                        if (!PrintSettingsCollection.IsTwoSidedPaperType(customMediaTypeType) && paperTypeFeature.CurrentlySelectedOption == twoSidedOption)
                        {
                            paperTypeFeature.SetCurrentlySelectedOption(oneSidedOption, false);
                        }

                        // This copies the values read from the current settings into the given
                        // collection, once for each matching feature, so the same values can be
                        // written up to seven times.
                        PrinterSetting printerSetNameSetting =_printSettingsCollection["QPB_CustomPaperTypeName" + customPaper.CustomPaperNumber.ToString()];
                        PrinterSetting printerSetTypeSetting =_printSettingsCollection["QPB_CustomPaperTypeType" + customPaper.CustomPaperNumber.ToString()];

                        printerSetNameSetting.SetCurrentValue(customPaper.CustomPaperName.GetCurrentValue());
                        printerSetTypeSetting.SetCurrentValue(customPaper.CustomPaperType.GetCurrentValue());
                    }
                }
            }

            // Constraints run after the copy so they see the updated names, types and selections.
            PrintSettingsManager.GetInstance().CurrentPrintSettings.CopySettingsFromCollection(_printSettingsCollection);
            PrintSettingsManager.GetInstance().CurrentPrintSettings.DoConstraints(null, true);
        }        
    }
}
