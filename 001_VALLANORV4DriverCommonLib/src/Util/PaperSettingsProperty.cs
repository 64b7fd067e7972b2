/*
 * Holds one tray's paper settings for display: tray name, size, feed direction, paper type and a
 * feed-direction icon path. Most values are kept twice, as a raw "selected" key and as a localized
 * display string. Three constructors fill the object from different sources: plain display
 * strings; selected keys plus a tray index; or numeric codes that PaperSettingsManager maps to
 * print-schema keys, which the localized string lookup then turns into text. LocalizeStrings
 * rebuilds the display strings from the selected keys, so it gives useful text only once those
 * keys are set.
 */
using System;
using System.Collections.Generic;

namespace VALLANOR.V4DriverCommonLib.Util
{
    public class PaperSettingsProperty
    {
        public int InputTrayIndex { get; set; }
        public String InputTrayName { get; set; }
        public String InputSize { get; set; }
        public String InputDirection { get; set; }
        public String InputPaperTypeName { get; set; }
        public String InputPaperType { get; set; }
        public bool InputPaperSide { get; set; }
        public int InputPaperColor { get; set; }

        public String LocalizedInputTrayName
        {
            get
            {
                ILocalizedStringLookup localizedStringLookup = ServiceLocator.Default.GetService<ILocalizedStringLookup>();
                // The lookup key is the PageInputBin name with its prefix removed, an underscore,
                // then the tray name with spaces stripped; a null InputTrayName makes Replace
                // throw.
                return localizedStringLookup.GetString(PrintHelper.RemovePrefix("psk:PageInputBin") + "_" + InputTrayName.Replace(" ", ""));
            }
        }

        public String ImagePath { get; set; }
        public String selectedInputDirection { get; set; }
        public String selectedPaperType { get; set; }
        public String selectedPaperSize { get; set; }

        /// <summary>
        /// Indices 5 and 6 both map to "LCT"; an index missing from the table throws
        /// KeyNotFoundException when looked up in the constructor.
        /// </summary>
        public Dictionary<int, String> trayIndexToTray_C754Series = new Dictionary<int, String>()
        {
            {1, "Tray1"},
            {2, "Tray2"},
            {3, "Tray3"},
            {4, "Tray4"},
            {5, "LCT"},
            {6, "LCT"},
            {7, "Bypass Tray"}
        };

        public Dictionary<int, String> trayIndexToTray_367Series = new Dictionary<int, String>()
        {
            {1, "Tray1"},
            {2, "Tray2"},
            {3, "Tray3"},
            {4, "Tray4"},
            {5, "Bypass Tray"}
        };


        public PaperSettingsProperty() { }

        public PaperSettingsProperty(String InputTrayName, String InputSize, String InputDirection, String InputPaperTypeName)
        {
            this.InputTrayName = InputTrayName;
            this.InputSize = InputSize;
            this.InputDirection = InputDirection;
            this.InputPaperTypeName = InputPaperTypeName;
            
            // A null InputDirection throws here; any value other than "LEF" gets the SEF icon.
            if (InputDirection.Equals("LEF"))
            {
                ImagePath = "png/icon/FeedDir_LEF.png";
            }
            else
            {
                ImagePath = "png/icon/FeedDir_SEF.png";
            }
        }

        public PaperSettingsProperty(String InputTrayName, String InputSize, String InputDirection, String InputPaperTypeName,
            String selectedPaperSize, String selectedInputDirection, String selectedPaperType, int trayIndex)
        {
            this.InputTrayName = InputTrayName;
            this.InputSize = InputSize;
            // The display properties come from the selected keys, but the icon check below reads
            // the InputDirection parameter, which hides the property of the same name.
            this.InputDirection = PaperSettingsUtil.getInputDirectionDisplayName(selectedInputDirection);
            this.InputPaperTypeName = PaperSettingsUtil.getInputPaperTypeDisplayName(selectedPaperType);

            if (InputDirection != null && InputDirection.Equals("LEF")) {
                ImagePath = "png/icon/FeedDir_LEF.png";
            } else {
                ImagePath = "png/icon/FeedDir_SEF.png";
            }

            this.selectedInputDirection = selectedInputDirection;
            this.selectedPaperSize = selectedPaperSize;
            this.selectedPaperType = selectedPaperType;
            this.InputTrayIndex = trayIndex;

            String currentSeries = PrintHelper.GetInstance().CurrentSeries;
            int trayindex = 0;

            // Only a tray name that parses as an integer is replaced, and the lookup uses
            // trayIndex rather than the parsed number; for example, name "2" with trayIndex 7 on
            // C754Series gives "Bypass Tray". Any series other than "C754Series" uses the 367
            // table.
            if(int.TryParse(InputTrayName, out trayindex)) {
                Dictionary<int, String> trayNumberToTrayNameMapping;
                if(currentSeries == "C754Series") {
                    trayNumberToTrayNameMapping = trayIndexToTray_C754Series;
                } else {
                    trayNumberToTrayNameMapping = trayIndexToTray_367Series;
                }
                this.InputTrayName = trayNumberToTrayNameMapping[trayIndex];
            }
        }

        // Default [out of box] paper setting present in the printer
        public PaperSettingsProperty(String InputTrayIndex, String InputSize, String InputDirection, String InputPaperType, String InputPaperColor, String InputPaperSide)
        {
            ILocalizedStringLookup service = ServiceLocator.Default.GetService<ILocalizedStringLookup>();
            this.InputTrayIndex = Convert.ToInt16(InputTrayIndex);
            // Split(':')[1] requires the string from GetPageInputBinFromMIB to contain a colon,
            // otherwise it throws IndexOutOfRangeException.
            this.InputTrayName = service.GetString("psk:PageInputBin".Split(':')[1] + "_" + PaperSettingsManager.GetInstance().GetPageInputBinFromMIB(Convert.ToInt16(InputTrayIndex)).Split(':')[1]);
            this.selectedInputDirection = PaperSettingsManager.GetInstance().GetInputDirectionFromMIB(Convert.ToInt16(InputDirection));

            // Direction code 2 selects the LEF icon; every other code gets SEF.
            if (Convert.ToInt16(InputDirection) == 2)
            {
                this.ImagePath = "png/icon/FeedDir_LEF.png";
            }
            else
            {
                this.ImagePath = "png/icon/FeedDir_SEF.png";
            }
			this.InputDirection = service.GetString("JobPaperSettingsName_" + this.selectedInputDirection);
			// Size codes 0 and 1 give the UNKNOWN and OTHER texts and leave selectedPaperSize
			// empty; other codes are mapped through GetInputSizeFromMIB. Convert.ToInt16 throws on
			// non-numeric or out-of-range input.
			if (Convert.ToInt16(InputSize) == 0)
			{
				this.InputSize = service.GetString("JobPaperSettingsName_UNKNOWN");
				selectedPaperSize = "";
			}
			else if (Convert.ToInt16(InputSize) == 1)
			{
				this.InputSize = service.GetString("JobPaperSettingsName_OTHER");
				selectedPaperSize = "";
			}
			else
			{
				this.selectedPaperSize = PaperSettingsManager.GetInstance().GetInputSizeFromMIB(Convert.ToInt16(InputSize));
				this.InputSize = service.GetString("psk:PageMediaSize".Split(':')[1] + "_" + selectedPaperSize.Split(':')[1]);
			}
			this.InputPaperType = InputPaperType;
			// Any nonzero side code becomes true, so "0" is false and "1" or "2" is true.
			this.InputPaperSide = Convert.ToBoolean(Convert.ToInt16(InputPaperSide));
			this.InputPaperColor = Convert.ToInt16(InputPaperColor);
			// The type is unknown only when both type and color codes are 0; otherwise type, color
			// and side together choose the media type key, for example type 0 with color 1 still
			// goes through the lookup.
			if (Convert.ToInt16(InputPaperType) == 0 && Convert.ToInt16(InputPaperColor) == 0)
            {
                this.selectedPaperType = "";
                this.InputPaperTypeName = service.GetString("JobPaperSettingsName_UNKNOWN");
            }
            else
            {
				this.selectedPaperType = PaperSettingsManager.GetInstance().GetPageMediaTypeFromMIB(Convert.ToInt16(InputPaperType), this.InputPaperColor, this.InputPaperSide);
				this.InputPaperTypeName = service.GetString("psk:PageMediaType".Split(':')[1] + "_" + selectedPaperType.Split(':')[1]);
            }
        }

        /// <summary>
        /// Recomputes direction, type and size display text from the selected keys; the tray name
        /// and icon path are left unchanged.
        /// </summary>
        public void LocalizeStrings()
        {
            InputDirection = PaperSettingsUtil.getInputDirectionDisplayName(selectedInputDirection);
            InputPaperTypeName = PaperSettingsUtil.getInputPaperTypeDisplayName(selectedPaperType);
            InputSize = PaperSettingsUtil.getInputSizeDisplayName(selectedPaperSize);
        }

    }
}
