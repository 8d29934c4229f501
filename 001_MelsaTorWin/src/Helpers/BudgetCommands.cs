/*
 * Produces budget documents (proposal, final accounts, audit finding) from the Budget screen's
 * menus. DocumentMenu builds one sub-menu per document kind, with an item that opens the document
 * in Word and, when Registry is licensed, an item that files it in the registry. Word builds the
 * document bytes while a wait form is shown, closes the wait form in a finally block, and then
 * saves and opens the file. File asks BudgetDocuments for a new registry entry and opens it in an
 * edit form.
 */
using DevExpress.Xpo;
using DevExpress.XtraBars;
using Framework;
using Framework.Functions;
using Framework.Win;
using Framework.XPO;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Services;
using MelsaTor.Win.Forms;
using MelsaTor.Win.Localization;
using MelsaTor.Win.Properties;

namespace MelsaTor.Win.Helpers;

/// <summary>
/// Документи буџета (предлог, завршни рачун, ревизорски налаз) из менија
/// екрана Буџет.
/// </summary>
public static class BudgetCommands
{
    /// <summary>
    /// SVG image paths; FillImage is not used by this class.
    /// </summary>
    public const string FillImage = "SvgImages/PDF Viewer/Import.svg";
    public const string ProposalImage = "SvgImages/Business Objects/BO_Contract.svg";
    public const string AccountsImage = "SvgImages/Icon Builder/Business_EuroCircled.svg";
    public const string AuditImage = "SvgImages/Business Objects/BO_Document.svg";

    /// <summary>
    /// Any Kind value other than Proposal or Accounts falls through to the audit hint and image,
    /// matching the fallback in Caption.
    /// </summary>
    public static BarSubItem DocumentMenu(BudgetDocuments.Kind kind, Func<object, (Form Owner, int? Id)> target)
    {
        (string Hint, string Image) = kind switch
        {
            BudgetDocuments.Kind.Proposal => (Generic.BudgetDocProposalHint, ProposalImage),
            BudgetDocuments.Kind.Accounts => (Generic.BudgetDocAccountsHint, AccountsImage),
            _ => (Generic.BudgetDocAuditHint, AuditImage)
        };
        var menu = new BarSubItem { Caption = Caption(kind), Hint = Hint, ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(Image) } };
        var menuWord = new BarButtonItem { Caption = Generic.BudgetDocWord };
        menuWord.ItemClick += (s, e) =>
        {
            var (owner, id) = target(s);
            if (id.HasValue)
            {
                Word(owner, id.Value, kind);
            }
        };
        menu.AddItem(menuWord);
        if (GlobalVariables.IsLicensed(typeof(Registry)))
        {
            var menuFile = new BarButtonItem { Caption = Generic.BudgetDocFile };
            menuFile.ItemClick += (s, e) =>
            {
                // Filing needs only the budget id, so the owner form returned by target is not
                // used.
                var id = target(s).Id;
                if (id.HasValue)
                {
                    File(id.Value, kind);
                }
            };
            menu.AddItem(menuFile);
        }
        return menu;
    }

    /// <summary>
    /// One caption per kind, shared by the menu, the wait form and the save dialog, with audit as
    /// the fallback for any other value.
    /// </summary>
    public static string Caption(BudgetDocuments.Kind kind) => kind switch
    {
        BudgetDocuments.Kind.Proposal => Generic.BudgetDocProposal,
        BudgetDocuments.Kind.Accounts => Generic.BudgetDocAccounts,
        _ => Generic.BudgetDocAudit
    };

    /// <summary>
    /// Један документ у Word-у за отварање на екрану.
    /// </summary>
    public static void Word(Form owner, int budgetId, BudgetDocuments.Kind kind)
    {
        // The wait form is opened before the try block so that the finally block always closes it,
        // including on an early return or an exception.
        Functions.ShowWaitForm(owner, Caption(kind));
        byte[] content;
        string name;
        try
        {
            using (DBItemSession session = XPOHelper.CreateSession())
            {
                Budget budget = session.GetObjectByKey<Budget>(budgetId, true);
                if (budget == null)
                {
                    // Returning inside try still runs the finally block, so the wait form is
                    // closed and nothing is saved.
                    return;
                }
                content = BudgetDocuments.Document(session, budget, kind, GlobalVariables.Customer?.Name);
                name = BudgetDocuments.FileName(budget, kind);
            }
        }
        finally
        {
            Functions.CloseWaitForm();
        }
        // Saving and opening happen after the wait form has closed, so any dialog opened here is
        // not hidden behind it.
        AssemblyCommands.SaveAndOpen(owner, content, name, Caption(kind));
    }

    public static void File(int budgetId, BudgetDocuments.Kind kind)
    {
        // The entry is built on a new session and handed directly to the edit form.
        Registry entry = BudgetDocuments.ForRegistry(XPOHelper.CreateSession(), budgetId, kind, GlobalVariables.Customer?.Name);
        Functions.OpenEditForm(entry.ClassInfo, entry, out _);
    }
}
