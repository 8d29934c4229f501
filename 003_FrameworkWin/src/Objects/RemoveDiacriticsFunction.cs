/*
 * A DevExpress custom criteria function named RemoveDiacritics. It decomposes its string argument
 * with FormKD and drops combining marks, so "é" becomes "e". FormKD also splits compatibility
 * characters, so "ﬁ" becomes "fi". A null argument yields an empty string.
 */
using System.Globalization;
using System.Text;

namespace Framework.Win.Objects {
	public sealed class RemoveDiacriticsFunction : DevExpress.Data.Filtering.ICustomFunctionOperator {
		public object Evaluate(params object[] operands) {
			// An argument that is not a string throws InvalidCastException.
			var param = (string)operands[0];
			if (param == null) return string.Empty;
			var sb = new StringBuilder();
			param.Normalize(NormalizationForm.FormKD).Where(c => !IsDiacritic(c)).ToList().ForEach(c => sb.Append(c));
			return sb.ToString();
		}
		bool IsDiacritic(char symbol) {
			var category = CharUnicodeInfo.GetUnicodeCategory(symbol);
			return category is UnicodeCategory.NonSpacingMark or UnicodeCategory.SpacingCombiningMark or UnicodeCategory.EnclosingMark;
		}

		public string Name => "RemoveDiacritics";
		public Type ResultType(params Type[] operands) => typeof(string);
	}
}
