/*
 * Lets an object built from a property dictionary, or by hand, trigger automations. After
 * initialization it runs the AfterInitialization automations, and each RaisePropertyChanged runs
 * the OnPropertyChange ones for that property, both through AutomationHelper.ExecuteAutomations
 * with this object as target.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using DevExpress.Xpo;
using Framework.BatchOperations;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Framework.Automations
{
    public class AutomationCustomObject : INotifyPropertyChanged
    {
        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        public AutomationCustomObject(Dictionary<string, object> initializationProperties)
        {
            SetInitializationProperties(initializationProperties);
        }

        /// <summary>
        /// Runs no automations; call Initialize afterwards to fire AfterInitialization.
        /// </summary>
        public AutomationCustomObject()
        {
        }

        #region Methods
        public void Initialize()
        {
            SetInitializationProperties(null);
        }
        /// <summary>
        /// Each key is matched first against the public properties of the runtime type; a matching
        /// read-only property is skipped without trying a field. Keys with no such property fall
        /// back to a non-public instance field of the same name, and keys matching neither are
        /// ignored. The automations run even when the dictionary is null.
        /// </summary>
        private void SetInitializationProperties(Dictionary<string, object> initializationProperties)
        {
            if (initializationProperties != null)
            {
                foreach (var property in initializationProperties)
                {
                    var automationProperty = this.GetType().GetProperties().FirstOrDefault(m => m.Name == property.Key);
                    if (automationProperty != null)
                    {
                        if (automationProperty.CanWrite)
                        {
                            automationProperty.SetValue(this, property.Value);
                        }
                    }
                    else
                    {
                        var field = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).FirstOrDefault(m => m.Name == property.Key);
                        field?.SetValue(this, property.Value);
                    }
                }
            }

            AutomationHelper.ExecuteAutomations(AutomationType.Automation, this, AutomationEvent.AfterInitialization, "");
        }

        #region INotifyPropertyChanged Methods
        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            // Subscribers are notified before the automations for the same property name run.
            AutomationHelper.ExecuteAutomations(AutomationType.Automation, this, AutomationEvent.OnPropertyChange, propertyName);
        }
        #endregion
        #endregion
    }
}
