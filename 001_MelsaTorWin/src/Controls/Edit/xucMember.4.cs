using Framework.Win.Controls.Base;

namespace MelsaTor.Win.Controls.Edit;

public partial class xucMember : EditUserControl
{
}
