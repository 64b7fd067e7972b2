/*
 * Groups a list of AdminCustomizeFeatureList entries under a model name; the constructor stores
 * the given list itself rather than a copy.
 */
using System.Collections.Generic;
namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
	public class AdminCustomizeModelFeatureList
	{
		public AdminCustomizeModelFeatureList(string model, List<AdminCustomizeFeatureList> featList)
		{
			Model = model;
			FeatureList = featList;
		}

		public string Model { get; set; }
		public List<AdminCustomizeFeatureList> FeatureList { get; set; }
	}
}
