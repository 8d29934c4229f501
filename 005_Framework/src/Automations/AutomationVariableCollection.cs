/*
 * Typed collection of AutomationVariable items, with the owner and index handling of
 * AutomationBaseCollection.
 */
namespace Framework.Automations
{
    public class AutomationVariableCollection : AutomationBaseCollection<AutomationVariable>
    {
        public AutomationVariableCollection() : base() { }
    }
}
