/*
 * Builds ribbon pages, page groups and bar items from a menu tree, in the tree's order: pages hold
 * groups, groups hold item links, and CreateItem recurses into nested menu items. Names get rp,
 * rpg or bbi prefixes, and each bar item takes a new Id from the ribbon's bar manager.
 */
using DevExpress.Mvvm.Native;
using DevExpress.XtraBars.Ribbon;
using Framework.Win.Objects;

namespace Framework.Win.Extensions;

public static class RibbonExtensions
{
    public static void CreateItemsFromMenu(this RibbonControl ribbon, List<MainMenuPage> menuPages)
    {
        menuPages.ForEach(page =>
        {
            var ribbonPage = new RibbonPage(page.Text)
            {
                Name = $"rp{page.Name}"
            };
            ribbonPage.ImageOptions.SvgImage = page.SvgImage;
            ribbon.Pages.Add(ribbonPage);
            page.Groups.ForEach(group =>
            {
                var ribbonGroup = new RibbonPageGroup(group.Text)
                {
                    Name = $"rpg{group.Name}"
                };
                ribbonGroup.ImageOptions.SvgImage = group.SvgImage;
                ribbonPage.Groups.Add(ribbonGroup);
                group.Items.ForEach(item =>
                {
                    ribbonGroup.ItemLinks.Add(CreateItem(item, ribbon));
                });
            });
        });
    }

    private static DevExpress.XtraBars.BarItem CreateItem(MainMenuItem item, RibbonControl ribbon)
    {
        // A menu item without children becomes a plain button; one with children becomes a
        // sub-menu item.
        DevExpress.XtraBars.BarItem ribbonItem = !item.Items.Any() ? new DevExpress.XtraBars.BarButtonItem() : new DevExpress.XtraBars.BarSubItem();
        ribbonItem.Id = ribbon.Manager.GetNewItemId();
        ribbonItem.Caption = item.Text;
        ribbonItem.Name = $"bbi{item.Name}";
        ribbonItem.ImageOptions.SvgImage = item.SvgImage;
        ribbonItem.Tag = item.Tag;
        // The loop body runs only for items with children, which were created as BarSubItem, so
        // the cast holds.
        item.Items.ForEach(subItem =>
        {
            (ribbonItem as DevExpress.XtraBars.BarSubItem).ItemLinks.Add(CreateItem(subItem, ribbon));
        });
        return ribbonItem;
    }
}
