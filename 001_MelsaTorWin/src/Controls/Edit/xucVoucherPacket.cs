/*
 * Edit control for a voucher packet, whose vouchers are added to and removed from the packet
 * through a usage dialog. The constructor locks vouchers, transactor and date when the packet
 * reports an edit error, and limits voucher selection to issued vouchers. Adding a voucher or
 * pressing the usage button runs EditUsage, which checks the packet and voucher, shows a modal
 * dialog until the entry validates or is cancelled, then calls voucher.Return. Removing a voucher
 * calls Unreturn and puts the voucher back in the list if that throws.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Framework;
using Framework.Functions;
using Framework.Win.Controls.Base;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Objects.Exceptions;

namespace MelsaTor.Win.Controls.Edit
{
    public partial class xucVoucherPacket : EditUserControl
    {
        /// <summary>
        /// Null when the loaded object is not a VoucherPacket; EditUsage guards every use with
        /// null-conditional access.
        /// </summary>
        private VoucherPacket Packet => LoadedObject as VoucherPacket;

        public xucVoucherPacket(VoucherPacket voucherPacket)
            : base(voucherPacket)
        {
            InitializeComponent();
            Initialize();

            // Checked once at construction, so the locked state does not follow later changes to
            // the packet.
            bool hasPacketError = voucherPacket.GetEditError() != null;

            ceVouchers.Mode = hasPacketError ? Framework.Enums.CollectionEditMode.None : Framework.Enums.CollectionEditMode.Select;
            slueTransactorId.Enabled = !hasPacketError;
            deDateReturned.Enabled = !hasPacketError;
            // The status parameter is the enum's GetHashCode value, which for an int-based enum is
            // its underlying number.
            ceVouchers.SelectCriteria = CriteriaOperator.Parse("Status = ? ", VoucherStatus.Issued.GetHashCode());

            // A newly added voucher must pass the usage dialog at once; on cancel or rejection it
            // is taken out of the data source again, so the list keeps only returned vouchers.
            ceVouchers.ItemAdded += (s, e) =>
            {
                if (e.Item is not Voucher voucher)
                    return;

                if (!EditUsage(voucher))
                {
                    (ceVouchers.DataSource as IList)?.Remove(voucher);
                    ceVouchers.GridView.RefreshData();
                }
            };

            // Undoes the return on the voucher; if that fails with VoucherUsageException the
            // voucher is added back so the list still matches the packet.
            ceVouchers.ItemRemoved += (s, e) =>
            {
                if (e.Item is not Voucher voucher)
                    return;

                try
                {
                    voucher.Unreturn(Packet);
                }
                catch (VoucherUsageException ex)
                {
                    (ceVouchers.DataSource as IList)?.Add(voucher);
                    XtraMessageBox.Show(ex.Message, Framework.Localization.Generic.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                ceVouchers.GridView.RefreshData();
            };

            BarButtonItem usageBarButtonItem = new BarButtonItem
            {
                Caption = Localization.Generic.VoucherUsage
            };

            usageBarButtonItem.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Shopping_Coupon.svg");
            // Edits usage of the focused voucher; the result is ignored because the voucher stays
            // in the list either way.
            usageBarButtonItem.ItemClick += (s, e) =>
            {
                if (ceVouchers.GridView.GetFocusedRow() is Voucher voucher)
                {
                    EditUsage(voucher);
                    ceVouchers.GridView.RefreshData();
                }
            };

            ceVouchers.AddBarButton(usageBarButtonItem);

            ceInstallments.Mode = Framework.Enums.CollectionEditMode.None;
        }

        /// <summary>
        /// Returns true only when voucher.Return was called, after packet, charge and usage checks
        /// all passed.
        /// </summary>
        private bool EditUsage(Voucher voucher)
        {
            if (Packet?.GetEditError() is string packetError)
            {
                XtraMessageBox.Show(packetError, Framework.Localization.Generic.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (voucher.IsCharged)
            {
                XtraMessageBox.Show(
                    string.Format(Core.Localization.Entities.Accounting.Voucher.VoucherHasInstallments, voucher.RegCode), Framework.Localization.Generic.Error,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Default usage date is the packet's return date, or today without a packet, capped at
            // the expiration date when one is set; a MinValue expiration counts as none.
            DateTime max = Packet?.DateReturned.Date ?? DateTime.Today;

            if (voucher.ExpirationDate > DateTime.MinValue && max > voucher.ExpirationDate.Date)
                max = voucher.ExpirationDate.Date;

            decimal boundaryMaxAmount = voucher.GetMaxAmountUsed();

            // Existing usage values are reused, so reopening the dialog shows what was saved
            // before.
            DateEdit deIssueDate = new DateEdit
                { EditValue = voucher.DateUsed ?? max, Width = 200 };

            SpinEdit seAmountUsed = new SpinEdit
                { EditValue = voucher.AmountUsed ?? voucher.AmountIssued, Width = 200 };

            seAmountUsed.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            seAmountUsed.Properties.DisplayFormat.FormatString = "N2";
            seAmountUsed.Properties.MinValue = 0m;
            // The spin range is 0 up to the voucher's own limit, also shown in the amount label
            // below.
            seAmountUsed.Properties.MaxValue = boundaryMaxAmount;

            TextEdit teInvoiceNo = new TextEdit { EditValue = voucher.InvoiceNo, Width = 200 };

            TableLayoutPanel panel = new TableLayoutPanel
            {
                ColumnCount = 2, AutoSize = true,
                Padding = new Padding(8)
            };

            Row($"{typeof(Member).GetCaption()}:", new LabelControl
            {
                Text = voucher.TransactorId?.Header,
                Padding = new Padding(0, 4, 0, 0)
            });

            Row($"{Core.Localization.Entities.Accounting.Voucher.AmountIssued}:", new LabelControl
            {
                Text = string.Format(Localization.Generic.VoucherAmountIssuedUpTo, voucher.AmountIssued, boundaryMaxAmount),
                Padding = new Padding(0, 4, 0, 0)
            });

            Row($"{Core.Localization.Entities.Accounting.Voucher.DateUsed}:", deIssueDate);
            Row($"{Core.Localization.Entities.Accounting.Voucher.AmountUsed}:", seAmountUsed);
            Row($"{Core.Localization.Entities.Accounting.Voucher.InvoiceNo}:", teInvoiceNo);

            // Sized before showing so the dialog fits all five rows.
            panel.Size = panel.PreferredSize;

            DateTime dateUsed;
            decimal amountUsed;

            // The same panel is shown again after a rejection, so entered values stay; the loop
            // ends on cancel (returning false) or when GetUsageError returns null.
            while (true)
            {
                if (XtraDialog.Show(FindForm(),
                        panel, $"{Localization.Generic.VoucherUsage} {voucher.RegCode}",
                        MessageBoxButtons.OKCancel)
                    != DialogResult.OK)
                {
                    return false;
                }

                dateUsed = deIssueDate.DateTime.Date;
                // An empty spin value counts as 0.
                amountUsed = Convert.ToDecimal(seAmountUsed.EditValue ?? 0m);

                if (voucher.GetUsageError(dateUsed, amountUsed) is not { } msg)
                    break;

                XtraMessageBox.Show(msg, Framework.Localization.Generic.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            voucher.Return(Packet, dateUsed, amountUsed, teInvoiceNo.Text?.Trim());
            return true;

            // Adds a caption label and its control; with two columns each call fills one row of
            // the panel.
            void Row(string caption, Control control)
            {
                panel.Controls.Add(new LabelControl
                {
                    Text = caption,
                    Padding = new Padding(0, 4, 8, 0)
                });

                panel.Controls.Add(control);
            }
        }
    }
}
