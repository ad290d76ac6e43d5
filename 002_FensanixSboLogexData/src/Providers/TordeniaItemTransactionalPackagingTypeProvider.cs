/*
 * Reads the packaging type records that belong to one item transactional info key. Loading is
 * handed to TordeniaInternalBusinessObjectHelper, which fills the collection using a where clause
 * and an order-by clause built by SboCommands.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using Fensanix.Foundation.Collections;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    public class TordeniaItemTransactionalPackagingTypeProvider : TordeniaDataInternalKeyProvider<TordeniaItemTransactionalPackagingType>
    {
        private static readonly Foundation.Diagnostics.ILog s_log = LogProviderCommon.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Constructors
        public TordeniaItemTransactionalPackagingTypeProvider()
            : base()
        {

        }

        public TordeniaItemTransactionalPackagingTypeProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }
        #endregion

        /// <summary>
        /// The where clause selects the rows for itriKey, and orderQuantityDesc only changes the
        /// order-by clause. The result is an empty collection when no rows match.
        /// </summary>
        public Collection<TordeniaItemTransactionalPackagingType> GetTransactionalPackagingTypes(int itriKey, bool orderQuantityDesc = false)
        {
            s_log.DebugFormat("Getting transactional packaging types for item with itri key '{0}'", itriKey);

            Collection<TordeniaItemTransactionalPackagingType> resultList = new Collection<TordeniaItemTransactionalPackagingType>();

            string whereClause = SboCommands.GetWhereClauseGetTransactionalPackagingTypes(itriKey, Connection.DbCultureInfo);
            string orderByClause = SboCommands.GetOrderByClauseGetTransactionalPackagingTypes(orderQuantityDesc);

            TordeniaInternalBusinessObjectHelper.GetBOsByWhereClause(s_log, Connection, typeof(TordeniaItemTransactionalPackagingType), whereClause, orderByClause, false, resultList);

            return resultList;
        }
    }
}
