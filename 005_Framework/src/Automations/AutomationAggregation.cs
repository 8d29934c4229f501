/*
 * Turns a list of source objects into one DataRow per group, using the configured items. GroupBy
 * items form a composite key that is compared value by value, with DBNull treated as null. The
 * other items compute Count, Min, Max, Sum or Average over each group. Each row also carries its
 * group's sources under the details column. Values are read from dictionaries, DataRow columns,
 * nested properties or an evaluated expression, and written into columns typed from the item
 * types. With no items, the input list is returned unchanged.
 */
using Framework.Functions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Framework.Automations
{
	public class KeyValueElement
	{
		public string Key { get; set; }
		public string Value { get; set; }
    }
	public class AutomationAggregation
	{
		/// <summary>
		/// Compares group keys element by element after mapping DBNull to null, so DBNull and null
		/// fall into the same group; the hash uses the same mapping so equal keys hash equally.
		/// </summary>
		private sealed class AggregationKeyComparer : IEqualityComparer<object[]>
		{
			public bool Equals(object[] x, object[] y)
			{
				if (ReferenceEquals(x, y))
					return true;
				if (x == null || y == null || x.Length != y.Length)
					return false;

				for (var i = 0; i < x.Length; i++)
				{
					if (!Equals(NormalizeAggregationValue(x[i]), NormalizeAggregationValue(y[i])))
						return false;
				}

				return true;
			}

			public int GetHashCode(object[] obj)
			{
				if (obj == null)
					return 0;

				var hashCode = new HashCode();
				foreach (var item in obj)
					hashCode.Add(NormalizeAggregationValue(item));
				return hashCode.ToHashCode();
			}
		}

		public const string DETAILS_PROPERTY_NAME = "SourceItems";
		public const string TABLE_NAME = "Aggregation";

		public List<AutomationAggregationItem> Items { get; set; } = new List<AutomationAggregationItem>();
		public List<object> AggregateSources(List<object> sources)
		{
			var result = sources;
			// With no items the same list instance is returned, not a copy; otherwise a new list
			// of DataRows is built.
			if (Items.Any())
			{
				result = new List<object>();
			}
			else
			{
				return result;
			}
			DataTable aggregationDataTable = CreateTable();
			var aggregationDataSet = new DataSet("AggregationSource") { EnforceConstraints = false };
			aggregationDataSet.Tables.Add(aggregationDataTable);
			// Perform aggregation
			var groupByItems = Items.Where(i => i.Type == AutomationAggregationType.GroupBy).ToList();
			var otherItems = Items.Where(i => i.Type != AutomationAggregationType.GroupBy).ToList();
			// Without GroupBy items every source gets the empty key, so all sources form one group
			// and one row; an empty source list yields no group and an empty result.
			foreach (var groupSources in groupByItems.Any() ? sources.GroupBy(source => groupByItems.Select(item => GetAggregationItemValue(source, item.PropertyName)).ToArray(), new AggregationKeyComparer()) : sources.GroupBy(a => Array.Empty<object>(), new AggregationKeyComparer()))
			{
				var groupSourceList = groupSources.ToList();
				var firstSource = groupSourceList.FirstOrDefault();
				var aggregatedSource = aggregationDataTable.NewRow();
				// Group columns take the first source's value, which equals the key up to DBNull
				// normalisation.
				groupByItems.ForEach(item => SetValue(aggregatedSource, item.Alias, GetAggregationItemValue(firstSource, item.PropertyName)));
				otherItems.ForEach(item => SetValue(aggregatedSource, item.Alias, GetAggregatedValue(groupSourceList, item)));
				// CreateTable always adds this column, typed List<object>, so the group's sources
				// can be stored here.
				aggregatedSource[DETAILS_PROPERTY_NAME] = groupSourceList;
				aggregationDataTable.Rows.Add(aggregatedSource);
				result.Add(aggregatedSource);
			}
			aggregationDataTable.AcceptChanges();
			return result;
		}
		public DataTable CreateTable()
		{
			var table = new DataTable(TABLE_NAME);
			// Items sharing an alias share one column, and items with an empty alias get no
			// column, which SetValue then skips; e.g. a Count item aliased "Total" yields an int
			// column.
			GetAggregationProperties().ForEach(property => { if (!string.IsNullOrEmpty(property.Name) && !table.Columns.Contains(property.Name)) table.Columns.Add(property.Name, property.Type); });
			return table;
		}
		private static void SetValue(DataRow row, string columnName, object value)
		{
			if (string.IsNullOrEmpty(columnName) || !row.Table.Columns.Contains(columnName))
				return;

			var column = row.Table.Columns[columnName];
			value = NormalizeAggregationValue(value);
			if (value == null)
			{
				row[column] = DBNull.Value;
				return;
			}

			// A value already of the column type is stored as is, e.g. a Count int into its int
			// column; Min, Max and GroupBy columns are typed object and take any value.
			if (column.DataType == typeof(object) || column.DataType.IsInstanceOfType(value))
			{
				row[column] = value;
				return;
			}

			try
			{
				// Otherwise the value is converted with the invariant culture, e.g. the string
				// "12.5" into a decimal column becomes 12.5; a failed conversion stores DBNull
				// instead of throwing.
				row[column] = Convert.ChangeType(value, column.DataType, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				row[column] = DBNull.Value;
			}
		}
		private object GetAggregatedValue(List<object> sources, AutomationAggregationItem item)
		{
			return item.Type switch
			{
				AutomationAggregationType.Count => sources.Count,
				AutomationAggregationType.Min => GetMinOrMaxValue(sources, item.PropertyName, getMax: false),
				AutomationAggregationType.Max => GetMinOrMaxValue(sources, item.PropertyName, getMax: true),
				AutomationAggregationType.Sum => GetSumOrAverageValue(sources, item.PropertyName, getAvg: false),
				AutomationAggregationType.Average => GetSumOrAverageValue(sources, item.PropertyName, getAvg: true),
				_ => null
			};
		}
		/// <summary>
		/// Null or unconvertible values are skipped, e.g. 2, "x", 4 gives sum 6 and average 3; if
		/// nothing converts, null is returned and later stored as DBNull.
		/// </summary>
		private object GetSumOrAverageValue(IEnumerable<object> sources, string propertyName, bool getAvg)
		{
			var convertedValues = sources
				.Select(source => NormalizeAggregationValue(GetAggregationItemValue(source, propertyName)))
				.Where(value => value != null)
				.Select(TryConvertToDecimal)
				.Where(value => value.HasValue)
				.Select(value => value.Value)
				.ToList();

			if (convertedValues.Count == 0)
				return null;

			return getAvg ? convertedValues.Average() : convertedValues.Sum();
		}
		private decimal? TryConvertToDecimal(object value)
		{
			if (value == null)
                return null;
            try
			{
				return value switch
				{
					decimal decimalValue => decimalValue,
					byte byteValue => byteValue,
					short shortValue => shortValue,
					int intValue => intValue,
					long longValue => longValue,
					float floatValue => (decimal)floatValue,
					double doubleValue => (decimal)doubleValue,
					_ => Convert.ToDecimal(value)
				};
			}
			catch {
				return null;
			}
		}
		/// <summary>
		/// Nulls are ignored and the first non-null value seeds the result; on ties the earlier
		/// value is kept, and an all-null group returns null.
		/// </summary>
		private object GetMinOrMaxValue(IEnumerable<object> sources, string propertyName, bool getMax)
		{
			object best = null;

			foreach (var value in sources.Select(source => NormalizeAggregationValue(GetAggregationItemValue(source, propertyName))))
			{
				if (value == null)
					continue;

				if (best == null)
				{
					best = value;
					continue;
				}

				var comparison = CompareAggregationValues(value, best);
				if ((getMax && comparison > 0) || (!getMax && comparison < 0))
					best = value;
			}

			return best;
		}
		/// <summary>
		/// Looks the name up as a dictionary key, then a DataRow column, then a nested value. A
		/// null or throwing lookup falls through to expression evaluation, whose failure gives
		/// null.
		/// </summary>
		private object GetAggregationItemValue(object source, string propertyName)
		{
			if (source == null || string.IsNullOrWhiteSpace(propertyName))
				return null;

			try
			{
				if (source is IDictionary<string, object> dictionary && dictionary.TryGetValue(propertyName, out var dictionaryValue))
					return NormalizeAggregationValue(dictionaryValue);

				if (source is DataRow dataRow && dataRow.Table?.Columns.Contains(propertyName) == true)
					return NormalizeAggregationValue(dataRow[propertyName]);

				var value = source.GetNestedValue(propertyName);
				if (value != null)
					return NormalizeAggregationValue(value);
			}
			catch
			{
			}

			try
			{
				return NormalizeAggregationValue(AutomationHelper.EvaluateExpression(source, propertyName));
			}
			catch
			{
				return null;
			}
		}
		private static object NormalizeAggregationValue(object value) => value == DBNull.Value ? null : value;
		private int CompareAggregationValues(object left, object right)
		{
			left = NormalizeAggregationValue(left);
			right = NormalizeAggregationValue(right);

			if (left == null && right == null)
				return 0;
			if (left == null)
				return -1;
			if (right == null)
				return 1;
			// Values of the same comparable type compare natively. Mixed types such as int 5 and
			// string "10" compare as parsed decimals, so 5 < 10; anything else compares as
			// case-insensitive ordinal text.
			if (left.GetType() == right.GetType() && left is IComparable comparable)
				return comparable.CompareTo(right);

			if (decimal.TryParse(left.ToString(), out var leftDecimal) && decimal.TryParse(right.ToString(), out var rightDecimal))
				return leftDecimal.CompareTo(rightDecimal);

			return StringComparer.OrdinalIgnoreCase.Compare(left.ToString(), right.ToString());
		}
		public List<ObjectProperty> GetAggregationProperties()
		{
			var resval = new List<ObjectProperty>();
			// Column types follow the item type: Count is int, Sum and Average are decimal, and
			// all others, including GroupBy, are object.
			Items.ForEach(item => resval.Add(new ObjectProperty(item.Alias, item.Type switch
			{
				AutomationAggregationType.Count   => typeof(int),
				AutomationAggregationType.Sum     => typeof(decimal),
				AutomationAggregationType.Average => typeof(decimal),
				_ => typeof(object)
			})));
			resval.Add(new ObjectProperty(DETAILS_PROPERTY_NAME, typeof(List<object>)));
			return resval;
		}
    }
	public class AutomationAggregationItem
    {
		private string _propertyName;
		public string PropertyName
		{
			get => _propertyName;
            set {
				// The check runs before _propertyName is assigned, so it compares the alias with
				// the old property name. This lets an alias that was derived automatically follow
				// a renamed property, while a custom alias is kept.
				if (string.IsNullOrEmpty(Alias) || Alias == PropertyName.RemoveBrackets())
                {
					Alias = value;
                } 
				_propertyName= value;
            }
        }
		private string _alias;
		public string Alias
		{
			get => _alias;
			set => _alias = value.RemoveBrackets();
		}
		public AutomationAggregationType Type { get; set; }
	}
}
