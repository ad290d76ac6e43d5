// Stand-in for the maker's framework (Fensanix.Foundation): reads and writes business objects of a type given at run time.
using System;
using System.Collections;
using System.Data.Common;
using System.Transactions;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers.Base;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Foundation.Data.Sbo.Utilities
{
    public static class TordeniaInternalBusinessObjectHelper
    {
        /// <summary>Adds the objects of boType matching the where clause to coll.</summary>
        public static void GetBOsByWhereClause(ILog log, TordeniaDbConnection conn, Type boType, string whereClause, string orderByClause, bool updateLock, IList coll)
        {
            if (log != null && log.IsDebugEnabled)
            {
                log.DebugFormat("Loading '{0}' where '{1}'", boType.Name, whereClause);
            }
            SboBusinessObjectPersister.Load(conn, boType, whereClause, orderByClause, -1, updateLock, coll);
        }

        /// <summary>True when a row of the table has the value in the column.</summary>
        public static bool DoesBOExists(ILog log, TordeniaDbConnection conn, string tableName, string columnName, object value)
        {
            return SboBusinessObjectPersister.Exists(conn, tableName, columnName, value);
        }

        /// <summary>Starts the query of the type's rows: SELECT and FROM its table (with the update lock the server has in that place).</summary>
        public static void AddSelectFromStatementGetBO(DbQueryBuilder queryBuilder, BusinessObjectInfo boi, bool updateLock)
        {
            queryBuilder.Append("SELECT * FROM ", queryBuilder.AsIdentifier(boi.TableName));
            if (updateLock)
            {
                queryBuilder.Append(queryBuilder.TableUpdateLock);
            }
        }

        public static SboBusinessObject ConvertToBO(BusinessObjectInfo boi, DbDataReader reader)
        {
            return (SboBusinessObject)SboBusinessObjectPersister.Read(reader, boi.BoType);
        }

        /// <summary>Inserts the row of bo with its mapped columns; inTransaction runs the insert in a transaction scope of its own.</summary>
        public static void InsertBOUsingRecordset(ILog log, SboBusinessObject bo, TordeniaDbConnection conn, bool inTransaction)
        {
            if (!inTransaction)
            {
                SboBusinessObjectPersister.Insert(conn, bo);
                return;
            }
            using (TransactionScope scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                SboBusinessObjectPersister.Insert(conn, bo);
                scope.Complete();
            }
        }
    }
}
