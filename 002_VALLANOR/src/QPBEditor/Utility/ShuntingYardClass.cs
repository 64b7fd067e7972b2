/*
 * Turns a token sequence into an Expression tree with the shunting-yard method. Operands go onto
 * one stack and operators wait on another until an operator of equal or lower precedence, a
 * closing parenthesis or the end of input pops them; each pop builds a binary node from the top
 * two operands. Both stacks are instance fields that are never cleared, so one instance parses one
 * expression.
 */
using System;
using System.Collections.Generic;

namespace QPBEditor.Utility {
  class ShuntingYardClass {
    public const string EQUALS = "==";
    public const string NOT_EQUALS = "!=";
    public const string BOOLEAN_AND = "&&";
    public const string BOOLEAN_OR = "||";
    public const string LESS_THAN = "<";
    public const string GREATER_THAN = ">";
    public const string LESS_THAN_OR_EQUAL = "<=";
    public const string GREATER_THAN_OR_EQUAL = ">=";
    public const string LEFT_PAREN = "(";
    public const string RIGHT_PAREN = ")";
    public const string SINGLE_QUOTE = "'";
    public const string DOUBLE_QUOTE = "\"";

    Stack<string> operators = new Stack<string>();
    Stack<Expression> operands = new Stack<Expression>();

    public bool isOperator(string token) {
      return token == EQUALS ||
        token == NOT_EQUALS ||
        token == BOOLEAN_AND ||
        token == BOOLEAN_OR ||
        token == LESS_THAN ||
        token == GREATER_THAN ||
        token == LESS_THAN_OR_EQUAL ||
        token == GREATER_THAN_OR_EQUAL;
    }

    /// <summary>
    /// Lower numbers bind looser. Popping on equal precedence makes operators left-associative: a
    /// == b != c becomes (a == b) != c. Example: a || b &amp;&amp; c keeps || waiting, so
    /// &amp;&amp; is built first, giving a || (b &amp;&amp; c).
    /// </summary>
    public int getPrecedence(string token) {
      if (token == BOOLEAN_OR) {
        return 1;
      }
      else if (token == BOOLEAN_AND) {
        return 2;
      }
      else if (token == EQUALS ||
               token == NOT_EQUALS) {
        return 3;
      }
      else if (token == LESS_THAN ||
               token == LESS_THAN_OR_EQUAL ||
               token == GREATER_THAN ||
               token == GREATER_THAN_OR_EQUAL) {
        return 4;
      }
      else {
        throw new Exception("Invalid getPrecedence for token " + token);
      }
    }

    /// <summary>
    /// Right comes off first because the stack is last-in-first-out, so a &lt; b yields LessThan(a,
    /// b) with operands in source order.
    /// </summary>
    void makeNonValueExpression(string op) {
      if (op == EQUALS) {
        Expression right = operands.Pop();
        Expression left = operands.Pop();
        operands.Push(new EqualsExpression(left, right));
      }
      else if (op == NOT_EQUALS) {
        Expression right = operands.Pop();
        Expression left = operands.Pop();
        operands.Push(new NotEqualsExpression(left, right));
      }
      else if (op == BOOLEAN_AND) {
        Expression right = operands.Pop();
        Expression left = operands.Pop();
        operands.Push(new AndExpression(left, right));
      }
      else if (op == BOOLEAN_OR) {
        Expression right = operands.Pop();
        Expression left = operands.Pop();
        operands.Push(new OrExpression(left, right));
      }
      else if (op == LESS_THAN) {
        Expression right = operands.Pop();
        Expression left = operands.Pop();
        operands.Push(new LessThanExpression(left, right));
      }
      else if (op == LESS_THAN_OR_EQUAL) {
        Expression right = operands.Pop();
        Expression left = operands.Pop();
        operands.Push(new LessThanOrEqualsExpression(left, right));
      }
      else if (op == GREATER_THAN) {
        Expression right = operands.Pop();
        Expression left = operands.Pop();
        operands.Push(new GreaterThanExpression(left, right));
      }
      else if (op == GREATER_THAN_OR_EQUAL) {
        Expression right = operands.Pop();
        Expression left = operands.Pop();
        operands.Push(new GreaterThanOrEqualsExpression(left, right));
      }
    }

    public Expression MakeParseTree(string input, List<FeatureValue> featureTokenList = null) {
      Lexer lx = new Lexer();
      IEnumerable<string> tokens = lx.Tokenize(input);
      return MakeParseTree(tokens, featureTokenList);
    }

    public Expression MakeParseTree(IEnumerable<string> tokens, List<FeatureValue> featureTokenList = null) {
      int value;
      foreach (string token in tokens) {
        if (isOperator(token) == false &&
            token != LEFT_PAREN &&
            token != RIGHT_PAREN) {
          // Operand kinds: a token starting with a single quote is a string with its first and
          // last characters dropped ('abc' gives abc); an integer token becomes an int Value;
          // anything else is a feature name.
          if (token[0] == '\'') {
            string content = token.Substring(1, token.Length - 2);
            operands.Push(new Value(content));
          }
          else {
            if (int.TryParse(token, out value)) {
              operands.Push(new Value(value));
            }
            else {
              FeatureValue fv = new FeatureValue(token);
              // Lets the caller collect every feature name met, in token order.
              if (featureTokenList != null) {
                featureTokenList.Add(fv);
              }
              operands.Push(fv);
            }
          }
        }
        else {
          if (token == LEFT_PAREN) {
            operators.Push(LEFT_PAREN);
          }
          else if (token == RIGHT_PAREN) {
            // Reduces everything back to the nearest opening parenthesis, then discards it; a
            // closing parenthesis without one empties the stack and Peek throws
            // InvalidOperationException.
            while (operators.Peek() != LEFT_PAREN) {
              makeNonValueExpression(operators.Peek());
              operators.Pop();
            }
            if (operators.Peek() == LEFT_PAREN) {
              operators.Pop();
            }
          }
          else {
            while (operators.Count > 0 &&
                   operators.Peek() != LEFT_PAREN &&
                   getPrecedence(operators.Peek()) >= getPrecedence(token)) {
              string op = operators.Pop();
              makeNonValueExpression(op);
            }
            operators.Push(token);
          }
        }
      }
      // An unclosed opening parenthesis is detected here, since nothing else removes it.
      while (operators.Count > 0) {
        if (operators.Peek() == LEFT_PAREN) {
          throw new Exception("Too many parentheses");
        }
        string op = operators.Pop();
        makeNonValueExpression(op);
      }
      // The finished tree is the top operand; empty input makes Peek throw, and with extra
      // operands, as in a b, the last one is returned.
      return operands.Peek();
    }
  }
}
