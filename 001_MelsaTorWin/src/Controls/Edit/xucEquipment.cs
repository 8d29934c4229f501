/*
 * Builds the equipment edit control: it passes the entity to the base class, creates the designer
 * controls, calls Initialize, then sets both collection editors to insert mode.
 */
using DevExpress.Data.Filtering;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Editor;
using MelsaTor.Core.Entities.Equipment;
using Framework.Enums;

namespace MelsaTor.Win.Controls.Edit
{
    public partial class xucEquipment : EditUserControl
    {
        public xucEquipment(Equipment equipment) : base(equipment)
        {
            // This must run first, since the collection editor fields set below stay null until it
            // creates them.
            InitializeComponent();
            Initialize();

            ceAssignments.Mode = CollectionEditMode.Insert;
            ceMaintenance.Mode = CollectionEditMode.Insert;
        }
    }
}
