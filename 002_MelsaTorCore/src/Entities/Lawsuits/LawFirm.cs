/*
 * Defines the law-firm record stored in table dbo.tblLawFirm, grouped with the lawsuit tables and
 * under the secretariat module. LawFirmId only forwards to the inherited RecordId, so both name
 * the same key.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using LawFirms = MelsaTor.Core.Localization.Entities.Lawsuits.LawFirm;

namespace MelsaTor.Core.Entities.Lawsuits;

[Persistent("dbo.tblLawFirm")]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
[GenericTableProperties(GenericTableCategory.Lawsuits)]
[LicensedModule("secretariat")]
[HelpPage("tables", "law-firm")]
public class LawFirm : GenericDBItem
{
	/// <summary>
	/// Key(true) makes XPO generate the id when the row is first saved.
	/// </summary>
	[Key(true)]
	[MemberDesignTimeVisibility(false)]
	public int LawFirmId
	{
		get => this.RecordId;
		set => this.RecordId = value;
	}

	[LocalizedDescription(nameof(LawFirm.Phone), typeof(LawFirms))]
	public string Phone
	{
		// The name handed to the base accessors must match the property, which nameof keeps true
		// after a rename.
		get => base.GetPropertyValue<string>(nameof(LawFirm.Phone));
		set => base.SetPropertyValue<string>(nameof(LawFirm.Phone), value);
	}

	[LocalizedDescription(nameof(LawFirm.Address), typeof(LawFirms))]
	public string Address
	{
		get => base.GetPropertyValue<string>(nameof(LawFirm.Address));
		set => base.SetPropertyValue<string>(nameof(LawFirm.Address), value);
	}

	public LawFirm()
		: base()
	{
	}

	public LawFirm(Session session)
		: base(session)
	{
	}
}
