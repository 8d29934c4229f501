/*
 * A plain holder for limit figures with no logic; nothing here derives Available from the other
 * amounts.
 */
namespace MelsaTor.Core.Entities.Accounting
{
    public class VoucherLimit
    {
        public bool IsEnforced { get; set; }
        public decimal? PayrollAmount { get; set; }
        public decimal MaxAmount { get; set; }
        public decimal UnpaidInstallments { get; set; }
        public decimal OpenVouchers { get; set; }
        public decimal Available { get; set; }
    }
}
