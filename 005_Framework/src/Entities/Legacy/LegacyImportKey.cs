/*
 * Persists rows of dbo.tblLegacyImportKey, each pairing an integer LegacyId with an integer NewId
 * under an ObjectType string. It can only be created with a session. Its key reads and writes the
 * inherited RecordId.
 */
using DevExpress.Xpo;
using Framework.XPO;

namespace Framework.Entities.Legacy;

#region System

[Persistent("dbo.tblLegacyImportKey")]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
public class LegacyImportKey : BaseDBItem
{
    #region Constructors

    public LegacyImportKey(Session session) : base(session)
    {
    }

    #endregion Constructors

    #region Properties

    [Key(true)]
    [MemberDesignTimeVisibility(false)]
    public int LegacyImportKeyId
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

    [MemberDesignTimeVisibility(false)]
    public string ObjectType { get => GetPropertyValue<string>(); set => SetPropertyValue(nameof(ObjectType), value); }

    /// <summary>
    /// Both ids are plain integers rather than references, so XPO sets up no relation through them.
    /// </summary>
    [MemberDesignTimeVisibility(false)]
    public int LegacyId { get => GetPropertyValue<int>(); set => SetPropertyValue(nameof(LegacyId), value); }

    [MemberDesignTimeVisibility(false)]
    public int NewId { get => GetPropertyValue<int>(); set => SetPropertyValue(nameof(NewId), value); }

    #endregion Properties
}

#endregion
