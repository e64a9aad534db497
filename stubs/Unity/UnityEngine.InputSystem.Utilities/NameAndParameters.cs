// Stand-in for the Input System package's NameAndParameters: parses "Name(a=1,b=2),Other" processor/interaction lists.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem.Utilities
{
    public struct NameAndParameters
    {
        public string name { get; set; }

        public ReadOnlyArray<NamedValue> parameters { get; set; }

        /// <summary>Each comma-separated item outside parentheses; empty or null text gives none.</summary>
        public static IEnumerable<NameAndParameters> ParseMultiple(string text)
        {
            List<NameAndParameters> result = new List<NameAndParameters>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i <= (text?.Length ?? -1); i++)
            {
                if (i == text.Length || (text[i] == ',' && depth == 0))
                {
                    string item = text.Substring(start, i - start).Trim();
                    if (item.Length > 0)
                    {
                        result.Add(Parse(item));
                    }
                    start = i + 1;
                }
                else if (text[i] == '(')
                {
                    depth++;
                }
                else if (text[i] == ')')
                {
                    depth--;
                }
            }
            return result;
        }

        private static NameAndParameters Parse(string item)
        {
            int open = item.IndexOf('(');
            if (open < 0)
            {
                return new NameAndParameters { name = item };
            }
            string[] fields = item.Substring(open + 1, item.LastIndexOf(')') - open - 1).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            NamedValue[] values = new NamedValue[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                int equals = fields[i].IndexOf('=');
                // Values go through PrimitiveValue.FromString, which here parses only floats, so
                // "a=true" or "a=" throws FormatException; the Input System's version also reads
                // booleans and integers and turns empty text into a default value.
                values[i] = new NamedValue { name = fields[i].Substring(0, equals).Trim(), value = PrimitiveValue.FromString(fields[i].Substring(equals + 1).Trim()) };
            }
            return new NameAndParameters { name = item.Substring(0, open).Trim(), parameters = values };
        }
    }
}
