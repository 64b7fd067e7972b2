namespace VALLANOR.V4DriverCommonLib.Model.Constraints
{
    /// <summary>
    /// Represents an Or expression.
    /// </summary>
    internal class OrExpression : BinaryExpression
    {
        /// <summary>
        /// Client supplies both sides.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        public OrExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        /// <summary>
        /// If left expression does not return false, 
        /// return true. Otherwise, return the value 
        /// of the right expression.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Expression Evaluate(IValueProvider context)
        {
            bool res = false;
            Expression leftExpr = Left.Evaluate(context);
            // A left side that is not a Value makes the whole Or false, whatever the right gives.
            // A true left skips the right. A false left gives true unless the right is a false
            // Value, so a non-Value right counts as true.
            if (leftExpr is Value)
            {
                res = true;
                if (!(bool)((leftExpr as Value).Content))
                {
                    Expression rightExpr = Right.Evaluate(context);
                    if ((rightExpr is Value) && (!(bool)((rightExpr as Value).Content)))
                    {
                        res = false;
                    }
                }
            }

            return new Value(res);
        }
    }
}
