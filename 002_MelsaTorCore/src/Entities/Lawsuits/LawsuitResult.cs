/*
 * Lookup table of lawsuit outcomes in the Lawsuits generic-table category; Lawsuit references it,
 * and LawsuitApplication.Result reads its inherited Name.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;

namespace MelsaTor.Core.Entities.Lawsuits;

[Persistent("dbo.tblLawsuitResult"), OptimisticLocking(false), DeferredDeletion(false), GenericTableProperties(GenericTableCategory.Lawsuits), LicensedModule("secretariat"), HelpPage("tables", "lawsuit-result")]
public class LawsuitResult : GenericDBItem
{
	/// <summary>
	/// Maps the inherited RecordId to this table's key column.
	/// </summary>
	[Key(true), MemberDesignTimeVisibility(false)]
	public int LawsuitResultId { get => RecordId; set => RecordId = value; }

	public LawsuitResult()
	{
	}

	public LawsuitResult(Session session) : base(session)
	{
	}
}
