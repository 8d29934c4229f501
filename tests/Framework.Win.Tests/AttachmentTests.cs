/*
 * Checks that the edit form's attachments tab shows only the binaries filed with its own record.
 * The test commits two transactor records, then commits two PDF binaries under one and a third
 * under the other. It reopens the first record and opens its edit form. Pressing the attachments
 * button brings up a collection editor whose grid must settle at exactly two rows. The rows are
 * compared by filename after sorting, so the grid's own row order does not matter.
 */
using DevExpress.Xpo;
using DevExpress.XtraBars;
using Framework.Entities.Binaries;
using Framework.Entities.Customers;
using Framework.Entities.Transactors;
using Framework.Enums;
using Framework.Win.Controls.Editor;
using Framework.XPO;
using Xunit;

namespace Framework.Win.Tests;

[Collection(nameof(Club))]
public class AttachmentTests(Club club)
{
    // The edit form's Attachments tab lists the files filed with the record, and not those of another record.
    [Fact]
    public void AttachmentsTabListsTheRecordsFiles() => Ui.Run(() =>
    {
        GlobalVariables.CustomerUser = new XPQuery<CustomerUser>(XPOHelper.CreateSession()).First();
        using var session = XPOHelper.CreateSession();
        var filed = new TransactorCore(session) { Notes = "με συνημμένα" };
        var other = new TransactorCore(session) { Notes = "άλλος" };
        session.CommitChanges();
        new Binary(session, filed) { ContentType = BinaryContentType.PDF }.SetContent(new byte[] { 1 }, "βεβαίωση.pdf");
        new Binary(session, filed) { ContentType = BinaryContentType.PDF }.SetContent(new byte[] { 2 }, "απόφαση.pdf");
        new Binary(session, other) { ContentType = BinaryContentType.PDF }.SetContent(new byte[] { 3 }, "άλλο.pdf");
        session.CommitChanges();

        // A fresh session loads the record from the database as committed, instead of reusing the
        // objects still held by the session that created them.
        var row = XPOHelper.CreateSession().GetObjectByKey<TransactorCore>(filed.RecordId);
        var form = Functions.OpenEditForm(row.ClassInfo, row, out _);
        Ui.Field<BarButtonItem>(form, "bbiAttachments").PerformClick();

        var attachments = Ui.All(form).OfType<CollectionEditUserControl>().Single();
        Assert.True(Ui.Until(() => attachments.GridView.RowCount == 2));
        Assert.Equal(["απόφαση.pdf", "βεβαίωση.pdf"], Enumerable.Range(0, 2).Select(i => ((Binary)attachments.GridView.GetRow(i)).Filename).OrderBy(f => f));
        form.Close();
    });
}
