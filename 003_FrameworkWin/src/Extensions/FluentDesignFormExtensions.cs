using System.Linq;
using DevExpress.XtraBars;
using DevExpress.XtraBars.FluentDesignSystem;
using Framework.Win.Objects;

namespace Framework.Win.Extensions;

/// <summary>
/// Extension methods for FluentDesignFormControl
/// </summary>
public static class FluentDesignFormExtensions
{
    /// <summary>
    /// Creates a bar item based on the provided MainMenuItem
    /// </summary>
    /// <param name="fluentForm">The FluentDesignFormControl instance</param>
    /// <param name="item">The MainMenuItem to create a bar item from</param>
    /// <returns>A BarItem instance</returns>
    public static BarItem CreateItem(this FluentDesignFormControl fluentForm, MainMenuItem item)
    {
        // Entries with no children become plain buttons; any child makes the item a submenu.
        BarItem ribbonItem = !item.Items.Any() ? new BarButtonItem() : new BarSubItem();
        ribbonItem.Id = fluentForm.Manager.GetNewItemId();
        ribbonItem.Caption = item.Text;
        ribbonItem.Name = "bbi" + item.Name;
        ribbonItem.ImageOptions.SvgImage = item.SvgImage;
        ribbonItem.Tag = item.Tag;

        // Show the caption beside the icon only when an icon was supplied.
        if (ribbonItem.ImageOptions.SvgImage != null) ribbonItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;

        // The cast only runs when children exist, so the item is always a BarSubItem here; each
        // child recurses and gets its own new id.
        item.Items.ForEach(subItem =>
        {
            ((ribbonItem as BarSubItem)!).ItemLinks.Add(fluentForm.CreateItem(subItem));
        });

        return ribbonItem;
    }
}
