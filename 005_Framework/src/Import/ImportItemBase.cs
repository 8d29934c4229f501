/*
 * Plain data holders for imports. ImportType bundles a target Type with its index, table name,
 * filter and matching field names, and MatchingId pairs an OldId with a NewId for a Type.
 * ImportItemBase carries a list of MatchingId entries.
 */
using DevExpress.Xpo;
using System;
using System.Collections.Generic;

namespace Framework.Import {
	public class ImportItemBase {
		/// <summary>
		/// Not initialized, so the list is null until it is assigned.
		/// </summary>
		public List<MatchingId> MatchingIds { get; set; }
	}

	public class ImportType {
		public Type Type { get; set; }
		public int Index { get; set; }
		public string TableName { get; set; }
		public string Filter { get; set; }
		public string MatchingFieldName { get; set; }
		public string MatchingLegacyFieldName { get; set; }
		public string MatchingLegacyKeyFieldName { get; set; }
		public ImportType(Type type, int index, string tableName, string filter, string matchingFieldName, string matchingLegacyFieldName, string matchingLegacyKeyFieldName) {
			Type = type;
			Index = index;
			TableName = tableName;
			Filter = filter;
			MatchingFieldName = matchingFieldName;
			MatchingLegacyFieldName = matchingLegacyFieldName;
			MatchingLegacyKeyFieldName = matchingLegacyKeyFieldName;
		}
	}
	public class MatchingId {
		public Type Type { get; set; }
		public int OldId { get; set; }
		public int NewId { get; set; }
		public MatchingId(Type type, int oldId, int newId) {
			Type = type;
			OldId = oldId;
			NewId = newId;
		}

	}
}
