/*
 * Concrete, non-generic list types that hold interactivity Behavior and TriggerBase instances.
 */
using System.Collections.Generic;
using System.Windows.Interactivity;

namespace VALLANOR.V4PrinterExtension.Utility
{
    public class Behaviors : List<Behavior> { }
    public class Triggers : List<TriggerBase> { }
}
