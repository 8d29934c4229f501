using System;
using System.Drawing;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors.Drawing;
using Framework.Win.Objects;

namespace MelsaTor.Win.Controls;

/// <summary>
/// Swaps in a painter that draws the customer logo at the foot of the accordion.
/// </summary>
public class AccordionControlWithLogo : AccordionControl {
    protected override BaseControlPainter CreatePainter() => new AccordionControlWithLogoPainter();

    /// <summary>
    /// Builds one root element per menu page (named "rp" + the page name), holding the page's groups
    /// and then its items; each element carries its menu object in Tag, so a click reaches the item.
    /// </summary>
    public void CreateElementsFromMenu(List<MainMenuPage> pages) {
        BeginUpdate();
        try {
            Elements.Clear();
            foreach (MainMenuPage page in pages) {
                AccordionControlElement root = new(ElementStyle.Group) { Name = "rp" + page.Name, Text = page.Text, Tag = page, Expanded = true };
                root.ImageOptions.SvgImage = page.SvgImage;
                AddPageElements(root, page);
                Elements.Add(root);
            }
        } finally {
            EndUpdate();
        }
    }

    /// <summary>
    /// Rebuilds the elements of the favourites page after its items changed.
    /// </summary>
    public void RefreshFavorites(MainMenuPage favoritesPage) {
        AccordionControlElement root = Elements.FirstOrDefault(element => element.Name == "rp" + favoritesPage.Name);
        if (root == null) return;
        BeginUpdate();
        try {
            root.Elements.Clear();
            AddPageElements(root, favoritesPage);
        } finally {
            EndUpdate();
        }
    }

    static void AddPageElements(AccordionControlElement root, MainMenuPage page) {
        page.Groups.ForEach(group => root.Elements.Add(CreateElement(group)));
        page.Items.ForEach(item => root.Elements.Add(CreateElement(item)));
    }

    // Groups, and items that hold sub-items (such as the table categories), become group elements.
    static AccordionControlElement CreateElement(MainMenuItemBase item) {
        AccordionControlElement element = new(item is MainMenuGroup || item.Items.Count > 0 ? ElementStyle.Group : ElementStyle.Item) {
            Name = "ace" + item.Name, Text = item.Text, Hint = item.Text, Tag = item
        };
        element.ImageOptions.SvgImage = item.SvgImage;
        item.Items.ForEach(child => element.Elements.Add(CreateElement(child)));
        return element;
    }
}

public class AccordionControlWithLogoPainter : AccordionControlPainter {
    protected override void DrawContent(ControlGraphicsInfoArgs info) {
        base.DrawContent(info);
        // Drawn after the base content so the logo sits on top of the items.
        DrawLogo(info);
    }
    private void DrawLogo(ControlGraphicsInfoArgs e) {
        var padding = 10;
        var actualWidth = e.Bounds.Width - padding * 2;
        var actualHeight = e.Bounds.Height;
        var logo = Framework.GlobalVariables.CustomerLogo;
        if (logo is null) return;
        var logoWidth = logo.Width;
        var logoHeight = logo.Height;
        // Only shrinks to fit; a narrower logo keeps its width, so scale stays 1. With a 200 px
        // sidebar the limit is 180; a 360x120 logo gets scale 2 and becomes 180x60.
        if (logoWidth > actualWidth) logoWidth = actualWidth;
        var scale = (decimal)logo.Width / logoWidth;
        if (scale > 1) logoHeight = (int)Math.Round(logoHeight / scale);
        // A new bitmap is made on every paint.
        using var newLogo = new Bitmap(logo, new Size(logoWidth, logoHeight));
        // Bottom edge sits 60 px above the control's bottom.
        e.Cache.DrawImage(newLogo, new Point((actualWidth - newLogo.Width + padding) / 2, actualHeight - newLogo.Height - (padding * 6)));
    }
}
