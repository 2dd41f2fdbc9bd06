using System;
using System.Transactions;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Utilities class for sqlce
    /// </summary>
    public static class SqlCeHelper
    {
        /// <summary>
        /// Executes the transaction in the current scope or new scope of transaction
        /// </summary>
        /// <param name="action">the procedure for transaction scope</param>
        public static void CallInTransactionScope(Action action)
        {
            // Joins an ambient transaction when one exists, so the caller's scope decides commit
            // or rollback; otherwise a new scope commits only if the action returns without
            // throwing.
            if (Transaction.Current == null)
            {
                using (var trans = new TransactionScope())
                {
                    action();
                    trans.Complete();
                }
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Executes the transaction in the current scope or new scope of transaction
        /// </summary>
        /// <param name="func">the function for transaction scope</param>
        public static T CallInTransactionScope<T>(Func<T> func)
        {
            if (Transaction.Current == null)
            {
                using (var trans = new TransactionScope())
                {
                    // Complete is called only after func succeeds; an exception leaves the scope
                    // uncompleted, so disposal rolls it back.
                    T value = func();
                    trans.Complete();
                    return value;
                }
            }
            return func();
        }
    }
}
