/*
 * Handles charges for paid events. ConfirmSave runs when an event card is saved. It gets the
 * changes from EventCharges.ForSave and applies them directly unless some of them free money. In
 * that case it first lists those members and lets the user save or cancel; cancelling leaves every
 * change unapplied. Pay loads a participant, finds the charge to pay and makes sure something is
 * still owed. It saves and commits the charge, then opens the payment control for the transactor
 * and charge ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Framework.Localization;
using Framework.Objects;
using Framework.Win;
using Framework.Win.Forms;
using Framework.XPO;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Events;
using MelsaTor.Core.Services;
using MelsaTor.Win.Controls.Dialog;

namespace MelsaTor.Win.Helpers
{
    using Localization = MelsaTor.Win.Localization.Generic;

    /// <summary>
    /// Начисления по платным мероприятиям: подтверждение пересчета незавершенных начислений при сохранении карточки мероприятия и проведение
    /// оплаты по выбранному начислению через <see cref="xucPayment"/>
    /// </summary>
    public static class EventChargeCommands
    {
        /// <summary>
        /// Иконка действия начисления в таблице
        /// </summary>
        public const string ChargeSvgImage = "SvgImages/Icon Builder/Business_EuroCircled.svg";

        /// <summary>
        /// Иконка оплаты начисления
        /// </summary>
        public const string PaymentSvgImage = "SvgImages/Icon Builder/Business_Cash.svg";

        /// <summary>
        /// Подтверждает сохранение карточки мероприятия. Если при пересчете начислений у участников освобождаются суммы, показывает их список и
        /// предлагает сохранить изменения или отменить сохранение
        /// </summary>
        /// <returns>true - продолжить сохранение</returns>
        public static bool ConfirmSave(IWin32Window owner, Event? @event)
        {
            // With no event there is nothing to recalculate, so saving continues.
            if (@event == null)
            {
                return true;
            }

            List<EventChargeChange> changes = EventCharges.ForSave(@event);
            if (changes.Count == 0)
            {
                return true;
            }

            // Only changes with a positive Freed amount are shown to the user. The other changes
            // are applied at 392 without asking.
            List<EventChargeChange> freeing = changes.Where(change => change.Freed > 0).ToList();
            if (freeing.Count > 0)
            {
                // Each line shows the member and the paid, owed and freed amounts. The credit note
                // is added after the last line.
                IEnumerable<string> lines = freeing.Select(change => string.Format(Localization.EventChargesLine, change.Member, change.Paid, change.Owed, change.Freed))
                    .Append(Localization.EventChargesCredit);

                using XtraForm form = BenefitCommands.NewForm(Localization.EventChargesTitle, 640, 260, new HelpTopic("event", "payments"));
                LayoutControl layout = new() { Dock = DockStyle.Fill };
                // Two labels are added: the general hint first, then all lines joined by line
                // breaks.
                foreach (string text in new[] { Localization.EventChargesHint, string.Join(Environment.NewLine, lines) })
                {
                    LabelControl label = new() { Text = text, AutoSizeMode = LabelAutoSizeMode.Vertical };
                    layout.Root.AddItem(string.Empty, label).TextVisible = false;
                }

                layout.Root.AddItem(new EmptySpaceItem());
                layout.Root.GroupBordersVisible = false;

                LayoutControl bottom = new() { Dock = DockStyle.Bottom };
                // Both buttons carry a DialogResult, so clicking either one closes the dialog
                // without a handler.
                SimpleButton save = new() { Text = Generic.Save, DialogResult = DialogResult.OK, AutoWidthInLayoutControl = true };
                SimpleButton cancel = new() { Text = Generic.Cancel, DialogResult = DialogResult.Cancel, AutoWidthInLayoutControl = true };
                BenefitCommands.Button(bottom, cancel, BenefitCommands.Button(bottom, save, bottom.Root.AddItem(new EmptySpaceItem())));
                form.Controls.Add(layout);
                form.Controls.Add(bottom);
                form.AcceptButton = save;
                form.CancelButton = cancel;
                form.Load += (_, _) =>
                {
                    BenefitCommands.Fit(bottom);
                    form.Height = Math.Max(form.Height, layout.Root.MinSize.Height + bottom.Height + (form.Height - form.ClientSize.Height) + 16);
                };

                // The wait form is closed before the modal dialog is shown.
                Functions.CloseWaitForm();
                if (form.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }
            }

            // The full list of changes is applied, including those that free nothing.
            EventCharges.Apply(@event, changes);
            return true;
        }

        /// <summary>
        /// Диалог оплаты по незавершенному начислению участника. Открывается только при положительном остатке начисления
        /// </summary>
        public static bool Pay(IWin32Window owner, int participantId)
        {
            // Only the ids leave the session block, so the payment dialog receives plain numbers,
            // not objects tied to the disposed session.
            int transactorId;
            int chargeId;
            using (DBItemSession session = XPOHelper.CreateSession())
            {
                EventParticipant? participant = session.GetObjectByKey<EventParticipant>(participantId);
                // A missing participant, or one with no transactor, returns false without a
                // message.
                if (participant?.TransactorId == null)
                {
                    return false;
                }

                EventCharge? charge = EventCharges.ForPayment(participant);
                // When there is no charge or nothing is left to pay, the session is still
                // committed before the message is shown, and the method returns false.
                if (charge == null || charge.Remain <= 0)
                {
                    session.CommitChanges();
                    Functions.ShowMessage(string.Format(Localization.EventPaymentNothing, participant.TransactorId.Header), Localization.EventPayment, MessageBoxIcon.Information);
                    return false;
                }

                // The charge is saved and committed before the dialog opens, and the dialog is
                // then given its InstallmentId.
                charge.Save();
                session.CommitChanges();
                transactorId = participant.TransactorId.TransactorId;
                chargeId = charge.InstallmentId;
            }

            using frmDialog form = new(new xucPayment(transactorId, chargeId), null);
            // The dialog result is ignored. Pay returns true whenever the payment dialog was
            // shown.
            form.ShowDialog(owner);
            return true;
        }
    }
}
