using System;

namespace VALLANOR.V4DriverCommonLib.Model.Constraints
{
    /// <summary>
    /// Represents a less-than check.
    /// </summary>
    internal class LessThanExpression : BinaryExpression
    {
        /// <summary>
        /// Client supplies both sides of the less-than check.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        public LessThanExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        /// <summary>
        /// LessThan check.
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

                // Convert.ToDecimal parses strings with the current culture and throws on
                // non-numeric text, which is not caught here. Null becomes 0 and true becomes 1,
                // so '10' < 9 is false.
                decimal leftValue = Convert.ToDecimal(l.Content);
                decimal rightValue = Convert.ToDecimal(r.Content);

                return new Value(leftValue < rightValue);
            }
            else
            {
                return new Value(false);
            }
        }
    }
}
