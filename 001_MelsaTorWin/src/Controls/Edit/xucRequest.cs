/*
 * Builds the edit control for a Request. The designer lays out the bound editors, and the
 * constructor then adds a runtime layout item holding a selectable grid of the request's
 * RegistryEntries.
 */
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Framework.Win.Controls.Base;
using MelsaTor.Core.Entities.Requests;
using Framework.Enums;
using static Framework.Extensions;
using Framework.Win.Controls.Editor;
using Framework.Win.Objects;
using DevExpress.Data.Filtering;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Win.Helpers;

namespace MelsaTor.Win.Controls.Edit
{
    public partial class xucRequest : EditUserControl
    {
        readonly RuntimeLayoutItems _runtimeItems;
        /// <summary>
        /// This is null when the loaded object is not a Request, and AddRegistryEntries would then
        /// throw when it reads Request.RequestId.
        /// </summary>
        private Request Request => LoadedObject as Request;

        public xucRequest(Request request) : base(request)
        {
            InitializeComponent();

            // This must come after InitializeComponent, because it needs the designer's
            // layoutControl to exist.
            _runtimeItems = new(this, layoutControl);

            Initialize();
            ceRequestHistory.Mode = CollectionEditMode.None;

            AddRegistryEntries();
        }

        void AddRegistryEntries()
        {
            var ceRegistryEntries = new CollectionEditUserControl
            {
                Name = "ceRegistryEntries",
                Mode = CollectionEditMode.Select,
                ParentItem = Request,
            };

            var lci = _runtimeItems.AddItem(
                layoutControl.Root,
                "lciRegistryEntries",
                typeof(Registry).GetCaption(),
                ceRegistryEntries);

            lci.SizeConstraintsType = SizeConstraintsType.Custom;
            lci.MinSize = new(0, 180);
            // A MaxSize of zero leaves the height unbounded, while MinSize keeps it at 180 pixels
            // or more.
            lci.MaxSize = new(0, 0);

            // The ? placeholder is bound to Request.RequestId, so only unassigned registries and
            // registries already linked to this request can be picked.
            ceRegistryEntries.SelectCriteria = CriteriaOperator.Parse(
                    $"IsNull([{nameof(Registry.RequestId)}]) Or [{nameof(Registry.RequestId)}] = ?",
                     Request.RequestId);

            ceRegistryEntries.ShowEssentialColumns();

            ceRegistryEntries.DataSource = Request.RegistryEntries;
        }
    }
}
