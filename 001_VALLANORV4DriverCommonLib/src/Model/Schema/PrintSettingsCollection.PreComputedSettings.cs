using VALLANOR.V4DriverCommonLib.Model.Constraints;
using VALLANOR.V4DriverCommonLib.Util;
using System;
using System.Linq;
using System.Xml.Linq;
using KW = VALLANOR.V4DriverCommonLib.Util.KW;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public partial class PrintSettingsCollection : IValueProvider
    {
        /// <summary>
        /// The setting of this name, as SettingsList gives it: an unknown name gives the shared
        /// invalid-setting marker, not null.
        /// </summary>
        public PrinterSetting this[string name]
        {
            get { return SettingsList[name]; }
        }

        /// <summary>
        /// The settings the program works out from other settings (Compute* and the constraints
        /// read them). They are never saved to the ticket.
        /// </summary>
        private void AddPreComputedProperties(PrintHelper helper)
        {
            addNewValueProperty(KW.PHYSICAL_OUTPUT_ORIENTATION.NAME, "", PrinterSettingType.COMPUTED_SETTING, ValueDataType.STRING);
            addNewValueProperty(KW.PHYSICAL_OUTPUT_PAPER_SIZE.NAME, "", PrinterSettingType.COMPUTED_SETTING, ValueDataType.STRING);
            addNewValueProperty(KW.PHYSICAL_OUTPUT_CUSTOM_PAPER_SIZE_WIDTH.NAME, "0", PrinterSettingType.COMPUTED_SETTING, ValueDataType.INTEGER);
            addNewValueProperty(KW.PHYSICAL_OUTPUT_CUSTOM_PAPER_SIZE_HEIGHT.NAME, "0", PrinterSettingType.COMPUTED_SETTING, ValueDataType.INTEGER);
            addNewValueProperty(KW.BINDING_EDGE_LENGTH.NAME, "", PrinterSettingType.COMPUTED_SETTING, ValueDataType.STRING);
            addNewValueProperty("AmericanLocale", "", PrinterSettingType.COMPUTED_SETTING, ValueDataType.STRING);

            ComputeAmericanLocale();
        }

        /// <summary>
        /// The copies count: its range and default come from the capabilities' parameter
        /// definition, its value from the ticket. It is written back to the ticket as a parameter.
        /// </summary>
        private PrinterSetting AddCopiesCustomValueSetting(PrintHelper helper)
        {
            const string copiesName = "psk:JobCopiesAllDocuments";
            CustomValueSetting copies = new CustomValueSetting(copiesName, ValueDataType.INTEGER);
            copies.PrinterSettingType = PrinterSettingType.DEVMODE_FEATURE;
            copies.IsNullable = false;
            copies.IsEncrypted = false;

            int number;
            if (int.TryParse(GetCopiesParameterProperty(helper, copiesName, KW.PRINT_SCHEMA_KEYWORDS.PROP_MIN_VALUE), out number))
                copies.MinValue = number;
            if (int.TryParse(GetCopiesParameterProperty(helper, copiesName, KW.PRINT_SCHEMA_KEYWORDS.PROP_MAX_VALUE), out number))
                copies.MaxValue = number;
            copies.DisplayName = helper.GetPrintSettingDisplayName(copiesName);

            AddSetting(copies);

            // The ticket's count first, else the driver default, else one copy.
            string value = helper.GetParameterInitValueString(copiesName) ?? helper.GetDefault(copiesName);
            copies.SetCurrentValue(int.TryParse(value, out number) ? number : 1);

            return copies;
        }

        private static string GetCopiesParameterProperty(PrintHelper helper, string parameterName, string propertyName)
        {
            if (helper.capabilitiesDocument == null)
                return null;
            XElement definition = helper.capabilitiesDocument.Root.Elements(PrintSchemaNamespaceHelper.PSF_PARAMETERDEF)
                .FirstOrDefault(x => parameterName.Equals((String)x.Attribute("name")));
            XElement property = definition == null ? null : definition.Elements(PrintSchemaNamespaceHelper.PSF_PROPERTY)
                .FirstOrDefault(x => propertyName.Equals((String)x.Attribute("name")));
            XElement value = property == null ? null : property.Element(PrintSchemaNamespaceHelper.PSF_VALUE);
            return value == null ? null : value.Value;
        }
    }
}
