/*
 * Event data carrying one BaseDBItem, given to the constructor and replaceable afterwards.
 */
namespace Framework.Win.Controls.Editor;

using Framework.XPO;
using System;

public class ItemRemovedEventArgs : EventArgs
{
    public BaseDBItem Item { get; set; }

    public ItemRemovedEventArgs(BaseDBItem item)
    {
        Item = item;
    }
}
