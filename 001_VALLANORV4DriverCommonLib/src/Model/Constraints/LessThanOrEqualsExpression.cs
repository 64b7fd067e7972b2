using System;

namespace VALLANOR.V4DriverCommonLib.Model.Constraints
{
    /// <summary>
    /// Represents a less-than-or-equal check.
    /// </summary>
    internal class LessThanOrEqualsExpression : BinaryExpression
    {
        /// <summary>
        /// Client supplies both sides of the less-than-or-equal check.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        public LessThanOrEqualsExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        /// <summary>
        /// LessThanEquals check.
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

                // The comparison is numeric, not textual: '5' <= 10 is true although '5' sorts
                // after '10' as text. Non-numeric text throws FormatException, and null counts as
                // 0.
                decimal leftValue = Convert.ToDecimal(l.Content);
                decimal rightValue = Convert.ToDecimal(r.Content);

                return new Value(leftValue <= rightValue);
            }
            else
            {
                return new Value(false);
            }
        }
    }
}
