/*
 * Refunds a member's overpaid credit. Button makes a toolbar item; on each click it asks target
 * for the current owner window and member id, does nothing when the id is null, and calls Refund.
 * It invokes refunded only when Refund returns true. Refund loads the member, asks CreditRefunds
 * for the available amount and shows a dialog for the date, amount, bank and notes. After OK it
 * records the refund, commits the session and can save and open a refund document. The document
 * checkbox state is kept between runs in a local setting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Framework;
using Framework.Functions;
using Framework.Localization;
using Framework.Objects;
using Framework.Win;
using Framework.XPO;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;

namespace MelsaTor.Win.Helpers
{
    using Localization = MelsaTor.Win.Localization.Generic;

    /// <summary>
    /// Запрашивает у члена клуба сумму для возврата переплаты и проводит её как расход службой <see cref="CreditRefunds"/>.
    /// По желанию формирует документ возврата.
    /// </summary>
    public static class CreditRefundCommands
    {
        /// <summary>
        /// Путь к иконке кнопки на панели действий карточки.
        /// </summary>
        public const string SvgImage = "SvgImages/Icon Builder/Business_Money.svg";

        /// <summary>
        /// Key for the local setting that stores the "create document" checkbox. When nothing is
        /// stored yet, the checkbox starts checked.
        /// </summary>
        private const string DocumentSetting = "refund-document";

        /// <summary>
        /// Кнопка «Вернуть излишек» для вкладки оплаты. <paramref name="target"/> возвращает окно-владельца и Id члена клуба, а после
        /// успешного возврата вызывается <paramref name="refunded"/>, чтобы вкладка перечитала данные.
        /// </summary>
        public static BarButtonItem Button(Func<(IWin32Window Owner, int? MemberId)> target, Action refunded)
        {
            BarButtonItem item = new()
            {
                Caption = Localization.CreditRefund,
                Hint = Localization.CreditRefundTip
            };
            item.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(SvgImage);
            // target is called at click time, not when the button is built, so the refund applies
            // to whatever member the tab shows at that moment.
            item.ItemClick += (_, _) =>
            {
                (IWin32Window owner, int? memberId) = target();
                if (memberId is int id && Refund(owner, id))
                {
                    refunded?.Invoke();
                }
            };
            return item;
        }

        /// <summary>
        /// Диалог возврата излишка. Сумма должна быть положительной и не превышать доступный остаток, иначе выводится предупреждение.
        /// Проводка — расход на дату возврата; по чекбоксу создаётся документ возврата, который сохраняется и открывается.
        /// </summary>
        /// <returns>true, если возврат проведён.</returns>
        public static bool Refund(IWin32Window owner, int memberId)
        {
            // Field captions come from the Transaction entity, with a colon appended, so the
            // dialog labels match that entity's property captions.
            string Caption(string property) => Extensions.GetDBItemPropertyCaption(typeof(Transaction), property) + ":";
            using DBItemSession session = XPOHelper.CreateSession();
            Member? member = session.GetObjectByKey<Member>(memberId);
            if (member == null)
            {
                return false;
            }

            // A zero or negative amount ends here with an information message, and no dialog is
            // shown.
            decimal available = CreditRefunds.Available(member);
            string title = Localization.CreditRefund;
            if (available <= 0)
            {
                Functions.ShowMessage(string.Format(Localization.CreditRefundNone, member.Header), title, MessageBoxIcon.Information);
                return false;
            }

            // The form is created before the try block, so the finally block disposes it on every
            // exit path, including the early returns.
            XtraForm form = BenefitCommands.NewForm(title, 600, 380, new HelpTopic("member", "refund"));
            LookUpEdit bank;
            MemoEdit notes;
            try
            {
                LayoutControl layout = new() { Dock = DockStyle.Fill };
                layout.Root.GroupBordersVisible = false;

                void Note(string name, string text, bool grey = false)
                {
                    LabelControl label = new() { Name = name, Text = text, AutoSizeMode = LabelAutoSizeMode.Vertical };
                    if (grey)
                    {
                        label.Appearance.ForeColor = SystemColors.GrayText;
                    }
                    layout.Root.AddItem(string.Empty, label).TextVisible = false;
                }

                Note("labelRefundHint", Localization.CreditRefundHint, grey: true);
                Note("labelRefundAvailable", string.Format(Localization.CreditRefundAvailable, member.Header, available));

                DateEdit date = new() { Name = "editRefundDate", StyleController = layout, DateTime = DateTime.Today };

                // The spin starts at the full available amount and is limited to the range 0 to
                // available. For example, with 150.50 available, the field opens at 150.50 and
                // cannot go higher.
                SpinEdit amount = new() { Name = "editRefundAmount", StyleController = layout, Value = available };
                amount.Properties.MinValue = 0;
                amount.Properties.MaxValue = available;
                amount.Properties.Increment = 1;
                amount.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                amount.Properties.DisplayFormat.FormatString = "#,##0.00";
                amount.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                amount.Properties.EditFormat.FormatString = "#,##0.00";

                LayoutControlItem dateItem = layout.Root.AddItem(Caption(nameof(Transaction.TransactionDate)), date);
                layout.Root.AddItem(Caption(nameof(Transaction.Amount)), amount, dateItem, InsertType.Right);
                // The bank lookup is built with this session, and at 280 it is read back with the
                // same session, in which the refund is recorded and committed.
                bank = BankChoiceHelper.Create(session, layout, false);
                layout.Root.AddItem(BankChoiceHelper.Caption, bank);
                MemoEdit memoEdit = new() { Name = "editRefundNotes", StyleController = layout };
                notes = memoEdit;
                LayoutControlItem notesItem = layout.Root.AddItem(Caption(nameof(Transaction.Notes)), notes);
                notesItem.TextLocation = DevExpress.Utils.Locations.Top;
                notesItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
                // The notes editor is between 60 and 90 pixels high. A zero width means its width
                // is not limited.
                notesItem.MinSize = new Size(1, 60);
                notesItem.MaxSize = new Size(0, 90);

                CheckEdit document = new() { Name = "checkRefundDocument", StyleController = layout, Text = Localization.CreditRefundDocument };
                document.Checked = LocalSetting.GetBool(DocumentSetting, true);
                // The checkbox is saved on every change, even if the dialog is then cancelled.
                document.CheckedChanged += delegate { LocalSetting.SetBool(DocumentSetting, document.Checked); };
                layout.Root.AddItem(string.Empty, document).TextVisible = false;
                layout.Root.AddItem(new EmptySpaceItem());

                LayoutControl bottom = new() { Dock = DockStyle.Bottom };
                SimpleButton button = new() { Text = Localization.CreditRefundButton, AutoWidthInLayoutControl = true };
                SimpleButton cancel = new() { Text = Generic.Cancel, DialogResult = DialogResult.Cancel, AutoWidthInLayoutControl = true };
                // The empty space item comes first and pushes the buttons to the right. Each
                // Button call is passed the item returned by the previous call, so the refund
                // button comes before Cancel.
                BenefitCommands.Button(bottom, cancel, BenefitCommands.Button(bottom, button, bottom.Root.AddItem(new EmptySpaceItem())));
                // The refund button has no DialogResult of its own, so only this handler closes
                // the form. If the amount is zero or over the available amount, or the date is
                // empty, the warning is shown and the dialog stays open.
                button.Click += delegate
                {
                    decimal value = amount.Value;
                    if (value <= 0 || value > available || date.EditValue is not DateTime)
                    {
                        Functions.ShowMessage(string.Format(Localization.CreditRefundTooMuch, available), title, MessageBoxIcon.Warning);
                        return;
                    }
                    form.DialogResult = DialogResult.OK;
                };

                form.Controls.Add(layout);
                form.Controls.Add(bottom);
                form.AcceptButton = button;
                form.CancelButton = cancel;
                form.Load += delegate
                {
                    BenefitCommands.Fit(bottom);
                    // The form only grows, never shrinks. Its height becomes the root's minimum
                    // height plus the bottom panel plus the window frame plus 16. For example, 300
                    // + 40 + 39 + 16 = 395, which is larger than 380, so the form becomes 395
                    // high.
                    form.Height = Math.Max(form.Height, layout.Root.MinSize.Height + bottom.Height + (form.Height - form.ClientSize.Height) + 16);
                };
                if (form.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }

                // Only the date part of the chosen date is recorded.
                DateTime refundDate = date.DateTime.Date;
                Bank? refundBank = BankChoiceHelper.Selected(bank, session);
                decimal refundAmount = amount.Value;
                CreditRefunds.Record(member, refundAmount, refundDate, refundBank, notes.Text);
                // Nothing is committed until after the dialog returns OK. If Record throws, the
                // commit is skipped.
                session.CommitChanges();

                if (document.Checked)
                {
                    // When the owner is not a Form, the closed dialog form is used as the parent.
                    // The customer name may be null.
                    AssemblyCommands.SaveAndOpen(owner as Form ?? form, CreditRefunds.ToDocx(member, refundAmount, refundDate, refundBank, Framework.GlobalVariables.Customer?.Name), CreditRefunds.FileName(member, refundDate), title);
                }

                return true;
            }
            finally
            {
                form?.Dispose();
            }
        }
    }
}
