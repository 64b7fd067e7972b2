using System;

namespace VALLANOR.V4DriverCommonLib.Model.Constraints
{
    /// <summary>
    /// Represents an greaterthanequals check.
    /// </summary>
    internal class GreaterThanOrEqualsExpression : BinaryExpression
    {
        /// <summary>
        /// Client supplies both sides of the greaterthanequals check.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        public GreaterThanOrEqualsExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        /// <summary>
        /// GreaterThanEquals check.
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

                // Values convert with Convert.ToDecimal, so ints and numeric strings mix: '3' >= 3
                // is true. A non-numeric string throws here, and a side that is not a Value makes
                // the result false.
                decimal leftValue = Convert.ToDecimal(l.Content);
                decimal rightValue = Convert.ToDecimal(r.Content);

                return new Value(leftValue >= rightValue);
            }
            else
            {
                return new Value(false);
            }
        }
    }
}
