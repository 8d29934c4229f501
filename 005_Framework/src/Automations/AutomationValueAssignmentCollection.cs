/*
 * Serializable typed collection of AutomationValueAssignment items, with the owner and index
 * handling of AutomationBaseCollection.
 */
using System;

namespace Framework.Automations
{
    [Serializable]
    public class AutomationValueAssignmentCollection : AutomationBaseCollection<AutomationValueAssignment>
    {
        public AutomationValueAssignmentCollection():base() { }
    }
}
