/*
 * Small string helpers: one joins the first two pieces of a split string, and the others count
 * display width, one column for half-width characters and two for everything else.
 */
using System;

namespace VALLANOR.V4DriverCommonLib.Util
{
    /// <summary>  Utility methods for working with strings. 
    /// </summary>
    public class StringUtils
    {
        public static string SplitAndConcatenate(string message, string[] delimiters, string connector)
        {
            // Needs at least one non-empty piece, or array[0] throws IndexOutOfRangeException;
            // pieces past the second are dropped, so "a:b:c" with ":" and "-" gives "a-b", and "a"
            // gives "a-".
            string[] array = message.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            string newStr = array[0] + connector;
            if (array.Length > 1)
            {
                newStr += array[1];
            }
            return newStr;
        }
        public enum CharType
        {
            CHARTYPE_UNKNOWN = -1,
            CHARTYPE_NULL = 0,
            CHARTYPE_HALFWIDTH_ALPHANUMERIC = 1,
            CHARTYPE_HALFWIDTH_KANA = 2,
            CHARTYPE_FULLWIDTH = 3,
            CHARTYPE_SURROGATE_UPPER = 4,
            CHARTYPE_SURROGATE_LOWER = 5
        }
        public static CharType GetCharType(char c)
        {
            // NULL 文字
            if (c == 0) return CharType.CHARTYPE_NULL;
            // 半角英数+記号
            if (0x20 <= c && c <= 0x7e) return CharType.CHARTYPE_HALFWIDTH_ALPHANUMERIC;
            // 半角カナ
            if (0xFF61 <= c && c <= 0xFF9F) return CharType.CHARTYPE_HALFWIDTH_KANA;
            // サロゲート上位文字
            if (0xD800 <= c && c <= 0xDBFF) return CharType.CHARTYPE_SURROGATE_UPPER;
            // サロゲート下位文字
            if (0xDC00 <= c && c <= 0xDFFF) return CharType.CHARTYPE_SURROGATE_LOWER;
            // Every other code unit, including control characters 0x01–0x1F, 0x7F and non-ASCII
            // letters outside the half-width kana block, lands here and counts as two columns.
            return CharType.CHARTYPE_FULLWIDTH;
        }

        public static int GetFullHalfWidthCount(string s)
        {
            // For "Aｱ漢" the sum is 1 + 1 + 2 = 4; counting stops at the first NUL character, so
            // "ab\0cd" gives 2.
            int resultLength = 0;
            int i = 0;
            while (i < s.Length)
            {
                switch (GetCharType(s[i]))
                {
                case CharType.CHARTYPE_NULL:
                    // NULL 文字で打ち切る
                    return resultLength;
                case CharType.CHARTYPE_HALFWIDTH_ALPHANUMERIC:
                case CharType.CHARTYPE_HALFWIDTH_KANA:
                    resultLength += 1;
                    break;
                case CharType.CHARTYPE_FULLWIDTH:
                    resultLength += 2;
                    break;
                // The extra i++ steps over the low surrogate so the pair is not counted a second
                // time.
                case CharType.CHARTYPE_SURROGATE_UPPER:
                    // 次の文字がLOWERなら2byte文字。それ以外なら1byte文字として数える
                    {
                        if (i + 1 < s.Length && GetCharType(s[i + 1]) == CharType.CHARTYPE_SURROGATE_LOWER)
                        {
                            resultLength += 2;
                            i++;
                        }
                        else
                        {
                            resultLength += 1;
                        }
                    }
                    break;
                // Reached only by a low surrogate with no high surrogate just before it, since
                // paired ones are skipped above.
                case CharType.CHARTYPE_SURROGATE_LOWER:
                    // ここに来ることはない
                    resultLength += 1;
                    break;
                default:
                    return resultLength;
                }
                i++;
            }
            return resultLength;
        }
    }
}
