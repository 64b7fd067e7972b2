using System;

namespace VALLANOR.V4DriverCommonLib.Model.Constraints
{
    /// <summary>
    /// Represents boolean negation.
    /// Evaluate argument passed in constructor.
    /// If result is Value and it's content is Boolean, 
    /// return Boolean.Not that value.
    /// Otherwise return false.
    /// Used one side of the expression tree when an 
    /// instance of a Prohibited constraint is found.
    /// </summary>
    internal class NotExpression : UnaryExpression
    {
        /// <summary>
        /// Save argument.
        /// </summary>
        /// <param name="arg"></param>
        public NotExpression(Expression arg)
            : base(arg)
        {
        }

        /// <summary>
        /// Negate the value of the argument.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Expression Evaluate(IValueProvider context)
        {
            Expression argValue = Arg.Evaluate(context);
            // A result that is not a Value gives false rather than true, so Not of an unresolved
            // operand never holds. A Content that is not bool throws InvalidCastException.
            if (argValue is Value)
            {
                //Return Notted Boolean values; all other argValues eval to false
                return new Value(!((bool)((argValue as Value).Content)));
            }
            return new Value(false);
        }
    }
}
