// Stand-in for the maker's framework (Fensanix.Foundation): the provider of master data keyed by Code.
using System.Collections.ObjectModel;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers.Base;
using Fensanix.Foundation.Data.Sbo.Utilities;

namespace Fensanix.Foundation.Data.Sbo.Providers.Generics
{
    public class TordeniaUserTableMasterDataProvider<T> : TordeniaBusinessObjectProvider<T> where T : TordeniaUserTableMasterData, new()
    {
        public TordeniaUserTableMasterDataProvider()
        {
        }

        public TordeniaUserTableMasterDataProvider(TordeniaDbConnection conn) : base(conn)
        {
        }

        protected override string KeyColumn
        {
            get { return "Code"; }
        }

        public T GetBO(string code)
        {
            return GetBOByKey(code, false);
        }

        public T GetBO(string code, bool rollback)
        {
            return GetBOByKey(code, rollback);
        }

        /// <summary>A new object needs a code that is not used yet.</summary>
        public override Collection<FensanixError> IsNewBOValid(T bo)
        {
            var errors = base.IsNewBOValid(bo);
            if (!string.IsNullOrEmpty(bo.Code) && SboBusinessObjectPersister.Exists(Connection, SboAttributeHelper.GetTableName(typeof(T)), KeyColumn, bo.Code))
            {
                errors.Add(FensanixErrors.CodeAlreadyExists(null, typeof(T).Name, bo.Code));
            }
            return errors;
        }

        protected override void CheckBO(Collection<FensanixError> errors, T bo, bool baseDocumentIsClosing)
        {
            base.CheckBO(errors, bo, baseDocumentIsClosing);
            if (string.IsNullOrEmpty(bo.Code))
            {
                errors.Add(FensanixErrors.CodeNotFilledIn(null, typeof(T).Name));
            }
        }
    }
}
