/*
 * Pairs a member of an XPO persistent class with the name of an uploaded column, giving each pair
 * a fresh Guid Id; ForeignKeyOf is optional and null by default.
 */
using DevExpress.Xpo.Metadata;
using Framework.XPO;
using System;

namespace Framework.Import {
	public class FieldMatch {
		public Guid Id { get; set; }
		public XPMemberInfo MemberInfo { get; set; }
		public string MemberInfoCaption => MemberInfo?.GetCaption();
		public string UploadedColumn { get; set; }

		public Type ForeignKeyOf { get; set; }

		public FieldMatch(string memberName, Type objectType, string uploadedColumn, Type foreignKeyOf = null) {
			Id = Guid.NewGuid();
			// Resolves the member by name through a new session's class metadata; MemberInfo can
			// end up null, which the caption and ToString tolerate.
			MemberInfo = XPOHelper.CreateSession().GetClassInfo(objectType).FindMember(memberName);
			UploadedColumn = uploadedColumn;
			ForeignKeyOf = foreignKeyOf;
		}

		public FieldMatch(XPMemberInfo memberInfo, string uploadedColumn, Type foreignKeyOf = null) {
			Id = Guid.NewGuid();
			MemberInfo = memberInfo;
			UploadedColumn = uploadedColumn;
			ForeignKeyOf = foreignKeyOf;
		}

		public override string ToString() {
			return MemberInfo?.DisplayName + " -> " + UploadedColumn;
		}
	}
}
