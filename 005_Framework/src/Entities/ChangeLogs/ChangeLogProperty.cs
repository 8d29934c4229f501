/*
 * Holds one changed property of a ChangeLog: its name and its old and new values as text. The type
 * name comes from the parent ChangeLog. PropertyDescription uses that type name to find the
 * property's caption through reflection on every read.
 */
using System.Xml.Serialization;
using DevExpress.Data;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Functions;
using Framework.XPO;
using LocalizedTexts = Framework.Localization.Entities.ChangeLogs;

namespace Framework.Entities.ChangeLogs
{
	[Persistent("dbo.tblChangeLogProperty")]
	[ClassSettings(true)]
	[HelpPage("change-log")]
	public class ChangeLogProperty : BaseDBItem
	{
		[Key(true)]
		public int ChangeLogPropertyId
		{
			get => RecordId;
			set => RecordId = value;
		}

		/// <summary>
		/// Reference to the owning ChangeLog, the other end of its Properties association; kept out
		/// of XML serialization.
		/// </summary>
		[XmlIgnore]
		[MemberDesignTimeVisibility(false)]
		[Association("FK_tblChangeLogProperty_tblChangeLog")]
		public ChangeLog ChangeLogId
		{
			get => GetPropertyValue<ChangeLog>("ChangeLogId");
			set => SetPropertyValue("ChangeLogId", value);
		}

		/// <summary>
		/// Integer view of the parent reference; the setter loads the ChangeLog with that key from
		/// the current session.
		/// </summary>
		[NonPersistent]
		[MemberDesignTimeVisibility(false)]
		public int? ChangeLogRowId
		{
			get => ChangeLogId?.ChangeLogId;
			set => ChangeLogId = Session.GetObjectByKey<ChangeLog>(value);
		}

		[NonPersistent]
		public string ObjectName => ChangeLogId?.ObjectName;

		[LocalizedDescription("PropertyName", typeof(LocalizedTexts.ChangeLogProperty))]
		[PropertySettings("", null, false)]
		public string PropertyName
		{
			get => GetPropertyValue<string>("PropertyName");
			set => SetPropertyValue("PropertyName", value);
		}

		/// <summary>
		/// Not cached: each read resolves the type from the parent's ObjectName and then the
		/// property by name.
		/// </summary>
		[NonPersistent]
		[LocalizedDescription("PropertyDescription", typeof(LocalizedTexts.ChangeLogDefinition))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 2)]
		public string PropertyDescription => ReflectionFunctions.GetTypeFromExactString(ObjectName).GetProperty(PropertyName).GetCaption();

		[LocalizedDescription("OldValue", typeof(LocalizedTexts.ChangeLogDefinition))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 3)]
		public string OldValue
		{
			get => GetPropertyValue<string>("OldValue");
			set => SetPropertyValue("OldValue", value);
		}

		[LocalizedDescription("NewValue", typeof(LocalizedTexts.ChangeLogDefinition))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 4)]
		public string NewValue
		{
			get => GetPropertyValue<string>("NewValue");
			set => SetPropertyValue("NewValue", value);
		}

		/// <summary>
		/// Produces text such as [TypeName].[Price]: 10 -&gt; 12, with ObjectName shown as the raw
		/// type name rather than its caption.
		/// </summary>
		public override string Header => $"[{ObjectName}].[{PropertyName}]: {OldValue} -> {NewValue}";

		public ChangeLogProperty()
		{
		}

		public ChangeLogProperty(Session session) : base(session)
		{
		}
	}
}
