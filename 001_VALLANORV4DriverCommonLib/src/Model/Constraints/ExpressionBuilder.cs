namespace VALLANOR.V4DriverCommonLib.Model.Constraints
{
    /// <summary>
    /// Utility to build an Expression.
    /// </summary>
    public class ExpressionBuilder
    {
        /// <summary>
        /// Make an "Expression" given an Expression string.
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static Expression MakeExpression(string expression)
        {
            // Creates a fresh ShuntingYardClass on each call, since its stacks keep state.
            // Lexer.Initialize must already have run.
            return new ShuntingYardClass().MakeParseTree(expression, null);
        }
    }
}
