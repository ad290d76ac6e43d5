// Stand-in for the maker's framework (Fensanix.Foundation): hands a change to the ERP's transaction notification procedure.
using System;
using System.Data.Common;
using System.Globalization;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;

namespace Fensanix.Foundation.Data.Sbo.Providers.Base
{
    public static class SboTransactionNotification
    {
        private const string PROCEDURE = "SBO_SP_TransactionNotification";

        /// <summary>
        /// Calls the procedure when the company database has it; a non-zero error it returns is
        /// thrown with its message.
        /// </summary>
        public static void Run(TordeniaDbConnection conn, string objectType, SboTransactionType transactionType, string keyColumn, object keyValue)
        {
            using (DbCommand exists = SboBusinessObjectPersister.CreateCommand(conn, "SELECT COUNT(*) FROM information_schema.ROUTINES WHERE ROUTINE_SCHEMA = DATABASE() AND ROUTINE_NAME = @p0", new object[] { PROCEDURE }))
            {
                if (Convert.ToInt64(exists.ExecuteScalar(), CultureInfo.InvariantCulture) == 0)
                {
                    return;
                }
            }
            string type = transactionType == SboTransactionType.Add ? "A" : transactionType == SboTransactionType.Update ? "U" : transactionType == SboTransactionType.Delete ? "D" : transactionType == SboTransactionType.Cancel ? "C" : "L";
            object[] values = { objectType, type, 1, keyColumn, Convert.ToString(keyValue, CultureInfo.InvariantCulture) };
            using (DbCommand call = SboBusinessObjectPersister.CreateCommand(conn, "CALL " + SboBusinessObjectPersister.Quote(PROCEDURE) + "(@p0, @p1, @p2, @p3, @p4)", values))
            using (DbDataReader reader = call.ExecuteReader())
            {
                if (reader.Read() && reader.FieldCount > 0 && !reader.IsDBNull(0) && Convert.ToInt32(reader.GetValue(0), CultureInfo.InvariantCulture) != 0)
                {
                    string message = reader.FieldCount > 1 ? Convert.ToString(reader.GetValue(1), CultureInfo.InvariantCulture) : null;
                    throw new FensanixException(FensanixErrors.TransactionNotificationError(null, objectType, keyValue, Convert.ToInt32(reader.GetValue(0), CultureInfo.InvariantCulture), message));
                }
            }
        }
    }
}
