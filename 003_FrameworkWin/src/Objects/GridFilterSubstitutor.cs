/*
 * Rewrites a DevExpress filter criteria tree so that Contains, StartsWith and EndsWith comparisons
 * run on both operands wrapped in the custom function "RemoveDiacritics", which makes those text
 * matches ignore accents. Substitute runs a new instance of the visitor over the tree, and every
 * other function operator goes to the base visitor unchanged.
 */
namespace Framework.Win.Objects {
	public class GridFilterSubstitutor : DevExpress.Data.Filtering.Helpers.ClientCriteriaLazyPatcherBase.AggregatesCommonProcessingBase {
		/// <summary>
		/// A Custom function operator takes the function's name as its first constant operand; this
		/// name matches RemoveDiacriticsFunction.Name.
		/// </summary>
		static DevExpress.Data.Filtering.CriteriaOperator WrapIntoCustomFunction(DevExpress.Data.Filtering.CriteriaOperator param) => new DevExpress.Data.Filtering.FunctionOperator(DevExpress.Data.Filtering.FunctionOperatorType.Custom, [new DevExpress.Data.Filtering.ConstantValue("RemoveDiacritics"), param]);

		public static DevExpress.Data.Filtering.CriteriaOperator Substitute(DevExpress.Data.Filtering.CriteriaOperator source) => new GridFilterSubstitutor().Process(source);

		public override DevExpress.Data.Filtering.CriteriaOperator Visit(DevExpress.Data.Filtering.FunctionOperator theOperator) {
			if (theOperator.OperatorType == DevExpress.Data.Filtering.FunctionOperatorType.Contains ||
				theOperator.OperatorType == DevExpress.Data.Filtering.FunctionOperatorType.StartsWith ||
				theOperator.OperatorType == DevExpress.Data.Filtering.FunctionOperatorType.EndsWith) {
				// Only the first two operands are rebuilt. For example, Contains([Name], 'é')
				// becomes Contains(RemoveDiacritics([Name]), RemoveDiacritics('é')).
				return new DevExpress.Data.Filtering.FunctionOperator(theOperator.OperatorType, [
					WrapIntoCustomFunction(theOperator.Operands[0]),
					WrapIntoCustomFunction(theOperator.Operands[1])
				]);
			}
			return base.Visit(theOperator);
		}
	}
}
