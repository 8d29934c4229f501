/*
 * Builds the Windows client's shared UI: the help, user and text-size bar menus, the main
 * navigation menu pages, and small helpers for picking an SVG image, showing alerts and choosing
 * file-type icons. Every member is static and reads shared state from GlobalVariables and
 * GlobalVariablesWin, so the main form, the user configuration and the logged-in customer user
 * must be set before these menus are built or clicked. GetMainMenuPages assembles three pages from
 * groups of items. It prunes the restored favorites with the recursive RemoveUnlicensed and fills
 * the tables group from GetGenericTableCategories. Applying a new text size, like logging out,
 * ends in an application restart.
 */
using Message = MelsaTor.Core.Entities.Messages.Message;
using DevExpress.Xpo;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Core.Entities.Equipment;
using MelsaTor.Core.Entities.Events;
using MelsaTor.Core.Entities.Lawsuits;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Entities.Requests;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Entities.Customers;
using MelsaTor.Core.Entities.Messages;
using MelsaTor.Core.Entities.Satellites;
using MelsaTor.Core.Services;
using MelsaTor.Win.Controls;
using MelsaTor.Win.Controls.Dialog;
using MelsaTor.Win.Controls.Edit;
using MelsaTor.Win.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.ToastNotifications;
using DevExpress.XtraEditors;
using Framework;
using Framework.Entities;
using Framework.Entities.AppLogs;
using Framework.Entities.Automations;
using Framework.Entities.ChangeLogs;
using Framework.Entities.Custom;
using Framework.Entities.Customers;
using Framework.Entities.Users;
using Framework.Functions;
using Framework.Objects;
using Framework.Win;
using Framework.Win.Controls;
using Framework.Win.Controls.Dialog;
using Framework.Win.Controls.Grid;
using Framework.Win.Forms;
using Framework.Win.Helpers;
using Framework.XPO;
using Framework.Win.Objects;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MelsaTor.Win
{
    /// <summary>
    /// Extends the framework's Windows helper class, so callers can reach both the base helpers and
    /// these client-specific menu builders through one type.
    /// </summary>
    public class Functions : Framework.Win.Functions
    {
        /// <summary>
        /// Returns only the key names, taken from GetRuntimeParametersDictionary, so the list and
        /// the dictionary always agree on which parameters exist.
        /// </summary>
        public static List<String> GetRuntimeParameters()
        {
            return GetRuntimeParametersDictionary().Keys.ToList();
        }

        /// <summary>
        /// A new dictionary is built on each call, so a caller that changes the returned instance
        /// does not affect later calls.
        /// </summary>
        public static Dictionary<String, object> GetRuntimeParametersDictionary()
        {
            return new Dictionary<String, object>();
        }

        public static DevExpress.Utils.Svg.SvgImage PickSvgImage(System.Windows.Forms.IWin32Window owner = null)
        {
            // Starts as null and is overwritten only by the FormClosing handler below.
            DevExpress.Utils.Svg.SvgImage rtn = null;
            frmSvgImagePicker frm = new frmSvgImagePicker();
            // The selection is read while the form is closing, so whatever SelectedImage holds at
            // that moment is returned. No dialog result is checked.
            frm.FormClosing += (s, e) => { rtn = frm.SelectedImage; };
            // The modal call blocks until the picker closes, so by the return below the handler
            // has already run. A null owner is passed through to ShowDialog unchanged.
            frm.ShowDialog(owner);
            return rtn;
        }

        public static void ShowAlert(ToastNotification toast)
        {
            // Only the toast's Header, Body and Image are used; its other settings are ignored.
            // The main form is both the host of the AlertControl and the owner window, so MainForm
            // must be a Form and already exist.
            GlobalVariablesWin.MainForm.AlertControl.Show(GlobalVariablesWin.MainForm as System.Windows.Forms.Form, toast.Header, toast.Body, toast.Image);
        }

        public static BarSubItem GetHelpMenu()
        {
            // The submenu shows caption and glyph together. Its four entries are added in the
            // order built below.
            BarSubItem rtn = new BarSubItem() { Name = "bsiHelp", Caption = MelsaTor.Win.Localization.Generic.Help, ImageOptions= { SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/DiagramIcons/BindingEditorHelpIcon.svg") }, PaintStyle = BarItemPaintStyle.CaptionGlyph };

            // "(F1)" is only appended to the caption text; no key binding is set up here.
            BarButtonItem bbiHelpForScreen = new BarButtonItem() { Name = "bbiHelpForScreen", Caption = Framework.Win.Localization.Generic.HelpForThisScreen + " (F1)", ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Question.svg") } };
            // Context help is resolved from the main form as a whole, not from the control that
            // had focus.
            bbiHelpForScreen.ItemClick += (s, e) => { UserGuide.ShowFor(GlobalVariablesWin.MainForm as System.Windows.Forms.Form); };
            rtn.ItemLinks.Add(bbiHelpForScreen);

            BarButtonItem bbiSearchUserGuide = new BarButtonItem() { Name = "bbiSearchUserGuide", Caption = Framework.Win.Localization.Generic.SearchUserGuide, ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Zoom.svg") } };
            bbiSearchUserGuide.ItemClick += (s, e) => { UserGuide.ShowSearch(); };
            rtn.ItemLinks.Add(bbiSearchUserGuide);

            BarButtonItem bbiUserGuide = new BarButtonItem() { Name = "bbiUserGuide", Caption = Framework.Win.Localization.Generic.UserGuide, ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/DiagramIcons/BindingEditorHelpIcon.svg") } };
            bbiUserGuide.ItemClick += (s, e) => { UserGuide.ShowHome(); };
            rtn.ItemLinks.Add(bbiUserGuide);

            BarButtonItem whatsNewItem = new BarButtonItem() { Name = "bbiGithubLog", Caption = MelsaTor.Win.Localization.Generic.WhatsNew, ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Spreadsheet/Logical.svg") } };
            // The lambda captures whatsNewItem itself, so the opened document tab reuses the
            // item's caption and SVG image. If either is changed on the item later, the new tab
            // picks up the change.
            whatsNewItem.ItemClick += (s, e) => { GlobalVariablesWin.MainForm.AddDocument(typeof(xucGithub), whatsNewItem.Caption,null,whatsNewItem.ImageOptions.SvgImage); };
            rtn.ItemLinks.Add(whatsNewItem);

            return rtn;
        }

        public static BarSubItem GetUserMenu()
        {
            // The caption comes from the User type's own caption, not from the name of the
            // logged-in person.
            BarSubItem rtn = new BarSubItem() { Name = "bsiUser", Caption = typeof(User).GetCaption(), ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_User.svg") }, PaintStyle = BarItemPaintStyle.CaptionGlyph };
            BarButtonItem bbiProfile = new BarButtonItem() { Name = "bbiProfile", Caption = MelsaTor.Win.Localization.Generic.Profile, ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Outlook Inspired/Card.svg") } };
            // Opens the generic edit form for the User object held in
            // GlobalVariables.CustomerUser.UserId. The out item returned by OpenEditForm is not
            // used afterwards.
            bbiProfile.ItemClick += (s, e) => { User user = GlobalVariables.CustomerUser.UserId; BaseDBItem itm; Framework.Win.Functions.OpenEditForm(user.ClassInfo, user, out itm); };
            rtn.ItemLinks.Add(bbiProfile);

            // This caption is a literal string rather than a localization resource, unlike the
            // other entries.
            BarButtonItem bbiChangePassword = new BarButtonItem() { Name = "bbiChangePassword", Caption = "Αλλαγή κωδικού", ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Security_Key.svg") } };
            // The service address and the trimmed email of the current user are read at click
            // time, not when the menu is built. The form that is active at that moment becomes the
            // owner.
            bbiChangePassword.ItemClick += (s, e) => { frmChangePassword.Show(System.Windows.Forms.Form.ActiveForm, ServiceConnection.Address, GlobalVariables.CustomerUser.UserId.Email.Trim()); };
            rtn.ItemLinks.Add(bbiChangePassword);

            // The text-size submenu is nested inside the user menu, between the change-password
            // and logout entries.
            rtn.ItemLinks.Add(GetTextSizeMenu());

            BarButtonItem bbiLogout = new BarButtonItem() { Name = "bbiLogout", Caption = MelsaTor.Win.Localization.Generic.Logout, ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/XAF/Action_Exit.svg") } };
            // Logging out is done only by restarting the whole application after a Yes answer. A
            // No answer leaves the session untouched.
            bbiLogout.ItemClick += (s, e) =>
            {
                if (XtraMessageBox.Show(MelsaTor.Win.Localization.Generic.LogoutQuestion, MelsaTor.Win.Localization.Generic.Logout, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    System.Windows.Forms.Application.Restart();
                }
            };
            rtn.ItemLinks.Add(bbiLogout);

            return rtn;
        }

        /// <summary>
        /// Each (caption, font size) pair becomes one check item. The normal size follows the
        /// configuration default, while the larger sizes are fixed at 12 and 14. The expression
        /// body builds a new array on every read.
        /// </summary>
        private static (string, int)[] TextSizes => new[] { (MelsaTor.Win.Localization.Generic.TextSizeNormal, Framework.Win.Objects.UserConfiguration.DefaultFontSize), (MelsaTor.Win.Localization.Generic.TextSizeLarge, 12), (MelsaTor.Win.Localization.Generic.TextSizeLarger, 14) };

        private static BarSubItem GetTextSizeMenu()
        {
            BarSubItem menu = new BarSubItem() { Name = "bsiTextSize", Caption = MelsaTor.Win.Localization.Generic.TextSize, ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Zoom.svg") } };
            // The foreach variables are fresh on each pass, so every click handler below keeps its
            // own item and size.
            foreach ((string caption, int size) in TextSizes)
            {
                // GroupIndex 1 puts all size items in one mutually exclusive group. The item whose
                // size equals the saved FontSize starts checked; names come out as, for example,
                // "bciTextSize14".
                BarCheckItem item = new BarCheckItem() { Name = $"bciTextSize{size}", Caption = caption, GroupIndex = 1, Checked = GlobalVariablesWin.UserConfiguration.FontSize == size };
                item.ItemClick += (s, e) =>
                {
                    // Re-checks the clicked item so that clicking the current size keeps it marked
                    // instead of leaving nothing selected.
                    item.Checked = true;
                    // Choosing the size already in use stops here, without saving or prompting.
                    if (GlobalVariablesWin.UserConfiguration.FontSize == size)
                    {
                        return;
                    }
                    // Example: with FontSize 12, choosing the 14 entry sets 14, saves the
                    // encrypted configuration, and then asks whether to restart.
                    GlobalVariablesWin.UserConfiguration.FontSize = size;
                    // The size is saved before the restart prompt, so it applies at the next start
                    // even if the user answers No.
                    GlobalVariablesWin.UserConfiguration.SaveEncrypted();
                    OfferRestartForTextSize();
                };
                menu.ItemLinks.Add(item);
            }
            return menu;
        }

        /// <summary>
        /// Public so other screens that change the font size can offer the same restart. Only a Yes
        /// answer restarts.
        /// </summary>
        public static void OfferRestartForTextSize()
        {
            if (XtraMessageBox.Show(MelsaTor.Win.Localization.Generic.TextSizeRestart, MelsaTor.Win.Localization.Generic.TextSize,System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                System.Windows.Forms.Application.Restart();
            }
        }

        public static List<MainMenuPage> GetMainMenuPages()
        {
            // Pages are returned in a fixed order: favorites, navigation, administration.
            List<MainMenuPage> rtn = new List<MainMenuPage>();

            MainMenuPage favoritesPage = new MainMenuPage("FavoritesPage", MelsaTor.Win.Localization.Generic.Favorites, "SvgImages/Icon Builder/Actions_Rating.svg");
            // The saved favorites come back as a separate page object, and only its groups and
            // items are copied into favoritesPage.
            MainMenuPage loadedFavorites = (favoritesPage.Load(Path.Combine(GlobalVariables.SettingsPath, "favorites.xml")));
            // Unlicensed entries are pruned both at the top level and inside every group before
            // they are copied, so a stored favorite cannot bring back an entry the current license
            // does not cover.
            RemoveUnlicensed(loadedFavorites.Items);
            loadedFavorites.Groups.ForEach(group => { RemoveUnlicensed(group.Items); });
            favoritesPage.Groups.AddRange(loadedFavorites.Groups);
            favoritesPage.Items.AddRange(loadedFavorites.Items);
            rtn.Add(favoritesPage);

            MainMenuPage navigationPage = new MainMenuPage("Navigation", MelsaTor.Win.Localization.Generic.Navigation, "SvgImages/Outlook Inspired/Navigation.svg");
            navigationPage.Items.Add(new MainMenuItem("StartPage", MelsaTor.Win.Localization.Generic.StartPage, typeof(Controls.xucStartPage), "SvgImages/Icon Builder/Actions_Home.svg"));

            MainMenuGroup groupMember = new MainMenuGroup("Member", typeof(Member).GetCaption(captionType: Framework.Enums.CaptionType.Plural));
            // Entity-backed items go through AddItem together with the customer types, while
            // screen items such as the one on the next line are appended directly to Items.
            groupMember.AddItem(new MainMenuItem(typeof(Member), typeof(Member)), GlobalVariables.CustomerTypes);
            groupMember.Items.Add(new MainMenuItem("MemberDataCheck", MelsaTor.Win.Localization.Generic.MemberDataCheck, typeof(frmMemberDataCheck), "SvgImages/Business Objects/BO_Validation.svg"));
            groupMember.AddItem(new MainMenuItem(typeof(Message), typeof(Message)), GlobalVariables.CustomerTypes);
            groupMember.AddItem(new MainMenuItem(typeof(PortalNotice), typeof(PortalNotice)), GlobalVariables.CustomerTypes);
            groupMember.AddItem(new MainMenuItem(typeof(MemberChange), typeof(MemberChange)), GlobalVariables.CustomerTypes);
            groupMember.AddItem(new MainMenuItem(typeof(MembershipApplication), typeof(MembershipApplication)), GlobalVariables.CustomerTypes);
            groupMember.AddItem(new MainMenuItem(typeof(MemberCertificate), typeof(MemberCertificate)), GlobalVariables.CustomerTypes);
            groupMember.AddItem(new MainMenuItem(typeof(Request), typeof(Request)), GlobalVariables.CustomerTypes);
            groupMember.AddItem(new MainMenuItem(typeof(LawsuitApplication), typeof(LawsuitApplication)), GlobalVariables.CustomerTypes);
            groupMember.AddItem(new MainMenuItem(typeof(Lawsuit), typeof(Lawsuit)), GlobalVariables.CustomerTypes);
            groupMember.AddItem(new MainMenuItem(typeof(Benefit), typeof(Benefit)), GlobalVariables.CustomerTypes);
            groupMember.AddItem(new MainMenuItem(typeof(BenefitKind), typeof(BenefitKind)), GlobalVariables.CustomerTypes);
            navigationPage.Groups.Add(groupMember);

            MainMenuGroup groupClub = new MainMenuGroup("Club", MelsaTor.Win.Localization.Generic.Club);
            groupClub.AddItem(new MainMenuItem(typeof(Equipment), typeof(Equipment)), GlobalVariables.CustomerTypes);
            groupClub.AddItem(new MainMenuItem(typeof(Event), typeof(Event)), GlobalVariables.CustomerTypes);
            groupClub.AddItem(new MainMenuItem(typeof(Core.Entities.Surveys.Survey), typeof(Core.Entities.Surveys.Survey)), GlobalVariables.CustomerTypes);
            groupClub.AddItem(new MainMenuItem(typeof(GeneralAssembly), typeof(GeneralAssembly)), GlobalVariables.CustomerTypes);
            groupClub.Items.Add(new MainMenuItem("ActivityReport", MelsaTor.Win.Localization.Generic.ActivityReport, typeof(frmActivityReport), "SvgImages/Business Objects/BO_Report.svg"));
            groupClub.AddItem(new MainMenuItem(typeof(BoardTerm), typeof(BoardTerm)), GlobalVariables.CustomerTypes);
            groupClub.AddItem(new MainMenuItem(typeof(BoardFiling), typeof(BoardFiling)), GlobalVariables.CustomerTypes);
            groupClub.AddItem(new MainMenuItem(typeof(BoardFilingKind), typeof(BoardFilingKind)), GlobalVariables.CustomerTypes);
            groupClub.AddItem(new MainMenuItem(typeof(BoardMeeting), typeof(BoardMeeting)), GlobalVariables.CustomerTypes);
            groupClub.AddItem(new MainMenuItem(typeof(BoardMeetingItem), typeof(BoardMeetingItem)), GlobalVariables.CustomerTypes);
            groupClub.AddItem(new MainMenuItem(typeof(Registry), typeof(Registry)), GlobalVariables.CustomerTypes);
            groupClub.AddItem(new MainMenuItem(typeof(Employee), typeof(Employee)), GlobalVariables.CustomerTypes);
            navigationPage.Groups.Add(groupClub);

            MainMenuGroup groupAccounting = new MainMenuGroup("Accounting", MelsaTor.Win.Localization.Generic.Accounting);
            groupAccounting.AddItem(new MainMenuItem(typeof(Transaction), typeof(Transaction)), GlobalVariables.CustomerTypes);
            groupAccounting.Items.Add(new MainMenuItem("BankImport", MelsaTor.Win.Localization.Generic.BankImport, typeof(frmBankImport), "SvgImages/PDF Viewer/Import.svg"));
            groupAccounting.AddItem(new MainMenuItem(typeof(BankStatementLine), typeof(BankStatementLine)), GlobalVariables.CustomerTypes);
            groupAccounting.AddItem(new MainMenuItem(typeof(AccountingArticle), typeof(AccountingArticle)), GlobalVariables.CustomerTypes);
            groupAccounting.AddItem(new MainMenuItem(typeof(Budget), typeof(Budget)), GlobalVariables.CustomerTypes);
            // The monthly-dues screen is tied to the SubscriptionBatch license, so it appears only
            // when that entity is licensed.
            if (GlobalVariables.IsLicensed(typeof(SubscriptionBatch)))
            {
                groupAccounting.Items.Add(new MainMenuItem("MonthlyDues", MelsaTor.Win.Localization.Generic.MonthlyDues, typeof(frmMonthlyDues), "SvgImages/Icon Builder/Business_EuroCircled.svg"));
            }
            groupAccounting.AddItem(new MainMenuItem(typeof(SubscriptionBatch), typeof(SubscriptionBatch)), GlobalVariables.CustomerTypes);
            groupAccounting.AddItem(new MainMenuItem(typeof(Voucher), typeof(Voucher)), GlobalVariables.CustomerTypes);
            groupAccounting.AddItem(new MainMenuItem(typeof(VoucherPacket), typeof(VoucherPacket)), GlobalVariables.CustomerTypes);
            groupAccounting.AddItem(new MainMenuItem(typeof(Installment), typeof(Installment)), GlobalVariables.CustomerTypes);
            groupAccounting.AddItem(new MainMenuItem(typeof(InstallmentTransaction), typeof(InstallmentTransaction)), GlobalVariables.CustomerTypes);
            groupAccounting.AddItem(new MainMenuItem(typeof(Transactor), typeof(Transactor)), GlobalVariables.CustomerTypes);
            navigationPage.Groups.Add(groupAccounting);

            MainMenuGroup groupCustom = new MainMenuGroup("Custom", MelsaTor.Win.Localization.Generic.Custom);
            // Each custom class info is checked one by one. The Custom group is added to the page
            // below even when no class matched.
            GlobalVariables.CustomClassInfos.ForEach(customClassInfo =>
            {
                if (customClassInfo.ClassType.Namespace == "Framework.XPO") // the base "Framework"(!) is used for custom classes
                {
                    groupCustom.AddItem(new MainMenuItem(customClassInfo.ClassType, customClassInfo.ClassType), GlobalVariables.CustomerTypes);
                }
            });
            navigationPage.Groups.Add(groupCustom);

            MainMenuGroup groupAnalytics = new MainMenuGroup("Analytics", MelsaTor.Win.Localization.Generic.Analytics);
            groupAnalytics.Items.Add(new MainMenuItem("Pivot", MelsaTor.Win.Localization.Generic.Pivots, typeof(xucPivot), "SvgImages/Dashboards/Pivot.svg"));
            navigationPage.Groups.Add(groupAnalytics);

            rtn.Add(navigationPage);

            MainMenuPage administrationPage = new MainMenuPage("Administration", MelsaTor.Win.Localization.Generic.Administration, "SvgImages/Icon Builder/Actions_Settings.svg");

            MainMenuGroup groupTables = new MainMenuGroup("Tables", MelsaTor.Win.Localization.Generic.Tables);
            // This group holds one item per generic table category that has at least one matching
            // customer type.
            groupTables.Items.AddRange(GetGenericTableCategories());
            administrationPage.Groups.Add(groupTables);

            MainMenuGroup groupUsers = new MainMenuGroup("Users", typeof(CustomerUser).GetCaption(captionType: Framework.Enums.CaptionType.Plural));
            groupUsers.AddItem(new MainMenuItem(typeof(CustomerUser), typeof(CustomerUser)), GlobalVariables.CustomerTypes);
            groupUsers.AddItem(new MainMenuItem(typeof(UserRole), typeof(UserRole)), GlobalVariables.CustomerTypes);
            administrationPage.Groups.Add(groupUsers);

            MainMenuGroup groupDesign = new MainMenuGroup("Design", MelsaTor.Win.Localization.Generic.Design);
            if (GlobalVariables.IsLicensed(typeof(Voucher)))
            {
                // Both design entries open the same frmReportDesigner form; the trailing type
                // argument tells them apart. The voucher designer is offered only when Voucher is
                // licensed.
                groupDesign.Items.Add(new MainMenuItem("DesignVoucher", typeof(Voucher).GetCaption(captionType: Framework.Enums.CaptionType.Singular), typeof(frmReportDesigner), "SvgImages/XAF/Action_Report_ShowDesigner.svg", typeof(Voucher)));
            }
            groupDesign.Items.Add(new MainMenuItem("DesignReceipt", MelsaTor.Win.Localization.Generic.Receipts, typeof(frmReportDesigner), "SvgImages/XAF/Action_Report_ShowDesigner.svg", typeof(Core.Services.Receipt)));
            administrationPage.Groups.Add(groupDesign);

            MainMenuGroup groupSettings = new MainMenuGroup("Settings", MelsaTor.Win.Localization.Generic.Settings);
            groupSettings.Items.Add(new MainMenuItem("UserSettings", typeof(xucUserSettings).GetCaption(), typeof(xucUserSettings), "SvgImages/Scheduling/ViewSettings.svg"));
            groupSettings.Items.Add(new MainMenuItem("ClubSettings", typeof(xucCustomer).GetCaption(), typeof(xucCustomer), "SvgImages/PDF Viewer/SearchSettingButton.svg"));
            // Another literal caption, not taken from localization.
            groupSettings.Items.Add(new MainMenuItem("Subscription", "Συνδρομή", typeof(frmSubscription), "SvgImages/Icon Builder/Security_Key.svg"));
            groupSettings.AddItem(new MainMenuItem(typeof(MemberVoucherInstallmentDefinition), typeof(MemberVoucherInstallmentDefinition)), GlobalVariables.CustomerTypes);
            groupSettings.AddItem(new MainMenuItem(typeof(CustomDBItem), typeof(CustomDBItem)), GlobalVariables.CustomerTypes);
            administrationPage.Groups.Add(groupSettings);

            MainMenuGroup groupTools = new MainMenuGroup("Tools", MelsaTor.Win.Localization.Generic.Tools);
            groupTools.AddItem(new MainMenuItem(typeof(Translation), typeof(Translation)), GlobalVariables.CustomerTypes);
            groupTools.Items.Add(new MainMenuItem("ImportWizard", MelsaTor.Win.Localization.Generic.DataImport, typeof(frmImportWizard), "SvgImages/PDF Viewer/Import.svg"));
            groupTools.AddItem(new MainMenuItem(typeof(ChangeLog), typeof(ChangeLog)), GlobalVariables.CustomerTypes);
            groupTools.AddItem(new MainMenuItem(typeof(AppLog), typeof(AppLog)), GlobalVariables.CustomerTypes);
            groupTools.AddItem(new MainMenuItem(typeof(AutomationDBItem), typeof(AutomationDBItem)), GlobalVariables.CustomerTypes);
            administrationPage.Groups.Add(groupTools);

            rtn.Add(administrationPage);

            return rtn;
        }

        /// <summary>
        /// Removes at this level every item whose Tag or Parameter fails IsLicensed, and then
        /// recurses only into the surviving items' children. A removed item therefore drops its
        /// whole subtree.
        /// </summary>
        private static void RemoveUnlicensed(List<MainMenuItem> items)
        {
            items.RemoveAll(item => !GlobalVariables.IsLicensed(item.Tag) || !GlobalVariables.IsLicensed(item.Parameter));
            items.ForEach(item => { RemoveUnlicensed(item.Items); });
        }

        private static List<MainMenuItem> GetGenericTableCategories()
        {
            List<MainMenuItem> rtn = new List<MainMenuItem>();
            // Walks every GenericTableCategory value in declaration order and builds one parent
            // item for each.
            Enum.GetValues(typeof(GenericTableCategory)).Cast<GenericTableCategory>().ToList().ForEach(category =>
            {
                string caption = category.GetEnumItemCaption();
                // A null or empty caption is normalized to an empty string, so the menu item never
                // receives null.
                if (string.IsNullOrEmpty(caption))
                {
                    caption = "";
                }
                MainMenuItem item = new MainMenuItem(category.ToString(), caption);
                // Child items are the customer types that support generic table categories and
                // list this one. They are sorted by type name: types named B and A give children A
                // then B.
                GlobalVariables.CustomerTypes
                    .Where(t => t.ShouldHaveGenericTableCategories() && t.GetGenericTableCategories().Contains(category))
                    .OrderBy(t => t.Name)
                    .ToList()
                    .ForEach(tp =>
                    {
                        MainMenuItem mnuItm = new MainMenuItem(tp.Name, tp.GetCaption(captionType: Framework.Enums.CaptionType.Plural), tp);
                        item.Items.Add(mnuItm);
                    });
                // A category with no matching types is dropped, so no empty parent items appear.
                if (item.Items.Count > 0)
                {
                    rtn.Add(item);
                }
            });
            return rtn;
        }

        public static DevExpress.Utils.Svg.SvgImage GetFileTypeSvgImage(string filename)
        {
            // Example: "Report.PDF" gives "pdf". A name without an extension gives an empty
            // string, and a null name gives null, which the next line turns into an empty key.
            string extension = Path.GetExtension(filename)?.TrimStart('.')?.ToLower(); ;
            // The lookup key is the lower-cased extension without its dot, looked up in the main
            // form's file-type image collection.
            return GlobalVariablesWin.MainForm.SvgImageCollectionFileTypes[extension ?? ""];
        }
    }
}
