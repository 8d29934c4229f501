/*
 * Spells a euro amount in Greek words. Euro rounds the amount and splits it into whole euros and
 * cents. Number breaks the whole part into millions, thousands and a remainder. UpToThousand
 * spells each group below a thousand from the Units, Tens and Hundreds tables, using feminine
 * forms when the group counts thousands.
 */
using System.Collections.Generic;

namespace MelsaTor.Core.Services {
    /// <summary>Spells out an amount of euros and cents in Greek words.</summary>
    public static class GreekAmountInWords {
        public static string Euro(decimal amount) {
            // Negative amounts are spelled as positive and prefixed, lowering the first letter
            // that the recursive call capitalised, so -5 gives "Μείον πέντε ευρώ".
            if (amount < 0)
                return $"Μείον {char.ToLower(Euro(-amount)[0])}{Euro(-amount)[1..]}";
            // Rounding first keeps the cents a whole number: 12.345 becomes 12.35, which gives 12
            // euros and 35 cents.
            amount = System.Math.Round(amount, 2, System.MidpointRounding.AwayFromZero);
            long wholeAmount = (long)System.Math.Truncate(amount);
            int cents = (int)((amount - wholeAmount) * 100);
            // Number spells millions only up to 999, so larger whole amounts are rejected.
            if (wholeAmount > 999999999L)
                throw new System.ArgumentOutOfRangeException(nameof(amount));
            // A zero part is dropped, so 0.01 gives "Ένα λεπτό" and 0 gives "Μηδέν ευρώ".
            string words = wholeAmount == 0 && cents == 0 ? "μηδέν ευρώ" : wholeAmount == 0 ? Cents(cents) : cents == 0 ? $"{Number(wholeAmount)} ευρώ" : $"{Number(wholeAmount)} ευρώ και {Cents(cents)}";
            return char.ToUpper(words[0]) + words[1..];
        }

        private static string Cents(int cents) => cents == 1 ? "ένα λεπτό" : $"{Number(cents)} λεπτά";

        private static string Number(long number) {
            List<string> groups = [];
            long million = number / 1000000;
            if (million > 0)
                groups.Add(million == 1 ? "ένα εκατομμύριο" : $"{UpToThousand((int)million, false)} εκατομμύρια");
            long thousand = number / 1000 % 1000;
            // Thousands take a feminine noun, so 1000 is the single word "χίλια" while 3000
            // becomes "τρεις χιλιάδες".
            if (thousand == 1)
                groups.Add("χίλια");
            else if (thousand > 1)
                groups.Add($"{UpToThousand((int)thousand, true)} χιλιάδες");
            int rest = (int)(number % 1000);
            if (rest > 0)
                groups.Add(UpToThousand(rest, false));
            return string.Join(" ", groups);
        }

        //Number partitioning to hundreds, tens - unit

        private static string UpToThousand(int number, bool feminine) {
            List<string> words = [];
            int hundreds = number / 100, rest = number % 100;
            if (hundreds == 1)
                words.Add(rest == 0 ? "εκατό" : "εκατόν");
            else if (hundreds > 1)
                words.Add(feminine ? Hundreds[hundreds][..^1] + "ες" : Hundreds[hundreds]);
            if (rest > 0) {
                int tens = rest / 10, unit = rest % 10;
                // Values below twenty come whole from the unit table. Above that, a tens word is
                // followed by the unit, so 34 gives "τριάντα τέσσερα".
                string group = rest < 20 ? Unit(rest, feminine) : Tens[tens] + (unit == 0 ? string.Empty : " " + Unit(unit, feminine));
                words.Add(group);
            }
            return string.Join(" ", words);
        }

        private static readonly string[] Units = [
            "", "ένα", "δύο", "τρία", "τέσσερα", "πέντε", "έξι", "επτά", "οκτώ", "εννέα",
            "δέκα", "έντεκα", "δώδεκα", "δεκατρία", "δεκατέσσερα", "δεκαπέντε",
            "δεκαέξι", "δεκαεπτά", "δεκαοκτώ", "δεκαεννέα"
        ];
        private static readonly string[] Tens = ["", "", "είκοσι", "τριάντα", "σαράντα", "πενήντα", "εξήντα", "εβδομήντα", "ογδόντα", "ενενήντα"];

        private static readonly string[] Hundreds = ["", "εκατό", "διακόσια", "τριακόσια", "τετρακόσια", "πεντακόσια", "εξακόσια", "επτακόσια", "οκτακόσια", "εννιακόσια"];

        // Feminine forms of one, three, four, thirteen and fourteen; the other units share the neuter form.
        private static string Unit(int number, bool feminine) => feminine ? number switch {
            1 => "μία",
            3 => "τρεις",
            4 => "τέσσερις",
            13 => "δεκατρείς",
            14 => "δεκατέσσερις",
            _ => Units[number]
        } : Units[number];
    }
}
