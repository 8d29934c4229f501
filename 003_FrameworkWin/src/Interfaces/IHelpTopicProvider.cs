/*
 * Exposes a read-only HelpTopic property typed as Framework.Objects.HelpTopic.
 */
using System.Windows.Forms;
using Framework.Objects;
using Framework.Win.Controls.Base;

namespace Framework.Win.Interfaces;

public interface IHelpTopicProvider
{
    Framework.Objects.HelpTopic HelpTopic { get; }
}
