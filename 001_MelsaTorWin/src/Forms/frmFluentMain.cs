/*
 * Main application window. The constructor connects to the licensing service and stops early if
 * the subscription is locked and not renewed; otherwise it builds the navigation menu, title-bar
 * items and translations, opens the start page and any startup grid, and starts background
 * refreshes of balance and message statuses. Accordion clicks, menu shortcuts and external links
 * all pass through ProcessMenuCommand to the private OpenMenuItem, which picks the kind of window
 * by the menu type's base class. AddDocument reuses a matching open tab before creating one. Each
 * document control's Tag carries the SvgImage that TabbedView_DocumentAdded turns into the tab
 * icon. ProcessCmdKey handles the developer-mode and member-search shortcuts, and FormClosing can
 * turn closing into a shutdown, restart or lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using DevExpress.LookAndFeel;
using DevExpress.LookAndFeel.Navigation;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Extensions;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.FluentDesignSystem;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraBars.ToolbarForm;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraBars.ToastNotifications;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraLayout.Helpers;
using DevExpress.Xpo;
using DevExpress.XtraReports.UI;

using Framework;
using Framework.Attributes;
using Framework.BatchOperations;
using Framework.Entities.AppLogs;
using Framework.Entities.Users;
using Framework.Enums;
using Framework.Objects;
using Framework.Win;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Grid;
using Framework.Win.Controls.MessageBoxes;
using Framework.Win.Enums;
using Framework.Win.Extensions;
using Framework.Win.Forms;
using Framework.Win.Helpers;
using Framework.Win.Interfaces;
using Framework.Win.Objects;
using Framework.XPO;

using MelsaTor.Core.Entities.Satellites;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using MelsaTor.Win.Controls;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Localization;

using WebApiClient = Framework.WebApi.Client.WebApiClient;

namespace MelsaTor.Win.Forms;

public class frmFluentMain : FluentDesignForm, INotifyPropertyChanged, IMainForm, IHelpTopicProvider
{
  /// <summary>
  /// Menu pages loaded once in the constructor; the favorites page in this list is edited in place
  /// by drag-and-drop and the right-click menu, then saved to favorites.xml.
  /// </summary>
  private List<MainMenuPage> _mainMenu;

  /// <summary>
  /// Created only when a customer is loaded; disposed from FormClosed.
  /// </summary>
  private System.Windows.Forms.Timer _messageStatusTimer;
  /// <summary>
  /// Guards against overlapping refreshes, since the async Tick handler returns at its await and
  /// the timer can tick again while the previous refresh is still running.
  /// </summary>
  private bool _refreshingMessageStatuses;

  /// <summary>
  /// Hidden from designer serialization because it is created in code by
  /// InitializeNotificationManager, not on the design surface.
  /// </summary>
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public DevExpress.XtraBars.Alerter.AlertControl AlertControl { get; set; }

  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public ToastNotificationsManager NotificationManager { get; set; }

  // The menu entries for the tables below (Translations, Log) are hidden until developer mode is on.
  private static readonly Type[] DeveloperScreens =
  [
    typeof(Translation),
    typeof(AppLog),
  ];

  /// <summary>
  /// Bound to the title-bar indicator's Visibility; ProcessCmdKey raises PropertyChanged for it
  /// after toggling the mode so the binding re-reads it.
  /// </summary>
  public BarItemVisibility DeveloperModeVisibility => GlobalVariables.DeveloperMode ? BarItemVisibility.Always : BarItemVisibility.Never;

  /// <summary>
  /// Exposes the designer-filled collection, keyed by lowercase file extension without a dot, e.g.
  /// "pdf" or "docx".
  /// </summary>
  public SvgImageCollection SvgImageCollectionFileTypes { get { return svgImageCollectionFileTypes; } }
  /// <summary>
  /// Keyed by comparison operator names such as "Equal" or "GreaterThanOrEqual".
  /// </summary>
  public SvgImageCollection SvgImageCollectionOperators { get { return svgImageCollectionOperators; } }

  /// <summary>
  /// The order matters: the wait form appears before any slow work, and the notification manager
  /// exists before the designer code runs. MainForm is published before the service connection and
  /// the menus, so other code can reach this form while it is being built. When RenewIfLocked
  /// fails, the constructor closes the wait form and returns with ClosedForRenewal set, leaving no
  /// menus, start page or timers.
  /// </summary>
  public frmFluentMain()
  {
    Framework.Win.Functions.ShowWaitForm(this, Localization.Forms.frmFluentMain.LoadingMainWindow);
    InitializeNotificationManager();
    InitializeComponent();
    GlobalVariablesWin.MainForm = this;
    Text = Application.ProductName + " - " + GlobalVariables.Customer.Name;

    // Connects to the service
    ConnectToService();

    if (!RenewIfLocked())
    {
      ClosedForRenewal = true;
      Framework.Win.Functions.CloseWaitForm();
      return;
    }

    // Must precede InitializeAccordion, which builds the accordion elements from this list.
    _mainMenu = Functions.GetMainMenuPages();
    InitializeAccordion();
    InitializeMemberSearch();
    InitializeUserMenu();
    InitializeHelpMenu();
    InitializeFlagMenu();
    InitializeTranslations();
    // Closed before OpenStartPage and the startup grid, so those tabs open without the wait form
    // covering them.
    Framework.Win.Functions.CloseWaitForm();
    OpenStartPage();


    // The grid is opened through the same AddDocument path as a menu click, using the type's
    // caption and the icon named in its ClassSettingsAttribute.
    if (GlobalVariablesWin.UserConfiguration.StartupGrid != null)
    {
      Type grid = GlobalVariablesWin.UserConfiguration.StartupGrid;
      string simpleCaption = grid.GetCaption();
      SvgImage image = Framework.Functions.ImageFunctions.GetDevExpressSVGImage(grid.GetCustomAttribute<ClassSettingsAttribute>()?.SvgImage);
      AddDocument(typeof(xucGrid), simpleCaption, grid, image);
    }

    // Process Link queue for OC: links that arrived before main form was ready
    ExternalLinkHelper.ProcessLinkQueue();

    // Refreshes the balance asynchronously.
    RefreshBalance();

    // Polls outbound-message report statuses in the background for the whole
    // life of the application.
    StartMessageStatusRefresh();

    // Shown at most once per day.
    Shown += (s, e) => RemindToRenew();
  }

  /// <summary>
  /// Without a database configuration nothing is connected. Modules are loaded only when a customer
  /// is set, which is checked after Connect has run. RenewIfLocked calls this again after a payment
  /// to reload the licence.
  /// </summary>
  private static void ConnectToService()
  {
    DatabaseConfiguration configuration = GlobalVariablesWin.DatabaseConfiguration;
    if (configuration == null)
    {
      return;
    }

    ServiceConnection.Connect(configuration.InitialCatalog, configuration.UserId, configuration.Password);
    if (GlobalVariables.Customer == null)
    {
      return;
    }

    GlobalVariables.LicensedModules = ServiceConnection.LoadLicence(WebApiClient.Required, configuration.InitialCatalog, GlobalVariables.SettingsPath).Modules;
  }

  /// <summary>Set when the subscription is locked and was not renewed.</summary>
  public bool ClosedForRenewal { get; private set; }

  /// <summary>
  /// Requires a current subscription; when it is locked the user can renew it here.
  /// </summary>
  private static bool RenewIfLocked()
  {
    // No licence at all, or a licence not locked today, lets startup continue.
    ServiceConnection.Licence licence = ServiceConnection.Current;
    if (licence == null || !licence.IsLocked(DateOnly.FromDateTime(DateTime.Today)))
    {
      return true;
    }

    // Closed first so that the warning or the subscription dialog is not covered by the wait form.
    Framework.Win.Functions.CloseWaitForm();
    // Without a current licence from the service there is nothing to renew through.
    if (!licence.IsCurrent)
    {
      XtraMessageBox.Show(
        "Η συνδρομή έχει λήξει και δεν υπάρχει σύνδεση με την υπηρεσία για να ανανεωθεί. Δοκιμάστε ξανά όταν υπάρχει σύνδεση στο διαδίκτυο.",
        "Συνδρομή", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      return false;
    }

    // Passing true opens the subscription form in its locked-start mode; only a payment leads on
    // to the recheck below.
    using (frmSubscription form = new frmSubscription(true))
    {
      form.ShowDialog();
      if (!form.Paid)
      {
        return false;
      }

      // Reloads the licence after payment.
      ConnectToService();
      // The licence is reread after reconnecting, so startup continues only if the renewed licence
      // is no longer locked today.
      return !ServiceConnection.Current.IsLocked(DateOnly.FromDateTime(DateTime.Today));
    }
  }

  /// <summary>Shows a reminder at most once per calendar day for the database.</summary>
  private void RemindToRenew()
  {
    // A reminder is shown only for a current licence whose subscription yields reminder text; a
    // null text means nothing to remind.
    ServiceConnection.Licence licence = ServiceConnection.Current;
    string message = licence?.IsCurrent == true ? SubscriptionText.Reminder(licence.Subscription) : null;
    string database = GlobalVariablesWin.DatabaseConfiguration?.InitialCatalog;
    if (message == null || database == null)
    {
      return;
    }

    // Keyed by database.
    string file = Path.Combine(GlobalVariables.SettingsPath,
      "reminded." + new string(database.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray()) + ".txt");

    try
    {
      // A marker written earlier today suppresses the reminder; otherwise the file is rewritten
      // now, before the message appears, so a second start the same day stays silent.
      if (File.Exists(file) && File.GetLastWriteTime(file).Date == DateTime.Today)
      {
        return;
      }

      File.WriteAllText(file, DateTime.Now.ToString("o"));
    }
    catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
    {
      // An unwritable settings folder only means the reminder may show again.
    }

    // Answering Yes opens the subscription form modelessly, owned by this window.
    if (XtraMessageBox.Show(this, message, "Συνδρομή", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
    {
      new frmSubscription().Show(this);
    }
  }

  /// <summary>
  /// The service call runs on a pool thread. Service failures are swallowed as a false result,
  /// while any other exception faults the task and is reported from the continuation.
  /// </summary>
  private void RefreshBalance()
  {
    if (GlobalVariablesWin.DatabaseConfiguration == null || GlobalVariables.Customer == null)
    {
      return;
    }

    Task.Run(() =>
    {
      try
      {
        ServiceConnection.RefreshBalance();
        return true;
      }
      catch (Exception ex) when (Framework.External.ServiceErrors.IsServiceFailure(ex))
      {
        return false;
      }
    }).ContinueWith(task =>
    {
      if (task.IsFaulted)
      {
        ErrorLog.Report(task.Exception.GetBaseException(), nameof(frmFluentMain), nameof(RefreshBalance));
      }
      else if (task.Result)
      {
        // Runs on the UI thread through the captured synchronization context, so the reloaded
        // customer data is not touched from the pool thread.
        GlobalVariables.Customer.Reload();
      }
    }, TaskScheduler.FromCurrentSynchronizationContext());
  }

  private void StartMessageStatusRefresh()
  {
    if (GlobalVariables.Customer == null)
    {
      return;
    }

    // The first tick comes after 60,000 ms; that tick changes the interval to 900,000 ms, so later
    // refreshes run every 15 minutes.
    _messageStatusTimer = new System.Windows.Forms.Timer { Interval = (int)TimeSpan.FromMinutes(1).TotalMilliseconds };
    _messageStatusTimer.Tick += async (s, e) =>
    {
      _messageStatusTimer.Interval = (int)TimeSpan.FromMinutes(15).TotalMilliseconds;
      if (_refreshingMessageStatuses)
      {
        return;
      }

      _refreshingMessageStatuses = true;
      try
      {
        // Runs on a pool thread so the UI stays responsive; the null argument is passed as it
        // stands to RefreshPendingStatuses.
        await Task.Run(() => MelsaTor.Core.Entities.Messages.Message.RefreshPendingStatuses(null));
      }
      catch (Exception ex)
      {
        ErrorLog.Report(ex, nameof(frmFluentMain), nameof(StartMessageStatusRefresh));
      }
      finally
      {
        // Cleared in finally so that a failed refresh does not block every later tick.
        _refreshingMessageStatuses = false;
      }
    };

    _messageStatusTimer.Start();
    FormClosed += (s, e) => _messageStatusTimer.Dispose();
  }

  /// <summary>
  /// Gives the active tab's help topic, or the start page's topic when no document is active.
  /// </summary>
  public HelpTopic HelpTopic
  {
    get
    {
      Control control = documentManager.View.ActiveDocument?.Control;
      return control == null ? HelpTopic.ForType(typeof(xucStartPage)) : UserGuide.TopicOf(control);
    }
  }

  public const string START_PAGE_SVG = "SvgImages/Icon Builder/Actions_Home.svg";
  /// <summary>
  /// Reactivates an existing start page instead of opening a second one; a new one gets its Home
  /// icon through Tag, which TabbedView_DocumentAdded reads.
  /// </summary>
  private void OpenStartPage()
  {
    BaseDocument existingDoc = documentManager.View.Documents.FirstOrDefault(d => d.Control is xucStartPage);
    if (existingDoc != null)
    {
      documentManager.View.ActivateDocument(existingDoc.Control);
    }
    else
    {
      xucStartPage xuc = new xucStartPage();
      xuc.Tag = Framework.Functions.ImageFunctions.GetDevExpressSVGImage(START_PAGE_SVG);
      AddDocument(xuc, Generic.StartPage);
      documentManager.View.ActivateDocument(xuc);
    }
  }

  private void InitializeTranslations()
  {
    // Loads every stored translation once into a collection that the localizer handler searches on
    // each untranslated string.
    Program.Translations = new XPCollection<Translation>(XPOHelper.CreateSession());
    DevExpress.Utils.Localization.XtraLocalizer.QueryLocalizedStringNonTranslated += XtraLocalizer_QueryLocalizedStringNonTranslated;
  }

  private void InitializeFlagMenu()
  {
    // Developer mode can be toggled at any time from the shortcut Ctrl+Shift+D (UpdateDeveloperScreens
    // un/hides the menu entries), so a permanent indicator stays on the title bar while the mode is on.
    BarStaticItem bbiDeveloperMode = new BarStaticItem();
    bbiDeveloperMode.Caption = Localization.Forms.frmFluentMain.DeveloperMode;
    bbiDeveloperMode.ItemAppearance.Normal.ForeColor = Color.Red;
    bbiDeveloperMode.DataBindings.Add(new Binding("Visibility", this, nameof(DeveloperModeVisibility), true, DataSourceUpdateMode.OnPropertyChanged));
    fluentDesignFormControl1.Items.Add(bbiDeveloperMode);
    bbiDeveloperMode.Alignment = BarItemLinkAlignment.Right;
    fluentDesignFormControl1.TitleItemLinks.Add(bbiDeveloperMode);
  }

  public static bool CanSearchMembers
  {
    get
    {
      // Needs a customer and a licence for members. The permission test passes when the user has
      // no role or no member entry (null is not false), and fails only when CanView is explicitly
      // false.
      return GlobalVariables.Customer != null && GlobalVariables.IsLicensed(typeof(Member)) &&
             GlobalVariables.CustomerUser?.UserRoleId?.Permissions.FirstOrDefault(p => p.Type == typeof(Member))?.CanView != false;
    }
  }

  /// <summary>
  /// Adds the title-bar search button only when searching is allowed at startup; the Ctrl+K
  /// shortcut checks the same property again on each press.
  /// </summary>
  private void InitializeMemberSearch()
  {
    if (!CanSearchMembers)
    {
      return;
    }

    BarButtonItem bbiSearch = new BarButtonItem();
    bbiSearch.Name = "bbiMemberSearch";
    bbiSearch.Caption = Generic.MemberSearch;
    bbiSearch.Hint = Generic.MemberSearchPrompt + " (Ctrl+K)";
    bbiSearch.PaintStyle = BarItemPaintStyle.CaptionGlyph;
    bbiSearch.Alignment = BarItemLinkAlignment.Right;
    bbiSearch.ImageOptions.SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Zoom.svg");
    bbiSearch.ItemClick += (s, e) => ShowMemberSearch();

    fluentDesignFormControl1.Items.Add(bbiSearch);
    // The item Id is taken from the manager after the item is added to its Items, in the same way
    // AddToManager assigns Ids.
    bbiSearch.Id = fluentDesignFormControl1.Manager.GetNewItemId();
    fluentDesignFormControl1.TitleItemLinks.Add(bbiSearch);
  }

  public void ShowMemberSearch()
  {
    if (!CanSearchMembers)
    {
      return;
    }

    // A null result means the search was cancelled or nothing was chosen.
    int? id = frmMemberSearch.Choose(this);
    if (id == null)
    {
      return;
    }

    // The member is loaded in a fresh session by key; if it no longer exists, nothing opens.
    Member member = XPOHelper.CreateSession().GetObjectByKey<Member>(id.Value);
    if (member != null)
    {
      Framework.Win.Functions.OpenEditForm(member.ClassInfo, member, out BaseDBItem _);
    }
  }

  private void InitializeUserMenu()
  {
    AddTitleMenu(Functions.GetUserMenu());
  }

  private void InitializeHelpMenu()
  {
    AddTitleMenu(Functions.GetHelpMenu());
  }

  /// <summary>
  /// Registers the menu and all its sub-items with the manager before linking it on the right side
  /// of the title bar.
  /// </summary>
  private void AddTitleMenu(BarSubItem menu)
  {
    AddToManager(menu);
    menu.Alignment = BarItemLinkAlignment.Right;
    fluentDesignFormControl1.TitleItemLinks.Add(menu);
  }

  /// <summary>
  /// Walks sub-menus recursively. Items already registered keep their Id, and the links are copied
  /// with ToList before recursing so the collection is not read while it changes.
  /// </summary>
  private void AddToManager(BarItem item)
  {
    if (!fluentDesignFormControl1.Items.Contains(item))
    {
      fluentDesignFormControl1.Items.Add(item);
      item.Id = fluentDesignFormControl1.Manager.GetNewItemId();
    }

    if (item is BarLinkContainerItem linkContainerItem)
    {
      foreach (BarItemLink link in linkContainerItem.ItemLinks.Cast<BarItemLink>().ToList())
      {
        AddToManager(link.Item);
      }
    }
  }

  private void InitializeAccordion()
  {
    accordion.AllowDrop = true;
    accordion.AllowElementDragging = true;
    // Elements are created from _mainMenu, and each element's Tag holds its MainMenuItem, which
    // the click, drag and developer-screen code read back.
    accordion.CreateElementsFromMenu(_mainMenu);
    UpdateDeveloperScreens();

    foreach (AppearanceObject appearanceObject in new[] { accordion.Appearance.Item.Normal, accordion.Appearance.Item.Hovered, accordion.Appearance.Item.Pressed, accordion.Appearance.Item.Disabled })
    {
      appearanceObject.Font = WindowsFormsSettings.DefaultFont;
      appearanceObject.Options.UseFont = true;
    }

    // Sets the footer display mode to the enum's default (zero) value.
    accordion.OptionsFooter.ActiveGroupDisplayMode = default(ActiveGroupDisplayMode);
    foreach (AccordionControlElement element in accordion.Elements)
    {
      // Each element's hint repeats its text.
      element.Hint = element.Text;
    }

    accordion.ElementClick += (s, e) =>
    {
      if (e.MouseButton == MouseButtons.Left)
      {
        ProcessElementLeftClick(e);
      }
      else if (e.MouseButton == MouseButtons.Right)
      {
        ProcessElementRightClick(e);
      }
    };

    accordion.StartElementDragging += (s, e) =>
    {
      // Only elements under the favorites root may be dragged; a drag from any other page is
      // cancelled.
      AccordionControlElement root = GetElementRoot(e.Element);
      // Only the favorites page accepts dragged items; the root always carries the page name.
      e.Cancel = root.Name != "rpFavoritesPage";
    };

    accordion.EndElementDragging += (s, e) =>
    {
      // Deferred with BeginInvoke so the accordion finishes moving the element before the
      // favorites list is rebuilt from the root's children.
      accordion.BeginInvoke((MethodInvoker)(() =>
      {
        AccordionControlElement root = GetElementRoot(e.Element);
        MainMenuPage favoritesPage = _mainMenu.FirstOrDefault(g => g.Name == nameof(GlobalVariablesWin.UserConfiguration.FavoritesPage));
        // The saved list is rebuilt from the elements' displayed order, so the new order is what
        // gets written to favorites.xml; elements without a MainMenuItem tag are skipped.
        favoritesPage.Items.Clear();
        root.Elements.ForEach(element =>
        {
          if (!(element.Tag is MainMenuItem menuItem))
          {
            return;
          }

          favoritesPage.Items.Add(menuItem);
        });

        favoritesPage.Save(Path.Combine(GlobalVariables.SettingsPath, "favorites.xml"));
      }));
    };
  }

  /// <summary>
  /// Called at startup and after each Ctrl+Shift+D toggle; it shows or hides only elements whose
  /// menu type is listed in DeveloperScreens.
  /// </summary>
  private void UpdateDeveloperScreens()
  {
    foreach (AccordionControlElement element in accordion.GetElements())
    {
      if (element.Tag is MainMenuItem menuItem && Array.Exists(DeveloperScreens, type => type == menuItem.Tag))
      {
        element.Visible = GlobalVariables.DeveloperMode;
      }
    }
  }

  /// <summary>
  /// Follows OwnerElement up to the top-level element, which is the page whose name the drag
  /// handlers test.
  /// </summary>
  private AccordionControlElement GetElementRoot(AccordionControlElement element)
  {
    if (element.OwnerElement == null)
    {
      return element;
    }
    else
    {
      return GetElementRoot(element.OwnerElement);
    }
  }

  /// <summary>
  /// Serves library strings that have no built-in translation. It looks first in the loaded
  /// translations; on a miss it asks Program to find or create a pending entry with an empty value,
  /// and assigns that entry's value when one is returned.
  /// </summary>
  private static void XtraLocalizer_QueryLocalizedStringNonTranslated(object sender, DevExpress.Utils.Localization.XtraLocalizer.QueryLocalizedStringEventArgs e)
  {
    Translation xtraTranslation = Program.Translations.FirstOrDefault(t => t.ResourceStringID == e.ResourceStringID);
    if (xtraTranslation == null)
    {
      xtraTranslation = Program.FindOrAddPendingTranslation(e.ResourceStringID, () => new Translation(Program.Translations.Session)
      {
        ResourceStringID = e.ResourceStringID,
        InvariantString = e.InvariantString,
        Value = string.Empty,
      });

      if (xtraTranslation != null)
      {
        e.Value = xtraTranslation.Value;
      }
    }
    else
    {
      e.Value = xtraTranslation.Value;
    }
  }

  /// <summary>
  /// Failed toast notifications fall back to an in-app alert built from the same notification.
  /// </summary>
  private void InitializeNotificationManager()
  {
    NotificationManager = new ToastNotificationsManager();
    NotificationManager.ApplicationId = Application.ProductName;
    NotificationManager.Activated += (s, e) =>
    {
      NotificationManager.GetNotificationByID(e.NotificationID);
    };

    NotificationManager.Failed += (s, e) =>
    {
      Functions.ShowAlert(NotificationManager.GetNotificationByID(e.NotificationID));
    };

    AlertControl = new AlertControl();
  }

  /// <summary>
  /// Offers one item, Add or Remove, depending on whether the clicked item is already a favorite;
  /// either action refreshes the favorites page and saves favorites.xml straight away.
  /// </summary>
  private void ProcessElementRightClick(ElementClickEventArgs e)
  {
    if (!(e.Element.Tag is MainMenuItem menuItem))
    {
      return;
    }

    MainMenuPage favoritesPage = _mainMenu.FirstOrDefault(g => g.Name == nameof(GlobalVariablesWin.UserConfiguration.FavoritesPage));
    if (favoritesPage == null)
    {
      return;
    }

    // The popup uses the form's bar manager so its item is drawn and handled like the other bar
    // items.
    PopupMenu popupMenu = new PopupMenu();
    popupMenu.Manager = fluentFormDefaultManager1;
    BarButtonItem bbiAddOrRemove = new BarButtonItem();
    bbiAddOrRemove.ImageOptions.SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Rating.svg");
    if (favoritesPage.Items.Contains(menuItem))
    {
      bbiAddOrRemove.Caption = Localization.Forms.frmFluentMain.RemoveFromFavorites;
      bbiAddOrRemove.ItemClick += (s, ev) =>
      {
        favoritesPage.Items.Remove(menuItem);
        accordion.RefreshFavorites(favoritesPage);
        favoritesPage.Save(Path.Combine(GlobalVariables.SettingsPath, "favorites.xml"));
      };
    }
    else
    {
      bbiAddOrRemove.Caption = Localization.Forms.frmFluentMain.AddToFavorites;
      bbiAddOrRemove.ItemClick += (s, ev) =>
      {
        favoritesPage.Items.Add(menuItem);
        accordion.RefreshFavorites(favoritesPage);
        favoritesPage.Save(Path.Combine(GlobalVariables.SettingsPath, "favorites.xml"));
      };
    }

    popupMenu.AddItem(bbiAddOrRemove);
    popupMenu.ShowPopup(MousePosition);
  }

  /// <summary>
  /// Only elements tagged with a MainMenuItem act on a left click; the element's own text and icon
  /// become the tab caption and image.
  /// </summary>
  private void ProcessElementLeftClick(ElementClickEventArgs e)
  {
    if (!(e.Element.Tag is MainMenuItem menuItem))
    {
      return;
    }

    ProcessMenuCommand(menuItem, e.Element.Text, e.Element.ImageOptions.SvgImage);
  }

  // A melsator:// link opens the main menu's item of the name it gives, as a click on that item does; the link's
  // title, when given, captions the tab.
  public void OpenMenuItem(string name, string title)
  {
    // Local recursive flatten that lists each item before its descendants, so the first item with
    // the given name is the shallowest in page order.
    IEnumerable<MainMenuItem> All(IEnumerable<MainMenuItem> items) => items.SelectMany(i => All(i.Items).Prepend(i));
    // Searches page-level items and the items inside every group; an unknown name does nothing.
    MainMenuItem item = All(_mainMenu.SelectMany(p => p.Items.Concat(p.Groups.SelectMany(g => g.Items)))).FirstOrDefault(i => i.Name == name);
    if (item != null)
    {
      ProcessMenuCommand(item, string.IsNullOrEmpty(title) ? item.Text : title, item.SvgImage);
    }
  }

  /// <summary>
  /// Items without a target type do nothing. The wait form is closed in finally, so it goes away
  /// even if opening throws.
  /// </summary>
  private void ProcessMenuCommand(MainMenuItem menuItem, string menuCaption, SvgImage svgImage)
  {
    Type type = menuItem.Tag;
    Type parameter = menuItem.Parameter;
    if (type == null)
    {
      return;
    }

    // Shown while the selected window opens.
    Framework.Win.Functions.ShowWaitForm(this, Framework.Win.Localization.Generic.Opening + ": " + menuCaption);
    try
    {
      OpenMenuItem(type, parameter, menuCaption, svgImage);
    }
    finally
    {
      Framework.Win.Functions.CloseWaitForm();
    }
  }

  /// <summary>
  /// The order of the checks decides the window: a type that derives from more than one of the
  /// tested bases goes to the first branch that matches, e.g. a GenericTreeDBItem type opens as a
  /// tree before the BaseDBItem grid test is reached.
  /// </summary>
  private void OpenMenuItem(Type type, Type parameter, string menuCaption, SvgImage svgImage)
  {
    if (type == typeof(xucStartPage))
    {
      OpenStartPage();
    }
    else if (type.IsSubclassOf(typeof(GenericTreeDBItem)))
    {
      string simpleCaption = type.GetCaption();
      AddDocument(typeof(xucTree), simpleCaption, type, svgImage);
    }
    else if (type.IsSubclassOf(typeof(BaseDBItem)))
    {
      string simpleCaption = type.GetCaption();
      AddDocument(typeof(xucGrid), simpleCaption, type, svgImage);
    }
    else if (type.IsSubclassOf(typeof(DialogUserControl)))
    {
      if (!(Activator.CreateInstance(type) is DialogUserControl xuc))
      {
        return;
      }

      frmDialog frm = new frmDialog(xuc);
      frm.IconOptions.SvgImage = svgImage;
      // Closed here because ShowDialog blocks until the dialog ends, and the wait form would
      // otherwise stay over it.
      Framework.Win.Functions.CloseWaitForm();
      frm.ShowDialog();
    }
    else if (type.IsSubclassOf(typeof(EditUserControl)))
    {
      // The constructor is chosen by whether the menu item carries a parameter; if the lookup
      // finds none, nothing opens.
      ConstructorInfo ctor = null;
      if (parameter == null)
      {
        ctor = type.GetConstructor(new Type[] { });
      }
      else
      {
        ctor = type.GetConstructor(new Type[] { parameter.GetType() });
      }

      if (ctor == null)
      {
        return;
      }

      EditUserControl xuc = null;
      if (parameter == null)
      {
        xuc = ctor.Invoke(new object[] { }) as EditUserControl;
      }
      else
      {
        xuc = ctor.Invoke(new object[] { parameter }) as EditUserControl;
      }

      if (xuc == null)
      {
        return;
      }

      // Opens modelessly, with null as its second argument.
      frmEdit frm = new frmEdit(xuc, null);
      frm.Show();
    }
    else if (type.IsSubclassOf(typeof(XtraForm)))
    {
      XtraForm form = null;
      if (parameter == null)
      {
        form = Activator.CreateInstance(type) as XtraForm;
      }
      else
      {
        form = Activator.CreateInstance(type, parameter) as XtraForm;
      }

      if (form == null)
      {
        return;
      }

      // The menu caption replaces the form's own title.
      form.Text = menuCaption;
      form.Show();
    }
    else if (type.IsSubclassOf(typeof(BaseUserControl)))
    {
      // Unlike the grid and tree branches, this branch adds a new tab on every click without
      // looking for an existing one.
      BaseUserControl xuc = null;
      if (parameter == null)
      {
        xuc = Activator.CreateInstance(type) as BaseUserControl;
      }
      else
      {
        xuc = Activator.CreateInstance(type, parameter) as BaseUserControl;
      }

      if (xuc == null)
      {
        return;
      }

      xuc.Tag = svgImage;
      documentManager.View.AddDocument(xuc).Caption = "   " + menuCaption;
    }
  }

  /// <summary>
  /// Always adds a new tab; the three leading spaces match the spacing used by every other tab
  /// caption.
  /// </summary>
  public void AddDocument(BaseUserControl xuc, string caption)
  {
    documentManager.View.AddDocument(xuc).Caption = "   " + caption;
  }

  /// <summary>
  /// Reuse rule: a document whose control Name equals the control type's name is a candidate; with
  /// an object type, a candidate is reused only if it is a grid loaded for the same type (compared
  /// by FullName, and the last match wins). Otherwise a new control is created, with the object
  /// type as its constructor argument when one is given.
  /// </summary>
  public void AddDocument(Type xucType, string caption, Type objectType = null, DevExpress.Utils.Svg.SvgImage image = null)
  {
    BaseDocument doc = null;
    IEnumerable<BaseDocument> docs = documentManager.View.Documents.Where(d => d.Control.Name == xucType.Name);
    if (objectType == null)
    {
      doc = docs.FirstOrDefault();
    }
    else
    {
      docs.ToList().ForEach(existingDoc =>
      {
        if ((existingDoc.Control as xucGrid)?.LoadedObjectType.FullName == objectType.FullName)
        {
          doc = existingDoc;
        }
      });
    }

    if (doc == null)
    {
      BaseUserControl xuc = null;
      if (objectType == null)
      {
        xuc = Activator.CreateInstance(xucType) as BaseUserControl;
      }
      else
      {
        xuc = Activator.CreateInstance(xucType, objectType) as BaseUserControl;
      }

      xuc.Tag = image;
      doc = documentManager.View.AddDocument(xuc);
      doc.Caption = "   " + caption;
      if (xuc is xucGrid grid)
      {
        // The grid's first ribbon page takes the caption without the leading spaces used on the
        // tab.
        grid.Ribbon.Pages[0].Text = caption;
      }
    }

    // Both reused and new documents are activated, so a repeated menu click brings the existing
    // tab to the front.
    documentManager.View.ActivateDocument(doc.Control);
  }

  public void OpenList(Type objectType, Framework.Entities.Filters.BaseFilterItem filter, Period? period = null)
  {
    // Checked before AddDocument, so ShowFilter can tell an already open list from one created by
    // this call.
    bool loaded = FindList(objectType) != null;
    DevExpress.Utils.Svg.SvgImage image = Framework.Functions.ImageFunctions.GetDevExpressSVGImage(objectType.GetClassSettings()?.SvgImage);
    AddDocument(typeof(xucGrid), objectType.GetCaption(), objectType, image);
    FindList(objectType)?.ShowFilter(filter, period, loaded);
  }

  /// <summary>
  /// Non-grid documents map to null and are skipped by the null-conditional test.
  /// </summary>
  private xucGrid FindList(Type objectType)
  {
    return documentManager.View.Documents.Select(d => d.Control as xucGrid).FirstOrDefault(
      grid => grid?.LoadedObjectType?.FullName == objectType.FullName);
  }

  private void TabbedView_DocumentAdded(object sender, DevExpress.XtraBars.Docking2010.Views.DocumentEventArgs e)
  {
    // Applies the icon that the opener stored in the control's Tag; a Tag that is not an SvgImage
    // leaves the tab without one.
    e.Document.ImageOptions.SvgImage = e.Document.Control.Tag as DevExpress.Utils.Svg.SvgImage;
  }

  private void tabbedView_DocumentActivated(object sender, DevExpress.XtraBars.Docking2010.Views.DocumentEventArgs e)
  {
  }

  public event PropertyChangedEventHandler PropertyChanged;

  /// <summary>
  /// Used for DeveloperModeVisibility, so the title-bar binding picks up a mode change.
  /// </summary>
  public void RaisePropertyChanged(string propertyName)
  {
    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
  }

  /// <summary>
  /// WM_COPYDATA carries text sent from another process; only text recognised as an external link
  /// is acted on, and the message is always passed on to the base handler.
  /// </summary>
  protected override void WndProc(ref Message msg)
  {
    const int WM_COPYDATA = 0x4A;
    if (msg.Msg == WM_COPYDATA)
    {
      string textMsg = MessageHelper.ReadMessage(msg);
      if (ExternalLinkHelper.IsExternalLink(textMsg))
      {
        ExternalLinkHelper.ProcessExternalLink(textMsg, "");
      }
    }
    base.WndProc(ref msg);
  }

  // The handled shortcut may produce a pending WM_CHAR; it could reach a control's text box
  // after this form window has already processed it, so it is removed from the message queue.
  private const int WM_CHAR = 0x0102;
  private const int WM_KEYDOWN = 0x0100;
  private const int WM_KEYUP = 0x0101;
  private const int WM_SYSCHAR = 0x0106;
  private const int WM_SYSKEYDOWN = 0x0104;
  private const int WM_SYSKEYUP = 0x0105;
  private const int WM_IME_CHAR = 0x0286;

  /// <summary>
  /// Character messages are skipped, so only key-down style messages are tested. Ctrl+Shift+D
  /// toggles developer mode, updates the indicator and the menu entries; Ctrl+K (without Shift or
  /// Alt) opens member search when allowed. A handled key returns true so no other control sees it.
  /// </summary>
  protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
  {
    if (msg.Msg != WM_CHAR && msg.Msg != WM_SYSCHAR && msg.Msg != WM_IME_CHAR)
    {
      // The key code comes from the message's WParam, and the current modifier state is added from
      // ModifierKeys.
      var e = new KeyEventArgs((Keys)msg.WParam | ModifierKeys);

      if (e.KeyCode == Keys.D && e.Control && e.Shift)
      {
        e.Handled = true;
        e.SuppressKeyPress = true;
        GlobalVariables.DeveloperMode = !GlobalVariables.DeveloperMode;
        RaisePropertyChanged(nameof(DeveloperModeVisibility));
        UpdateDeveloperScreens();
      }
      else if (e.KeyCode == Keys.K && e.Control && !e.Shift && !e.Alt && CanSearchMembers)
      {
        e.Handled = true;
        e.SuppressKeyPress = true;
        // Deferred so the shortcut never blocks inside the shortcut handler.
        BeginInvoke((Action)ShowMemberSearch);
      }

      if (e.SuppressKeyPress)
      {
        // Each range holds a single message type, and all pending messages of that type are
        // removed.
        RemovePendingMessages(WM_CHAR, WM_CHAR);
        RemovePendingMessages(WM_SYSCHAR, WM_SYSCHAR);
        RemovePendingMessages(WM_IME_CHAR, WM_IME_CHAR);
      }

      if (e.Handled)
      {
        return e.Handled;
      }
    }

    return base.ProcessCmdKey(ref msg, keyData);
  }

  /// <summary>
  /// The last argument selects whether a found message is removed from the queue;
  /// RemovePendingMessages passes 1 (PM_REMOVE).
  /// </summary>
  [DllImport("user32.dll", CharSet = CharSet.Auto)]
  private static extern bool PeekMessage([In, Out] ref MSG msg, HandleRef hwnd, int msgMin, int msgMax, int remove);

  /// <summary>
  /// Sequential layout mirrors the Win32 MSG structure field by field, with the point split into
  /// two ints.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  private struct MSG
  {
    public IntPtr hwnd;
    public int message;
    public IntPtr wParam;
    public IntPtr lParam;
    public int time;
    public int pt_x;
    public int pt_y;
  }

  /// <summary>
  /// Loops until no message in the range remains for this window. Reading Handle on a disposed form
  /// would throw, hence the IsDisposed check.
  /// </summary>
  private void RemovePendingMessages(int msgMin, int msgMax)
  {
    if (!IsDisposed)
    {
      MSG msg = new MSG();
      IntPtr handle = Handle;
      while (PeekMessage(ref msg, new HandleRef(this, handle), msgMin, msgMax, 1)) ;
    }
  }

  /// <summary>
  /// Set just before Exit or Restart, which raise FormClosing again; the flag lets that second pass
  /// close without asking.
  /// </summary>
  private bool _forceClose;

  private void frmFluentMain_FormClosing(object sender, FormClosingEventArgs e)
  {
    // With no close action configured, the form closes normally without the dialog.
    if (GlobalVariablesWin.UserConfiguration.CloseAction == ApplicationExitAction.None || _forceClose)
    {
      return;
    }

    List<Enum> enums = new List<Enum>
    {
      ApplicationExitAction.ExitOnly,
      ApplicationExitAction.ShutdownComputer,
      ApplicationExitAction.RestartComputer,
      ApplicationExitAction.LockComputer,
    };

    // The configured action is preselected; cancelling the dialog or choosing nothing cancels the
    // close.
    MessageBoxRadio radio = new MessageBoxRadio(Framework.Localization.Generic.Exit, enums, GlobalVariablesWin.UserConfiguration.CloseAction);
    radio.ShowDialog(this);
    if (radio.DialogResult != DialogResult.OK)
    {
      e.Cancel = true;
      return;
    }

    ApplicationExitAction? action = radio.SelectedValue is ApplicationExitAction value ? value : (ApplicationExitAction?)null;
    if (action == null)
    {
      e.Cancel = true;
      return;
    }

    _forceClose = true;
    switch (action)
    {
      case ApplicationExitAction.ExitOnly: Application.Exit(); break;
      case ApplicationExitAction.ShutdownComputer:
        // The shutdown command with a zero-second delay runs hidden, and the application then
        // exits.
        Process.Start(new ProcessStartInfo("shutdown", "/s /t 0") { CreateNoWindow = true, UseShellExecute = false });
        Application.Exit();
        break;
      // Restart closes the forms and starts the application again; the computer itself is not
      // restarted here.
      case ApplicationExitAction.RestartComputer: Application.Restart(); break;
      case ApplicationExitAction.LockComputer:
        // Locks the workstation through the user32 LockWorkStation entry point, then exits the
        // application.
        Process.Start(new ProcessStartInfo(@"C:\WINDOWS\system32\rundll32.exe", "user32.dll,LockWorkStation") { CreateNoWindow = true, UseShellExecute = false });
        Application.Exit();
        break;
    }
  }

  /// <summary>
  /// Disposes the designer container, which owns the components created with it in
  /// InitializeComponent.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing && (components != null))
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  /// <summary>
  /// Designer-generated layout: the accordion docks left under the 31-pixel title bar, the document
  /// manager shows tabbed documents on this form, and both image collections are filled from the
  /// form's resources. BeginInit and EndInit enclose the setup so that each component applies its
  /// settings together.
  /// </summary>
  private void InitializeComponent()
  {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFluentMain));
      this.accordion = new MelsaTor.Win.Controls.AccordionControlWithLogo();
      this.fluentDesignFormControl1 = new DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormControl();
      this.fluentFormDefaultManager1 = new DevExpress.XtraBars.FluentDesignSystem.FluentFormDefaultManager(this.components);
      this.documentManager = new DevExpress.XtraBars.Docking2010.DocumentManager(this.components);
      this.tabbedView = new DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView(this.components);
      this.svgImageCollectionFileTypes = new DevExpress.Utils.SvgImageCollection(this.components);
      this.svgImageCollectionOperators = new DevExpress.Utils.SvgImageCollection(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.accordion)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.fluentDesignFormControl1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.fluentFormDefaultManager1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.documentManager)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tabbedView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.svgImageCollectionFileTypes)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.svgImageCollectionOperators)).BeginInit();
      this.SuspendLayout();
      // 
      // accordion
      // 
      this.accordion.Dock = System.Windows.Forms.DockStyle.Left;
      this.accordion.Location = new System.Drawing.Point(0, 31);
      this.accordion.Name = "accordion";
      this.accordion.ResizeMode = DevExpress.XtraBars.Navigation.AccordionControlResizeMode.InnerResizeZone;
      this.accordion.RootDisplayMode = DevExpress.XtraBars.Navigation.AccordionControlRootDisplayMode.Footer;
      this.accordion.ScrollBarMode = DevExpress.XtraBars.Navigation.ScrollBarMode.Touch;
      this.accordion.Size = new System.Drawing.Size(260, 577);
      this.accordion.TabIndex = 1;
      this.accordion.ViewType = DevExpress.XtraBars.Navigation.AccordionControlViewType.HamburgerMenu;
      // 
      // fluentDesignFormControl1
      // 
      this.fluentDesignFormControl1.FluentDesignForm = this;
      this.fluentDesignFormControl1.Location = new System.Drawing.Point(0, 0);
      this.fluentDesignFormControl1.Manager = this.fluentFormDefaultManager1;
      this.fluentDesignFormControl1.Name = "fluentDesignFormControl1";
      this.fluentDesignFormControl1.Size = new System.Drawing.Size(988, 31);
      this.fluentDesignFormControl1.TabIndex = 2;
      this.fluentDesignFormControl1.TabStop = false;
      // 
      // fluentFormDefaultManager1
      // 
      this.fluentFormDefaultManager1.Form = this;
      this.fluentFormDefaultManager1.MaxItemId = 1;
      // 
      // documentManager
      // 
      this.documentManager.ContainerControl = this;
      this.documentManager.MenuManager = this.fluentFormDefaultManager1;
      this.documentManager.View = this.tabbedView;
      this.documentManager.ViewCollection.AddRange(new DevExpress.XtraBars.Docking2010.Views.BaseView[] {
            this.tabbedView});
      this.tabbedView.DocumentAdded += new DevExpress.XtraBars.Docking2010.Views.DocumentEventHandler(this.TabbedView_DocumentAdded);
      this.tabbedView.DocumentActivated += new DevExpress.XtraBars.Docking2010.Views.DocumentEventHandler(this.tabbedView_DocumentActivated);
      // 
      // svgImageCollectionFileTypes
      // 
      this.svgImageCollectionFileTypes.Add("3g2", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.3g2"))));
      this.svgImageCollectionFileTypes.Add("3ga", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.3ga"))));
      this.svgImageCollectionFileTypes.Add("3gp", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.3gp"))));
      this.svgImageCollectionFileTypes.Add("7z", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.7z"))));
      this.svgImageCollectionFileTypes.Add("aa", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.aa"))));
      this.svgImageCollectionFileTypes.Add("aac", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.aac"))));
      this.svgImageCollectionFileTypes.Add("ac", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ac"))));
      this.svgImageCollectionFileTypes.Add("accdb", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.accdb"))));
      this.svgImageCollectionFileTypes.Add("accdt", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.accdt"))));
      this.svgImageCollectionFileTypes.Add("adn", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.adn"))));
      this.svgImageCollectionFileTypes.Add("ai", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ai"))));
      this.svgImageCollectionFileTypes.Add("aif", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.aif"))));
      this.svgImageCollectionFileTypes.Add("aifc", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.aifc"))));
      this.svgImageCollectionFileTypes.Add("aiff", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.aiff"))));
      this.svgImageCollectionFileTypes.Add("ait", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ait"))));
      this.svgImageCollectionFileTypes.Add("amr", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.amr"))));
      this.svgImageCollectionFileTypes.Add("ani", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ani"))));
      this.svgImageCollectionFileTypes.Add("apk", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.apk"))));
      this.svgImageCollectionFileTypes.Add("app", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.app"))));
      this.svgImageCollectionFileTypes.Add("applescript", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.applescript"))));
      this.svgImageCollectionFileTypes.Add("asax", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.asax"))));
      this.svgImageCollectionFileTypes.Add("asc", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.asc"))));
      this.svgImageCollectionFileTypes.Add("ascx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ascx"))));
      this.svgImageCollectionFileTypes.Add("asf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.asf"))));
      this.svgImageCollectionFileTypes.Add("ash", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ash"))));
      this.svgImageCollectionFileTypes.Add("ashx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ashx"))));
      this.svgImageCollectionFileTypes.Add("asmx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.asmx"))));
      this.svgImageCollectionFileTypes.Add("asp", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.asp"))));
      this.svgImageCollectionFileTypes.Add("aspx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.aspx"))));
      this.svgImageCollectionFileTypes.Add("asx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.asx"))));
      this.svgImageCollectionFileTypes.Add("au", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.au"))));
      this.svgImageCollectionFileTypes.Add("aup", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.aup"))));
      this.svgImageCollectionFileTypes.Add("avi", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.avi"))));
      this.svgImageCollectionFileTypes.Add("axd", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.axd"))));
      this.svgImageCollectionFileTypes.Add("aze", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.aze"))));
      this.svgImageCollectionFileTypes.Add("bak", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.bak"))));
      this.svgImageCollectionFileTypes.Add("bash", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.bash"))));
      this.svgImageCollectionFileTypes.Add("bat", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.bat"))));
      this.svgImageCollectionFileTypes.Add("bin", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.bin"))));
      this.svgImageCollectionFileTypes.Add("blank", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.blank"))));
      this.svgImageCollectionFileTypes.Add("bmp", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.bmp"))));
      this.svgImageCollectionFileTypes.Add("bowerrc", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.bowerrc"))));
      this.svgImageCollectionFileTypes.Add("bpg", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.bpg"))));
      this.svgImageCollectionFileTypes.Add("browser", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.browser"))));
      this.svgImageCollectionFileTypes.Add("bz2", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.bz2"))));
      this.svgImageCollectionFileTypes.Add("c", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.c"))));
      this.svgImageCollectionFileTypes.Add("cab", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.cab"))));
      this.svgImageCollectionFileTypes.Add("cad", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.cad"))));
      this.svgImageCollectionFileTypes.Add("caf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.caf"))));
      this.svgImageCollectionFileTypes.Add("cal", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.cal"))));
      this.svgImageCollectionFileTypes.Add("cd", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.cd"))));
      this.svgImageCollectionFileTypes.Add("cer", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.cer"))));
      this.svgImageCollectionFileTypes.Add("cfg", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.cfg"))));
      this.svgImageCollectionFileTypes.Add("cfm", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.cfm"))));
      this.svgImageCollectionFileTypes.Add("cfml", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.cfml"))));
      this.svgImageCollectionFileTypes.Add("cgi", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.cgi"))));
      this.svgImageCollectionFileTypes.Add("class", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.class"))));
      this.svgImageCollectionFileTypes.Add("cmd", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.cmd"))));
      this.svgImageCollectionFileTypes.Add("codekit", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.codekit"))));
      this.svgImageCollectionFileTypes.Add("coffee", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.coffee"))));
      this.svgImageCollectionFileTypes.Add("coffeelintignore", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.coffeelintignore"))));
      this.svgImageCollectionFileTypes.Add("com", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.com"))));
      this.svgImageCollectionFileTypes.Add("compile", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.compile"))));
      this.svgImageCollectionFileTypes.Add("conf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.conf"))));
      this.svgImageCollectionFileTypes.Add("config", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.config"))));
      this.svgImageCollectionFileTypes.Add("cpp", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.cpp"))));
      this.svgImageCollectionFileTypes.Add("cptx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.cptx"))));
      this.svgImageCollectionFileTypes.Add("cr2", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.cr2"))));
      this.svgImageCollectionFileTypes.Add("crdownload", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.crdownload"))));
      this.svgImageCollectionFileTypes.Add("crt", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.crt"))));
      this.svgImageCollectionFileTypes.Add("crypt", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.crypt"))));
      this.svgImageCollectionFileTypes.Add("cs", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.cs"))));
      this.svgImageCollectionFileTypes.Add("csh", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.csh"))));
      this.svgImageCollectionFileTypes.Add("cson", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.cson"))));
      this.svgImageCollectionFileTypes.Add("csproj", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.csproj"))));
      this.svgImageCollectionFileTypes.Add("css", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.css"))));
      this.svgImageCollectionFileTypes.Add("csv", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.csv"))));
      this.svgImageCollectionFileTypes.Add("cue", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.cue"))));
      this.svgImageCollectionFileTypes.Add("dat", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.dat"))));
      this.svgImageCollectionFileTypes.Add("db", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.db"))));
      this.svgImageCollectionFileTypes.Add("dbf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.dbf"))));
      this.svgImageCollectionFileTypes.Add("deb", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.deb"))));
      this.svgImageCollectionFileTypes.Add("dgn", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.dgn"))));
      this.svgImageCollectionFileTypes.Add("dist", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.dist"))));
      this.svgImageCollectionFileTypes.Add("diz", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.diz"))));
      this.svgImageCollectionFileTypes.Add("dll", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.dll"))));
      this.svgImageCollectionFileTypes.Add("dmg", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.dmg"))));
      this.svgImageCollectionFileTypes.Add("dng", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.dng"))));
      this.svgImageCollectionFileTypes.Add("doc", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.doc"))));
      this.svgImageCollectionFileTypes.Add("docb", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.docb"))));
      this.svgImageCollectionFileTypes.Add("docm", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.docm"))));
      this.svgImageCollectionFileTypes.Add("docx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.docx"))));
      this.svgImageCollectionFileTypes.Add("dot", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.dot"))));
      this.svgImageCollectionFileTypes.Add("dotm", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.dotm"))));
      this.svgImageCollectionFileTypes.Add("dotx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.dotx"))));
      this.svgImageCollectionFileTypes.Add("download", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.download"))));
      this.svgImageCollectionFileTypes.Add("dpj", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.dpj"))));
      this.svgImageCollectionFileTypes.Add("ds_store", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ds_store"))));
      this.svgImageCollectionFileTypes.Add("dtd", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.dtd"))));
      this.svgImageCollectionFileTypes.Add("dwg", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.dwg"))));
      this.svgImageCollectionFileTypes.Add("dxf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.dxf"))));
      this.svgImageCollectionFileTypes.Add("editorconfig", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.editorconfig"))));
      this.svgImageCollectionFileTypes.Add("el", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.el"))));
      this.svgImageCollectionFileTypes.Add("enc", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.enc"))));
      this.svgImageCollectionFileTypes.Add("eot", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.eot"))));
      this.svgImageCollectionFileTypes.Add("eps", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.eps"))));
      this.svgImageCollectionFileTypes.Add("epub", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.epub"))));
      this.svgImageCollectionFileTypes.Add("eslintignore", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.eslintignore"))));
      this.svgImageCollectionFileTypes.Add("exe", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.exe"))));
      this.svgImageCollectionFileTypes.Add("f4v", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.f4v"))));
      this.svgImageCollectionFileTypes.Add("fax", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.fax"))));
      this.svgImageCollectionFileTypes.Add("fb2", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.fb2"))));
      this.svgImageCollectionFileTypes.Add("fla", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.fla"))));
      this.svgImageCollectionFileTypes.Add("flac", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.flac"))));
      this.svgImageCollectionFileTypes.Add("flv", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.flv"))));
      this.svgImageCollectionFileTypes.Add("folder", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.folder"))));
      this.svgImageCollectionFileTypes.Add("gadget", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.gadget"))));
      this.svgImageCollectionFileTypes.Add("gdp", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.gdp"))));
      this.svgImageCollectionFileTypes.Add("gem", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.gem"))));
      this.svgImageCollectionFileTypes.Add("gif", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.gif"))));
      this.svgImageCollectionFileTypes.Add("gitattributes", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.gitattributes"))));
      this.svgImageCollectionFileTypes.Add("gitignore", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.gitignore"))));
      this.svgImageCollectionFileTypes.Add("go", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.go"))));
      this.svgImageCollectionFileTypes.Add("gpg", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.gpg"))));
      this.svgImageCollectionFileTypes.Add("gz", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.gz"))));
      this.svgImageCollectionFileTypes.Add("h", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.h"))));
      this.svgImageCollectionFileTypes.Add("handlebars", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.handlebars"))));
      this.svgImageCollectionFileTypes.Add("hbs", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.hbs"))));
      this.svgImageCollectionFileTypes.Add("heic", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.heic"))));
      this.svgImageCollectionFileTypes.Add("hs", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.hs"))));
      this.svgImageCollectionFileTypes.Add("hsl", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.hsl"))));
      this.svgImageCollectionFileTypes.Add("htm", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.htm"))));
      this.svgImageCollectionFileTypes.Add("html", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.html"))));
      this.svgImageCollectionFileTypes.Add("ibooks", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ibooks"))));
      this.svgImageCollectionFileTypes.Add("icns", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.icns"))));
      this.svgImageCollectionFileTypes.Add("ico", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ico"))));
      this.svgImageCollectionFileTypes.Add("ics", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ics"))));
      this.svgImageCollectionFileTypes.Add("idx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.idx"))));
      this.svgImageCollectionFileTypes.Add("iff", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.iff"))));
      this.svgImageCollectionFileTypes.Add("ifo", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ifo"))));
      this.svgImageCollectionFileTypes.Add("image", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.image"))));
      this.svgImageCollectionFileTypes.Add("img", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.img"))));
      this.svgImageCollectionFileTypes.Add("in", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.in"))));
      this.svgImageCollectionFileTypes.Add("indd", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.indd"))));
      this.svgImageCollectionFileTypes.Add("inf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.inf"))));
      this.svgImageCollectionFileTypes.Add("ini", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ini"))));
      this.svgImageCollectionFileTypes.Add("iso", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.iso"))));
      this.svgImageCollectionFileTypes.Add("j2", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.j2"))));
      this.svgImageCollectionFileTypes.Add("jar", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.jar"))));
      this.svgImageCollectionFileTypes.Add("java", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.java"))));
      this.svgImageCollectionFileTypes.Add("jpe", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.jpe"))));
      this.svgImageCollectionFileTypes.Add("jpeg", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.jpeg"))));
      this.svgImageCollectionFileTypes.Add("jpg", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.jpg"))));
      this.svgImageCollectionFileTypes.Add("js", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.js"))));
      this.svgImageCollectionFileTypes.Add("json", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.json"))));
      this.svgImageCollectionFileTypes.Add("jsp", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.jsp"))));
      this.svgImageCollectionFileTypes.Add("jsx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.jsx"))));
      this.svgImageCollectionFileTypes.Add("key", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.key"))));
      this.svgImageCollectionFileTypes.Add("kf8", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.kf8"))));
      this.svgImageCollectionFileTypes.Add("kmk", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.kmk"))));
      this.svgImageCollectionFileTypes.Add("ksh", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ksh"))));
      this.svgImageCollectionFileTypes.Add("kup", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.kup"))));
      this.svgImageCollectionFileTypes.Add("less", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.less"))));
      this.svgImageCollectionFileTypes.Add("lex", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.lex"))));
      this.svgImageCollectionFileTypes.Add("licx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.licx"))));
      this.svgImageCollectionFileTypes.Add("lisp", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.lisp"))));
      this.svgImageCollectionFileTypes.Add("lit", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.lit"))));
      this.svgImageCollectionFileTypes.Add("lnk", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.lnk"))));
      this.svgImageCollectionFileTypes.Add("lock", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.lock"))));
      this.svgImageCollectionFileTypes.Add("log", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.log"))));
      this.svgImageCollectionFileTypes.Add("lua", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.lua"))));
      this.svgImageCollectionFileTypes.Add("m", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.m"))));
      this.svgImageCollectionFileTypes.Add("m2v", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.m2v"))));
      this.svgImageCollectionFileTypes.Add("m3u", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.m3u"))));
      this.svgImageCollectionFileTypes.Add("m3u8", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.m3u8"))));
      this.svgImageCollectionFileTypes.Add("m4", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.m4"))));
      this.svgImageCollectionFileTypes.Add("m4a", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.m4a"))));
      this.svgImageCollectionFileTypes.Add("m4r", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.m4r"))));
      this.svgImageCollectionFileTypes.Add("m4v", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.m4v"))));
      this.svgImageCollectionFileTypes.Add("map", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.map"))));
      this.svgImageCollectionFileTypes.Add("master", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.master"))));
      this.svgImageCollectionFileTypes.Add("mc", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mc"))));
      this.svgImageCollectionFileTypes.Add("md", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.md"))));
      this.svgImageCollectionFileTypes.Add("mdb", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mdb"))));
      this.svgImageCollectionFileTypes.Add("mdf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mdf"))));
      this.svgImageCollectionFileTypes.Add("me", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.me"))));
      this.svgImageCollectionFileTypes.Add("mi", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mi"))));
      this.svgImageCollectionFileTypes.Add("mid", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mid"))));
      this.svgImageCollectionFileTypes.Add("midi", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.midi"))));
      this.svgImageCollectionFileTypes.Add("mk", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mk"))));
      this.svgImageCollectionFileTypes.Add("mkv", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mkv"))));
      this.svgImageCollectionFileTypes.Add("mm", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mm"))));
      this.svgImageCollectionFileTypes.Add("mo", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mo"))));
      this.svgImageCollectionFileTypes.Add("mobi", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mobi"))));
      this.svgImageCollectionFileTypes.Add("mod", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mod"))));
      this.svgImageCollectionFileTypes.Add("mov", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mov"))));
      this.svgImageCollectionFileTypes.Add("mp2", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mp2"))));
      this.svgImageCollectionFileTypes.Add("mp3", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mp3"))));
      this.svgImageCollectionFileTypes.Add("mp4", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mp4"))));
      this.svgImageCollectionFileTypes.Add("mpa", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mpa"))));
      this.svgImageCollectionFileTypes.Add("mpd", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mpd"))));
      this.svgImageCollectionFileTypes.Add("mpe", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mpe"))));
      this.svgImageCollectionFileTypes.Add("mpeg", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mpeg"))));
      this.svgImageCollectionFileTypes.Add("mpg", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mpg"))));
      this.svgImageCollectionFileTypes.Add("mpga", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mpga"))));
      this.svgImageCollectionFileTypes.Add("mpp", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mpp"))));
      this.svgImageCollectionFileTypes.Add("mpt", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.mpt"))));
      this.svgImageCollectionFileTypes.Add("msi", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.msi"))));
      this.svgImageCollectionFileTypes.Add("msu", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.msu"))));
      this.svgImageCollectionFileTypes.Add("nef", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.nef"))));
      this.svgImageCollectionFileTypes.Add("nes", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.nes"))));
      this.svgImageCollectionFileTypes.Add("nfo", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.nfo"))));
      this.svgImageCollectionFileTypes.Add("nix", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.nix"))));
      this.svgImageCollectionFileTypes.Add("npmignore", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.npmignore"))));
      this.svgImageCollectionFileTypes.Add("odb", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.odb"))));
      this.svgImageCollectionFileTypes.Add("ods", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ods"))));
      this.svgImageCollectionFileTypes.Add("odt", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.odt"))));
      this.svgImageCollectionFileTypes.Add("ogg", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ogg"))));
      this.svgImageCollectionFileTypes.Add("ogv", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ogv"))));
      this.svgImageCollectionFileTypes.Add("ost", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ost"))));
      this.svgImageCollectionFileTypes.Add("otf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.otf"))));
      this.svgImageCollectionFileTypes.Add("ott", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ott"))));
      this.svgImageCollectionFileTypes.Add("ova", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ova"))));
      this.svgImageCollectionFileTypes.Add("ovf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ovf"))));
      this.svgImageCollectionFileTypes.Add("p7b", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.p7b"))));
      this.svgImageCollectionFileTypes.Add("p12", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.p12"))));
      this.svgImageCollectionFileTypes.Add("pages", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.pages"))));
      this.svgImageCollectionFileTypes.Add("part", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.part"))));
      this.svgImageCollectionFileTypes.Add("pcd", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.pcd"))));
      this.svgImageCollectionFileTypes.Add("pdb", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.pdb"))));
      this.svgImageCollectionFileTypes.Add("pdf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.pdf"))));
      this.svgImageCollectionFileTypes.Add("pem", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.pem"))));
      this.svgImageCollectionFileTypes.Add("pfx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.pfx"))));
      this.svgImageCollectionFileTypes.Add("pgp", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.pgp"))));
      this.svgImageCollectionFileTypes.Add("ph", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ph"))));
      this.svgImageCollectionFileTypes.Add("phar", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.phar"))));
      this.svgImageCollectionFileTypes.Add("php", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.php"))));
      this.svgImageCollectionFileTypes.Add("pkg", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.pkg"))));
      this.svgImageCollectionFileTypes.Add("pl", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.pl"))));
      this.svgImageCollectionFileTypes.Add("plist", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.plist"))));
      this.svgImageCollectionFileTypes.Add("pm", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.pm"))));
      this.svgImageCollectionFileTypes.Add("png", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.png"))));
      this.svgImageCollectionFileTypes.Add("po", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.po"))));
      this.svgImageCollectionFileTypes.Add("pom", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.pom"))));
      this.svgImageCollectionFileTypes.Add("pot", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.pot"))));
      this.svgImageCollectionFileTypes.Add("potx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.potx"))));
      this.svgImageCollectionFileTypes.Add("pps", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.pps"))));
      this.svgImageCollectionFileTypes.Add("ppsx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ppsx"))));
      this.svgImageCollectionFileTypes.Add("ppt", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ppt"))));
      this.svgImageCollectionFileTypes.Add("pptm", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.pptm"))));
      this.svgImageCollectionFileTypes.Add("pptx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.pptx"))));
      this.svgImageCollectionFileTypes.Add("prop", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.prop"))));
      this.svgImageCollectionFileTypes.Add("ps", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ps"))));
      this.svgImageCollectionFileTypes.Add("ps1", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ps1"))));
      this.svgImageCollectionFileTypes.Add("psd", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.psd"))));
      this.svgImageCollectionFileTypes.Add("psp", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.psp"))));
      this.svgImageCollectionFileTypes.Add("pst", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.pst"))));
      this.svgImageCollectionFileTypes.Add("pub", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.pub"))));
      this.svgImageCollectionFileTypes.Add("py", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.py"))));
      this.svgImageCollectionFileTypes.Add("pyc", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.pyc"))));
      this.svgImageCollectionFileTypes.Add("qt", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.qt"))));
      this.svgImageCollectionFileTypes.Add("ra", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ra"))));
      this.svgImageCollectionFileTypes.Add("ram", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ram"))));
      this.svgImageCollectionFileTypes.Add("rar", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.rar"))));
      this.svgImageCollectionFileTypes.Add("raw", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.raw"))));
      this.svgImageCollectionFileTypes.Add("rb", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.rb"))));
      this.svgImageCollectionFileTypes.Add("rdf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.rdf"))));
      this.svgImageCollectionFileTypes.Add("resx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.resx"))));
      this.svgImageCollectionFileTypes.Add("retry", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.retry"))));
      this.svgImageCollectionFileTypes.Add("rm", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.rm"))));
      this.svgImageCollectionFileTypes.Add("rom", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.rom"))));
      this.svgImageCollectionFileTypes.Add("rpm", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.rpm"))));
      this.svgImageCollectionFileTypes.Add("rsa", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.rsa"))));
      this.svgImageCollectionFileTypes.Add("rss", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.rss"))));
      this.svgImageCollectionFileTypes.Add("rtf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.rtf"))));
      this.svgImageCollectionFileTypes.Add("ru", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ru"))));
      this.svgImageCollectionFileTypes.Add("rub", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.rub"))));
      this.svgImageCollectionFileTypes.Add("sass", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.sass"))));
      this.svgImageCollectionFileTypes.Add("scss", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.scss"))));
      this.svgImageCollectionFileTypes.Add("sdf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.sdf"))));
      this.svgImageCollectionFileTypes.Add("sed", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.sed"))));
      this.svgImageCollectionFileTypes.Add("sh", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.sh"))));
      this.svgImageCollectionFileTypes.Add("sitemap", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.sitemap"))));
      this.svgImageCollectionFileTypes.Add("skin", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.skin"))));
      this.svgImageCollectionFileTypes.Add("sldm", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.sldm"))));
      this.svgImageCollectionFileTypes.Add("sldx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.sldx"))));
      this.svgImageCollectionFileTypes.Add("sln", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.sln"))));
      this.svgImageCollectionFileTypes.Add("sol", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.sol"))));
      this.svgImageCollectionFileTypes.Add("sql", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.sql"))));
      this.svgImageCollectionFileTypes.Add("sqlite", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.sqlite"))));
      this.svgImageCollectionFileTypes.Add("step", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.step"))));
      this.svgImageCollectionFileTypes.Add("stl", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.stl"))));
      this.svgImageCollectionFileTypes.Add("svg", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.svg"))));
      this.svgImageCollectionFileTypes.Add("swd", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.swd"))));
      this.svgImageCollectionFileTypes.Add("swf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.swf"))));
      this.svgImageCollectionFileTypes.Add("swift", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.swift"))));
      this.svgImageCollectionFileTypes.Add("sys", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.sys"))));
      this.svgImageCollectionFileTypes.Add("tar", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.tar"))));
      this.svgImageCollectionFileTypes.Add("tcsh", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.tcsh"))));
      this.svgImageCollectionFileTypes.Add("tex", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.tex"))));
      this.svgImageCollectionFileTypes.Add("tfignore", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.tfignore"))));
      this.svgImageCollectionFileTypes.Add("tga", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.tga"))));
      this.svgImageCollectionFileTypes.Add("tgz", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.tgz"))));
      this.svgImageCollectionFileTypes.Add("tif", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.tif"))));
      this.svgImageCollectionFileTypes.Add("tiff", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.tiff"))));
      this.svgImageCollectionFileTypes.Add("tmp", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.tmp"))));
      this.svgImageCollectionFileTypes.Add("torrent", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.torrent"))));
      this.svgImageCollectionFileTypes.Add("ts", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ts"))));
      this.svgImageCollectionFileTypes.Add("tsv", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.tsv"))));
      this.svgImageCollectionFileTypes.Add("ttf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.ttf"))));
      this.svgImageCollectionFileTypes.Add("twig", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.twig"))));
      this.svgImageCollectionFileTypes.Add("txt", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.txt"))));
      this.svgImageCollectionFileTypes.Add("udf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.udf"))));
      this.svgImageCollectionFileTypes.Add("vb", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.vb"))));
      this.svgImageCollectionFileTypes.Add("vbproj", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.vbproj"))));
      this.svgImageCollectionFileTypes.Add("vbs", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.vbs"))));
      this.svgImageCollectionFileTypes.Add("vcd", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.vcd"))));
      this.svgImageCollectionFileTypes.Add("vcs", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.vcs"))));
      this.svgImageCollectionFileTypes.Add("vdi", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.vdi"))));
      this.svgImageCollectionFileTypes.Add("vdx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.vdx"))));
      this.svgImageCollectionFileTypes.Add("vmdk", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.vmdk"))));
      this.svgImageCollectionFileTypes.Add("vob", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.vob"))));
      this.svgImageCollectionFileTypes.Add("vscodeignore", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.vscodeignore"))));
      this.svgImageCollectionFileTypes.Add("vsd", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.vsd"))));
      this.svgImageCollectionFileTypes.Add("vss", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.vss"))));
      this.svgImageCollectionFileTypes.Add("vst", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.vst"))));
      this.svgImageCollectionFileTypes.Add("vsx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.vsx"))));
      this.svgImageCollectionFileTypes.Add("vtx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.vtx"))));
      this.svgImageCollectionFileTypes.Add("war", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.war"))));
      this.svgImageCollectionFileTypes.Add("wav", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.wav"))));
      this.svgImageCollectionFileTypes.Add("wbk", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.wbk"))));
      this.svgImageCollectionFileTypes.Add("webinfo", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.webinfo"))));
      this.svgImageCollectionFileTypes.Add("webm", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.webm"))));
      this.svgImageCollectionFileTypes.Add("webp", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.webp"))));
      this.svgImageCollectionFileTypes.Add("wma", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.wma"))));
      this.svgImageCollectionFileTypes.Add("wmf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.wmf"))));
      this.svgImageCollectionFileTypes.Add("wmv", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.wmv"))));
      this.svgImageCollectionFileTypes.Add("woff", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.woff"))));
      this.svgImageCollectionFileTypes.Add("woff2", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.woff2"))));
      this.svgImageCollectionFileTypes.Add("wps", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.wps"))));
      this.svgImageCollectionFileTypes.Add("wsf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.wsf"))));
      this.svgImageCollectionFileTypes.Add("xaml", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.xaml"))));
      this.svgImageCollectionFileTypes.Add("xcf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.xcf"))));
      this.svgImageCollectionFileTypes.Add("xlm", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.xlm"))));
      this.svgImageCollectionFileTypes.Add("xls", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.xls"))));
      this.svgImageCollectionFileTypes.Add("xlsm", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.xlsm"))));
      this.svgImageCollectionFileTypes.Add("xlsx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.xlsx"))));
      this.svgImageCollectionFileTypes.Add("xlt", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.xlt"))));
      this.svgImageCollectionFileTypes.Add("xltm", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.xltm"))));
      this.svgImageCollectionFileTypes.Add("xltx", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.xltx"))));
      this.svgImageCollectionFileTypes.Add("xml", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.xml"))));
      this.svgImageCollectionFileTypes.Add("xpi", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.xpi"))));
      this.svgImageCollectionFileTypes.Add("xps", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.xps"))));
      this.svgImageCollectionFileTypes.Add("xrb", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.xrb"))));
      this.svgImageCollectionFileTypes.Add("xsd", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.xsd"))));
      this.svgImageCollectionFileTypes.Add("xsl", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.xsl"))));
      this.svgImageCollectionFileTypes.Add("xspf", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.xspf"))));
      this.svgImageCollectionFileTypes.Add("xz", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.xz"))));
      this.svgImageCollectionFileTypes.Add("yaml", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.yaml"))));
      this.svgImageCollectionFileTypes.Add("yml", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.yml"))));
      this.svgImageCollectionFileTypes.Add("z", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.z"))));
      this.svgImageCollectionFileTypes.Add("zip", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.zip"))));
      this.svgImageCollectionFileTypes.Add("zsh", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionFileTypes.zsh"))));
      // 
      // svgImageCollectionOperators
      // 
      this.svgImageCollectionOperators.Add("BetweenEqual", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionOperators.BetweenEqual"))));
      this.svgImageCollectionOperators.Add("Equal", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionOperators.Equal"))));
      this.svgImageCollectionOperators.Add("GreaterThan", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionOperators.GreaterThan"))));
      this.svgImageCollectionOperators.Add("GreaterThanOrEqual", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionOperators.GreaterThanOrEqual"))));
      this.svgImageCollectionOperators.Add("LessThan", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionOperators.LessThan"))));
      this.svgImageCollectionOperators.Add("LessThanOrEqual", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionOperators.LessThanOrEqual"))));
      this.svgImageCollectionOperators.Add("NotEqual", ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("svgImageCollectionOperators.NotEqual"))));
      // 
      // frmFluentMain
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(988, 608);
      this.Controls.Add(this.accordion);
      this.Controls.Add(this.fluentDesignFormControl1);
      this.FluentDesignFormControl = this.fluentDesignFormControl1;
      this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("frmFluentMain.IconOptions.Icon")));
      this.Name = "frmFluentMain";
      this.NavigationControl = this.accordion;
      this.Text = "frmFluentMain";
      this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmFluentMain_FormClosing);
      ((System.ComponentModel.ISupportInitialize)(this.accordion)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.fluentDesignFormControl1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.fluentFormDefaultManager1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.documentManager)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.tabbedView)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.svgImageCollectionFileTypes)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.svgImageCollectionOperators)).EndInit();
      this.ResumeLayout(false);
  }
  /// <summary>
  /// Owns the components that were created with it, and is disposed in Dispose.
  /// </summary>
  private System.ComponentModel.IContainer components;
  private AccordionControlWithLogo accordion;
  private FluentDesignFormControl fluentDesignFormControl1;
  private FluentFormDefaultManager fluentFormDefaultManager1;
  private DevExpress.XtraBars.Docking2010.DocumentManager documentManager;
  private DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView tabbedView;
  /// <summary>
  /// Public field, also exposed through the SvgImageCollectionFileTypes property.
  /// </summary>
  public DevExpress.Utils.SvgImageCollection svgImageCollectionFileTypes;
  public DevExpress.Utils.SvgImageCollection svgImageCollectionOperators;
}
