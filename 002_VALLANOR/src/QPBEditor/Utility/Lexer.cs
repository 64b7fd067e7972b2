/*
 * Splits a constraint condition into string tokens: quoted literals, bare names and numbers,
 * comparison and logical operators, and parentheses. Tokenize repeatedly searches one combined
 * regular expression from the current position, appends each match and resumes right after it,
 * stopping at the end of input or when nothing further matches.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace QPBEditor.Utility
{
    class Lexer
    {
        public const string LITERAL_STRING_REGEX = @"'[A-Za-z0-9:\s_]*'";
        public const string NONLITERAL_STRING_REGEX = @"[A-Za-z0-9:_]+";
        public const string EQUALS_REGEX = @"==";
        public const string NOT_EQUALS_REGEX = @"!=";
        public const string LESS_THAN_REGEX = @"<";
        public const string GREATER_THAN_REGEX = @">";
        public const string LE_REGEX = @"<=";
        public const string GE_REGEX = @">=";
        public const string AND_REGEX = @"&&";
        public const string OR_REGEX = @"\|\|";
        public const string LEFT_PAREN_REGEX = @"\(";
        public const string RIGHT_PAREN_REGEX = @"\)";

        private List<String> tokenDefinitions;

        public Lexer()
        {
            this.tokenDefinitions = new List<string>();
            // Alternation tries alternatives left to right at a position, so <= and >= are listed
            // before < and >; at "a<=b" the token is "<=" rather than "<" with the "=" skipped.
            // Literals come first, so "'On Off'" stays one token, quotes included.
            this.tokenDefinitions.Add(LITERAL_STRING_REGEX + "|" + NONLITERAL_STRING_REGEX + "|" +
                    EQUALS_REGEX + "|" + NOT_EQUALS_REGEX + "|" + AND_REGEX + "|" + OR_REGEX + "|" +
                    LEFT_PAREN_REGEX + "|" + RIGHT_PAREN_REGEX + "|" +
                    LE_REGEX + "|" + GE_REGEX + "|" + LESS_THAN_REGEX + "|" + GREATER_THAN_REGEX);
        }

        // Returns the tokens from the source to be used to build an expression.
        public IEnumerable<String> Tokenize(string source)
        {
            int keepLooking = 0;
            List<string> tokens = new List<string>();
            while (keepLooking < source.Length)
            {
                Boolean matched = false;
                foreach (String tokenDef in this.tokenDefinitions)
                {
                    Regex r = new Regex(tokenDef);
                    // Match searches forward from keepLooking, so characters no alternative
                    // accepts, such as spaces or ".", are skipped silently: "1.5" yields "1" and
                    // "5".
                    Match match = r.Match(source, keepLooking);
                    if (match.Success)
                    {
                        if (match.Length == 0)
                        {
                            break;
                        }
                        keepLooking = match.Index + match.Length;
                        tokens.Add(source.Substring(match.Index, match.Length));
                        matched = true;
                        break;
                    }
                }
                if (!matched)
                {
                    break;
                }

            }
            return tokens;
        }
    }
}
