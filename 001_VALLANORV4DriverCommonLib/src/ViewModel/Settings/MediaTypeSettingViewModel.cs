/*
 * Binds the media type setting and relabels its custom media type options. The labels come from a
 * JSON list stored in the queue property bag under "CustomPaperTypes". When that string is empty,
 * or the setting is unavailable or not a Feature, the options keep their default display names.
 */
using VALLANOR.V4DriverCommonLib.Model.JSON;
using VALLANOR.V4DriverCommonLib.Model.Schema;
using VALLANOR.V4DriverCommonLib.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Settings
{
    ///<summary>
    /// ViewModel for Paper Media Type 
    ///<summary>
    public class MediaTypeSettingViewModel : SettingViewModel
    {
        private PrinterSetting _MediaTypeSetting;
        public PrinterSetting MediaTypeSetting
        {
            get
            {
                return _MediaTypeSetting;
            }
            set
            {
                _MediaTypeSetting = value;
            }
        }

        public MediaTypeSettingViewModel()
        {

        }
        
        ///<summary>
        /// Invoke method
        /// Calls InitViewModel, which perform logic to get data and pass it to the view
        ///<summary>
        public override void Invoke()
        {
            InitViewModel();
            base.Invoke();
        }

        ///<summary>
        /// Method to initializ the view model, fetch the necessary data and update UI
        ///<summary>
        private void InitViewModel()
        {
            MediaTypeSetting = PrintSettingsManager.GetInstance().CurrentPrintSettings.SettingsList["psk:PageMediaType"];

            DisplayName = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(PrintHelper.RemovePrefix("psk:PageMediaType"));

            string customPaperJSONString = PrintHelper.GetInstance().GetQueuePropertyBagString("CustomPaperTypes");
            // All three conditions must hold before any JSON is parsed. An empty or missing
            // property bag string skips the relabeling entirely.
            if(!string.IsNullOrEmpty(customPaperJSONString) && MediaTypeSetting.IsAvailable && MediaTypeSetting is Feature)
            {
                List<CustomPaperTypeJSON> paperTypes = JsonConvert.DeserializeObject<List<CustomPaperTypeJSON>>(customPaperJSONString);

                List<Option> optionList = (MediaTypeSetting as Feature).OptionList;
                // The loop count comes from CustomPaperQPBUtil, and entry i of the JSON list is
                // matched to an option by position. Because paperTypes[i] is read for each index,
                // the list must hold at least that many entries.
                for (int i = 0; i < CustomPaperQPBUtil.QPBSupportedCustomMediaTypeNo; i++)
                {
                    // The D2 format pads the number to two digits. For i = 0 the name is
                    // "ns0000:CustomType01", and for i = 9 it is "ns0000:CustomType10".
                    string customMediaTypeName = "ns0000:CustomType" + (i + 1).ToString("D2");
                    optionList.Find(p => p.OptionName == customMediaTypeName).DisplayName = paperTypes[i].DisplayName;
                }
            }
        }
    }
}
