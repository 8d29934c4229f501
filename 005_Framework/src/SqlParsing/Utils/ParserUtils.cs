/*
 * Two string splitters. SplitAndKeepDelimiters cuts input at any of several delimiters and keeps
 * each delimiter as its own item. SplitArguments splits a comma list but ignores commas nested
 * inside parentheses.
 */
using System.Collections.Generic;
using Framework.SqlParsing.Models;

namespace Framework.SqlParsing.Utils
{
    public static class ParserUtils
    {
        /// <summary>
        /// Χωρίζει τη συμβολοσειρά και επιστρέφει τα κομμάτια (με τους delimiters ως ξεχωριστά στοιχεία).
        /// </summary>
        public static List<string> SplitAndKeepDelimiters(string input, params string[] delimiters)
        {
            var result = new List<string>();
            if (string.IsNullOrEmpty(input)) return result;

            int lastIndex = 0;
            while (lastIndex < input.Length)
            {
                int nextIndex = -1;
                string foundDelim = string.Empty;

                foreach (var delim in delimiters)
                {
                    // On each pass the earliest occurrence of any delimiter wins. On a tie, the
                    // delimiter listed first is kept because the comparison is strict.
                    int idx = input.IndexOf(delim, lastIndex, System.StringComparison.Ordinal);
                    if (idx != -1 && (nextIndex == -1 || idx < nextIndex))
                    {
                        nextIndex = idx;
                        foundDelim = delim;
                    }
                }

                if (nextIndex == -1)
                {
                    result.Add(input.Substring(lastIndex));
                    break;
                }

                // Adjacent delimiters or a delimiter at the start add no empty piece. For example,
                // "a{{b}}c" split on "{{" and "}}" gives "a", "{{", "b", "}}", "c".
                if (nextIndex > lastIndex)
                {
                    result.Add(input.Substring(lastIndex, nextIndex - lastIndex));
                }

                result.Add(foundDelim);
                lastIndex = nextIndex + foundDelim.Length;
            }

            return result;
        }

        /// <summary>
        /// Χωρίζει τα ορίσματα, αγνοώντας τα κόμματα που είναι μέσα σε παρενθέσεις.
        /// </summary>
        public static string[] SplitArguments(string input)
        {
            var args = new List<string>();
            int parenthesisLevel = 0;
            int lastIndex = 0;

            // For example, "f(a,b), c" gives "f(a,b)" and "c", because the comma inside the
            // parentheses is skipped at level 1.
            for (int i = 0; i < input.Length; i++)
            {
                char c = input[i];
                if (c == '(') parenthesisLevel++;
                else if (c == ')') parenthesisLevel--;
                else if (c == ',' && parenthesisLevel == 0)
                {
                    args.Add(input.Substring(lastIndex, i - lastIndex).Trim());
                    lastIndex = i + 1;
                }
            }

            // A trailing comma adds no empty last argument, while an empty argument between two
            // commas is kept as "".
            if (lastIndex < input.Length)
                args.Add(input.Substring(lastIndex).Trim());

            return args.ToArray();
        }
    }
}
