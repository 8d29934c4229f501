/*
 * Shared helpers for any IDBItemSession: connection-string lookup, a per-session counter of
 * negative IDs, and save-list removal used by both the top-level and the nested session.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;

namespace Framework.XPO
{
    public static class IDBItemSessionExtensions
    {
        public static string GetConnectionString(this IDBItemSession session)
        {
            // Uses the connection string of the data layer's connection when there is one;
            // otherwise it reads the string from the MSSqlConnectionProvider behind a
            // ThreadSafeDataLayer.
            return session.DataLayer.Connection?.ConnectionString ?? ((session.DataLayer as ThreadSafeDataLayer).ConnectionProvider as MSSqlConnectionProvider).ConnectionString;
        }

        public static int GetNextMinorID(this IDBItemSession session)
        {
            // Decrements first, so a counter starting at 0 yields -1, then -2, and so on.
            session.DefaultMinorID = session.DefaultMinorID - 1;
            return session.DefaultMinorID;
        }

        public static void RemoveDBItemFromSaveListBase<T>(this IDBItemSession session, T rowToRemove) where T : BaseDBItem
        {
            if (rowToRemove == null)
            {
                return;
            }
            session.RemoveFromSaveList(rowToRemove);
        }

        public static void ClearSaveListBase(this IDBItemSession session, bool clearOnlyExistObjects = true)
        {
            // By default only objects that already exist are removed, so new objects stay queued.
            // The lazy query is copied to a list before removal starts, so the save list is not
            // changed while it is being enumerated.
            IEnumerable<BaseDBItem> itemsToRemove = session.GetObjectsToSave().OfType<BaseDBItem>();

            if (clearOnlyExistObjects)
            {
                itemsToRemove = itemsToRemove.Where(t => !session.IsNewObject(t));
            }

            itemsToRemove.ToList().ForEach(item => session.RemoveFromSaveList(item));
        }
    }
}
