/*
 * Data holder pairing a feature name with its allowed option strings, a minimum and maximum length
 * and a regular expression string; nothing here enforces those limits. The two shorter
 * constructors leave minlen and maxlen at 0 and regexValue null.
 */
using System.Collections.Generic;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
	public class AdminCustomizeFeatureList
	{
		public AdminCustomizeFeatureList()
		{
			Feature = "";
			Options = new List<string>();
		}
		public AdminCustomizeFeatureList(string feat, List<string> opt)
		{
			Feature = feat;
			Options = opt;
		}
		public AdminCustomizeFeatureList(string feat, List<string> opt, int min, int max, string regex)
		{
			Feature = feat;
			Options = opt;

			minlen = min;
			maxlen = max;
			regexValue = regex;

		}
		public string Feature { get; set; }
		public List<string> Options { get; set; }

		public int minlen { get; set; }

		public int maxlen { get; set; }

		public string regexValue { get; set; }
	}
}
