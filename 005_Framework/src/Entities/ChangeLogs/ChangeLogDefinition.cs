/*
 * Names one property of one persistent type by type name and property name, with an Enabled flag.
 * Assigning either name also fills a caption that is not persisted, taken from reflection. Header
 * shows the two captions as [object].[property].
 */
using DevExpress.Data;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Enums;
using Framework.Functions;
using Framework.XPO;
using LocalizedTexts = Framework.Localization.Entities.ChangeLogs;

namespace Framework.Entities.ChangeLogs
{
	[Persistent("dbo.tblChangeLogDefinition")]
	[ClassSettings(false)]
	public class ChangeLogDefinition : StampedDBItem
	{
		[Key(true)]
		public int ChangeLogDefinitionId
		{
			get => RecordId;
			set => RecordId = value;
		}

		[LocalizedDescription("Enabled", typeof(LocalizedTexts.ChangeLogDefinition))]
		public bool Enabled
		{
			get => GetPropertyValue<bool>("Enabled");
			set => SetPropertyValue("Enabled", value);
		}

		[LocalizedDescription("ObjectName", typeof(LocalizedTexts.ChangeLogDefinition))]
		[PropertySettings("", null, false, true, false, false, false, 0, ColumnSortOrder.Ascending)]
		public string ObjectName
		{
			get => GetPropertyValue<string>("ObjectName");
			set
			{
				SetPropertyValue("ObjectName", value);
				// ObjectDescription is refilled from the resolved type's singular caption each
				// time ObjectName is assigned.
				ObjectDescription = ReflectionFunctions.GetTypeFromExactString(ObjectName).GetCaption(CaptionType.Singular);
			}
		}

		[NonPersistent]
		[LocalizedDescription("ObjectDescription", typeof(LocalizedTexts.ChangeLogDefinition))]
		[PropertySettings("", null, true, false)]
		public string ObjectDescription { get; set; }

		[LocalizedDescription("PropertyName", typeof(LocalizedTexts.ChangeLogDefinition))]
		[PropertySettings("", null, false, true, false, false, false, 1, ColumnSortOrder.Ascending)]
		public string PropertyName
		{
			get => GetPropertyValue<string>("PropertyName");
			set
			{
				SetPropertyValue("PropertyName", value);
				// The type is resolved from ObjectName, so ObjectName has to be assigned before
				// PropertyName.
				PropertyDescription = ReflectionFunctions.GetTypeFromExactString(ObjectName).GetProperty(PropertyName).GetCaption();
			}
		}

		[NonPersistent]
		[LocalizedDescription("PropertyDescription", typeof(LocalizedTexts.ChangeLogDefinition))]
		[PropertySettings("", null, true, false)]
		public string PropertyDescription { get; set; }

		public override string Header => $"[{ObjectDescription}].[{PropertyDescription}]";

		public ChangeLogDefinition()
		{
		}

		public ChangeLogDefinition(Session session) : base(session)
		{
		}
	}
}
