/*
 * Builds a printer's settings collection from its print capabilities and custom properties. It
 * derives hidden values such as physical output orientation, output paper size and binding length
 * from user-facing settings, and it confirms constraint-triggered changes with the user. Loading
 * runs in stages. LoadPrintSettings or LoadQPBPrintSettings creates one setting per capability
 * feature and custom parameter. InitializeConstraintsAndPaperSize loads hide and change
 * constraints and applies them through DoConstraints and DoChange. LoadOtherPrintSettings computes
 * output orientation and paper size and loads favorites. Derived values are ordinary entries in
 * SettingsList written with SetCurrentValue, and constraint messages are queued by AddToChangeList
 * and then applied or ignored by verifyChangeAction.
 */
using VALLANOR.V4DriverCommonLib.Model.Constraints;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.ViewModel;
using VALLANOR.V4DriverCommonLib.ViewModel.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using VALLANOR.V4DriverCommonLib.Utility;
using System.Text;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public partial class PrintSettingsCollection : IValueProvider
    {
        /// <summary>
        /// Decides whether the changes queued by constraint handling are applied through DoChange
        /// or discarded through IgnoreChange. With no registered IMessageHandler, or with an empty
        /// queue, it applies at once and returns early, leaving the queue untouched. Otherwise it
        /// concatenates every queued key into one message. The prompt appears only when a
        /// constrained feature is set and the call came from the UI; every other case applies
        /// silently.
        /// </summary>
        private void verifyChangeAction(Boolean fromUI)
        {
            if (ServiceLocator.Default.GetService<IMessageHandler>() == null)
            {
                DoChange();
                return;
            }

            // An empty queue means no constraint produced a change, so there is nothing to
            // confirm.
            if (constrainedSettingsCollection.changeList.Count == 0)
            {
                DoChange();
                return;
            }

            StringBuilder featureName = new StringBuilder();
            StringBuilder messageResult = new StringBuilder();
            foreach(var item in constrainedSettingsCollection.changeList)
            {
                if (string.IsNullOrEmpty(featureName.ToString()))
                {
                    featureName.Append(item.Value);
                }
                // Each key already ends in a newline and carries its own feature heading where one
                // was added, so plain appending gives a multi-line message.
                messageResult.Append(item.Key);
            }

            if(constrainedFeature != null && fromUI)
            {

                ConstraintMsgBoxWindowViewModel msgBoxWindow = new ConstraintMsgBoxWindowViewModel();
                msgBoxWindow.Message = messageResult.ToString();
                WindowViewModelStackController.Current.Push(msgBoxWindow, true);
                // Answer is read right after Push returns: true applies the queued change, false
                // reverts it through IgnoreChange.
                if (msgBoxWindow.Answer)
                {
                    DoChange();
                }
                else
                {
                    IgnoreChange();
                }
            }
            else
            {
                DoChange();
            }

            // Clears the queue held by constrainedSettingsCollection, not this collection's own
            // changeList, on every path that gets this far, so the next constraint pass starts
            // empty.
            constrainedSettingsCollection.changeList.Clear();                     
        }

        /// <summary>
        /// Counts how often a Compute method in this file found its derived value different from
        /// the stored one; those methods only ever increment it.
        /// </summary>
        public int ChangedCount { get; set; }

        /// <summary>
        /// Queues one message line for a setting changed by a constraint, keyed by the display text
        /// with messageID as the value, and keeps at most one entry per settingName. Example: on an
        /// empty list, ("M1", "Duplex", "Binding", "Top") adds "Duplex\n\nBinding : Top\n". A later
        /// ("M2", "Duplex", "Staple", "Off") adds "Staple : Off\n". Calling again for Binding with
        /// "Left" finds the heading form, removes it and re-adds "Duplex\n\nBinding : Left\n".
        /// </summary>
        public void AddToChangeList(string messageID, string selectedFeature, string settingName, string settingValue)
        {
            // Keys have the form "name : value\n", or begin with the feature name and two newlines
            // for the first entry. The name is matched at the start of the key or just after the
            // feature heading.
            KeyValuePair<string, string> duplicated = changeList.FirstOrDefault(s => s.Key.StartsWith(settingName + " : ", StringComparison.Ordinal) || s.Key.Contains("\n\n" + settingName + " : "));
            // KeyValuePair defaults to a null Value, so a non-null Value means an earlier entry
            // matched and is replaced; replacing the first entry keeps its heading.
            bool keepHeading = false;
            if (duplicated.Value != null)
            {
                // Only a replaced heading entry keeps its heading; a replaced plain line stays
                // plain, unless removing it emptied the list, in which case the heading is added
                // anyway.
                keepHeading = duplicated.Key.Contains("\n\n" + settingName + " : ");
                changeList.Remove(duplicated.Key);
            }
            var NotifyMessage = "";
            if (changeList.Count() == 0 || keepHeading)
            {
                NotifyMessage = selectedFeature + "\n\n" + settingName + " : " + settingValue + "\n";
            }
            else
            {
                NotifyMessage = settingName + " : " + settingValue + "\n";
            }
            // The Remove above clears the earlier entry for this setting, so the key is new.
            changeList.Add(NotifyMessage, messageID);
        }

        /// <summary>
        /// Copies each setting of newCollection into the setting with the same key here. Any key
        /// this collection lacks makes the indexer throw KeyNotFoundException, which is caught per
        /// setting so the rest of the loop continues. When the incoming JobHold feature has On
        /// selected, it is skipped in the loop and copied only after every other setting, which
        /// makes it the last one applied.
        /// </summary>
        public void CopySettingsFromCollection(PrintSettingsCollection newCollection)
        {
            bool hasJobHold = false;
            foreach (var printSetting in newCollection.SettingsList)
            {
                try
                {
                    // The key and the selected option name are both lower-cased, so this check
                    // ignores case. Only the On option defers JobHold; any other option is copied
                    // in place like the rest.
                    if (printSetting.Key.ToLower() == "ns0000:JobHold".ToLower() && newCollection.SettingsList[printSetting.Key] is Feature && (newCollection.SettingsList[printSetting.Key] as Feature).CurrentlySelectedOption.OptionName.ToLower() == "ns0000:On".ToLower())
                    {
                        hasJobHold = true;
                        continue;
                    }
                    SettingsList[printSetting.Key].CopySetting(newCollection.SettingsList[printSetting.Key]);
                }
                catch (KeyNotFoundException)
                {
                    // A clone of the incoming setting is added, not the incoming object itself.
                    AddSetting(printSetting.Value.Clone());
                }
            }

            if(hasJobHold)
            {
                // Deferred copy, reached only when the source had JobHold On, after all other
                // settings were copied.
                SettingsList["ns0000:JobHold"].CopySetting(newCollection.SettingsList["ns0000:JobHold"]);
            }

            // As OptionImages are not cloned we need to manually update
            foreach (var printSetting in SettingsList)
            {
                var feature = printSetting.Value as Feature;

                if (feature != null)
                {
                    feature.UpdateImagePaths();
                }
            }
        }

        /// <summary>
        /// Returns true only when paperType exactly equals one of the listed media type names,
        /// compared case-sensitively with ==. Each plain, thick, thin, recycled and user type
        /// appears both with and without its _2nd variant. Any name outside the list, including one
        /// that differs only in case, returns false.
        /// </summary>
        public static bool IsTwoSidedPaperType(String paperType)
        {
            var match = (new[] {	KW.MEDIA_TYPE.PLAIN,
                                    "ns0000:Plain_2nd",
                                    "ns0000:Thick1",
                                    "ns0000:Thick1_2nd",
                                    "ns0000:Thick1Plus",
                                    "ns0000:Thick1Plus_2nd",
                                    "ns0000:Thick2",
                                    "ns0000:Thick2_2nd",
                                    "ns0000:Thick3",
                                    "ns0000:Thick3_2nd",
                                    "ns0000:Thick4",
                                    "ns0000:Thick4_2nd",
                                    "ns0000:Thin1",
                                    "ns0000:Thin1_2nd",
                                    "ns0000:Recycled",
                                    "ns0000:Recycled_2nd",
                                    "ns0000:User1_Plain",
                                    "ns0000:User1_Plain_2nd",
                                    "ns0000:User2_Plain",
                                    "ns0000:User2_Plain_2nd",
                                    "ns0000:User3_Thick1",
                                    "ns0000:User3_Thick1_2nd",
                                    "ns0000:User4_Thick1Plus",
                                    "ns0000:User4_Thick1Plus_2nd",
                                    "ns0000:User5_Thick2",
                                    "ns0000:User5_Thick2_2nd",
                                    "ns0000:User6_Thick3",
                                    "ns0000:User6_Thick3_2nd" }).FirstOrDefault(s => paperType == s);
            return match != null;
        }

        /// <summary>
        /// Tests the document output size (PageOutPSize read through ProvideValue), not the media
        /// size, against a fixed list, and returns true on the first match. An output size of
        /// ns0000:UsePaperSize is not in the list, so it always yields false.
        /// </summary>
        private Boolean isCurrentPaperLEFCapable()
        {
            foreach (String paperSize in new[] {KW.OUTPUT_PAPER_SIZE.A4,
                                                KW.OUTPUT_PAPER_SIZE.A5,
                                                KW.OUTPUT_PAPER_SIZE.JISB5,
                                                KW.OUTPUT_PAPER_SIZE.LETTER,
                                                KW.OUTPUT_PAPER_SIZE.EXECUTIVE,
                                                KW.OUTPUT_PAPER_SIZE.STATEMENT,
                                                "ns0000:ROC16K",
                                                KW.OUTPUT_PAPER_SIZE.ENVELOPE_B5,
                                                KW.OUTPUT_PAPER_SIZE.ENVELOPE_C5,
                                                KW.OUTPUT_PAPER_SIZE.ENVELOPE_KAKU3,
                                                "ns0000:WIDEA4",
                                                "ns0000:WIDEA5",
                                                "ns0000:WIDEB5",
                                                "ns0000:WIDEP8HALFX11",
                                                "ns0000:WIDEP5HALFX8HALF",
                                                "ns0000:FBLETTERTAB",
                                                "ns0000:FBA4TAB" })
            {
                if ((String)ProvideValue("ns0000:PageOutPSize") == paperSize)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Writes "Yes" or "No" into the AmericanLocale setting from the OS language check. The
        /// setting must already exist in SettingsList, or the indexer throws.
        /// </summary>
        public void ComputeAmericanLocale()
        {
            var americanLocale = "No";
            var osLanguage = new Utility.LanguageManager.OSLanguage();

            if (osLanguage.IsAmericanLocale())
            {
                americanLocale = "Yes";
            }

            SettingsList["AmericanLocale"].SetCurrentValue(americanLocale);
        }

        /// <summary>
        /// Created on first access, and that first access also sets bSubWindowEnabledUntitled on
        /// the PrintSettingsManager instance. Later accesses return the cached list without
        /// touching the flag.
        /// </summary>
        public DeviceOverlayList DeviceOverlayList
        {
            get
            {
                if (_deviceOverlayList == null)
                {
                    _deviceOverlayList = new DeviceOverlayList();
                    PrintSettingsManager.GetInstance().bSubWindowEnabledUntitled = true;
                }
                return _deviceOverlayList;
            }
        }

        /// <summary>
        /// Derives the sheet orientation from the N-up count in JobNUpAllDocumentsContiguously and
        /// from the page orientation, and does nothing unless both settings are available. Portrait
        /// with 1, 4, 9 or 16 pages per sheet, or Landscape with 2 or 6, gives Portrait; every
        /// other combination gives Landscape. Example: Portrait with ns0000:_2 matches neither
        /// group and yields Landscape, while Landscape with ns0000:_2 yields Portrait.
        /// </summary>
        public void ComputePhysicalOutputOrientation()
        {
            if (!(SettingsList["psk:JobNUpAllDocumentsContiguously"].IsAvailable && SettingsList["psk:PageOrientation"].IsAvailable))
                return;

            // Both current values are cast to String, so a non-string value throws
            // InvalidCastException here.
            var jobDuplex = (String)SettingsList["psk:JobNUpAllDocumentsContiguously"].GetCurrentValue();
            var currentOrientation = (String)SettingsList["psk:PageOrientation"].GetCurrentValue();
            var outputOrientation = "";

            if ((currentOrientation == "psk:Portrait" &&
                (jobDuplex == "ns0000:_1" ||
                 jobDuplex == "ns0000:_4" ||
                 jobDuplex == "ns0000:_9" ||
                 jobDuplex == "ns0000:_16")) ||

                (currentOrientation == "psk:Landscape" &&
                 (jobDuplex == "ns0000:_2" ||
                  jobDuplex == "ns0000:_6")))
                outputOrientation = "Portrait";
            else
                outputOrientation = "Landscape";

            // The value is always written, but ChangedCount grows only when it differs from what
            // was stored.
            if (!outputOrientation.Equals(SettingsList["PhysicalOutputOrientation"].GetCurrentValue()))
                ChangedCount++; // Mark as Changed
            SettingsList["PhysicalOutputOrientation"].SetCurrentValue(outputOrientation);
        }

        /// <summary>
        /// Derives PhysicalOutputPaperSize with the namespace prefix removed. It uses the media
        /// size when the output size is ns0000:UsePaperSize and the output size itself otherwise.
        /// Unlike orientation, the value is written only when it changed. For a custom or user
        /// paper size it then mirrors height and width, together with their min and max, into the
        /// PhysicalOutputCustomPaperSize settings.
        /// </summary>
        public void ComputePhysicalOutputPaperSize()
        {
            if (!(SettingsList["psk:PageMediaSize"].IsAvailable && SettingsList["ns0000:PageOutPSize"].IsAvailable))
                return;

            var mediaSize = (String)SettingsList["psk:PageMediaSize"].GetCurrentValue();
            var documentSize = (String)SettingsList["ns0000:PageOutPSize"].GetCurrentValue();
            var outputPaperSize = "";

            if (documentSize == "ns0000:UsePaperSize")
            {
                outputPaperSize = PrintHelper.RemovePrefix(mediaSize);
            }
            else
            {
                outputPaperSize = PrintHelper.RemovePrefix(documentSize);
            }
            if (!outputPaperSize.Equals(SettingsList["PhysicalOutputPaperSize"].GetCurrentValue()))
            {
                ChangedCount++; // Mark as Changed
                SettingsList["PhysicalOutputPaperSize"].SetCurrentValue(outputPaperSize);
            }

            // Custom size branch, with height and width handled separately. Each one is mirrored
            // only when its source is available, both settings are CustomValueSetting and the
            // values differ. MinValue and MaxValue are copied before SetCurrentValue, so the
            // target carries the source's range when it receives the value.
            if (outputPaperSize == PrintHelper.RemovePrefix(KW.CUSTOM_SIZE_IN.NAME))
            {
                // Both values are read before any availability check, so the source settings must
                // exist even when they are unavailable.
                Object customHeightValue = SettingsList[KW.CUSTOM_SIZE_IN.LENGTH].GetCurrentValue();
                Object customWidthValue = SettingsList[KW.CUSTOM_SIZE_IN.WIDTH].GetCurrentValue();

                if (SettingsList[KW.CUSTOM_SIZE_IN.LENGTH].IsAvailable &&
                    SettingsList["PhysicalOutputCustomPaperSizeHeight"] is CustomValueSetting &&
                    SettingsList[KW.CUSTOM_SIZE_IN.LENGTH] is CustomValueSetting &&
                    !customHeightValue.Equals(SettingsList["PhysicalOutputCustomPaperSizeHeight"].GetCurrentValue()))
                {
                    ChangedCount++; // Mark as Changed

                    var customHeight = SettingsList["PhysicalOutputCustomPaperSizeHeight"] as CustomValueSetting;
                    var AVAheight = SettingsList[KW.CUSTOM_SIZE_IN.LENGTH] as CustomValueSetting;

                    customHeight.MinValue = AVAheight.MinValue;
                    customHeight.MaxValue = AVAheight.MaxValue;
                    customHeight.SetCurrentValue(customHeightValue);
                }

                if (SettingsList[KW.CUSTOM_SIZE_IN.WIDTH].IsAvailable &&
                    SettingsList["PhysicalOutputCustomPaperSizeWidth"] is CustomValueSetting &&
                    SettingsList[KW.CUSTOM_SIZE_IN.WIDTH] is CustomValueSetting &&
                    !customWidthValue.Equals(SettingsList["PhysicalOutputCustomPaperSizeWidth"].GetCurrentValue()))
                {
                    ChangedCount++; // Mark as Changed

                    var customWidth = SettingsList["PhysicalOutputCustomPaperSizeWidth"] as CustomValueSetting;
                    var AVAwidth = SettingsList[KW.CUSTOM_SIZE_IN.WIDTH] as CustomValueSetting;

                    customWidth.MinValue = AVAwidth.MinValue;
                    customWidth.MaxValue = AVAwidth.MaxValue;
                    SettingsList["PhysicalOutputCustomPaperSizeWidth"].SetCurrentValue(customWidthValue);
                }
            }

            // User paper branch: the same mirroring as the custom branch, but the sources are
            // PageOutPSizeH and PageOutPSizeW instead of the custom length and width.
            if (outputPaperSize == PrintHelper.RemovePrefix("ns0000:UserPaper"))
            {
                Object customHeightValue = SettingsList["ns0000:PageOutPSizeH"].GetCurrentValue();
                Object customWidthValue = SettingsList["ns0000:PageOutPSizeW"].GetCurrentValue();

                if (SettingsList["ns0000:PageOutPSizeH"].IsAvailable &&
                    SettingsList["PhysicalOutputCustomPaperSizeHeight"] is CustomValueSetting &&
                    SettingsList["ns0000:PageOutPSizeH"] is CustomValueSetting &&
                    !customHeightValue.Equals(SettingsList["PhysicalOutputCustomPaperSizeHeight"].GetCurrentValue()))
                {
                    ChangedCount++; // Mark as Changed

                    var customHeight = SettingsList["PhysicalOutputCustomPaperSizeHeight"] as CustomValueSetting;
                    var AVAheight = SettingsList["ns0000:PageOutPSizeH"] as CustomValueSetting;

                    customHeight.MinValue = AVAheight.MinValue;
                    customHeight.MaxValue = AVAheight.MaxValue;
                    SettingsList["PhysicalOutputCustomPaperSizeHeight"].SetCurrentValue(customHeightValue);
                }

                if (SettingsList["ns0000:PageOutPSizeW"].IsAvailable &&
                    SettingsList["PhysicalOutputCustomPaperSizeWidth"] is CustomValueSetting &&
                    SettingsList["ns0000:PageOutPSizeW"] is CustomValueSetting &&
                    !customWidthValue.Equals(SettingsList["PhysicalOutputCustomPaperSizeWidth"].GetCurrentValue()))
                {
                    ChangedCount++; // Mark as Changed

                    var customWidth = SettingsList["PhysicalOutputCustomPaperSizeWidth"] as CustomValueSetting;
                    var AVAwidth = SettingsList["ns0000:PageOutPSizeW"] as CustomValueSetting;

                    customWidth.MinValue = AVAwidth.MinValue;
                    customWidth.MaxValue = AVAwidth.MaxValue;
                    SettingsList["PhysicalOutputCustomPaperSizeWidth"].SetCurrentValue(customWidthValue);
                }
            }
        }

        /// <summary>
        /// Derives BindingLength, "Long" or "Short", from the binding edge and the stored
        /// PhysicalOutputOrientation, so it reflects whatever ComputePhysicalOutputOrientation last
        /// wrote. It returns early unless both settings are available. An edge other than AUTO,
        /// BindLeft, BindRight or BindTop leaves the value as an empty string, which is still
        /// written.
        /// </summary>
        public void ComputeBindingLength()
        {
            if (!(SettingsList["psk:DocumentBinding"].IsAvailable && SettingsList["PhysicalOutputOrientation"].IsAvailable))
                return;

            var bindingEdge = (String)SettingsList["psk:DocumentBinding"].GetCurrentValue();
            var pageOrientation = (String)SettingsList["PhysicalOutputOrientation"].GetCurrentValue();
            var bindingLength = "";

            // AUTO ignores orientation and depends only on isCurrentPaperLEFCapable. For example,
            // a listed output size gives Long, while ns0000:UsePaperSize gives Short.
            if (bindingEdge == "ns0000:AUTO")
            {
                if (isCurrentPaperLEFCapable())
                    bindingLength = "Long";
                else
                    bindingLength = "Short";
            }
            else if (bindingEdge == "psk:BindLeft" ||
                     bindingEdge == "psk:BindRight")
            {
                // Side binding on a Landscape sheet gives Short, and top binding is the mirror
                // case. Example: BindTop with Landscape gives Long, and BindTop with Portrait
                // gives Short.
                if (pageOrientation == "Landscape")
                    bindingLength = "Short";
                else
                    bindingLength = "Long";
            }
            else if (bindingEdge == "psk:BindTop")
            {
                if (pageOrientation == "Landscape")
                    bindingLength = "Long";
                else
                    bindingLength = "Short";
            }

            if (!bindingLength.Equals(SettingsList["BindingLength"].GetCurrentValue()))
                ChangedCount++; // Mark as Changed
            SettingsList["BindingLength"].SetCurrentValue(bindingLength);
        }

        /// <summary>
        /// Rewrites the binding edge to fit the duplex flip and orientation. Portrait long-edge or
        /// Landscape short-edge duplex turns BindTop into BindLeft. Portrait short-edge or
        /// Landscape long-edge duplex turns BindLeft or BindRight into BindTop. The duplex, layout,
        /// binding and orientation settings must all exist with non-null values, since each is read
        /// with ToString before any check.
        /// </summary>
        public void ConvertAppSettingToPrintSetting()
        {
            if (SettingsList["psk:DocumentBinding"] is Feature)
            {
                Feature NonEmbeddedBindingEdgeFeature = SettingsList["psk:DocumentBinding"] as Feature;
                string JobTwoSided = SettingsList["psk:JobDuplexAllDocumentsContiguously"].GetCurrentValue().ToString();
                string BindingLayout = SettingsList["ns0000:JobLayout"].GetCurrentValue().ToString();
                string BindingEdge = SettingsList["psk:DocumentBinding"].GetCurrentValue().ToString();
                string Orientation = SettingsList["psk:PageOrientation"].GetCurrentValue().ToString();

                if (SettingsList["psk:DocumentBinding"] is Feature)
                {
                    if (Orientation == "psk:Portrait" && JobTwoSided == "psk:TwoSidedLongEdge" && BindingEdge == "psk:BindTop")
                    {
                        NonEmbeddedBindingEdgeFeature.SetCurrentOption("psk:BindLeft");
                    }
                    else if (Orientation == "psk:Portrait" && JobTwoSided == "psk:TwoSidedShortEdge" && (BindingEdge == "psk:BindLeft" || BindingEdge == "psk:BindRight"))
                    {
                        NonEmbeddedBindingEdgeFeature.SetCurrentOption("psk:BindTop");
                    }
                    else if (Orientation == "psk:Landscape" && JobTwoSided == "psk:TwoSidedLongEdge" && (BindingEdge == "psk:BindLeft" || BindingEdge == "psk:BindRight"))
                    {
                        NonEmbeddedBindingEdgeFeature.SetCurrentOption("psk:BindTop");
                    }
                    else if (Orientation == "psk:Landscape" && JobTwoSided == "psk:TwoSidedShortEdge" && BindingEdge == "psk:BindTop")
                    {
                        NonEmbeddedBindingEdgeFeature.SetCurrentOption("psk:BindLeft");
                    }

                    // BindingEdge still holds the value read before the edits above. That value is
                    // still accurate, because a one-sided job never matches those duplex branches.
                    // Example: Portrait, OneSided, Bl4in1 and BindLeft turns JobLayout Off.
                    if (SettingsList["ns0000:JobLayout"] is Feature && Orientation == "psk:Portrait" && JobTwoSided == "psk:OneSided" && BindingLayout == "ns0000:Bl4in1" && BindingEdge == "psk:BindLeft")
                        (SettingsList["ns0000:JobLayout"] as Feature).SetCurrentOption("ns0000:Off");
                }
            }
        }

        /// <summary>
        /// Reads the current print ticket as XML and returns the name of the first Option under the
        /// Feature with the given prefixed name.
        /// </summary>
        private string GetSelectedOptionNameFromTicket(string featureNameWithPrefix)
        {
            using (var ticketContentStream = PrintHelper.GetInstance().Ticket.GetReadStream())
            {
                var ticketDocument = XDocument.Load(ticketContentStream);
                var text = ticketDocument.ToString();
                // The source of the from clause runs immediately. First picks the Feature whose
                // name attribute equals featureNameWithPrefix and throws InvalidOperationException
                // if none does, before the checks below are reached.
                var result = from x in
                                 ticketDocument.Root.Elements(PrintSchemaNamespaceHelper.PSF_FEATURE).First(x => featureNameWithPrefix.Equals((String)x.Attribute("name")))
                                        .Elements(PrintSchemaNamespaceHelper.PSF_OPTION)
                             select x.Attribute("name").Value;

                // Only the first Option child is returned; a matching feature with no Option
                // children gives null.
                if (result != null && result.ToArray().Length != 0)
                {
                    return result.ToArray()[0];
                }
                else // Invalid selected option
                {
                    return null;
                }
            }

        }

        // List of feature names
        public List<String> FeatureNames
        {
            // Built once on first read from the capabilities document's Feature names plus the
            // custom-property feature keys, then cached, so later changes to either source are not
            // reflected.
            get
            {
                if (_FeatureNames == null)
                {
                    _FeatureNames = new List<String>();
                    _FeatureNames = PrintHelper.GetInstance().capabilitiesDocument.Root.Elements(PrintSchemaNamespaceHelper.PSF_FEATURE).Select(x => x.Attribute("name").Value).ToList();
                    _FeatureNames.AddRange(PrintHelper.GetInstance().CustomPropertiesFeatures.Keys);
                }
                return _FeatureNames;
            }
        }

        // List of parameter names
        public List<String> ParameterNames
        {
            // Built once from the custom-property parameter keys and cached in the same way as
            // FeatureNames.
            get
            {
                if (_ParameterNames == null)
                {
                    _ParameterNames = new List<String>();
                    _ParameterNames = PrintHelper.GetInstance().CustomPropertiesParameters.Keys.ToList();
                }
                return _ParameterNames;
            }
        }

        /// <summary>
        /// Populates SettingsList in a fixed order. The copies setting and the precomputed
        /// properties come first, then one setting per capability or custom-property feature, then
        /// one custom value setting per custom parameter. Custom paper sizes and media size
        /// ordering follow, and image shift and binding margin updates run last. The feature names
        /// are rebuilt here from the capabilities document rather than taken from the cached
        /// FeatureNames.
        /// </summary>
        public void LoadPrintSettings()
        {
            var helper = PrintHelper.GetInstance();

            MakePrinterSetting("psk:JobCopiesAllDocuments");

            AddPreComputedProperties(helper);

            var printCapability = PrintHelper.GetInstance().TicketDocument;
            var allCapabilityFeatureNames = new List<string>();

            //Get the list of features         
            allCapabilityFeatureNames = PrintHelper.GetInstance().capabilitiesDocument.Root.Elements(PrintSchemaNamespaceHelper.PSF_FEATURE).Select(x => x.Attribute("name").Value).ToList();

            //Add the features that belong to custom properties
            allCapabilityFeatureNames.AddRange(PrintHelper.GetInstance().CustomPropertiesFeatures.Keys);

            //Make a feature setting and add it to PrintSettingsCollection.
            foreach (var featureName in allCapabilityFeatureNames)
            {
                // This name bypasses MakeFeatureSetting entirely, so the watermark and Mono checks
                // below never see it.
                if (featureName == "ns0000:JobPerPageSetting")
                {
                    MakePerPageFeature();
                    continue;
                }

                PrinterSetting newSetting = MakeFeatureSetting(featureName);

                // The installed-font setting is built right after the watermark feature is
                // created.
                if (featureName.Equals("ns0000:JobWatermark"))
                {
                    GetWatermarkFonts();
                }

                // On a Mono printer the color feature is hidden and set to psk:Grayscale instead
                // of being left at its loaded option.
                if (featureName.Equals("psk:PageOutputColor") && PrintHelper.GetInstance().CurrentPrinterType == PrinterType.Mono)
                {
                    newSetting.IsVisible = false;
                    newSetting.SetCurrentValue("psk:Grayscale");
                }
            }

            //Get the list of parameters
            foreach (var featureName in PrintHelper.GetInstance().CustomPropertiesParameters.Keys)
            {
                MakeCustomValueSetting(featureName);
            }

            // Custom paper sizes and the paper order are applied only for drivers other than
            // VALLANOR or Microsoft inbox drivers.
            if (!(helper.IsKMorMicrosoftInboxDriver()))
            {
                LoadCustomPaperSize();

                // Sorting runs after LoadCustomPaperSize and applies only when PageMediaSize was
                // built as a Feature; the indexer still needs the key to exist.
                var paperOrder = PrintHelper.GetInstance().GetOptionOrder("psk:PageMediaSize");
                PrinterSetting printerSetting = settingsList["psk:PageMediaSize"];
                if (printerSetting is Feature)
                {
                    (printerSetting as Feature).SortOptions(paperOrder);
                }
            }

            // These two updates run last, after every feature and parameter setting exists.
            UpdateImageShiftValues();
            UpdateBindingMarginValues();            
        }

        /// <summary>
        /// Follows the same sequence as LoadPrintSettings, except that the copies setting and the
        /// precomputed properties are not created. The feature loop, Mono color handling, custom
        /// paper sizes and final updates are identical.
        /// </summary>
        public void LoadQPBPrintSettings()
        {
            var helper = PrintHelper.GetInstance();
            var allCapabilityFeatureNames = new List<string>();

            //Get the list of features      
            allCapabilityFeatureNames = PrintHelper.GetInstance().capabilitiesDocument.Root.Elements(PrintSchemaNamespaceHelper.PSF_FEATURE).Select(x => x.Attribute("name").Value).ToList();

            //Add the features that belong to custom properties
            allCapabilityFeatureNames.AddRange(PrintHelper.GetInstance().CustomPropertiesFeatures.Keys);

            //Make a feature setting and add it to PrintSettingsCollection.
            foreach (var featureName in allCapabilityFeatureNames)
            {
                if (featureName == "ns0000:JobPerPageSetting")
                {
                    MakePerPageFeature();
                    continue;
                }

                PrinterSetting newSetting = MakeFeatureSetting(featureName);

                if (featureName.Equals("ns0000:JobWatermark"))
                {
                    GetWatermarkFonts();
                }

                if (featureName.Equals("psk:PageOutputColor") && PrintHelper.GetInstance().CurrentPrinterType == PrinterType.Mono)
                {
                    newSetting.IsVisible = false;
                    newSetting.SetCurrentValue("psk:Grayscale");
                }
            }

            //Get the list of parameters
            foreach (var featureName in PrintHelper.GetInstance().CustomPropertiesParameters.Keys)
            {
                MakeCustomValueSetting(featureName);
            }


            if (!(helper.IsKMorMicrosoftInboxDriver()))
            {
                LoadCustomPaperSize();
                var paperOrder = PrintHelper.GetInstance().GetOptionOrder("psk:PageMediaSize");
                PrinterSetting printerSetting = settingsList["psk:PageMediaSize"];
                if (printerSetting is Feature)
                {
                    (printerSetting as Feature).SortOptions(paperOrder);
                }
            }

            UpdateImageShiftValues();
            UpdateBindingMarginValues();
        }
        /// <summary>
        /// Loads constraint data from the driver property bag for the current series and applies
        /// it. Hide constraints are always loaded. In the QPB editor, the change constraints,
        /// feature icon conditions and administrator customization are skipped. DoConstraints,
        /// DoChange and CopyPaperSizesDisplayNames then run in that order. The
        /// MovedPrinterSettingsFunctions timing entry opened here is closed in
        /// LoadOtherPrintSettings, so the log pair is complete only when that method runs
        /// afterwards.
        /// </summary>
        public void InitializeConstraintsAndPaperSize()
        {
            PerformanceLogger.FilterLog("21-MovedPrinterSettingsFunctions", "START");
            PerformanceLogger.FilterLog("21-GetDriverPropertyBagStream", "START");
            // The property bag key is a prefix plus CurrentSeries; the JSON change constraints
            // below use a different prefix with the same series.
            String DPBUiCst = PrintHelper.GetInstance().GetDriverPropertyBagStream("UICst_" + PrintHelper.GetInstance().CurrentSeries);
            PerformanceLogger.FilterLog("21-GetDriverPropertyBagStream", "END");

            // Load Constraints
            PerformanceLogger.FilterLog("21-LoadHideConstraints", "START");
            ConstraintsManager.GetInstance().LoadHideConstraints(DPBUiCst);
            PerformanceLogger.FilterLog("21-LoadHideConstraints", "END");

            if (!PrintHelper.GetInstance().IsQPBEditor)
            {
                PerformanceLogger.FilterLog("21-LoadChangeConstraints", "START");
                string DPBUiCstJson = PrintHelper.GetInstance().GetDriverPropertyBagStream("UICstJSON_" + PrintHelper.GetInstance().CurrentSeries);
                ConstraintsManager.GetInstance().LoadChangeConstraints(DPBUiCstJson);
                PerformanceLogger.FilterLog("21-LoadChangeConstraints", "END");

                PerformanceLogger.FilterLog("21-MakeFeatureIconConditions", "START");
                MakeFeatureIconConditions();
                PerformanceLogger.FilterLog("21-MakeFeatureIconConditions", "END");

                PerformanceLogger.FilterLog("21-AdminCustomize.ApplyLock", "START");
                AdminCustomize.Initialize();
                AdminCustomize.DoAdmistratorCustomize();
                PerformanceLogger.FilterLog("21-AdminCustomize.ApplyLock", "END");
            }

            PerformanceLogger.FilterLog("21-DoConstraints", "START");
            DoConstraints(null, true);
            PerformanceLogger.FilterLog("21-DoConstraints", "END");
                       
            PerformanceLogger.FilterLog("21-DoChange", "START");
            DoChange();
            PerformanceLogger.FilterLog("21-DoChange", "END");

            // CopyPaperSizesDisplayNames after DoChange() call to avoid unnecessary iterations and save some time.
            PerformanceLogger.FilterLog("15-CopyPaperSizesDisplayNames", "START");
            CopyPaperSizesDisplayNames();
            PerformanceLogger.FilterLog("15-CopyPaperSizesDisplayNames", "END");
        }
        /// <summary>
        /// Runs orientation before paper size, and both before favorite settings load. Binding
        /// length is not computed here.
        /// </summary>
        public void LoadOtherPrintSettings()
        {
            PerformanceLogger.FilterLog("21-ComputePhysicalOutputOrientation", "START");
            ComputePhysicalOutputOrientation();
            PerformanceLogger.FilterLog("21-ComputePhysicalOutputOrientation", "END");

            PerformanceLogger.FilterLog("21-ComputePhysicalOutputPaperSize", "START");
            ComputePhysicalOutputPaperSize();
            PerformanceLogger.FilterLog("21-ComputePhysicalOutputPaperSize", "END");

            PerformanceLogger.FilterLog("21-LoadFavoriteSettings", "START");
            PrintSettingsManager.FavoriteSettingsInstance().LoadFavoriteSettings();
            PerformanceLogger.FilterLog("21-LoadFavoriteSettings", "END");

            PerformanceLogger.FilterLog("21-MovedPrinterSettingsFunctions", "END");
        }

        /// <summary>
        /// Builds a FontFeature listing every installed font and adds it to SettingsList. The
        /// previous choice comes from the ticket's JobWmFont option, whose unprefixed name is
        /// hex-encoded. A decode failure or an empty result falls back to the driver default.
        /// </summary>
        private void GetWatermarkFonts()
        {
            //Make font list
            FontFeature newFontSetting = new FontFeature("ns0000:JobWatermarkTextInstalledFontName", false);
            String displayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("JobWmFont");
            newFontSetting.DisplayName = displayName;           

            //Retrieving the previous selection from compatible driver doc with privateprint tag
            String selectedFontName;
            try
            {
                //Converting font name from hex into string
                selectedFontName = StringEncodingUtils.ConvertHexStringToString(PrintHelper.RemovePrefix(PrintHelper.GetInstance().GetSelectedOption("ns0000:JobWmFont")));
            }
            catch (Exception)
            {
                //No Hex for default font "MS Pゴシック", get its string from its key.
                selectedFontName = PrintHelper.GetInstance().GetDefault("ns0000:JobWmFont");
            }

            //No value for this font specified, get it from its key
            if (String.IsNullOrEmpty(selectedFontName))
            {
                // Covers a decode that succeeds but yields a null or empty name.
                selectedFontName = PrintHelper.GetInstance().GetDefault("ns0000:JobWmFont");
            }

            //70+ has differences in fonts format for "ＭＳ Ｐゴシック"
            string msPGothic = "";
            // For this one full-width font name, an installed name spelled in ASCII is also
            // accepted as a match.
            if (selectedFontName == "ＭＳ Ｐゴシック")
            {
                msPGothic = "MS PGothic";
            }

            //Retrieving and setting current font selection
            foreach (String font in InstalledFont.GetFonts())
            {
                Option option = new Option(font, font, null);
                newFontSetting.AddOption(option);

                // Every matching font becomes the selection, so if several match, the last one
                // enumerated wins; with no match, nothing is selected here.
                if (font.Equals(selectedFontName) || (font.Equals(msPGothic) && msPGothic != ""))
                {
                    newFontSetting.SetCurrentlySelectedOption(option, false);
                }
            }

            AddSetting(newFontSetting);
        }

        /// <summary>
        /// Hands each Feature in SettingsList to FeatureOptionIconPathLoader; other setting types
        /// are skipped.
        /// </summary>
        private void MakeFeatureIconConditions()
        {
            foreach (PrinterSetting printSetting in SettingsList.Values)
            {
                var feature = printSetting as Feature;
                
                if (feature != null)
                {
                    FeatureOptionIconPathLoader.MakeFeatureIconConditions(feature);
                }
            }
        }
    }
}
