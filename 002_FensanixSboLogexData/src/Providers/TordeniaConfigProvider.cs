using System.Collections.ObjectModel;
using System.Reflection;

using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Utilities;

using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// The TordeniaConfigProvider class provides the functions operating with TordeniaConfig.
    /// </summary>
    public class TordeniaConfigProvider : TordeniaUserTableMasterDataProvider<TordeniaConfig>
    {
        /// <summary>
        /// The log.
        /// </summary>
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Initializes a new instance of the <see cref="TordeniaConfigProvider" /> class.
        /// </summary>
        public TordeniaConfigProvider()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TordeniaConfigProvider" /> class.
        /// </summary>
        /// <param name="conn">The connection.</param>
        public TordeniaConfigProvider(TordeniaDbConnection conn)
        {
            this.Connection = conn;
        }

        /// <summary>
        /// Determines whether the bo is valid for deleting.
        /// </summary>
        /// <param name="bo">The TordeniaConfig object.</param>
        /// <returns>
        ///	The errors that prevent deleting; empty if the bo can be deleted.
        /// </returns>
        public override Collection<FensanixError> IsDeleteBOValid(TordeniaConfig bo)
        {
            // The base checks run first and the system check adds to the same collection, so a
            // caller sees every reason at once.
            var errors = base.IsDeleteBOValid(bo);

            // System configuration records are needed by the add-on itself and can never be
            // deleted, whatever the base rules allow.
            if (bo.IsSystemConfig)
            {
                errors.Add(FensanixErrors.CannotDeleteSystemConfig(s_log, bo.Code));
            }

            // An empty collection means the record may be deleted.
            return errors;
        }
    }
}
