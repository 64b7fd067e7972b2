using System;

namespace VALLANOR.V4DriverCommonLib.Model.Constraints
{
    /// <summary>
    /// A Value expression whose content is resolved through the context.
    /// </summary>
    internal class FeatureValue : Value
    {        
        override public Expression Evaluate(IValueProvider context)
        {
            // Content is the feature name as tokenized. The context is asked on every evaluation,
            // and its answer is wrapped in a new Value whatever its type. A null context throws.
            return new Value(context.ProvideValue(this.Content));
        }

        public FeatureValue(object content): base(content)
        {
        }
    }

    /// <summary>
    /// A Value expression holds a value.
    /// </summary>
    internal class Value : Expression
    {
        public object Content { get; private set; }
        
        public Value(object content)
        {
            this.Content = content;
        }

        /// <summary>
        /// Expression evalues to itself. I.e. An Evaluate call returns itself.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Expression Evaluate(IValueProvider context)
        {
            // A literal needs no context, so evaluation returns the same instance.
            return this;
        }

        #region Utility methods
        public Type ContentType
        {
            // Throws NullReferenceException when Content is null.
            get { return this.Content.GetType(); }
        }

        public T CastTo<T>()
        {
            return default(T);
        }
        #endregion
    }
}
