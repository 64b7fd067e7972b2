namespace VALLANOR.V4DriverCommonLib.Model.Constraints
{
    /// <summary>
    /// Base class of expressions that have two sub-expressions.
    /// </summary>
    internal abstract class BinaryExpression : Expression
    {
        /// <summary>
        /// Client must supply both sub-expressions.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        public BinaryExpression(Expression left, Expression right)
        {
            // Both children are fixed here and never null-checked, so a null child throws only
            // when Evaluate reaches it. Left is the operand written first.
            this.Left = left;
            this.Right = right;
        }

        /// <summary>
        /// Left expression.
        /// </summary>
        public Expression Left { get; private set; }

        /// <summary>
        /// Right expression.
        /// </summary>
        public Expression Right { get; private set; }
    }
}
