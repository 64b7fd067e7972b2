/*
 * Chooses a checkbox template for boolean properties and a text-box template for any other
 * property.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace QPBEditor.Utility
{
    [Obfuscation(Exclude = true)]
    public class PropertyDataCellTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item == null)
			{
				return null;
			}
			// The cast assumes every non-null item is a Property. Resources are looked up from the
			// container element.
			var element = container as FrameworkElement;
			var dataItem = (Property)item;
			if (dataItem is BooleanProperty)
			{
				return element.FindResource("CheckboxCellTemplate") as DataTemplate;
			}
				return element.FindResource("TextBoxCellTemplate") as DataTemplate;
		}
	}
}
