/*
 * Parses text into an Expression tree with a fresh parser each call.
 */
namespace QPBEditor.Utility {
  public class ExpressionBuilder {
    public static Expression MakeExpression(string expression) {
      return new ShuntingYardClass().MakeParseTree(expression);
    }
  }
}
