using DevExpress.Data;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Entities.Transactors;
using Framework.Enums;
using Framework.Localization.Entities.Customers;
using Framework.XPO;
using System;
using CustomerOrderLocalization = Framework.Localization.Entities.Customers.CustomerOrder;

namespace Framework.Entities.Customers
{
    [Persistent("dbo.tblCustomerOrder")]
    [ClassSettings(false, "", "Date")]
    [HelpPage("message", "balance")]
    public class CustomerOrder : BaseDBItem
    {
        public CustomerOrder() : base()
        { }

        public CustomerOrder(Session session) : base(session)
        {
        }


        [Key(true), MemberDesignTimeVisibility(false)]
        public int CustomerOrderId { get => RecordId; set => RecordId = value; }

        [LocalizedDescription(nameof(CustomerOrder.Date), typeof(CustomerOrderLocalization))]
        public DateTime Date { get => GetPropertyValue<DateTime>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(CustomerOrder.Amount), typeof(CustomerOrderLocalization))]
        [PropertySettings(sortIndex: 0, sortOrder: ColumnSortOrder.None)]
        public decimal Amount { get => GetPropertyValue<decimal>(); set => SetPropertyValue(value); }

        /// <summary>
        /// Stored as raw text and hidden from grids; nothing here parses or validates the JSON.
        /// </summary>
        [LocalizedDescription(nameof(CustomerOrder.OrderJson), typeof(CustomerOrderLocalization))]
        [PropertySettings(sortIndex: 0, sortOrder: ColumnSortOrder.None, gridVisible: false)]
        public string OrderJson { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        /// <summary>
        /// The "/" in the format string is replaced by the current culture's date separator. The
        /// amount uses the culture's default decimal formatting, so the text differs across
        /// locales.
        /// </summary>
        public override string Header => $"{Date.ToString("dd/MM/yyyy")} {Amount}";


    }
}
