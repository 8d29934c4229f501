/*
 * Stores a file or image attached to another database object, which it identifies by type name and
 * integer id, plus a RowGuid held only in memory. SetContent and GetContent convert between Bitmap
 * and bytes when ContentType is Image and pass byte arrays through otherwise. ContentType
 * therefore has to be set before content is written or read. OnSaved replaces a negative ParentId
 * by finding the parent through ParentGuid. Find builds its filter from whichever optional
 * arguments are given.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using Framework.Attributes;
using Framework.Enums;
using Framework.Functions;
using Framework.XPO;
using LocalizedTexts = Framework.Localization.Entities.Binaries;

namespace Framework.Entities.Binaries
{
	[Persistent("dbo.tblBinary")]
	[OptimisticLocking(false)]
	[DeferredDeletion(false)]
	[ClassSettings(false, "SvgImages/Business Objects/BO_FileAttachment.svg")]
	[HelpPage("attachments")]
	public class Binary : StampedDBItem
	{
		private BinaryContentType _contentType = BinaryContentType.GenericFile;

		[Key(true)]
		[MemberDesignTimeVisibility(false)]
		public int BinaryId
		{
			get => RecordId;
			set => RecordId = value;
		}

		/// <summary>
		/// Persisted in the ParentType column as the type's full name; the setter turns the stored
		/// name back into a Type.
		/// </summary>
		[Persistent("ParentType")]
		public string ParentTypeString
		{
			get => ParentType?.FullName;
			set => ParentType = ReflectionFunctions.GetTypeFromExactString(value);
		}

		[NonPersistent]
		public Type ParentType { get; set; }

		[NonPersistent]
		public BaseDBItem ParentItem
		{
			// Looks the parent up by ParentType and ParentId in the current session, giving null
			// if the result is not a BaseDBItem.
			get => Session.GetObjectByKey(ParentType, ParentId) as BaseDBItem;
			set
			{
				// Copies all three identifiers, so OnSaved can still find the parent through
				// ParentGuid while ParentId is negative.
				ParentId = value.RecordId;
				ParentGuid = value.RowGuid;
				ParentType = value.GetType();
			}
		}

		public int ParentId
		{
			get => GetPropertyValue<int>("ParentId");
			set => SetPropertyValue("ParentId", value);
		}

		/// <summary>
		/// Not persisted, so it exists only on the in-memory object that was given a ParentItem.
		/// </summary>
		[NonPersistent]
		public Guid ParentGuid
		{
			get => GetPropertyValue<Guid>("ParentGuid");
			set => SetPropertyValue("ParentGuid", value);
		}

		public BinaryContentType ContentType
		{
			get => _contentType;
			set => SetPropertyValue("ContentType", ref _contentType, value);
		}

		public byte[] Content
		{
			get => GetPropertyValue<byte[]>("Content");
			set => SetPropertyValue("Content", value);
		}

		[LocalizedDescription("Filename", typeof(LocalizedTexts.Binary))]
		[PropertySettings]
		public string Filename
		{
			get => GetPropertyValue<string>("Filename");
			set => SetPropertyValue("Filename", value);
		}

		public Binary()
		{
		}

		public Binary(Session session) : base(session)
		{
		}

		public Binary(Session session, BaseDBItem parentItem) : this(session)
		{
			ParentItem = parentItem;
		}

		protected override void OnSaved()
		{
			// Skipped inside a NestedUnitOfWork, whose saves go to its parent session rather than
			// to the database.
			if (ParentId < 0 && Session is not NestedUnitOfWork)
			{
				CriteriaOperator criteria = CriteriaOperator.Parse("RowGuid = ?", ParentGuid);
				// If no object with that RowGuid is found, the row keeps its negative ParentId.
				if (Session.FindObject(ParentType, criteria) is not BaseDBItem parentItem)
				{
					base.OnSaved();
					return;
				}
				ParentId = parentItem.RecordId;
				// The row has already been written, so the resolved id goes in with a direct
				// UPDATE keyed by this item's own id: parent id 42 and BinaryId 7 give SET
				// ParentId = 42 WHERE BinaryId = 7.
				string command =
					$"UPDATE {ClassInfo.TableName} SET {nameof(ParentId)} = {parentItem.RecordId} " +
					$"WHERE {nameof(BinaryId)} = {RecordId}";
				Session.ExecuteNonQuery(command);
			}
			base.OnSaved();
		}

		public void SetContent(object value, string fileName)
		{
			// The value is cast with as, so a value of the wrong kind for the current ContentType
			// is stored as null; Filename is set either way.
			if (ContentType == BinaryContentType.Image)
			{
				SetImageContent(value as Bitmap);
			}
			else
			{
				Content = value as byte[];
			}
			Filename = fileName;
		}

		private void SetImageContent(Bitmap value)
		{
			// The image conversion uses System.Drawing, so it is only allowed on Windows 7 (6.1)
			// or later, or under Mono, whose System.Drawing runs on every platform.
			if (!OperatingSystem.IsWindowsVersionAtLeast(6, 1) && Type.GetType("Mono.Runtime") is null)
			{
				throw new PlatformNotSupportedException();
			}
			ImageConverter converter = new ImageConverter();
			// No picture stores no bytes (Mono's converter gives a string for null, not a byte array).
			Content = converter.ConvertTo(value, typeof(byte[])) as byte[];
		}

		public object GetContent()
		{
			if (ContentType == BinaryContentType.Image)
			{
				return GetImageContent();
			}
			else
			{
				return Content;
			}
		}

		private Bitmap GetImageContent()
		{
			if (!OperatingSystem.IsWindowsVersionAtLeast(6, 1) && Type.GetType("Mono.Runtime") is null)
			{
				throw new PlatformNotSupportedException();
			}
			Bitmap value = null;
			ImageConverter converter = new ImageConverter();
			// Null or empty content returns null instead of asking the converter to decode
			// nothing.
			if (Content != null && Content.Length != 0)
			{
				value = (Bitmap)converter.ConvertFrom(Content);
			}
			return value;
		}

		public static List<Binary> Find(Session session, BinaryContentType? contentType = null, string parentTypeString = null, int? parentId = null, string filename = null)
		{
			// Parsing an empty string gives a null criteria, and And skips null operands, so with
			// no arguments every Binary matches; contentType Image with parentId 5 gives
			// ContentType = Image And ParentId = 5.
			CriteriaOperator criteria = CriteriaOperator.Parse("");
			if (contentType != null)
			{
				criteria = CriteriaOperator.And(criteria, CriteriaOperator.Parse("ContentType = ?", contentType));
			}
			if (!string.IsNullOrEmpty(parentTypeString))
			{
				criteria = CriteriaOperator.And(criteria, CriteriaOperator.Parse("ParentTypeString = ?", parentTypeString));
			}
			if (parentId != null)
			{
				criteria = CriteriaOperator.And(criteria, CriteriaOperator.Parse("ParentId = ?", parentId));
			}
			if (!string.IsNullOrEmpty(filename))
			{
				criteria = CriteriaOperator.And(criteria, CriteriaOperator.Parse("Filename = ?", filename));
			}
			XPClassInfo classInfo = session.GetClassInfo<Binary>();
			// No sorting and no row limit; the two true flags include objects marked deleted and
			// force a reload from the store.
			return session.GetObjects(classInfo, criteria, null, 0, true, true).Cast<Binary>().ToList();
		}
	}
}
