/*
 * An AutomationUpperBase built by passing null to the base constructor, which also holds an
 * Automation in a settable property.
 */
using Framework.Automations;

namespace Framework.Win.Controls.Edit.Automations {
    internal class WrapperAutomationBase : AutomationUpperBase {
        #region Constructors -----------------------------------------------------
        public WrapperAutomationBase() : base(null) {
        }
        #endregion

        #region Properties & Indexers --------------------------------------------
        public Automation Automation { get; set; }
        #endregion
    }
}
