// Completes the SimpleJSON that the game carries: the parser.
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON{
/// <summary>
/// Parses JSON text into JSONClass, JSONArray and JSONData nodes. Malformed text throws a
/// FormatException that says what is wrong and where.
/// </summary>
public static class JSON
{
    /// <summary>
    /// Reads one value, then requires that only whitespace follow it: "1 2" fails with "unexpected
    /// '2' at 2".
    /// </summary>
    public static JSONNode Parse(string aJSON)
    {
        int i = 0;
        JSONNode node = ParseValue(aJSON, ref i);
        SkipSpace(aJSON, ref i);
        if (i < aJSON.Length)
            throw Error("unexpected '" + aJSON[i] + "'", i);
        return node;
    }

    /// <summary>
    /// On return i is just past the value, and callers go on from there.
    /// </summary>
    static JSONNode ParseValue(string s, ref int i)
    {
        SkipSpace(s, ref i);
        if (i >= s.Length)
            throw Error("unexpected end of text", i);
        char c = s[i];
        if (c == '"')
            return new JSONData(ParseString(s, ref i));
        if (c == '{' || c == '[')
            return ParseContainer(s, ref i);
        // Numbers, true, false and null are kept as their text.
        int start = i;
        // Takes the longest run of letters, digits, signs and dots, so "12]" stops before the
        // bracket.
        while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '-' || s[i] == '+' || s[i] == '.'))
            i++;
        string literal = s.Substring(start, i - start);
        double number;
        // An empty run means the text holds no value there: "[1,]" fails with "unexpected ']'" at
        // the bracket.
        if (literal != "true" && literal != "false" && literal != "null"
            && !double.TryParse(literal, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            throw Error("unexpected '" + (literal.Length > 0 ? literal : c.ToString()) + "'", start);
        return new JSONData(literal);
    }

    /// <summary>
    /// Objects and arrays share this loop; only objects read a key before each value, and arrays
    /// pass a null key.
    /// </summary>
    static JSONNode ParseContainer(string s, ref int i)
    {
        char open = s[i++];
        char close = open == '{' ? '}' : ']';
        JSONNode node = open == '{' ? (JSONNode)new JSONClass() : new JSONArray();
        SkipSpace(s, ref i);
        // An empty container closes at once, which keeps "[]" apart from a missing value.
        if (i < s.Length && s[i] == close)
        {
            i++;
            return node;
        }
        while (true)
        {
            string key = null;
            if (open == '{')
            {
                SkipSpace(s, ref i);
                if (i >= s.Length || s[i] != '"')
                    throw Error("a quoted key expected", i);
                key = ParseString(s, ref i);
                SkipSpace(s, ref i);
                if (i >= s.Length || s[i] != ':')
                    throw Error("':' expected after key \"" + key + "\"", i);
                i++;
            }
            // A key that repeats goes through JSONClass.Add, so its last value wins.
            node.Add(key, ParseValue(s, ref i));
            SkipSpace(s, ref i);
            if (i >= s.Length)
                throw Error("unclosed '" + open + "'", i);
            if (s[i] == close)
            {
                i++;
                return node;
            }
            // After each value only a comma or the closing bracket may follow.
            if (s[i] != ',')
                throw Error("',' or '" + close + "' expected", i);
            i++;
        }
    }

    /// <summary>
    /// Called with i at the opening quote; it returns with i just past the closing one.
    /// </summary>
    static string ParseString(string s, ref int i)
    {
        StringBuilder result = new StringBuilder();
        for (i++; i < s.Length; i++)
        {
            char c = s[i];
            if (c == '"')
            {
                i++;
                return result.ToString();
            }
            if (c != '\\')
            {
                result.Append(c);
                continue;
            }
            // A backslash at the end of the text leaves the loop and falls to the unclosed-string
            // error.
            if (++i >= s.Length)
                break;
            switch (s[i])
            {
                case 'b': result.Append('\b'); break;
                case 'f': result.Append('\f'); break;
                case 'n': result.Append('\n'); break;
                case 'r': result.Append('\r'); break;
                case 't': result.Append('\t'); break;
                case 'u':
                    int code;
                    if (i + 4 >= s.Length || !int.TryParse(s.Substring(i + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                        throw Error("bad \\u escape", i);
                    result.Append((char)code);
                    i += 4;
                    break;
                // Any other escaped character, such as a quote, a slash or a backslash, is added
                // as it is.
                default: result.Append(s[i]); break;
            }
        }
        throw Error("unclosed string", i);
    }

    static void SkipSpace(string s, ref int i)
    {
        while (i < s.Length && char.IsWhiteSpace(s[i]))
            i++;
    }

    /// <summary>
    /// Returns rather than throws, so callers write "throw Error(...)"; at is the character index.
    /// </summary>
    static FormatException Error(string what, int at)
    {
        return new FormatException("JSON: " + what + " at " + at);
    }
}
}
