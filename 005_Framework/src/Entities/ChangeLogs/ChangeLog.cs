/*
 * Records one change to a tracked object: who made it, when, which object by type name and id, and
 * a delayed collection of ChangeLogProperty rows with the changed values. Headers of the changed
 * objects are cached per Session, keyed by type name and then by id, so the Object column does not
 * load one object per row. GridPreLoad fills that cache for a whole filtered list with one query
 * per type. ObjectHeader fills any gaps one object at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using Framework.Attributes;
using Framework.Enums;
using Framework.Entities.Users;
using Framework.Functions;
using Framework.XPO;
using System.Runtime.CompilerServices;
using LocalizedTexts = Framework.Localization.Entities.ChangeLogs;

namespace Framework.Entities.ChangeLogs
{
	[Persistent("dbo.tblChangeLog")]
	[ClassSettings(true, "SvgImages/Business Objects/BO_Audit_ChangeHistory.svg")]
	public class ChangeLog : BaseDBItem
	{
		/// <summary>
		/// The ConditionalWeakTable ties each cache to its Session, so the cached headers go away
		/// once that session is no longer referenced.
		/// </summary>
		private static readonly ConditionalWeakTable<Session, Dictionary<string, Dictionary<int, string>>> _headers = new ConditionalWeakTable<Session, Dictionary<string, Dictionary<int, string>>>();
		private string _objectDescription;

		[Key(true)]
		public int ChangeLogId
		{
			get => RecordId;
			set => RecordId = value;
		}

		[LocalizedDescription("UserId", typeof(LocalizedTexts.ChangeLog))]
		[PropertySettings("UserRowId", "UserName", false)]
		public User UserId
		{
			get => GetPropertyValue<User>("UserId");
			set => SetPropertyValue("UserId", value);
		}

		[NonPersistent]
		[PropertySettings("", null, false)]
		public int? UserRowId
		{
			get => UserId?.UserId;
			// Loads the User with this key from the current session.
			set => UserId = Session.GetObjectByKey<User>(value);
		}

		[NonPersistent]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 2)]
		public string UserName => UserId?.Header;

		public string ObjectName
		{
			get => GetPropertyValue<string>("ObjectName");
			set => SetPropertyValue("ObjectName", value);
		}

		[NonPersistent]
		[LocalizedDescription("ObjectDescription", typeof(LocalizedTexts.ChangeLog))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 3)]
		public string ObjectDescription
		{
			get
			{
				// Recomputed while empty; an unknown type name leaves it null, so the lookup
				// repeats on every read.
				if (string.IsNullOrEmpty(_objectDescription))
				{
					_objectDescription = ReflectionFunctions.GetTypeFromExactString(ObjectName)?.GetCaption(CaptionType.Singular);
				}
				return _objectDescription;
			}
		}

		[LocalizedDescription("ObjectId", typeof(LocalizedTexts.ChangeLog))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 4)]
		public int ObjectId
		{
			get => GetPropertyValue<int>("ObjectId");
			set => SetPropertyValue("ObjectId", value);
		}

		[NonPersistent]
		[LocalizedDescription("Object", typeof(LocalizedTexts.ChangeLog))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 5)]
		public string Object => ObjectHeader(Session, ObjectName, ObjectId);

		private static string ObjectHeader(Session session, string objectName, int objectId)
		{
			Type type = ReflectionFunctions.GetTypeFromExactString(objectName);

			// An unknown type name or an item with no session gives no header.
			if (type == null || session == null)
			{
				return null;
			}

			Dictionary<string, Dictionary<int, string>> byType = _headers.GetOrCreateValue(session);
			// Takes the same lock that GridPreLoad takes when it replaces entries, so the nested
			// dictionaries do not change mid-lookup.
			lock (byType)
			{
				if (!byType.TryGetValue(objectName, out Dictionary<int, string> byObject))
				{
					byType[objectName] = byObject = new Dictionary<int, string>();
				}
				if (!byObject.TryGetValue(objectId, out var header))
				{
					// The result is cached even when null, so an object that is not found is not
					// queried again in this session.
					byObject[objectId] = header = (session.GetObjectByKey(type, objectId) as BaseDBItem)?.Header;
				}
				return header;
			}
		}

		public static void GridPreLoad(Session session, Type type, CriteriaOperator criteria)
		{
			XPView view = new XPView(session, typeof(ChangeLog))
			{
				Criteria = criteria
			};
			// Grouping by ObjectName yields one view row per distinct type name among the matching
			// change logs.
			view.AddProperty("ObjectName", nameof(ObjectName), true);

			Dictionary<string, Dictionary<int, string>> headers = _headers.GetOrCreateValue(session);
			foreach (ViewRecord viewRecord in view)
			{
				string objectName = viewRecord["ObjectName"] as string;
				Type objectType = ReflectionFunctions.GetTypeFromExactString(objectName);
				// Abstract types are skipped.
				if (objectType == null || objectType.IsAbstract)
				{
					continue;
				}

				XPClassInfo classInfo = session.GetClassInfo(objectType);
				XPMemberInfo key = classInfo.KeyProperty;
				// Selects the objects of this class that have at least one matching change log:
				// same ObjectName, ObjectId equal to the outer object's key (the ^. prefix), and
				// the grid's own criteria. Logs for ids 4, 4 and 9 of one type load just objects 4
				// and 9.
				JoinOperand join = new JoinOperand(
					typeof(ChangeLog).FullName,
					CriteriaOperator.And(
						new BinaryOperator("ObjectName", objectName),
						new BinaryOperator(new OperandProperty("ObjectId"), new OperandProperty("^." + key.Name), BinaryOperatorType.Equal),
						criteria
					)
				);

				Dictionary<int, string> byObject = new Dictionary<int, string>();
				foreach (XPCollection fragment in XPOHelper.LoadEachClass(session, classInfo, join))
				{
					foreach (BaseDBItem @object in fragment.OfType<BaseDBItem>())
					{
						// Keys are converted to int to match the int ObjectId that ObjectHeader
						// looks up.
						byObject[Convert.ToInt32(key.GetValue(@object))] = @object.Header;
					}
				}

				lock (headers)
				{
					// Replaces the whole entry for this type, dropping headers cached earlier for
					// its other ids.
					headers[objectName] = byObject;
				}
			}
		}

		[LocalizedDescription("DateChanged", typeof(LocalizedTexts.ChangeLog))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.Descending, 0, 0, true, false, 1)]
		public DateTime DateChanged
		{
			get => GetPropertyValue<DateTime>("DateChanged");
			set => SetPropertyValue("DateChanged", value);
		}

		[Delayed(true)]
		[Association("FK_tblChangeLogProperty_tblChangeLog")]
		[PropertySettings]
		public XPCollection<ChangeLogProperty> Properties => GetCollection<ChangeLogProperty>(nameof(Properties));

		/// <summary>
		/// Shows the change time as dd/MM/yyyy HH:mm, then the type caption and the object id in
		/// parentheses.
		/// </summary>
		public override string Header => $"{DateChanged.ToString("dd/MM/yyyy HH:mm")} {ObjectDescription}({ObjectId})";

		public ChangeLog()
		{
		}

		public ChangeLog(Session session) : base(session)
		{
		}
	}
}
