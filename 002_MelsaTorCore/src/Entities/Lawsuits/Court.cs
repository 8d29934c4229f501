/*
 * Defines the court record stored in table dbo.tblCourt and grouped with the lawsuit tables. Its
 * id is the inherited RecordId, and its phone and address are kept by name through the base
 * class's property accessors.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using Courts = MelsaTor.Core.Localization.Entities.Lawsuits.Court;

namespace MelsaTor.Core.Entities.Lawsuits;

/// <summary>
/// With locking and deferred deletion both off, XPO keeps no lock-version column, and a delete
/// removes the row at once.
/// </summary>
[Persistent("dbo.tblCourt")]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
[GenericTableProperties(GenericTableCategory.Lawsuits)]
[LicensedModule("secretariat")]
[HelpPage("tables", "court")]
public class Court : GenericDBItem
{
	[Key(true)]
	[MemberDesignTimeVisibility(false)]
	public int CourtId
	{
		get => this.RecordId;
		set => this.RecordId = value;
	}

	[LocalizedDescription(nameof(Court.Phone), typeof(Courts))]
	public string Phone
	{
		get => base.GetPropertyValue<string>(nameof(Court.Phone));
		set => base.SetPropertyValue<string>(nameof(Court.Phone), value);
	}

	[LocalizedDescription(nameof(Court.Address), typeof(Courts))]
	public string Address
	{
		get => base.GetPropertyValue<string>(nameof(Court.Address));
		set => base.SetPropertyValue<string>(nameof(Court.Address), value);
	}

	public Court()
		: base()
	{
	}

	public Court(Session session)
		: base(session)
	{
	}
}
