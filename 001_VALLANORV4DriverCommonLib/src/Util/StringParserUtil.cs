/*
 * Splits delimited text into lists of items or key/value pairs; the shorter overloads only fill in
 * defaults (trim on, a space as item separator, newline and '=' for pairs) and call the full
 * versions. Both full versions return null, not an empty list, when no item or pair is found, so
 * callers must check for null.
 */
using System;
using System.Collections.Generic;

namespace VALLANOR.V4DriverCommonLib.Util
{
    static class StringParserUtil
    {
        public static List<string> ParseStringToList(string input, string separator, bool trim)
        {
            List<string> items = null;
            // Empty pieces are removed before trimming, so a whitespace-only piece survives as an
            // empty string: "a, ,b" split on "," gives "a", "", "b".
            string[] splitResult = input.Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string str in splitResult)
            {
                if (items == null)
                {
                    items = new List<string>();
                }

                string item = trim ? str.Trim() : str;
                items.Add(item);
            }

            return items;
        }

        public static List<string> ParseStringToList(string input, string separator)
        {
            return ParseStringToList(input, separator, true);
        }

        public static List<string> ParseStringToList(string input)
        {
            return ParseStringToList(input, " ", true);
        }

        public static List<KeyValuePair<string, string>> ParseKeyValuePairList(string input,
            string lineSeparator, string keyValueSeparator, bool trimKeys, bool trimValues)
        {
            List<KeyValuePair<string, string>> items = null;
            string[] lines = input.Split(new string[] { lineSeparator }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string line in lines)
            {
                if (line.Trim() == string.Empty) continue;

                // No split count is given and empty pieces are dropped, so "a=b=c" yields key a
                // and value b with c discarded, while "=x" leaves one piece and the line is
                // skipped.
                string[] keyValueArray = line.Split(new string[] { keyValueSeparator },
                    StringSplitOptions.RemoveEmptyEntries);

                if (keyValueArray.Length >= 2)
                {
                    if (items == null)
                    {
                        items = new List<KeyValuePair<string, string>>();
                    }

                    string key = trimKeys ? keyValueArray[0].Trim() : keyValueArray[0];
                    string value = trimValues ? keyValueArray[1].Trim() : keyValueArray[1];
                    // Pairs are appended in input order, and duplicate keys are kept.
                    items.Add(new KeyValuePair<string, string>(key, value));
                }
            }

            return items;
        }

        public static List<KeyValuePair<string, string>> ParseKeyValuePairList(string input,
            string lineSeparator, string keyValueSeparator)
        {
            return ParseKeyValuePairList(input, lineSeparator, keyValueSeparator, true, true);
        }

        public static List<KeyValuePair<string, string>> ParseKeyValuePairList(string input)
        {
            // With "\n" as the line separator, a trailing "\r" from Windows line endings is
            // removed by the value trim.
            return ParseKeyValuePairList(input, "\n", "=", true, true);
        }
    }
}
