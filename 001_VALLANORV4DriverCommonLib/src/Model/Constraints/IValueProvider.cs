namespace VALLANOR.V4DriverCommonLib.Model.Constraints
{
    /// <summary>
    /// Provides a value for the argument being resolved.
    /// </summary>
    public interface IValueProvider
    {
        /// <summary>
        /// Provide a value relative to the item being resolved. Note: default value provider doesn't expect any item.
        /// </summary>
        /// <param name="item">item of binding for this value.</param>
        /// <returns>item's bound value.</returns>
        object ProvideValue(object item);
    }
}
