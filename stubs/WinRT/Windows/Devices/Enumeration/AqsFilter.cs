// Stand-in support for Windows.Devices.Enumeration: evaluates an Advanced Query Syntax filter
// (clauses "Property:=value", ":<>", ":~~" contains, ":~!" does not contain, ":~<" begins with,
// joined by AND, OR, NOT and parentheses; value "[]" is empty, "System.StructuredQueryType.Boolean#True"
// and "#False" are booleans) on a device's properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Windows.Devices.Enumeration
{
    /// <summary>
    /// One parsed AQS filter.
    /// </summary>
    internal sealed class AqsFilter
    {
        private static readonly Regex Token = new Regex(
            "\\G\\s*(?:(?<open>\\()|(?<close>\\))|(?<word>AND|OR|NOT)(?=[\\s(]|$)|(?<name>[^\\s:()]+):(?<op><>|~~|~!|~<|=|)\\s*(?<value>\"[^\"]*\"|\\[\\]|[^\\s()]+))",
            RegexOptions.IgnoreCase);

        private readonly List<Match> tokens = new List<Match>();
        private int position;
        private IReadOnlyDictionary<string, object> properties;

        private AqsFilter(string aqs)
        {
            int index = 0;
            string text = (aqs ?? "").TrimEnd();
            while (index < text.Length)
            {
                Match match = Token.Match(text, index);
                if (!match.Success || match.Length == 0)
                {
                    throw new ArgumentException("Invalid AQS filter at " + index + ": " + aqs);
                }
                tokens.Add(match);
                index += match.Length;
            }
        }

        /// <summary>
        /// True when the properties satisfy the filter; an empty filter matches everything.
        /// </summary>
        internal static bool Matches(string aqs, IReadOnlyDictionary<string, object> properties)
        {
            AqsFilter filter = new AqsFilter(aqs) { properties = properties };
            if (filter.tokens.Count == 0)
            {
                return true;
            }
            bool result = filter.Or();
            if (filter.position != filter.tokens.Count)
            {
                throw new ArgumentException("Invalid AQS filter: " + aqs);
            }
            return result;
        }

        private bool Or()
        {
            bool result = And();
            while (Next("word", "OR"))
            {
                result |= And();
            }
            return result;
        }

        private bool And()
        {
            bool result = Not();
            while (position < tokens.Count && !tokens[position].Groups["close"].Success && !IsWord(tokens[position], "OR"))
            {
                Next("word", "AND");
                result &= Not();
            }
            return result;
        }

        private bool Not()
        {
            if (Next("word", "NOT"))
            {
                return !Not();
            }
            if (Next("open", null))
            {
                bool inner = Or();
                if (!Next("close", null))
                {
                    throw new ArgumentException("Unbalanced parentheses in AQS filter");
                }
                return inner;
            }
            if (position >= tokens.Count || !tokens[position].Groups["name"].Success)
            {
                throw new ArgumentException("AQS clause expected");
            }
            Match clause = tokens[position++];
            properties.TryGetValue(clause.Groups["name"].Value, out object actual);
            return Compare(actual, clause.Groups["op"].Value, clause.Groups["value"].Value);
        }

        private bool Next(string group, string word)
        {
            if (position < tokens.Count && tokens[position].Groups[group].Success && (word == null || IsWord(tokens[position], word)))
            {
                position++;
                return true;
            }
            return false;
        }

        private static bool IsWord(Match token, string word)
        {
            return token.Groups["word"].Success && token.Groups["word"].Value.Equals(word, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Compares a property with a clause value; a list property matches when one element does.
        /// </summary>
        private static bool Compare(object actual, string op, string raw)
        {
            bool negated = op == "<>" || op == "~!";
            if (raw == "[]")
            {
                bool empty = actual == null || (actual is string s && s.Length == 0);
                return empty != negated;
            }
            string expected = raw.Trim('"');
            if (expected.StartsWith("System.StructuredQueryType.Boolean#", StringComparison.OrdinalIgnoreCase))
            {
                expected = expected.Substring(expected.IndexOf('#') + 1);
            }
            IEnumerable<object> values = actual is string || actual == null ? new[] { actual } : actual is IEnumerable list ? list.Cast<object>() : new[] { actual };
            bool any = values.Any(value =>
            {
                string text = Convert.ToString(value, global::System.Globalization.CultureInfo.InvariantCulture);
                if (text == null)
                {
                    return false;
                }
                switch (op)
                {
                    case "~~":
                    case "~!":
                        return text.IndexOf(expected, StringComparison.OrdinalIgnoreCase) >= 0;
                    case "~<":
                        return text.StartsWith(expected, StringComparison.OrdinalIgnoreCase);
                    default:
                        return text.Equals(expected, StringComparison.OrdinalIgnoreCase);
                }
            });
            return any != negated;
        }
    }
}
