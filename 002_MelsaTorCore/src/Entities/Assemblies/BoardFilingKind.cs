/*
 * Persists a kind of board filing: an ordered, named entry with a recipient, an optional day count
 * and notes. Its only behaviour is in AfterConstruction, which gives each newly created kind the
 * next Index after the highest one stored, so new kinds sort last under the ascending Index order.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Localization.Entities.Assemblies;
using System;

namespace MelsaTor.Core.Entities.Assemblies;

[Persistent("dbo.tblBoardFilingKind"), OptimisticLocking(false), DeferredDeletion(false),
    ClassSettings(false, SvgImage, nameof(Name)), LicensedModule("secretariat"),
    HelpPage("board-filing-kind")]
public class BoardFilingKind : StampedDBItem
{
    /// <summary>
    /// Declared as a constant so it can be passed as an attribute argument on the class below.
    /// </summary>
    public const string SvgImage = "SvgImages/Business Objects/BO_Task.svg";

    #region ''' Атрибути '''

    /// <summary>
    /// The key is stored in the inherited RecordId, so both names always hold the same value.
    /// </summary>
    [Key(true), MemberDesignTimeVisibility(false)]
    public int BoardFilingKindId
    {
        get => RecordId;
        set => RecordId = value;
    }

    [LocalizedDescription(nameof(Index), typeof(Localization.Entities.Assemblies.BoardFilingKind)),
         PropertySettings("", null, true, true, false, false, false, 0,
             DevExpress.Data.ColumnSortOrder.Ascending, 0, 0, false, false, 0, false, false, false, false)]
    public int Index
    {
        get => GetPropertyValue<int>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Name), typeof(Localization.Entities.Assemblies.BoardFilingKind)),
        Size(200), PropertySettings("", null, true, true, false, false, false, 0,
            DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 1, false, false, false, true)]
    public string? Name
    {
        get => GetPropertyValue<string>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Recipient), typeof(Localization.Entities.Assemblies.BoardFilingKind)),
        Size(200), PropertySettings("", null, true, true, false, false, false, 0,
            DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 2, false, false, false, false)]
    public string? Recipient
    {
        get => GetPropertyValue<string>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Days), typeof(Localization.Entities.Assemblies.BoardFilingKind)),
         PropertySettings("", null, true, true, false, false, false, 0,
             DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 3, false, false, false, false)]
    public int? Days
    {
        get => GetPropertyValue<int?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Notes), typeof(Localization.Entities.Assemblies.BoardFilingKind)), Size(SizeAttribute.Unlimited),
        PropertySettings("", null, true, true, false, false, false, 0,
            DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 4, false, false, false, false)]
    public string? Notes
    {
        get => GetPropertyValue<string>();
        set => SetPropertyValue(value);
    }

    #endregion//''' Атрибути '''

    public BoardFilingKind() : base() { }
    public BoardFilingKind(DevExpress.Xpo.Session session) : base(session) { }

    #region ''' Събития '''

    /// <summary>
    /// XPO calls AfterConstruction for objects created in code, not for objects loaded from the
    /// database, so stored rows keep their Index.
    /// </summary>
    public override void AfterConstruction()
    {
        base.AfterConstruction();
        // When there are no rows, Max([Index]) returns null, so ?? 0 gives the first kind Index 1.
        // With stored indexes 1, 2 and 5 the next one is 6, so gaps are never filled. The null
        // filter means no rows are left out of the maximum.
        Index = Convert.ToInt32(Session.Evaluate<BoardFilingKind>(CriteriaOperator.Parse("Max([Index])"), null) ?? 0) + 1;
    }
    #endregion//''' Събития '''
}
