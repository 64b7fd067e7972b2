// ReSharper disable CheckNamespace
namespace QPBEditor.Utility
// ReSharper restore CheckNamespace
{
    public interface IValueProvider
    {
        /// <summary>
        /// Returns the value an implementer derives from the given item.
        /// </summary>
        object ProvideValue(object item);
    }
}
