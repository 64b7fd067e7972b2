/*
 * Holds one mode and value pair; IsModeValid accepts exactly "None", "Default" or "Lock", compared
 * case-sensitively, so "lock" or null is rejected.
 */
using System.Collections.Generic;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
	public class AdminCustomizeSetting
	{
		public AdminCustomizeSetting(string mode, string val)
		{
			Mode = mode;
			Value = val;
		}
		public bool IsModeValid()
		{
			List<string> modelist = new List<string>() { "None", "Default", "Lock" };
			if (!modelist.Contains(Mode))
				return false;

			return true;
		}
		public string Mode { get; set; }
		public string Value { get; set; }
	}
}
