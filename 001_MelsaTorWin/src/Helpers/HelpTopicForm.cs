using DevExpress.XtraEditors;
using Framework.Objects;
using Framework.Win.Interfaces;

namespace MelsaTor.Win.Helpers
{
    /// <summary>
    /// A dialog window whose help (F1, the help button) opens the topic it was made with.
    /// </summary>
    public class HelpTopicForm : XtraForm, IHelpTopicProvider
    {
        public HelpTopicForm(HelpTopic helpTopic)
        {
            HelpTopic = helpTopic;
        }

        public HelpTopic HelpTopic { get; }
    }
}
