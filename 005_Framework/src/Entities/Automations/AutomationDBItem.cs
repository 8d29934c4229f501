/*
 * Stores an automation as a database row, with its definition held as XML text in Data next to a
 * Filename. The Automation property builds an Automation object from Data the first time it is
 * read, and the read-only grid columns all read through that object. Saving writes the object back
 * into Filename and Data. Every save or delete sets GlobalVariables.Automations to null, so that
 * shared value no longer holds the earlier state.
 */
using System.ComponentModel;
using DevExpress.Data;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Automations;
using Framework.XPO;
using LocalizedTexts = Framework.Localization.Entities.Automations;

namespace Framework.Entities.Automations
{
	[Persistent("dbo.tblAutomationDBItem")]
	[ClassSettings(false, "SvgImages/RichEdit/InsertTableOfContents.svg")]
	[HelpPage("automations")]
	public class AutomationDBItem : StampedDBItem
	{
		/// <summary>
		/// Cached object parsed from _data; null means the next read of Automation rebuilds it.
		/// </summary>
		private Automation _automation;
		private string _filename = string.Empty;
		private string _data = string.Empty;

		public AutomationDBItem()
		{
		}

		public AutomationDBItem(Session session)
			: base(session)
		{
		}

		/// <summary>
		/// Uses the automation's localized name, then Filename, then an empty string; reading Name
		/// builds the Automation object if it is not cached yet.
		/// </summary>
		public override string Header
		{
			get
			{
				if (!string.IsNullOrEmpty(Name))
				{
					return Name;
				}
				return Filename ?? string.Empty;
			}
		}

		public override bool EnableChangeLog => false;

		protected override void OnSaving()
		{
			base.OnSaving();
			// Only a cached object is serialized, so if Automation was never read, Data and
			// Filename keep their loaded values. Filename is assigned first because a changed Data
			// resets _automation, and the rebuild passes _filename to LoadFromXml.
			if (!IsDeleted && _automation != null)
			{
				Filename = _automation.Filename;
				Data = _automation.SaveToXml();
			}
		}

		protected override void OnSaved()
		{
			base.OnSaved();
			GlobalVariables.Automations = null;
		}

		protected override void OnDeleted()
		{
			base.OnDeleted();
			GlobalVariables.Automations = null;
		}

		[Key(true)]
		[MemberDesignTimeVisibility(false)]
		public int AutomationDBItemId
		{
			get => RecordId;
			set => RecordId = value;
		}

		[Size(260)]
		[LocalizedDescription("Filename", typeof(LocalizedTexts.AutomationDBItem))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 2)]
		public string Filename
		{
			get => _filename;
			set => SetPropertyValue("Filename", ref _filename, value);
		}

		[Size(SizeAttribute.Unlimited)]
		[LocalizedDescription("Data", typeof(LocalizedTexts.AutomationDBItem))]
		[PropertySettings("", null, false)]
		public string Data
		{
			get => _data;
			set
			{
				// A value that really differs, set outside of object loading, drops the cached
				// object so the next read parses the new XML.
				if (SetPropertyValue("Data", ref _data, value) && !IsLoading)
				{
					_automation = null;
				}
			}
		}

		[NonPersistent]
		[Browsable(false)]
		public Automation Automation
		{
			get
			{
				// With XML present the object is parsed from it; with only a filename it just
				// carries that name; with neither it stays a blank Automation.
				if (_automation == null)
				{
					_automation = new Automation();
					if (!string.IsNullOrEmpty(_data))
					{
						_automation.LoadFromXml(_data, _filename);
					}
					else if (!string.IsNullOrEmpty(_filename))
					{
						_automation.Filename = _filename;
					}
				}
				return _automation;
			}
			// Replaces the cached object without touching Data; the XML is refreshed only when the
			// item is saved.
			set => _automation = value;
		}

		/// <summary>
		/// Each of these computed columns reads Automation, so showing any of them triggers the
		/// lazy load.
		/// </summary>
		[NonPersistent]
		[LocalizedDescription("Enabled", typeof(LocalizedTexts.AutomationDBItem))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 0)]
		public bool Enabled => Automation.Enabled;

		[NonPersistent]
		[LocalizedDescription("Name", typeof(LocalizedTexts.AutomationDBItem))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 1)]
		public string Name => Automation.LocalizedName;

		[NonPersistent]
		[LocalizedDescription("Description", typeof(LocalizedTexts.AutomationDBItem))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 3)]
		public string Description => Automation.LocalizedDescription;

		[NonPersistent]
		[LocalizedDescription("SourceType", typeof(LocalizedTexts.AutomationDBItem))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 4)]
		public string SourceType => Automation.SourceName;

		[NonPersistent]
		[LocalizedDescription("Placement", typeof(LocalizedTexts.AutomationDBItem))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 5)]
		public string Placement => Automation.PlacementString;

		[NonPersistent]
		[LocalizedDescription("Index", typeof(LocalizedTexts.AutomationDBItem))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 6)]
		public int? Index => Automation.Index;
	}
}
