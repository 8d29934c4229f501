using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Framework.Automations
{
    /// <summary>
    /// Sorted collection that keeps each item's Parent pointing at the collection's owner and keeps
    /// Index values one-based and unique.
    /// </summary>
    public class AutomationBaseCollection<T> : AutomationSortedCollection<T>, IAutomationItemCollection where T : AutomationBase
    {
        public T this[string guid]
        {
            // Guid.Parse throws on a malformed string instead of returning null.
            get => this.FirstOrDefault(v => v.Guid == Guid.Parse(guid));
        }

        public T this[Guid guid]
        {
            get => this.FirstOrDefault(v => v.Guid == guid);
        }

        /// <summary>
        /// Reference to the owning <see cref="AutomationUpperBase"/> (Automation or Rule).
        /// Internal — not serialized.
        /// </summary>
        [XmlIgnore]
        internal AutomationUpperBase Owner { get; private set; }

        AutomationUpperBase IAutomationItemCollection.Owner => Owner;

        /// <summary>
        /// Sets the owner of this collection and propagates it to all existing items.
        /// </summary>
        void IAutomationItemCollection.SetOwner(AutomationUpperBase owner)
        {
            // The owner is stored even when null, but items keep their old Parent in that case.
            Owner = owner;
            if (owner != null)
            {
                foreach (var item in this)
                    item.Parent = owner;
            }
        }

        public new void AddRange(IEnumerable<T> collection)
        {
            List<T> list = collection != null ? collection.ToList() : new List<T>();
            var res = list ?? new List<T>();
            if (Owner != null)
            {
                // Items added before an owner is set keep their own Parent until SetOwner runs.
                res.ForEach(item => item.Parent = Owner);
            }
            base.AddRange(res);
        }

        [XmlIgnore]
        public int NextIndex => ((this.Count == 0) ? 1 : this.Max(s => s.Index) + 1).Value;

        /// <summary>
        /// H add χρησιμοποιείται ΜΟΝΟ για serialization. Για προσθήκη σε λίστα χρησιμοποιούμε τον contructor που πέρνει ως όρισμα τον parent και πλέον δεν χρειάζεται να ορίζουμε το πεδίο 'Parent' 
        /// αλλά ούτε και το 'Index' εφόσον το αντικείμενο πάει στο τέλος της λίστας.
        /// </summary>
        /// <param name="automationBase"></param>
        [Obsolete("Η add χρησιμοποιείται ΜΟΝΟ για serialization. Για προσθήκη σε λίστα χρησιμοποιούμε τον contructor που πέρνει ως όρισμα τον parent και πλέον δεν χρειάζεται να ορίζουμε το πεδίο 'Parent' αλλά ούτε και το 'Index' εφόσον το αντικείμενο πάει στο τέλος της λίστας.")]
        public new void Add(T automationBase)
        {
            if (automationBase != null && Owner != null)
            {
                automationBase.Parent = Owner;
            }
            base.Add(automationBase);
        }

        public void AddIndexed(T automationBase, int? index = null, AutomationUpperBase parent = null)
        {
            if (automationBase is null)
                return;

            if (index != null)
            {
                // Shifts every item at or after the target position up by one to open a gap; for
                // example inserting at 2 into 1, 2, 3 makes them 1, 3, 4.
                this.Where(a => a.Index >= index).ToList().ForEach(a => a.Index = a.Index + 1);
            }

            automationBase.Index = index ?? NextIndex;

            // An explicit parent overrides the collection's owner.
            if (parent != null)
            {
                automationBase.Parent = parent;
            }
            else if (Owner != null)
            {
                automationBase.Parent = Owner;
            }

            base.Add(automationBase);
        }

        /// <summary>
        /// Swaps the index of the item at index i with the item at i + offset, then re-sorts.
        /// </summary>
        public void Move(int? i, int offset)
        {
            //Π.χ. πάμε να ανεβάσουμε το Output στο Expression.
            //Είναι το επόμενο 1 (offset) από το expression αντικείμενο i επομένως το i το ανεβάζουμε
            //και το index του ανεβαίνει ως αποτέλεσμα στο 0 (1 -1 = 0)
            if (i is null)
                return;
            var index = i.Value;
            var current = this.FirstOrDefault(item => item.Index == index);
            var offsetItem = this.FirstOrDefault(item => item.Index == index + offset);
            if (current is null || offsetItem is null)
                return;
            (offsetItem.Index, current.Index) = (current.Index, offsetItem.Index);
            base.SortItems();
        }
    }
}
