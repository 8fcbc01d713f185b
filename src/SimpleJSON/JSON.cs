/*
 * Parses JSON by recursive descent, with one position shared by reference across all helpers.
 * Parse calls ParseValue, which chooses by the next character: '{' builds a JSONClass from key and
 * value pairs, '[' builds a JSONArray, and '"' reads a string through ParseString. Anything else
 * is read as a bare token and must be true, false, null or a number, but it is kept as its text.
 * Whitespace is skipped before each piece, and any text left after the value throws.
 */
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// Parses JSON text into nodes: objects into JSONClass, arrays into JSONArray, and strings,
    /// numbers, true, false and null into JSONData. Text that is not JSON throws.
    /// </summary>
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            int i = 0;
            JSONNode node = ParseValue(aJSON, ref i);
            SkipSpace(aJSON, ref i);
            // Text left after the value is rejected: "1 2" throws at index 2.
            if (i < aJSON.Length)
                throw new Exception("JSON: unexpected '" + aJSON[i] + "' at " + i);
            return node;
        }

        private static void SkipSpace(string aJSON, ref int i)
        {
            while (i < aJSON.Length && char.IsWhiteSpace(aJSON[i]))
                i++;
        }

        private static void Expect(string aJSON, ref int i, char aChar)
        {
            SkipSpace(aJSON, ref i);
            if (i >= aJSON.Length || aJSON[i] != aChar)
                throw new Exception("JSON: '" + aChar + "' expected at " + i);
            i++;
        }

        private static bool Next(string aJSON, ref int i, char aChar)
        {
            SkipSpace(aJSON, ref i);
            if (i < aJSON.Length && aJSON[i] == aChar)
            {
                i++;
                return true;
            }
            return false;
        }

        private static JSONNode ParseValue(string aJSON, ref int i)
        {
            SkipSpace(aJSON, ref i);
            if (Next(aJSON, ref i, '{'))
            {
                JSONClass node = new JSONClass();
                // An empty object returns at once. Otherwise a key must follow, and "{,}" throws
                // when ParseString expects a quote.
                if (Next(aJSON, ref i, '}'))
                    return node;
                do
                {
                    SkipSpace(aJSON, ref i);
                    string key = ParseString(aJSON, ref i);
                    Expect(aJSON, ref i, ':');
                    // The key goes through JSONClass.Add, which assigns, so a repeated key keeps
                    // its last value.
                    node.Add(key, ParseValue(aJSON, ref i));
                } while (Next(aJSON, ref i, ','));
                Expect(aJSON, ref i, '}');
                return node;
            }
            if (Next(aJSON, ref i, '['))
            {
                JSONArray node = new JSONArray();
                if (Next(aJSON, ref i, ']'))
                    return node;
                do
                {
                    node.Add(null, ParseValue(aJSON, ref i));
                } while (Next(aJSON, ref i, ','));
                Expect(aJSON, ref i, ']');
                return node;
            }
            if (i < aJSON.Length && aJSON[i] == '"')
                return new JSONData(ParseString(aJSON, ref i));
            int start = i;
            // Letters are part of the token, so a word such as "nul" is read whole and then
            // rejected. A bad character gives an empty token and throws "value expected".
            while (i < aJSON.Length && "+-.0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ".IndexOf(aJSON[i]) >= 0)
                i++;
            string token = aJSON.Substring(start, i - start);
            double number;
            if (token != "true" && token != "false" && token != "null" && !double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                throw new Exception("JSON: value expected at " + start);
            // Numbers keep their written form: "1e5" stays "1e5" and is not normalised.
            return new JSONData(token);
        }

        private static string ParseString(string aJSON, ref int i)
        {
            Expect(aJSON, ref i, '"');
            StringBuilder result = new StringBuilder();
            // A string with no closing quote runs to the end of the text and then throws in
            // Expect.
            while (i < aJSON.Length && aJSON[i] != '"')
            {
                char c = aJSON[i++];
                if (c == '\\' && i < aJSON.Length)
                {
                    c = aJSON[i++];
                    // Escapes not listed, such as \" \\ and \/, keep the character itself.
                    switch (c)
                    {
                        case 'b': c = '\b'; break;
                        case 'f': c = '\f'; break;
                        case 'n': c = '\n'; break;
                        case 'r': c = '\r'; break;
                        case 't': c = '\t'; break;
                        case 'u':
                            c = (char)int.Parse(aJSON.Substring(i, 4), NumberStyles.HexNumber);
                            i += 4;
                            break;
                    }
                }
                result.Append(c);
            }
            Expect(aJSON, ref i, '"');
            return result.ToString();
        }
    }
}
