/*
 * Callback type handed the tab view model of the accordion just opened.
 */
using VALLANOR.V4DriverCommonLib.ViewModel.Tabs;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Tabs
{
    public delegate void ScrollToOpenedAccordionCommand(TabViewModel OpenedAccordionViewModel);
}
