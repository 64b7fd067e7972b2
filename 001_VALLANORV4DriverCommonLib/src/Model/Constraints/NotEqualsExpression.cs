/*
 * Returns the negation of the equality rule in EqualsExpression: strings are compared
 * case-insensitively after prefixing names that lack a colon, and other contents use object
 * Equals.
 */
using System;
using System.Linq;

namespace VALLANOR.V4DriverCommonLib.Model.Constraints
{
    /// <summary>
    /// Represents an inequality check.
    /// </summary>
    internal class NotEqualsExpression : BinaryExpression
    {
        /// <summary>
        /// Client supplies both sides of the inequality check.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        public NotEqualsExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        /// <summary>
        /// Inequality check.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Expression Evaluate(IValueProvider context)
        {
            Expression leftExpr = Left.Evaluate(context);
            Expression rightExpr = Right.Evaluate(context);

            // Unlike EqualsExpression, results are cast directly, so a side that does not evaluate
            // to a Value throws InvalidCastException instead of producing false; EvaluateAsBoolean
            // catches that and yields false.
            Value l = (Value)leftExpr;
            Value r = (Value)rightExpr;

            if (l.Content.GetType() == typeof(string) 
                && r.Content.GetType() == typeof(string))
            {
                string ls = l.Content.ToString();
                string rs = r.Content.ToString();

                // So 'Letter' != ns0000:letter evaluates to false.
                if (!ls.Contains(":"))
                {
                    ls = "ns0000:" + ls;
                }

                if (!rs.Contains(":"))
                {
                    rs = "ns0000:" + rs;
                }

                return new Value(!string.Equals(ls, rs, StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                // Int32 2 against Int32 3 gives true.
                return new Value(!l.Content.Equals(r.Content));
            }
        }
    }
}
