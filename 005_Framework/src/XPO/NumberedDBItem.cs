/*
 * Gives each new item a RegCode suggested as one more than the table's current maximum, and keeps
 * that suggestion current until the item is saved. The suggestion is recorded in
 * _suggestedRegCode, so refreshes and retries replace only a number the user has not changed.
 * CommitTakingNextNumber retries a failed commit with a fresh number when the failure is a
 * constraint violation or a SQL execution error. GetByRegCode finds an item by its number.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Exceptions;
using DevExpress.Xpo.Metadata;
using Framework.Entities.Users;
using Framework.Localization.XPO;
using Framework.Attributes;

namespace Framework.XPO
{
    [NonPersistent]
    public class NumberedDBItem : StampedDBItem
    {
        [LocalizedDescription(nameof(RegCode), typeof(Framework.Localization.XPO.NumberedDBItem))]
        [PropertySettings("", null, true, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 0, false, true, false, false)]
        [BogusRule("Number")]
        public int RegCode
        {
            get { return GetPropertyValue<int>(nameof(RegCode)); }
            set { SetPropertyValue<int>(nameof(RegCode), value); }
        }

        /// <summary>
        /// The number last assigned automatically; while RegCode equals it, the user has not
        /// entered a different number.
        /// </summary>
        private int _suggestedRegCode;

        public NumberedDBItem() : base()
        {
            SetMaxRegCode();
        }

        public NumberedDBItem(Session session) : base(session)
        {
            SetMaxRegCode();
        }

        public NumberedDBItem(Session session, XPClassInfo classInfo) : base(session, classInfo)
        {
            SetMaxRegCode();
        }

        public void SetMaxRegCode()
        {
            // Objects being loaded keep their stored number instead of getting a new suggestion.
            if (IsLoading)
            {
                return;
            }
            var nextRegCode = NextRegCode();
            RegCode = nextRegCode;
            _suggestedRegCode = nextRegCode;
        }

        /// <summary>
        /// An empty table name or an empty table gives 1; otherwise the result is MAX(RegCode) + 1,
        /// so a maximum of 41 gives 42.
        /// </summary>
        protected virtual int NextRegCode()
        {
            var tableName = ClassInfo.TableName;
            if (string.IsNullOrEmpty(tableName))
            {
                return 1;
            }

            var value = Session.ExecuteScalar($@"SELECT MAX({nameof(RegCode)}) FROM {tableName} ");

            if (value == null || value == DBNull.Value)
            {
                return 1;
            }
            return ((int)value) + 1;
        }

        /// <summary>
        /// Refreshes the suggested unique number until saved.
        /// </summary>
        public void RefreshSuggestedRegCode()
        {
            // Saved items and numbers the user has changed are left alone.
            if (Session.IsNewObject(this) && RegCode == _suggestedRegCode)
            {
                SetMaxRegCode();
            }
        }

        /// <summary>
        /// Take the next number primarly if this item has the suggested number, which may already be taken.
        /// </summary>
        /// <returns><b>true</b> if a new number is taken, otherwise <b>false</b></returns>
        public bool TakeNextNumberIfTaken()
        {

            if (!Session.IsNewObject(this) || RegCode != _suggestedRegCode)
            {
                return false;
            }

            int nextRegCode = NextRegCode();

            // If the table maximum has not passed this item's number, the failure was not caused
            // by the number and nothing changes. If RegCode is 42 and the maximum is now 42, the
            // next number is 43, which is taken, and the method returns true.
            if (!(nextRegCode > RegCode))
            {
                return false;
            }

            RegCode = nextRegCode;
            _suggestedRegCode = nextRegCode;
            return true;
        }

        public static void CommitTakingNextNumber(IDBItemSession session, NumberedDBItem item)
        {
            // Allows at most five commit attempts: a failure while count is 1 to 4 may retry, and
            // the fifth failure is rethrown. TakeNextNumberIfTaken runs only after the error-type,
            // item and count checks pass, and the error is also rethrown when it returns false.
            int count = 1;
            while (true)
            {
                try
                {
                    session.CommitChanges();
                    break;
                }
                catch (Exception ex)
                {
                    if (!((ex is ConstraintViolationException || ex is SqlExecutionErrorException)
                        && item != null && count < 5 && item.TakeNextNumberIfTaken()))
                    {
                        throw;
                    }
                }
                count++;
            }

        }

        /// <summary>
        /// Returns a <c>T</c> by given registration code.
        /// </summary>
        /// <typeparam name="T">The requested type.</typeparam>
        /// <param name="regCode">Registration code to search for.</param>
        /// <param name="session">The database source session.</param>
        /// <returns>The first item of the requested type with the given code, or <c>null</c>.</returns>
        public static T GetByRegCode<T>(int regCode, IDBItemSession session) where T : NumberedDBItem
        {
            // The code is bound as a criteria parameter rather than written into the criteria
            // text.
            var criteria = DevExpress.Data.Filtering.CriteriaOperator.Parse($"RegCode = ?", regCode);
            var resultItems = new DBItemCollection<T>(session, criteria);
            return resultItems.FirstOrDefault();
        }
    }
}
