/*
 * Computes the logical AND of two sub-expressions, evaluating Right only when Left yields a true
 * Value; a side that is not a Value gives false.
 */
namespace VALLANOR.V4DriverCommonLib.Model.Constraints
{
    internal class AndExpression : BinaryExpression
    {
        public AndExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        public override Expression Evaluate(IValueProvider context)
        {
            Expression leftExpr = Left.Evaluate(context);
            bool result = false;

            // A Content that is not bool throws InvalidCastException here; EvaluateAsBoolean turns
            // that into false.
            if ((leftExpr is Value) && (bool)(leftExpr as Value).Content)
            {
                Expression rightExpr = Right.Evaluate(context);
                if ((rightExpr is Value) && (bool)(rightExpr as Value).Content)
                {
                    result = true;
                }
            }
            return new Value(result);
        }
    }
}
