/*
 * Pairs a feature id with a mode and value and renders them as one JSON member. For example, id
 * "psk:PageOutputColor", mode "Lock" and value "psk:Color" give
 * "psk:PageOutputColor":{"Mode":"Lock","Value":"psk:Color"}.
 */
using Newtonsoft.Json;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
	public class AdminCustomizeFeatureSetting
	{
		public AdminCustomizeFeatureSetting(string Id, string Mode, string Val)
		{
			id = Id;
			setting = new AdminCustomizeSetting(Mode, Val);
		}

		public string ToJSONString()
		{
			string settingStr = JsonConvert.SerializeObject(setting);
			return "\"" + id + "\":" + settingStr;
		}

		public string id { get; set; }

		public AdminCustomizeSetting setting { get; set; }
	}
}
