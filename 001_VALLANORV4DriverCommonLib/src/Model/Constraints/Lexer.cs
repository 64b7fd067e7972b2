using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace VALLANOR.V4DriverCommonLib.Model.Constraints
{
    /// <summary>
    /// Lexer parses input into tokens.
    /// Tokens are: literals, names, ==, !=, &&, ||, <, >, <=, >=, ( and ).
    /// Tokens are defined below and assembled into a single regular expression,
    /// which must have the alternatives for each token separated by the OR operator
    /// and grouped using parentheses.
    /// Tokenize uses the regular expression to evaluate the input,
    /// break it into tokens, and return as a List.
    /// </summary>
    internal class Lexer
    {
        // It would be nice if these regular expressions could be an input parameter
        // instead of hard-coded, but that would make the regular expression more complicated,
        // and more error prone.  Keep this simple for now.
        //will handle a string like 'Auto' or with no quotes amd hent '_' or ':'
        public const string LITERAL_STRING_REGEX = "'[A-Za-z0-9:\\s_]*'";
        // handles a string like Auto or Letter, also with _ or :
        public const string NONLITERAL_STRING_REGEX = "[A-Za-z0-9:_]+";
        public const string EQUALS_REGEX = "==";
        public const string NOT_EQUALS_REGEX = "!=";
        public const string LESS_THAN_REGEX = "<";
        public const string GREATER_THAN_REGEX = ">";
        public const string LE_REGEX = "<=";
        public const string GE_REGEX = ">=";
        public const string AND_REGEX = "&&";
        public const string OR_REGEX = "\\|\\|";
        public const string LEFT_PAREN_REGEX = "\\(";
        public const string RIGHT_PAREN_REGEX = "\\)";

        private List<String> tokenDefinitions;
        /// <summary>
        /// Shared by every caller and set only by Initialize.
        /// </summary>
        private static Regex _Regex;

        /// <summary>
        /// 只创建一次正则表达式对象，避免每次调用都重新构造Regex，导致效率低下。
        /// 在使用时需要调用Initialize()进行初始化，只需要调用一次。
        /// </summary>
        public static void Initialize()
        {
            // Alternatives are tried in order and the first match wins. Quoted literals come
            // before bare names so a literal keeps its quotes. <= and >= come before < and >,
            // otherwise "<=" would give "<" and drop the "=". Tokenize throws
            // NullReferenceException until this has run.
            _Regex = new Regex(LITERAL_STRING_REGEX + "|" +
                               NONLITERAL_STRING_REGEX + "|" +
                               EQUALS_REGEX + "|" +
                               NOT_EQUALS_REGEX + "|" +
                               AND_REGEX + "|" +
                               OR_REGEX + "|" +
                               LEFT_PAREN_REGEX + "|" +
                               RIGHT_PAREN_REGEX + "|" +
                               LE_REGEX + "|" +
                               GE_REGEX + "|" +
                               LESS_THAN_REGEX + "|" +
                               GREATER_THAN_REGEX);
        }

        /// <summary>
        /// Constructor to create a new lexer with the combined token definition.
        /// </summary>
        public Lexer()
        {
            tokenDefinitions = new List<string>();
            tokenDefinitions.Add(LITERAL_STRING_REGEX + "|" +
                               NONLITERAL_STRING_REGEX + "|" +
                               EQUALS_REGEX + "|" +
                               NOT_EQUALS_REGEX + "|" +
                               AND_REGEX + "|" +
                               OR_REGEX + "|" +
                               LEFT_PAREN_REGEX + "|" +
                               RIGHT_PAREN_REGEX + "|" +
                               LE_REGEX + "|" +
                               GE_REGEX + "|" +
                               LESS_THAN_REGEX + "|" +
                               GREATER_THAN_REGEX);
        }

        /// <summary>
        /// Evaluate Regular Expression.
        /// </summary>
        /// <param name="source">Input string.</param>
        /// <returns>List of tokens</returns>
        public static IEnumerable<string> Tokenize(string source)
        {
            // A null source throws NullReferenceException; an empty one returns an empty list.
            int position = 0;
            List<String> tokens = new List<String>();
            while (position < source.Length)
            {
                Boolean matched = false;
                // Match searches forward from position, so characters no token matches are skipped
                // silently. These include spaces, '.', '-' and a lone '=', so "1.5" yields "1" and
                // "5", and "a = b" yields "a" and "b".
                Match match = _Regex.Match(source, position);
                if (match.Success)
                {
                    // No alternative can match an empty string. This check still stops the loop if
                    // position would not advance.
                    if (match.Length == 0)
                    {
                        break;
                    }

                    position = match.Index + match.Length;
                    tokens.Add(source.Substring(match.Index, match.Length));
                    matched = true;
                }

                // no more tokens
                if (!matched)
                {
                    break;
                }
            }

            return tokens;
        }
    }
}
