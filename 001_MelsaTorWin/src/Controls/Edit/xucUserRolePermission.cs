/*
 * Edits a user role permission entity: the constructor passes it to the base edit control, and the
 * designer layout adds a type lookup plus four toggles tagged CanView, CanCreate, CanEdit and
 * CanDelete.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Framework.Entities.Users;
using Framework.Interfaces;

namespace MelsaTor.Win.Controls.Edit {
    public partial class xucUserRolePermission : Framework.Win.Controls.Base.EditUserControl {
        public xucUserRolePermission(UserRolePermission userRolePermission)
            : base(userRolePermission) {
            InitializeComponent();
            Initialize(); // добавлять после InitializeComponent();
        }
    }
}
