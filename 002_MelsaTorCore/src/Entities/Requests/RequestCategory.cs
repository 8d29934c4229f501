/*
 * Defines the request category lookup table, which XPO persists to dbo.tblRequestCategory and
 * lists under the Requests generic tables. Each category has a Name and the collection of requests
 * that reference it. Deletion is refused while any request still points to the category.
 */
using DevExpress.Data;
using DevExpress.Xpo;
using Framework;
using Framework.Attributes;
using Framework.Exceptions;
using Framework.XPO;
using MelsaTor.Core.Common;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Localization.Entities;

namespace MelsaTor.Core.Entities.Requests
{
    [Persistent("dbo.tblRequestCategory")]
    [OptimisticLocking(false), DeferredDeletion(false)]
    [ClassSettings(false, title: nameof(Name))]
    [GenericTableProperties(GenericTableCategory.Requests)]
    [LicensedModule("secretariat")]
    [HelpPage("tables", "request-category")]
    public class RequestCategory : StampedDBItem
    {

        [Key(true), MemberDesignTimeVisibility(false)]
        public int RequestCategoryId
        {
            get => RecordId;
            set => RecordId = value;
        }
        [LocalizedDescription(nameof(Name), typeof(Localization.Entities.Requests.RequestCategory))]
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.Ascending)]
        public string Name { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }
        [Delayed(true), Association(@"FK_tblRequest_tblRequestCategory")]
        public XPCollection<Request> Requests { get => GetCollection<Request>(); }
        /// <summary>
        /// Shows the category's Name as its display header.
        /// </summary>
        public override string Header => Name;

        // [1] Constructors
        public RequestCategory() { }
        public RequestCategory(Session session) : base(session) { }
        /// <summary>
        /// Asks Functions.DescribeUses for references through Request.RequestCategoryId. A
        /// non-empty result means the category is still in use, so the method throws before
        /// base.OnDeleting runs and the deletion stops. The localized message receives the category
        /// Name and the description of its uses.
        /// </summary>
        protected override void OnDeleting()
        {
            string uses = Functions.DescribeUses(this,
                (typeof(Request), nameof(Request.RequestCategoryId)));
            if (uses.Length > 0) throw new IgnoredException(string.Format(Localization.Entities.Requests.RequestCategory.InUse, Name, uses));
            base.OnDeleting();
        }
    }
}
