/*
 * Runs XPO entities through the shared ClubDatabase. It checks that a user with a customer link
 * survives a save and reload, that an edit made through a property descriptor is saved, and that
 * numbered items take consecutive RegCode values. It also checks the caption of a property with no
 * caption resource, a nested path through an empty reference, and that an update writes a change
 * log while a delete does not. Values are written in one session from XPOHelper.CreateSession and
 * checked in a new one, so the assertions read what reached the database. Ticket is a small
 * NumberedDBItem on its own test table, used by the numbering and change-log tests.
 */
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Entities.ChangeLogs;
using Framework.Entities.Customers;
using Framework.Entities.Transactors;
using Framework.Entities.Users;
using Framework.XPO;
using Xunit;

namespace Framework.Tests;

/// <summary>A numbered entity of the kind the club's entities are (registry entries, vouchers, ...).</summary>
[Persistent("dbo.tblTestTicket")]
public class Ticket : NumberedDBItem
{
    public Ticket(Session session) : base(session) { }

    [Key(true)]
    public int TicketId { get => RecordId; set => RecordId = value; }

    public string Title { get => GetPropertyValue<string>(); set => SetPropertyValue(nameof(Title), value); }
}

/// <summary>
/// xUnit runs the tests of one collection one after another and gives them the same ClubDatabase
/// fixture instance.
/// </summary>
[Collection(nameof(ClubDatabase))]
public class EntityTests(ClubDatabase database)
{
    [Fact]
    public void EntityWithReferenceAndCollectionSavesAndReloads()
    {
        using (var session = XPOHelper.CreateSession())
        {
            var user = new User(session) { Email = "secretary@club.local" };
            // No variable holds the CustomerUser; it is created in the session and saved by the
            // commit, which the Assert.Single below depends on.
            new CustomerUser(session) { UserId = user, TransactorId = new TransactorCore(session) { Email = "secretary@club.local", TaxNumber = "123456789" }, Enabled = true };
            session.CommitChanges();
        }

        using var reload = XPOHelper.CreateSession();
        var saved = reload.FindObject<User>(CriteriaOperator.Parse("[Email] = ?", "secretary@club.local"));
        // The criteria walks from CustomerUser through its UserId reference to that user's own
        // UserId key.
        var customerUser = Assert.Single(new XPCollection<CustomerUser>(reload, CriteriaOperator.Parse("[UserId.UserId] = ?", saved.UserId)));
        Assert.Equal("123456789", customerUser.TransactorId.TaxNumber);
        // Both objects come from the reload session, which gives one instance per key, so the
        // user's collection holds the very object the query returned.
        Assert.Same(customerUser, Assert.Single(saved.CustomerUsers));
    }

    [Fact]
    public void EditThroughPropertyDescriptorIsSaved()
    {
        int id;
        using (var session = XPOHelper.CreateSession())
        {
            var role = new UserRole(session) { Name = "Ταμίες" };
            session.CommitChanges();
            id = role.UserRoleId;
        }
        using (var session = XPOHelper.CreateSession())
        {
            // The edit form's editors and the grid write through the object's property descriptors; UserRole's properties are plain.
            var role = session.GetObjectByKey<UserRole>(id);
            TypeDescriptor.GetProperties(role)[nameof(UserRole.Name)].SetValue(role, "Ταμείο");
            // If the descriptor write did not mark the object as changed, the commit could skip it
            // and the reload below would still read the old name.
            Assert.True(role.HasChanges);
            session.CommitChanges();
        }
        using var reload = XPOHelper.CreateSession();
        Assert.Equal("Ταμείο", reload.GetObjectByKey<UserRole>(id).Name);
    }

    [Fact]
    public void NumberedItemTakesTheNextRegCode()
    {
        int first;
        using (var session = XPOHelper.CreateSession())
        {
            // RegCode is read right after construction, before any commit, so the number is given
            // when the object is created.
            first = new Ticket(session) { Title = "Α" }.RegCode;
            session.CommitChanges();
        }
        using var next = XPOHelper.CreateSession();
        var ticket = new Ticket(next) { Title = "Β" };
        // The second session sees the first ticket's committed code and gives the new ticket the
        // next one, before that ticket is committed.
        Assert.Equal(first + 1, ticket.RegCode);
        next.CommitChanges();
        Assert.Equal("Β", NumberedDBItem.GetByRegCode<Ticket>(first + 1, XPOHelper.CreateSession()).Title);
    }

    // A column of a plain property with no caption in the resources is headed by the property's name.
    [Fact]
    public void PropertyWithoutResourceIsCaptionedByItsName()
    {
        using var session = XPOHelper.CreateSession();
        Assert.Equal(nameof(Ticket.Title), typeof(Ticket).GetPropertyCaption(session.GetClassInfo<Ticket>().FindMember(nameof(Ticket.Title))));
    }

    // A path through an empty reference (a user's link with no transactor yet) reads as null; the member is still found.
    [Fact]
    public void NestedValueThroughEmptyReferenceIsNull()
    {
        using var session = XPOHelper.CreateSession();
        Assert.Null(Functions.ReflectionFunctions.GetNestedValue(new CustomerUser(session), "TransactorId.Email", out var found));
        Assert.True(found);
    }

    [Fact]
    public void ChangeLogIsWrittenOnSaveAndNotOnDelete()
    {
        // The change log records the logged-in customer user, so one is set before saving; the
        // finally block clears it again.
        GlobalVariables.CustomerUser = User.Login("admin@club.local", ClubDatabase.Password).CustomerUsers[0];
        try
        {
            int id;
            using (var session = XPOHelper.CreateSession())
            {
                var ticket = new Ticket(session) { Title = "Παλιός" };
                session.CommitChanges();
                id = ticket.TicketId;
                ticket.Title = "Νέος";
                // Two commits: the insert, then the Title update from "Παλιός" to "Νέος".
                session.CommitChanges();
            }
            using (var session = XPOHelper.CreateSession())
            {
                // Exactly one log is expected after insert and update: the update's, holding the
                // old and new Title.
                var log = Assert.Single(new XPCollection<ChangeLog>(session, CriteriaOperator.Parse("[ObjectName] = ? AND [ObjectId] = ?", typeof(Ticket).FullName, id)));
                Assert.Equal("admin@club.local", log.UserId.Email);
                var change = Assert.Single(log.Properties, p => p.PropertyName == nameof(Ticket.Title));
                Assert.Equal(("Παλιός", "Νέος"), (change.OldValue, change.NewValue));

                session.Delete(session.GetObjectByKey<Ticket>(id));
                session.CommitChanges();
            }
            // SaveChangeLog leaves deleted items out: a delete writes no change log.
            using var check = XPOHelper.CreateSession();
            // After the delete the count is still one and the ticket is gone.
            Assert.Single(new XPCollection<ChangeLog>(check, CriteriaOperator.Parse("[ObjectName] = ? AND [ObjectId] = ?", typeof(Ticket).FullName, id)));
            Assert.Null(check.GetObjectByKey<Ticket>(id));
        }
        finally
        {
            GlobalVariables.CustomerUser = null;
        }
    }
}
