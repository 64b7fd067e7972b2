/*
 * Plain data for one named panel and its ordered feature names, as read from the layout JSON; the
 * parameterless constructor starts with an empty name and an empty list.
 */
using System.Collections.Generic;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Tabs
{
    public class FlexPanelModel
    {
        public string Name { get; set; }

        public List<string> Features { get; set; }

        public FlexPanelModel()
        {
            Name = "";
            Features = new List<string>();
        }

        public FlexPanelModel(string name, List<string> features)
        {
            Name = name;
            Features = features;
        }
    }
}
