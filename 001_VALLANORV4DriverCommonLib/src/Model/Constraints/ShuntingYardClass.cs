using System;
using System.Collections.Generic;

namespace VALLANOR.V4DriverCommonLib.Model.Constraints
{
    /// <summary>
    /// Build trees of expressions like Equal, NotEqual, and, or, LessThan, ...
    /// </summary>
    internal class ShuntingYardClass
    {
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

        // Keeps an item for each operator that is currently
        // on the operator stack.
        private Stack<String> operators = new Stack<String>();

        // Add a value expression object for each operand found 
        // in input string.
        private Stack<Expression> operands = new Stack<Expression>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public ShuntingYardClass()
        {
        }

        /// <summary>
        /// Does token represent an operator?
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public bool isOperator(string token)
        {
            return (token == EQUALS) ||
                (token == NOT_EQUALS) ||
                (token == BOOLEAN_AND) ||
                (token == BOOLEAN_OR) ||
                (token == LESS_THAN) ||
                (token == GREATER_THAN) ||
                (token == LESS_THAN_OR_EQUAL) ||
                (token == GREATER_THAN_OR_EQUAL);
        }

        /// <summary>
        /// Return the precedence of the token.
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public int getPrecedence(string token)
        {
            // Higher binds tighter: comparisons 4, == and != 3, && 2, || 1. So a == b && c < 3 ||
            // d parses as ((a == b) && (c < 3)) || d. Any other token throws.
            if (token == BOOLEAN_OR)
            {
                return 1;
            }

            if (token == BOOLEAN_AND)
            {
                return 2;
            }

            if ((token == EQUALS) || (token == NOT_EQUALS))
            {
                return 3;
            }

            if ((token == LESS_THAN) || (token == LESS_THAN_OR_EQUAL) || (token == GREATER_THAN) || (token == GREATER_THAN_OR_EQUAL))
            {
                return 4;
            }

            throw new Exception("Invalid getPrecedence for token " + token);
        }

        /// <summary>
        /// Pop two Expressions from operand stack and 
        /// push an Expression representing the operation.
        /// </summary>
        /// <param name="op"></param>
        private void makeNonValueExpression(string op)
        {
            // The right operand is on top of the stack, so it is popped first; swapping op1 and
            // op2 would reverse every comparison. Too few operands throws
            // InvalidOperationException from Pop. An operator not listed adds nothing, but only
            // tokens isOperator accepts reach here.
            if (op == EQUALS)
            {
                Expression op2 = operands.Pop();
                Expression op1 = operands.Pop();
                operands.Push(new EqualsExpression(op1, op2));
                return;
            }

            if (op == NOT_EQUALS)
            {
                Expression op2 = operands.Pop();
                Expression op1 = operands.Pop();
                operands.Push(new NotEqualsExpression(op1, op2));
                return;
            }

            if (op == BOOLEAN_AND)
            {
                Expression op2 = operands.Pop();
                Expression op1 = operands.Pop();
                operands.Push(new AndExpression(op1, op2));
                return;
            }

            if (op == BOOLEAN_OR)
            {
                Expression op2 = operands.Pop();
                Expression op1 = operands.Pop();
                operands.Push(new OrExpression(op1, op2));
                return;
            }

            if (op == LESS_THAN)
            {
                Expression op2 = operands.Pop();
                Expression op1 = operands.Pop();
                operands.Push(new LessThanExpression(op1, op2));
                return;
            }

            if (op == LESS_THAN_OR_EQUAL)
            {
                Expression op2 = operands.Pop();
                Expression op1 = operands.Pop();
                operands.Push(new LessThanOrEqualsExpression(op1, op2));
                return;
            }
            if (op == GREATER_THAN)
            {
                Expression op2 = operands.Pop();
                Expression op1 = operands.Pop();
                operands.Push(new GreaterThanExpression(op1, op2));
                return;
            }

            if (op == GREATER_THAN_OR_EQUAL)
            {
                Expression op2 = operands.Pop();
                Expression op1 = operands.Pop();
                operands.Push(new GreaterThanOrEqualsExpression(op1, op2));
                return;
            }
        }

        /// <summary>
        /// 把输入的字符串表达式转换为表达树。
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public Expression MakeParseTree(string input, List<FeatureValue> featureTokenList = null)
        {
            return MakeParseTree(Lexer.Tokenize(input), featureTokenList);
        }

        /// <summary>
        /// 拿到字符串表达式的序列后，将其表达成表达树。
        /// 转换之后，操作符没了，在转换过程中去掉了，表达树是操作数Expression组成的。
        /// Iterate over list.
        /// If token is operator....
        /// If token is left paren, push in operator stack...
        /// If token is right paren...
        /// pop operators and create new expressions until you are inside parens...
        /// else when the token is a normal token (NonValue, Literal, etc.)
        /// push an expression onto the stack.
        /// after everything has been processes pop any items left in the operator stack...
        /// when the operator stack is empty you will be left with one remainging operand which
        /// is the parsed tree!
        /// </summary>
        /// <param name="tokens"></param>
        /// <returns></returns>
        public Expression MakeParseTree(IEnumerable<string> tokens, List<FeatureValue> featureTokenList = null)
        {
            // The stacks are instance fields and are never cleared, so use a new instance for each
            // expression, as ExpressionBuilder does. Leftovers from an earlier parse would stay
            // underneath and could be combined with new operands.
            int val;
            foreach (string s in tokens)
            {
                // isOperator does not count parentheses, so they are excluded here explicitly.
                if (!this.isOperator(s) && s != LEFT_PAREN && s != RIGHT_PAREN)
                {
                    // A token starting with a quote is a literal, and its first and last
                    // characters are dropped. 'Letter' becomes the string Letter, and '' becomes
                    // the empty string.
                    if (s[0] == '\'')
                    {
                        string x = s.Substring(1, s.Length - 2);
                        operands.Push(new Value(x));
                    }
                    else if (int.TryParse(s, out val))
                    {
                        // Whole numbers become int Values for the numeric comparisons, while '10'
                        // in quotes stays a string. Digits beyond int range fail TryParse and fall
                        // through to a FeatureValue.
                        operands.Push(new Value(val));
                    }
                    else
                    {
                        // Any other bare word, including prefixed names such as ns0000:Letter, is
                        // a feature name resolved from the context at evaluation time. When
                        // featureTokenList is given, it receives every occurrence in order,
                        // repeats included.
                        var fve = new FeatureValue(s);
                        if (featureTokenList != null)
                        {
                            featureTokenList.Add(fve);
                        }
                        operands.Push(fve);
                    }
                }
                else if (s == LEFT_PAREN)
                {
                    this.operators.Push(LEFT_PAREN);
                }
                else if (s == RIGHT_PAREN)
                {
                    // A ')' without a matching '(' empties the stack, and Peek then throws
                    // InvalidOperationException.
                    while (operators.Peek() != LEFT_PAREN)
                    {
                        makeNonValueExpression(operators.Peek());
                        operators.Pop();
                    }
                    if (operators.Peek() == LEFT_PAREN)
                    {
                        operators.Pop();
                    }
                }
                else
                {
                    // while there is stuff to pop off that isn't the left paren
                    // and its precedence is greater, pop it off.
                    while (operators.Count != 0 && operators.Peek() != LEFT_PAREN &&
                        getPrecedence(operators.Peek()) >= getPrecedence(s))
                    {
                        // The >= test also pops operators of equal precedence, which makes them
                        // left-associative: a && b && c builds (a && b) && c.
                        makeNonValueExpression(operators.Pop());
                    }

                    // push s onto operator stack
                    operators.Push(s);
                }
            }   // while more tokens

            // Remaining operators are applied in stack order. A '(' still here was never closed.
            while (operators.Count > 0)
            {
                if (operators.Peek() == LEFT_PAREN)
                {
                    throw new Exception("Too many parentheses");
                }

                makeNonValueExpression(operators.Pop());
            }

            // Empty input leaves no operand, and Peek throws InvalidOperationException. Operands
            // with no operator between them, as in "a b", are not rejected: the last one is
            // returned and the rest are ignored.
            return operands.Peek();
        }
    }
}
