// Stand-in for DevExpress XtraEditors registration: the built-in editors and their repository items by editor type name.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Registrator
{
    static class BuiltInEditors
    {
        /// <summary>
        /// Every editor here gets null for the view-info type and painter arguments, unlike the
        /// library's registration, where each editor carries its own view-info class and painter.
        /// </summary>
        static void Add(EditorClassInfoCollection editors, string name, Type edit, Type item) => editors.Add(new EditorClassInfo(name, edit, item, null, null, true));
        internal static void Register(EditorClassInfoCollection e)
        {
            Add(e, "BaseEdit", typeof(TextEdit), typeof(RepositoryItem));
            Add(e, "TextEdit", typeof(TextEdit), typeof(RepositoryItemTextEdit));
            Add(e, "ButtonEdit", typeof(ButtonEdit), typeof(RepositoryItemButtonEdit));
            Add(e, "PopupBaseEdit", typeof(PopupBaseEdit), typeof(RepositoryItemPopupBase));
            Add(e, "PopupBaseAutoSearchEdit", typeof(PopupBaseAutoSearchEdit), typeof(RepositoryItemPopupBaseAutoSearchEdit));
            Add(e, "MemoEdit", typeof(MemoEdit), typeof(RepositoryItemMemoEdit));
            Add(e, "BaseSpinEdit", typeof(BaseSpinEdit), typeof(RepositoryItemBaseSpinEdit));
            Add(e, "SpinEdit", typeof(SpinEdit), typeof(RepositoryItemSpinEdit));
            Add(e, "DateEdit", typeof(DateEdit), typeof(RepositoryItemDateEdit));
            Add(e, "TimeEdit", typeof(TimeEdit), typeof(RepositoryItemTimeEdit));
            Add(e, "CalcEdit", typeof(CalcEdit), typeof(RepositoryItemCalcEdit));
            Add(e, "HyperLinkEdit", typeof(HyperLinkEdit), typeof(RepositoryItemHyperLinkEdit));
            Add(e, "ColorEdit", typeof(ColorEdit), typeof(RepositoryItemColorEdit));
            Add(e, "ColorPickEdit", typeof(ColorPickEdit), typeof(RepositoryItemColorPickEdit));
            Add(e, "BlobBaseEdit", typeof(BlobBaseEdit), typeof(RepositoryItemBlobBaseEdit));
            Add(e, "MemoExEdit", typeof(MemoExEdit), typeof(RepositoryItemMemoExEdit));
            Add(e, "PopupContainerEdit", typeof(PopupContainerEdit), typeof(RepositoryItemPopupContainerEdit));
            Add(e, "ComboBoxEdit", typeof(ComboBoxEdit), typeof(RepositoryItemComboBox));
            Add(e, "ImageComboBoxEdit", typeof(ImageComboBoxEdit), typeof(RepositoryItemImageComboBox));
            Add(e, "LookUpEditBase", typeof(LookUpEditBase), typeof(RepositoryItemLookUpEditBase));
            Add(e, "LookUpEdit", typeof(LookUpEdit), typeof(RepositoryItemLookUpEdit));
            Add(e, "GridLookUpEditBase", typeof(GridLookUpEditBase), typeof(RepositoryItemGridLookUpEditBase));
            Add(e, "GridLookUpEdit", typeof(GridLookUpEdit), typeof(RepositoryItemGridLookUpEdit));
            Add(e, "SearchLookUpEdit", typeof(SearchLookUpEdit), typeof(RepositoryItemSearchLookUpEdit));
            Add(e, "TreeListLookUpEdit", typeof(TreeListLookUpEdit), typeof(RepositoryItemTreeListLookUpEdit));
            Add(e, "CheckedComboBoxEdit", typeof(CheckedComboBoxEdit), typeof(RepositoryItemCheckedComboBoxEdit));
            Add(e, "BaseCheckEdit", typeof(BaseCheckEdit), typeof(RepositoryItemBaseCheckEdit));
            Add(e, "CheckEdit", typeof(CheckEdit), typeof(RepositoryItemCheckEdit));
            Add(e, "ToggleSwitch", typeof(ToggleSwitch), typeof(RepositoryItemToggleSwitch));
            Add(e, "RadioGroup", typeof(RadioGroup), typeof(RepositoryItemRadioGroup));
            Add(e, "PictureEdit", typeof(PictureEdit), typeof(RepositoryItemPictureEdit));
            Add(e, "ProgressBarBaseControl", typeof(ProgressBarBaseControl), typeof(RepositoryItemBaseProgressBar));
            Add(e, "ProgressBarControl", typeof(ProgressBarControl), typeof(RepositoryItemProgressBar));
            Add(e, "MarqueeProgressBarControl", typeof(MarqueeProgressBarControl), typeof(RepositoryItemMarqueeProgressBar));
            Add(e, "TrackBarControl", typeof(TrackBarControl), typeof(RepositoryItemTrackBar));
            Add(e, "HypertextLabel", typeof(HypertextLabel), typeof(RepositoryItemHypertextLabel));
        }
    }
}
