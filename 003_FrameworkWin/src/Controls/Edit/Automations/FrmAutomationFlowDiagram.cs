/*
 * Shows an automation as a read-only flow diagram in its own ribbon form and lets the user
 * refresh, export, print, restyle and zoom it. The AutomationFlowDiagramBuilder fills the
 * DiagramControl that the constructor sets up, and RefreshDiagram rebuilds it and then fits it to
 * the window. CreateRibbon combines plain buttons wired to this form's methods with DevExpress
 * command items, which act on the diagram through a DiagramBarController linked to the control.
 * Double-clicking an item whose tag is an AutomationBase hands that item to the caller's
 * selectItem callback.
 */
using Framework.Automations;
using Framework.Attributes;
using Framework.Functions;
using Framework.Win.Helpers;
using DevExpress.Diagram.Core;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Commands;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraDiagram;
using DevExpress.XtraDiagram.Bars;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace Framework.Win.Controls.Edit.Automations;

[HelpPage("automations", "flow-diagram")]
public class FrmAutomationFlowDiagram : RibbonForm
{
    /// <summary>
    /// Kept for rebuilds and export naming, and may be null; every use goes through the
    /// null-conditional operator.
    /// </summary>
    readonly Automation _automation;
    readonly Action<object> _selectItem;
    readonly DiagramControl _diagram;
    readonly AutomationFlowDiagramBuilder _builder;
    /// <summary>
    /// Created inside CreateRibbon rather than in the constructor, and disposed in Dispose.
    /// </summary>
    DiagramBarController _barController;

    const string BusinessDiagramIcon = "SvgImages/Icon Builder/Business_Diagram.svg";
    /// <summary>
    /// Zoom in multiplies by this and zoom out divides by it, so one step in and one step out
    /// returns to the same factor unless the 0.1 to 5 clamp cut in between.
    /// </summary>
    const float ZoomStep = 1.25f;

    public FrmAutomationFlowDiagram(Automation automation, Action<object> selectItem)
    {
        _automation = automation;
        _selectItem = selectItem;
        // With a null automation the name argument is null and the placeholder becomes an empty
        // string.
        Text = string.Format(AutomationFlowDiagramBuilder.Text("Diagram_Title", "Flow diagram: {0}"), automation?.Name);
        IconOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(BusinessDiagramIcon);
        StartPosition = FormStartPosition.CenterParent;
        Size = new Size(1100, 800);

        _diagram = new DiagramControl
        {
            Dock = DockStyle.Fill
        };
        _diagram.OptionsView.ShowGrid = false;
        _diagram.OptionsView.ShowRulers = false;
        _diagram.OptionsView.ShowPageBreaks = false;
        _diagram.OptionsView.CanvasSizeMode = CanvasSizeMode.Fill;
        _diagram.OptionsView.Theme = DiagramThemes.Office;
        _diagram.OptionsView.PaperKind = PaperKind.A4;
        _diagram.OptionsView.Landscape = false;
        // All protection flags are off, so users can only look at, select and restyle the layout;
        // its content comes only from the builder.
        _diagram.OptionsProtection.AllowMoveItems = false;
        _diagram.OptionsProtection.AllowEditItems = false;
        _diagram.OptionsProtection.AllowAddRemoveItems = false;
        _diagram.OptionsProtection.AllowCopyItems = false;
        _diagram.OptionsProtection.AllowAttachDetachConnectors = false;
        _diagram.OptionsProtection.AllowResizeItems = false;
        _diagram.OptionsProtection.AllowRotateItems = false;
        _diagram.OptionsProtection.AllowChangeItemStyle = false;
        _diagram.DoubleClick += Diagram_DoubleClick;
        // The builder draws into this diagram instance, so every Build replaces what the control
        // shows.
        _builder = new AutomationFlowDiagramBuilder(_diagram);

        Controls.Add(_diagram);
        Controls.Add(CreateRibbon());
        // The first build runs on Shown, not in the constructor, so the first ZoomToFit works
        // against the control's real on-screen size.
        Shown += (_, _) => RefreshDiagram();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The controller belongs to no components container, so it is disposed here by hand.
            _barController?.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the single ribbon page with its groups, assigns it to the form's Ribbon property and
    /// returns it so the constructor can add it to Controls.
    /// </summary>
    RibbonControl CreateRibbon()
    {
        RibbonControl ribbon = new()
        {
            CommandLayout = CommandLayout.Simplified,
            RibbonStyle = RibbonControlStyle.Office365,
            ShowApplicationButton = DefaultBoolean.False,
            ShowItemCaptionsInPageHeader = true,
            ShowMoreCommandsButton = DefaultBoolean.False,
            ShowToolbarCustomizeItem = false,
            ToolbarLocation = RibbonQuickAccessToolbarLocation.Hidden
        };
        ribbon.Toolbar.ShowCustomizeItem = false;
        ribbon.OptionsSearchMenu.SearchItemPosition = SearchItemPosition.PageHeader;
        Ribbon = ribbon;

        RibbonPage page = new(AutomationFlowDiagramBuilder.Text("Diagram_Page", "Diagram"));
        ribbon.Pages.Add(page);

        RibbonPageGroup actions = AddGroup(page, "Diagram_GroupActions", "Actions");
        AddButton(ribbon, actions, "Diagram_Refresh", "Refresh", "SvgImages/DiagramIcons/Direction/re-layout.svg", RefreshDiagram);
        AddButton(ribbon, actions, "Diagram_Export", "Export", "SvgImages/DiagramIcons/ExportAs.svg", ExportDiagram);
        AddButton(ribbon, actions, "Diagram_Print", "Print", "SvgImages/DiagramIcons/ShowPrintPreview.svg", () => _diagram.ShowPrintPreview());

        // The controller stays in BeginInit while AddCommand registers each command item in its
        // BarItems, and it is tied to the diagram just before EndInit.
        _barController = new DiagramBarController();
        ((System.ComponentModel.ISupportInitialize)_barController).BeginInit();

        RibbonPageGroup theme = AddGroup(page, "Diagram_GroupTheme", "Theme");
        AddCommand(ribbon, theme, new DiagramCommandThemesBarGalleryItem(), "Diagram_Themes", "Themes", "SvgImages/DiagramIcons/Palette.svg");

        RibbonPageGroup show = AddGroup(page, "Diagram_GroupShow", "Show");
        AddCommand(ribbon, show, new DiagramCommandShowRulersBarCheckItem(), "Diagram_Rulers", "Rulers");
        AddCommand(ribbon, show, new DiagramCommandShowGridBarCheckItem(), "Diagram_Grid", "Grid");
        AddCommand(ribbon, show, new DiagramCommandShowPageBreaksBarCheckItem(), "Diagram_PageBreaks", "Page breaks");

        RibbonPageGroup zoom = AddGroup(page, "Diagram_GroupZoom", "Zoom");
        AddButton(ribbon, zoom, "Diagram_ZoomIn", "Zoom in", "SvgImages/DiagramIcons/ZoomIn.svg", () => Zoom(ZoomStep));
        AddButton(ribbon, zoom, "Diagram_ZoomOut", "Zoom out", "SvgImages/DiagramIcons/ZoomOut.svg", () => Zoom(1 / ZoomStep));
        AddButton(ribbon, zoom, "Diagram_FitToDrawing", "Whole diagram", "SvgImages/DiagramIcons/FitToDrawing.svg", ZoomToFit);
        AddCommand(ribbon, zoom, new DiagramCommandFitToPageBarButtonItem(), "Diagram_FitToPage", "Whole page");
        AddCommand(ribbon, zoom, new DiagramCommandFitToWidthBarButtonItem(), "Diagram_FitToWidth", "Page width");

        RibbonPageGroup pageOptions = AddGroup(page, "Diagram_GroupPage", "Page");
        AddChoices(ribbon, pageOptions, "Diagram_PageSize", "Size", "SvgImages/RichEdit/RichEditPaperSize.svg", () => _diagram.OptionsView.PaperKind, value => _diagram.OptionsView.PaperKind = value,
            ("A3", PaperKind.A3),
            ("A4", PaperKind.A4),
            ("A5", PaperKind.A5),
            ("Letter", PaperKind.Letter),
            ("Legal", PaperKind.Legal));
        AddChoices(ribbon, pageOptions, "Diagram_PageOrientation", "Orientation", "SvgImages/RichEdit/RichEditPageOrientation.svg", () => _diagram.OptionsView.Landscape, value => _diagram.OptionsView.Landscape = value,
            (AutomationFlowDiagramBuilder.Text("Diagram_Portrait", "Portrait"), false),
            (AutomationFlowDiagramBuilder.Text("Diagram_Landscape", "Landscape"), true));
        AddChoices(ribbon, pageOptions, "Diagram_Canvas", "Canvas", "SvgImages/DiagramIcons/AutoSize.svg", () => _diagram.OptionsView.CanvasSizeMode, value => _diagram.OptionsView.CanvasSizeMode = value,
            (AutomationFlowDiagramBuilder.Text("Diagram_CanvasFill", "Fill the window"), CanvasSizeMode.Fill),
            (AutomationFlowDiagramBuilder.Text("Diagram_CanvasAutoSize", "Fit the diagram"), CanvasSizeMode.AutoSize));

        // Linking the controller to the diagram is what makes the theme, show and fit command
        // items act on this control.
        _barController.Control = _diagram;
        ((System.ComponentModel.ISupportInitialize)_barController).EndInit();
        return ribbon;
    }

    static RibbonPageGroup AddGroup(RibbonPage page, string key, string fallback)
    {
        RibbonPageGroup group = new(AutomationFlowDiagramBuilder.Text(key, fallback))
        {
            ShowCaptionButton = false
        };
        page.Groups.Add(group);
        return group;
    }

    /// <summary>
    /// The click handler runs the given action with no arguments, so each button binds its own
    /// target method or lambda.
    /// </summary>
    static void AddButton(RibbonControl ribbon, RibbonPageGroup group, string key, string fallback, string icon, Action click)
    {
        BarButtonItem item = new(ribbon.Manager, AutomationFlowDiagramBuilder.Text(key, fallback))
        {
            ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(icon) }
        };
        item.ItemClick += (_, _) => click();
        group.ItemLinks.Add(item);
        SetTip(item, key);
    }

    /// <summary>
    /// Instance method because it registers the item with _barController; the command item supplies
    /// its own behaviour, and this only sets caption, style, the optional image and tooltip.
    /// </summary>
    void AddCommand(RibbonControl ribbon, RibbonPageGroup group, BarItem item, string key, string fallback, string icon = null)
    {
        ribbon.Items.Add(item);
        group.ItemLinks.Add(item);
        _barController.BarItems.Add(item);
        item.Caption = AutomationFlowDiagramBuilder.Text(key, fallback);
        item.RibbonStyle = RibbonItemStyles.All;
        if (icon != null)
        {
            item.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(icon);
        }
        SetTip(item, key);
    }

    /// <summary>
    /// Builds a drop-down of radio-style check items, one per choice, where a click writes that
    /// choice through setValue.
    /// </summary>
    static void AddChoices<T>(RibbonControl ribbon, RibbonPageGroup group, string key, string fallback, string icon,
        Func<T> getValue, Action<T> setValue, params (string Caption, T Value)[] choices)
    {
        BarSubItem container = new(ribbon.Manager, AutomationFlowDiagramBuilder.Text(key, fallback))
        {
            RibbonStyle = RibbonItemStyles.All,
            ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(icon) }
        };
        SetTip(container, key);
        List<(BarCheckItem Item, T Value)> items = [];
        foreach ((string caption, T value) in choices)
        {
            BarCheckItem item = new(ribbon.Manager)
            {
                Caption = caption,
                CheckStyle = BarCheckStyles.Radio
            };
            item.ItemClick += (_, _) => setValue(value);
            container.AddItem(item);
            items.Add((item, value));
        }
        // Check marks are recomputed on each popup from getValue, so changes made elsewhere still
        // show; for example with PaperKind A4 only the A4 item ends up checked.
        container.Popup += (_, _) => items.ForEach(i => i.Item.Checked = Equals(i.Value, getValue()));
        group.ItemLinks.Add(container);
    }

    /// <summary>
    /// Looks up key plus "_Tip" with a null fallback, for example "Diagram_Refresh_Tip", and adds
    /// no tooltip when that text is null or empty.
    /// </summary>
    static void SetTip(BarItem item, string key)
    {
        string description = AutomationFlowDiagramBuilder.Text(key + "_Tip", null);
        if (string.IsNullOrEmpty(description))
        {
            return;
        }
        SuperToolTip tip = new();
        tip.Items.AddTitle(item.Caption);
        tip.Items.Add(description);
        item.SuperTip = tip;
    }

    void Zoom(float factor)
    {
        // Clamps the result to 0.1 through 5; for example 4.5 times 1.25 is 5.625, which is stored
        // as 5.
        _diagram.OptionsView.ZoomFactor = Math.Max(0.1f, Math.Min(5f, _diagram.OptionsView.ZoomFactor * factor));
    }

    void ZoomToFit()
    {
        // After fitting, the zoom is capped at 1, so a small diagram is not enlarged past its
        // natural size.
        _diagram.FitToItems(_diagram.Items);
        if (_diagram.OptionsView.ZoomFactor > 1f)
        {
            _diagram.OptionsView.ZoomFactor = 1f;
        }
    }

    /// <summary>
    /// Public so callers can rebuild after the automation changes; RestoreParents runs on the
    /// automation before the builder walks it.
    /// </summary>
    public void RefreshDiagram()
    {
        _automation?.RestoreParents();
        _builder.Build(_automation);
        ZoomToFit();
    }

    void Diagram_DoubleClick(object sender, EventArgs e)
    {
        // Nothing happens when no item is selected or when the primary selection's tag is anything
        // other than an AutomationBase.
        if (_diagram.PrimarySelection?.Tag is AutomationBase item)
        {
            _selectItem?.Invoke(item);
        }
    }

    void ExportDiagram()
    {
        using XtraSaveFileDialog dialog = new()
        {
            Filter = AutomationFlowDiagramBuilder.Text(
                "Diagram_ExportFilter",
                "PNG image|*.png|PDF document|*.pdf|SVG image|*.svg"),
            FileName = _automation?.Name
        };
        // A cancelled dialog leaves nothing written.
        if (dialog.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }
        // The file name, including the extension picked from the filter, goes straight to
        // ExportDiagram, which picks the output format from that extension.
        _diagram.ExportDiagram(dialog.FileName);
    }
}
