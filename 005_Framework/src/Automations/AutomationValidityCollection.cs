/*
 * Typed collection of AutomationValidity items, with the owner and index handling of
 * AutomationBaseCollection.
 */
namespace Framework.Automations
{
    public class AutomationValidityCollection : AutomationBaseCollection<AutomationValidity>
    {
        public AutomationValidityCollection() : base() { }
    }
}
