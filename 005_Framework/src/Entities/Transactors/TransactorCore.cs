/*
 * Persists a transactor record in dbo.tblTransactor on top of the fields inherited from
 * AddressDBItem, adding tax, e-mail, e-mail status and notes fields. Most properties go through
 * XPO's GetPropertyValue and SetPropertyValue, so changes are tracked by the session. DisplayName
 * has no setter and is only read from the loaded value, and FullName is left for subclasses.
 * Relations link the transactor to customer users and, through president and secretary-general
 * associations, to customers.
 */
using DevExpress.Data;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using System;
using TransactorCoreResources = Framework.Localization.Entities.Transactors.TransactorCore;

namespace Framework.Entities.Transactors;

#region System

[Persistent("dbo.tblTransactor")]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
[ClassSettings(false, "", "DisplayName")]
public class TransactorCore : AddressDBItem
{
    #region Constructors

    public TransactorCore() : base()
    {
    }

    public TransactorCore(Session session) : base(session)
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// The key reads and writes the inherited RecordId, so both names refer to the same value.
    /// </summary>
    [Key(true)]
    [MemberDesignTimeVisibility(false)]
    public int TransactorId
    {
        get
        {
            return RecordId;
        }
        set
        {
            RecordId = value;
        }
    }

    [LocalizedDescription(nameof(TaxNumber), typeof(TransactorCoreResources))]
    [PropertySettings("", null, false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 200, false, false, false, false)]
    [BogusRule("AlphaNumeric")]
    public string TaxNumber { get => GetPropertyValue<string>(); set => SetPropertyValue(nameof(TaxNumber), value); }

    [LocalizedDescription(nameof(TaxOffice), typeof(TransactorCoreResources))]
    [PropertySettings("", null, false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 201, false, false, false, false)]
    [BogusRule("City")]
    public string TaxOffice { get => GetPropertyValue<string>(); set => SetPropertyValue(nameof(TaxOffice), value); }

    /// <summary>
    /// The setter trims surrounding whitespace before storing. A null value stays null because of
    /// the null-conditional.
    /// </summary>
    [LocalizedDescription(nameof(Email), typeof(TransactorCoreResources))]
    [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 202, false, false, false, false)]
    [BogusRule("Email")]
    public string Email { get => GetPropertyValue<string>(); set => SetPropertyValue(nameof(Email), value?.Trim()); }

    [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 203, false, false, false, false)]
    public Enums.EmailStatus EmailStatus { get => GetPropertyValue<Enums.EmailStatus>(); set => SetPropertyValue(nameof(EmailStatus), value); }

    [LocalizedDescription(nameof(Notes), typeof(TransactorCoreResources))]
    [PropertySettings("", null, false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 204, false, false, false, false)]
    [BogusRule("Paragraph")]
    public string Notes { get => GetPropertyValue<string>(); set => SetPropertyValue(nameof(Notes), value); }

    /// <summary>
    /// DB side calculated field
    /// </summary>
    public string DisplayName
    {
        get
        {
            // Has no setter, so the value comes only from what the data layer loaded.
            return GetPropertyValue<string>();
        }
    }

    /// <summary>
    /// Get-only with no body, so it is null unless a subclass overrides it.
    /// </summary>
    [NonPersistent]
    public virtual string FullName { get; }

    #endregion Properties

    #region Relations

    #region CustomerUsers

    /// <summary>
    /// Delayed, so the collection is loaded on first access rather than together with the
    /// transactor.
    /// </summary>
    [DelayedAttribute(true)]
    [Association("FK_tblCustomerUser_tblTransactor")]
    public XPCollection<Customers.CustomerUser> CustomerUsers
    {
        get
        {
            return GetCollection<Customers.CustomerUser>(nameof(CustomerUsers));
        }
    }

    #endregion CustomerUsers

    #region CustomersPresident

    [Association("FK_tblCustomer_tblTransactor_President")]
    public XPCollection<Customers.Customer> CustomersPresident
    {
        get
        {
            return null;
        }
    }

    #endregion CustomersPresident

    #region CustomersSecretaryGeneral

    [Association("FK_tblCustomer_tblTransactor_SecretaryGeneral")]
    public XPCollection<Customers.Customer> CustomersSecretaryGeneral
    {
        get
        {
            return null;
        }
    }

    #endregion CustomersSecretaryGeneral

    #endregion Relations
}

#endregion
