/*
 * Edits a single LawsuitApplication in a form laid out in code, with five rows of editors named
 * after their bound properties plus a Notes memo. Initialize is called only once every editor
 * exists.
 */
using Framework.Win.Controls;
using Framework.Win.Controls.Base;
using MelsaTor.Core.Entities.Lawsuits;
using MelsaTor.Win.Helpers;

namespace MelsaTor.Win.Controls.Edit
{
    public class xucLawsuitApplication : EditUserControl
    {
        public xucLawsuitApplication(LawsuitApplication application) : base(application)
        {
            Name = "xucLawsuitApplication";

            CodeLayout layout = new CodeLayout(this, new Size(720, 330), "layoutControl1");
            layout.Row(("TransactorId", CodeLayout.Lookup()));
            layout.Row(("Date", CodeLayout.Date()), ("ApplicationNumber", CodeLayout.Text()));
            layout.Row(("LawsuitTypeId", CodeLayout.Lookup()), ("Concerns", CodeLayout.Choice()));
            layout.Row(("LawFirmId", CodeLayout.Lookup()), ("LawyerDate", CodeLayout.Date()));
            // Position is the first column named when xucLawsuit lists its applications.
            layout.Row(("LawsuitId", CodeLayout.Lookup()), ("Position", CodeLayout.Integer()));
            layout.Fill("Notes", CodeLayout.Memo(), 60);

            Initialize();
        }
    }
}
