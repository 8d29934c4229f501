using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.Xpo;
using Framework.Enums;
using MelsaTor.Win.Localization;
using MelsaTor.Core.Entities.Accounting;

using Framework;

namespace MelsaTor.Win.Helpers;

/// <summary>
///     Bankovní vybírací lookup (pro pokladní pohyby).
///     První volba = „z pokladny" (BankId = null).
/// </summary>
public static class BankChoiceHelper {
  /// <summary>
  ///     Vytvoří lookup banky se zahrnutou volbou "z pokladny" jako první položkou.
  ///     Pokud je v DB jen jedna banka a je to požadováno, automaticky se nastaví.
  /// </summary>
  /// <param name="session">XPO Session pro načtení bank</param>
  /// <param name="layoutControl">Layout control pro stylování</param>
  /// <param name="preselectOnlyBank">
  ///     Pokud true a v DB je jen jedna banka,
  ///     automaticky ji předvybere
  /// </param>
  /// <returns>Nakonfigurovaný LookUpEdit připravený k umístění do layoutu</returns>
  public static LookUpEdit Create(Session session, LayoutControl layoutControl, bool preselectOnlyBank) {
    // Banks are sorted by name before the cash entry is inserted, so the cash entry stays first
    // regardless of bank names.
    var items = new XPCollection<Bank>(session)
      .OrderBy(bank => bank.Name)
      .Select(bank => new KeyValuePair<int?, string>(bank.BankId, bank.Name))
      .ToList();

    // Insert "z pokladny" as the first item
    items.Insert(0, new KeyValuePair<int?, string>(null, Generic.CashNoBank));

    LookUpEdit edit = new();
    edit.Properties.DataSource = items;
    // The names come from KeyValuePair members, so they match the int? keyed items as well.
    edit.Properties.ValueMember = nameof(KeyValuePair<int, string>.Key);
    edit.Properties.DisplayMember = nameof(KeyValuePair<int, string>.Value);
    edit.Properties.Columns.Add(new LookUpColumnInfo(nameof(KeyValuePair<int, string>.Value)));
    edit.Properties.ShowHeader = false;
    edit.Properties.ShowFooter = false;
    // NullText shows the cash label when EditValue is null, matching the first item whose key is
    // null.
    edit.Properties.NullText = Generic.CashNoBank;
    edit.StyleController = layoutControl;

    // If there's only one bank + "z pokladny", preselect the bank (not "z pokladny")
    if (preselectOnlyBank && items.Count == 2) {
      // With exactly one bank the list holds the cash entry at index 0 and that bank at index 1.
      edit.EditValue = items[1].Key; // Select the bank, not "z pokladny"
    }

    return edit;
  }

  /// <summary>
  ///     Label caption pro lookup (např "Banka:")
  /// </summary>
  public static string Caption => typeof(Bank).GetCaption(CaptionType.Singular) + ":";

  /// <summary>
  ///     Vrátí vybranou banku z lookup editu, nebo null pokud je vybrána "z pokladny".
  /// </summary>
  /// <param name="edit">LookUpEdit s vybranou bankou</param>
  /// <param name="session">XPO Session pro načtení bank</param>
  /// <returns>Vybraná banka, nebo null pokud je vybrán "z pokladny"</returns>
  public static Bank? Selected(LookUpEdit edit, Session session) {
    int intId;
    object? editValue = edit.EditValue;
    // A null EditValue means the cash-desk entry, which has no key; boxed int? arrives as int, so
    // any non-int value is treated as cash too.
    if (editValue is int) intId = (int)editValue;
    else return null;

    // Returns null if no bank with this key exists in the session's data source.
    return session.GetObjectByKey<Bank>(intId);
  }
}
