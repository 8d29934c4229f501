/*
 * Keeps a list of extended validation errors that drops repeats. Add and AddRange both go through
 * AddInternal, which skips an item equal to a stored one in entity name, property name, text and
 * type. Insert and the indexer setter write straight to the list without that check. The queries
 * over error types and the joined text read the same list.
 */
using DevExpress.XtraEditors.DXErrorProvider;
using System.Collections;

namespace Framework.Validation
{
    public class ErrorInfoExtCollection : IList<ErrorInfoExt>
    {
        private List<ErrorInfoExt> _list = [];

        public ErrorInfoExt this[int index] { get => ((IList<ErrorInfoExt>)_list)[index]; set => ((IList<ErrorInfoExt>)_list)[index] = value; }

        public int Count => ((ICollection<ErrorInfoExt>)_list).Count;

        public bool IsReadOnly => ((ICollection<ErrorInfoExt>)_list).IsReadOnly;

        public void Add(ErrorInfoExt item)
        {
            AddInternal(item);
        }

        public void Clear()
        {
            ((ICollection<ErrorInfoExt>)_list).Clear();
        }

        public bool Contains(ErrorInfoExt item)
        {
            return ((ICollection<ErrorInfoExt>)_list).Contains(item);
        }

        public void CopyTo(ErrorInfoExt[] array, int arrayIndex)
        {
            ((ICollection<ErrorInfoExt>)_list).CopyTo(array, arrayIndex);
        }

        public IEnumerator<ErrorInfoExt> GetEnumerator()
        {
            return ((IEnumerable<ErrorInfoExt>)_list).GetEnumerator();
        }

        public int IndexOf(ErrorInfoExt item)
        {
            return ((IList<ErrorInfoExt>)_list).IndexOf(item);
        }

        public void Insert(int index, ErrorInfoExt item)
        {
            ((IList<ErrorInfoExt>)_list).Insert(index, item);
        }

        public bool Remove(ErrorInfoExt item)
        {
            return ((ICollection<ErrorInfoExt>)_list).Remove(item);
        }

        public void RemoveAt(int index)
        {
            ((IList<ErrorInfoExt>)_list).RemoveAt(index);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)_list).GetEnumerator();
        }


        /// <summary>
        /// These compare the type exactly, so Information and other types count toward neither.
        /// </summary>
        public bool HasWarnings => _list.Any(p => p.ErrorType == ErrorType.Warning);
        public bool HasCriticalErrors => _list.Any(p => p.ErrorType == ErrorType.Critical);

        /// <summary>
        /// A null sequence is ignored. Repeats inside the input are also dropped, since each item
        /// is checked against what was already added.
        /// </summary>
        public void AddRange(IEnumerable<ErrorInfoExt> errors)
        {
            if (errors == null)
                return;

            foreach (var item in errors)
            {
                AddInternal(item);
            }
        }

        /// <summary>
        /// Joins the texts with the platform newline; an empty list gives an empty string.
        /// </summary>
        public string GetText()
        {
            return string.Join(Environment.NewLine, _list.Select(t => t.ErrorText));
        }

        /// <summary>
        /// The query is deferred, so it reflects changes made to the list before it is enumerated.
        /// </summary>
        public IEnumerable<ErrorInfoExt> GetCriticalErrors()
        {
            return _list.Where(p => p.ErrorType == ErrorType.Critical);
        }

        /// <summary>
        /// Scans the whole list on each add. Two errors alike except for their captions count as
        /// duplicates, since the caption is not compared.
        /// </summary>
        private void AddInternal(ErrorInfoExt errorInfo)
        {
            foreach (var item in _list)
            {
                if (string.Equals(item.EntityName, errorInfo.EntityName) &&
                    string.Equals(item.PropertyName, errorInfo.PropertyName) &&
                    string.Equals(item.ErrorText, errorInfo.ErrorText) &&
                    Equals(item.ErrorType, errorInfo.ErrorType))
                {
                    return;
                }
            }
            _list.Add(errorInfo);
        }
    }
}
