/*
 * Lookup table of lawsuit types in the Lawsuits generic-table category; LawsuitApplication
 * references it, and its inherited Header feeds the application header.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;

namespace MelsaTor.Core.Entities.Lawsuits;

[Persistent("dbo.tblLawsuitType"), OptimisticLocking(false), DeferredDeletion(false), GenericTableProperties(GenericTableCategory.Lawsuits), LicensedModule("secretariat"), HelpPage("tables", "lawsuit-type")]
public class LawsuitType : GenericDBItem
{
	/// <summary>
	/// Maps the inherited RecordId to this table's key column.
	/// </summary>
	[Key(true), MemberDesignTimeVisibility(false)]
	public int LawsuitTypeId { get => RecordId; set => RecordId = value; }

	public LawsuitType()
	{
	}

	public LawsuitType(Session session) : base(session)
	{
	}
}
