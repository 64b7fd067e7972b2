namespace VALLANOR.V4DriverCommonLib.Model.Constraints
{
    /// <summary>
    /// Represents a node in a tree with a single child,
    /// such as a Not node.
    /// </summary>
    internal abstract class UnaryExpression : Expression
    {
        /// <summary>
        /// Client supplies the child node.
        /// </summary>
        /// <param name="arg"></param>
        public UnaryExpression(Expression arg)
        {
            // Set once and not null-checked, so a null child throws only when Evaluate is called.
            this.Arg = arg;
        }

        /// <summary>
        /// Child node.
        /// </summary>
        public Expression Arg { get; private set; }
    }
}
