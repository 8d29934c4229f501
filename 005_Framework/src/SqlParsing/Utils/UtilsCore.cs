/*
 * Turns search text into a pattern in which each mapped Greek or Latin letter becomes a bracketed
 * class of its look-alikes, so a letter in either alphabet matches both forms.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Framework.SqlParsing.Utils
{
    public static class UtilsCore
    {
        public static string UnifiedCharacters(object criteria)
        {
            // Null, or text that is empty after ToString, gives an empty string.
            string output = string.Empty;
            if (criteria == null) return output;

            string crit = criteria.ToString();
            if (string.IsNullOrEmpty(crit)) return output;

            // Αντιστοίχιση κάθε ελληνικού ή λατινικού χαρακτήρα με την κλάση χαρακτήρων που τον ταυτίζει με τους ομοίους του.
            var allowedChars = new List<(char character, string token)> {
            ('α', "[αaά]"), ('a', "[αaά]"),
            ('β', "[βb]"), ('σ', "[σsς]"),
            ('ε', "[εeέ]"), ('ζ', "[ζz]"), ('η', "[ηhή]"), ('ι', "[ιiίϊΐ]"),
            ('κ', "[κk]"), ('μ', "[μm]"), ('ν', "[νn]"), ('ο', "[οoό]"), ('ρ', "[ρp]"), ('τ', "[τt]"),
            ('υ', "[υyύϋΰ]"), ('χ', "[χx]"),
            ('ά', "[αaά]"), ('ο', "[οoό]"), ('ό', "[οoό]"), ('κ', "[κk]"), ('τ', "[τt]"), ('ς', "[σsς]"), ('χ', "[χx]"),
            ('b', "[βb]"), ('e', "[εeέ]"), ('z', "[ζz]"), ('h', "[ηhή]"), ('i', "[ιiίϊΐ]"),
            ('k', "[κk]"), ('m', "[μm]"), ('n', "[νn]"), ('o', "[οoό]"), ('p', "[ρp]"), ('t', "[τt]"),
            ('y', "[υyύϋΰ]"), ('x', "[χx]"),
            ('a', "[αaά]"), ('a', "[αaά]"), ('o', "[οoό]"), ('o', "[οoό]"), ('k', "[κk]"), ('t', "[τt]"), ('s', "[σsς]"),('x', "[χx]"),
            };

            // Αν το criteria περιέχει ήδη κάποια κλάση χαρακτήρων, επιστρέφεται όπως είναι.
            if (allowedChars.Any(a => crit
            .ToLower().Contains(a.token)))
                return crit;

            // Lowercasing first means only lowercase keys in the table are ever needed.
            var lowerCriteria = crit.ToLower();
            for (int i = 0; i < lowerCriteria.Length; i++)
            {
                var character = lowerCriteria[i];
                // The first entry for a character wins, so repeated keys later in the table are
                // never used. An unmapped character gets a default tuple with a null token and is
                // copied unchanged. For example, "ab1" becomes "[αaά][βb]1".
                var token = allowedChars.FirstOrDefault(f => f.character.Equals(character)).token;

                if (!string.IsNullOrEmpty(token))
                    output += token;
                else
                    output += $"{character}";
            }

            // Output is built by string concatenation, one piece per input character.
            return output;
        }
    }
}
