/*
 * Typed collection of AutomationAction items, with the owner and index handling of
 * AutomationBaseCollection.
 */
namespace Framework.Automations
{
    public class AutomationActionCollection : AutomationBaseCollection<AutomationAction>
    {
        public AutomationActionCollection() : base() { }
    }
}
