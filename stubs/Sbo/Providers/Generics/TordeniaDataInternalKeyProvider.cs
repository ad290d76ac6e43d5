// Stand-in for the maker's framework (Fensanix.Foundation): the provider of objects keyed by InternalKey.
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers.Base;

namespace Fensanix.Foundation.Data.Sbo.Providers.Generics
{
    /// <summary>InternalKey is given on add: one more than the highest key of the table.</summary>
    public class TordeniaDataInternalKeyProvider<T> : TordeniaBusinessObjectProvider<T> where T : TordeniaDataInternalKey, new()
    {
        public TordeniaDataInternalKeyProvider()
        {
        }

        public TordeniaDataInternalKeyProvider(TordeniaDbConnection conn) : base(conn)
        {
        }

        protected override string KeyColumn
        {
            get { return "InternalKey"; }
        }

        public T GetBO(int internalKey)
        {
            return GetBOByKey(internalKey, false);
        }

        public T GetBO(int internalKey, bool rollback)
        {
            return GetBOByKey(internalKey, rollback);
        }

        /// <summary>The objects with the given keys; keys not found are left out.</summary>
        public Collection<T> GetBOs(Collection<int> keys)
        {
            var result = new Collection<T>();
            if (keys != null && keys.Count > 0)
            {
                string where = SboBusinessObjectPersister.Quote(KeyColumn) + " IN (" + string.Join(", ", keys.Select(k => k.ToString(CultureInfo.InvariantCulture))) + ")";
                GetBOsByWhereClause(null, where, SboBusinessObjectPersister.Quote(KeyColumn), -1, false, result, true);
            }
            return result;
        }

        /// <summary>InternalKey is one more than the highest of the table.</summary>
        protected override void InsertBO(T bo)
        {
            bo.InternalKey = SboBusinessObjectPersister.NextValue(Connection, typeof(T), KeyColumn);
            base.InsertBO(bo);
        }
    }
}
