/*
 * Wraps XPCollection so callers pass an IDBItemSession. The generic form keeps the given criteria
 * and applies no sorting. The non-generic forms pass criteria through XPOHelper.GlobalCriteria and
 * sort by Header ascending, unless the caller supplies sort properties.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace Framework.XPO
{
    // T = the type of the collection's members
    public class DBItemCollection<T> : XPCollection<T> where T : BaseDBItem
    {
        public DBItemCollection(IDBItemSession session, CriteriaOperator? criteria = null)
            : base(session as DevExpress.Xpo.Session, criteria, new SortProperty[] { })
        {
        }
    }

    public class DBItemCollection : XPCollection
    {
        /// <summary>
        /// Delegates with null criteria, so only the global criteria for the class type apply.
        /// </summary>
        public DBItemCollection(IDBItemSession session, XPClassInfo classInfo)
            : this(session, classInfo.ClassType, null)
        {
        }

        public DBItemCollection(IDBItemSession session, Type type, CriteriaOperator? criteria = null)
            : base(session as Session, type, XPOHelper.GlobalCriteria(type, criteria), new SortProperty("Header", DevExpress.Xpo.DB.SortingDirection.Ascending))
        {
        }

        public DBItemCollection(Session session, Type type, CriteriaOperator? criteria = null, params SortProperty[] sortProperties)
            : base(session, type, XPOHelper.GlobalCriteria(type, criteria), sortProperties)
        {
        }
    }

}
