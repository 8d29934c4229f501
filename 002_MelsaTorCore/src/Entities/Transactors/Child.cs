/*
 * A Person subtype stored in the parent table and linked to one Member through an association.
 * ParentRowId exposes that member's key as a plain int.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Framework.Attributes;
using Framework.XPO;



namespace MelsaTor.Core.Entities.Transactors
{
	[MapInheritance(MapInheritanceType.ParentTable)]
	[HelpPage("member", "children")]
	public class	Child : Person
	{

		// Association to the Parent Member
		[Association("FK_tblChild_tblTransactor")]
		[MemberDesignTimeVisibility(false)]						
		public	Member ParentId
		{
			get => GetPropertyValue<Member>();
			set => SetPropertyValue(value);
		}

		// Association to the Parent Row ID. 
		[NonPersistent]
		[MemberDesignTimeVisibility(false)]			
		public int ParentRowId
		{
			// Gives 0 when no parent is set. The setter loads the Member with that key in the same
			// session.
			get => ParentId?.TransactorId ?? 0;
			set => ParentId = Session.GetObjectByKey<Member>(value);
		}
		public Child()
			:base() {}

		public Child(Session session) : base(session) { }

	}
}
