/*
 * Event data carrying one BaseDBItem, given to the constructor and replaceable afterwards.
 */
namespace Framework.Win.Controls.Editor;

using Framework.XPO;
using System;

public class ItemAddedEventArgs : EventArgs
{
    public BaseDBItem Item { get; set; }

    public ItemAddedEventArgs(BaseDBItem item)
    {
        Item = item;
    }
}
