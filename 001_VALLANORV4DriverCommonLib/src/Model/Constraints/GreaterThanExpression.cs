using System;

namespace VALLANOR.V4DriverCommonLib.Model.Constraints
{
    /// <summary>
    /// Represents an greaterthan check.
    /// </summary>
    internal class GreaterThanExpression : BinaryExpression
    {
        /// <summary>
        /// Client supplies both sides of the greaterthan check.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        public GreaterThanExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        /// <summary>
        /// GreaterThan check.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Expression Evaluate(IValueProvider context)
        {
            Expression leftExpr = Left.Evaluate(context);
            Expression rightExpr = Right.Evaluate(context);

            if ((leftExpr is Value) && (rightExpr is Value))
            {
                Value l = leftExpr as Value;
                Value r = rightExpr as Value;

                // Both sides compare as decimals, so the string '10' against the int 9 gives 10 >
                // 9, which is true. Text that is not a number throws FormatException to the
                // caller, and a null Content counts as 0.
                decimal leftValue = Convert.ToDecimal(l.Content);
                decimal rightValue = Convert.ToDecimal(r.Content);

                return new Value(leftValue > rightValue);
            }
            else
            {
                return new Value(false);
            }
        }
    }
}
