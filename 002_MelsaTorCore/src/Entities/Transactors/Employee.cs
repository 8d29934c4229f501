/*
 * A Person subtype stored in the parent table with its own class settings and no extra members.
 */
using DevExpress.Xpo;

using Framework.Attributes;
using Framework.XPO;


namespace MelsaTor.Core.Entities.Transactors
{
	[MapInheritance(MapInheritanceType.ParentTable)]
	[ClassSettings(false, "SvgImages/Business Objects/BO_Position.svg", "")]
	public class	Employee : Person
	{
		public Employee()
			: base()	{ }

		public Employee(Session session) : base(session) { }


	}
}
