// Stand-in for the maker's framework (Fensanix.Foundation): the generic add, update, delete and read of business objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Transactions;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.Providers.Base;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Foundation.Data.Sbo.Providers.Generics
{
    /// <summary>
    /// The part the three generic providers share: a business object of type T keyed by one column.
    /// Add, update and delete first run the validation hooks and throw when they report errors.
    /// </summary>
    public abstract class TordeniaBusinessObjectProvider<T> : SboProvider where T : SboBusinessObject, new()
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected TordeniaBusinessObjectProvider()
        {
        }

        protected TordeniaBusinessObjectProvider(TordeniaDbConnection conn) : base(conn)
        {
        }

        /// <summary>The key column.</summary>
        protected abstract string KeyColumn { get; }

        protected object GetKey(T bo)
        {
            return SboAttributeHelper.GetColumn(typeof(T), KeyColumn).Property.GetValue(bo);
        }

        public virtual T GetNewBO()
        {
            return new T();
        }

        /// <summary>The object with the key; null when there is none, unless rollback, which throws instead (so the transaction rolls back).</summary>
        protected T GetBOByKey(object key, bool rollback)
        {
            var result = new List<T>();
            var values = new List<object>();
            string where = SboBusinessObjectPersister.KeyCondition(typeof(T), new[] { KeyColumn }, new[] { key }, values);
            SboBusinessObjectPersister.Load(Connection, typeof(T), where, null, -1, false, result, true, values);
            if (result.Count == 0 && rollback)
            {
                throw new FensanixException(FensanixErrors.BusinessObjectNotFound(s_log, typeof(T).Name, key));
            }
            return result.FirstOrDefault();
        }

        /// <summary>Stores a new object and returns its key.</summary>
        public virtual string AddBO(T bo)
        {
            ThrowIfErrors(bo, IsNewBOValid(bo));
            using (TransactionScope scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                InsertBO(bo);
                scope.Complete();
            }
            return Convert.ToString(GetKey(bo), CultureInfo.InvariantCulture);
        }

        /// <summary>Writes the row of a new object.</summary>
        protected virtual void InsertBO(T bo)
        {
            SboBusinessObjectPersister.Insert(Connection, bo);
        }

        public void UpdateBO(T bo)
        {
            UpdateBO(bo, false, false);
        }

        /// <summary>Stores the changed object; onlyUpdateHeader matters to documents only.</summary>
        public virtual void UpdateBO(T bo, bool onlyUpdateHeader, bool baseDocumentIsClosing)
        {
            ThrowIfErrors(bo, IsUpdateBOValid(bo, baseDocumentIsClosing));
            if (SboBusinessObjectPersister.Update(Connection, bo, KeyColumn) == 0)
            {
                throw new FensanixException(FensanixErrors.BusinessObjectNotFound(s_log, typeof(T).Name, GetKey(bo)));
            }
        }

        public virtual void DeleteBO(T bo)
        {
            ThrowIfErrors(bo, IsDeleteBOValid(bo));
            SboBusinessObjectPersister.Delete(Connection, typeof(T), new[] { KeyColumn }, new[] { GetKey(bo) });
        }

        /// <summary>The first object in key order, or null.</summary>
        public T GetFirstBO(bool forUpdate)
        {
            var result = new List<T>();
            GetBOsByWhereClause(s_log, null, SboBusinessObjectPersister.Quote(KeyColumn), 1, forUpdate, result, true);
            return result.FirstOrDefault();
        }

        public T GetFirstBO()
        {
            return GetFirstBO(false);
        }

        /// <summary>Loads the objects of boType that match the where clause into bos.</summary>
        public void GetBOsByWhereClause(Type boType, string whereClause, string orderByClause, bool forUpdate, IList bos)
        {
            SboBusinessObjectPersister.Load(Connection, boType, whereClause, orderByClause, -1, forUpdate, bos);
        }

        /// <summary>Loads at most maxCount (all when negative) objects matching the where clause into bos.</summary>
        public void GetBOsByWhereClause(ILog log, string whereClause, string orderByClause, int maxCount, bool forUpdate, ICollection<T> bos, bool withLines)
        {
            if (log != null && log.IsDebugEnabled)
            {
                log.DebugFormat("Loading '{0}' where '{1}'", typeof(T).Name, whereClause);
            }
            var list = new List<T>();
            SboBusinessObjectPersister.Load(Connection, typeof(T), whereClause, orderByClause, maxCount, forUpdate, list, withLines);
            foreach (T bo in list)
            {
                bos.Add(bo);
            }
        }

        public List<T> GetBOsByWhereClause(ILog log, string whereClause)
        {
            var list = new List<T>();
            GetBOsByWhereClause(log, whereClause, null, -1, false, list, true);
            return list;
        }

        public virtual Collection<FensanixError> IsNewBOValid(T bo)
        {
            var errors = new Collection<FensanixError>();
            CheckBO(errors, bo, false);
            return errors;
        }

        public virtual Collection<FensanixError> IsUpdateBOValid(T bo, bool baseDocumentIsClosing)
        {
            var errors = new Collection<FensanixError>();
            CheckBO(errors, bo, baseDocumentIsClosing);
            return errors;
        }

        public virtual Collection<FensanixError> IsDeleteBOValid(T bo)
        {
            return new Collection<FensanixError>();
        }

        /// <summary>The checks of an object before it is stored; adds what is wrong to errors.</summary>
        protected virtual void CheckBO(Collection<FensanixError> errors, T bo, bool baseDocumentIsClosing)
        {
        }

        protected void ThrowIfErrors(T bo, Collection<FensanixError> errors)
        {
            if (errors.Count > 0)
            {
                throw new FensanixException(FensanixErrors.BusinessObjectNotValid(s_log, typeof(T).Name, GetKey(bo), errors));
            }
        }

        /// <summary>Runs queries (e.g. on views) on the provider's connection.</summary>
        protected TordeniaCommandProviderBase GetViewProvider()
        {
            return new TordeniaCommandProviderBase(Connection);
        }

        /// <summary>Hands the change to the ERP's transaction notification when the database has one.</summary>
        protected virtual void RunTransactionNotification(T bo, SboTransactionType transactionType)
        {
            SboTransactionNotification.Run(Connection, SboAttributeHelper.GetObjectType(typeof(T)), transactionType, KeyColumn, GetKey(bo));
        }
    }
}
