/*
 * Compares two evaluated sub-expressions for equality and returns a boolean Value. When both
 * contents are strings, they are compared case-insensitively after any name without a colon gets
 * the same default prefix. Other contents use object Equals, and a side that is not a Value gives
 * false.
 */
using System;
using System.Linq;

namespace VALLANOR.V4DriverCommonLib.Model.Constraints
{
    /// <summary>
    /// Represents an equality check.
    /// </summary>
    internal class EqualsExpression : BinaryExpression
    {
        /// <summary>
        /// Client supplies both sides of the equality check.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        public EqualsExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        /// <summary>
        /// Equality check.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Expression Evaluate(IValueProvider context)
        {
            Expression leftExpr = Left.Evaluate(context);
            Expression rightExpr = Right.Evaluate(context);

            if ((leftExpr is Value) && (rightExpr is Value))
            {
                var lv = leftExpr as Value;
                var rv = rightExpr as Value;

                // Both contents must be exactly string to take this branch; a null Content throws
                // NullReferenceException at GetType.
                if (lv.Content.GetType() == typeof(string) &&
                    rv.Content.GetType() == typeof(string))
                {
                    string ls = lv.Content.ToString();
                    string rs = rv.Content.ToString();

                    // For example 'Auto' and ns0000:AUTO both end up as the same text ignoring
                    // case, so they compare equal.
                    if (!ls.Contains(":"))
                    {
                        ls = "ns0000:" + ls;
                    }

                    if (!rs.Contains(":"))
                    {
                        rs = "ns0000:" + rs;
                    }

                    return new Value(string.Equals(ls, rs, StringComparison.OrdinalIgnoreCase));
                }

                // Mixed types differ here: Int32 3 against string "3" returns false.
                return new Value(lv.Content.Equals(rv.Content));
            }
            else
            {
                return new Value(false);
            }
        }
    }
}
