using System;
using System.Diagnostics.Contracts;
using System.Reflection;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Sbo.Logex.Data.Generators.PutAwayOrderGenerators
{
    /// <summary>
    ///     Tordenia generator 
    ///     which ensures that no put away orders are generated.
    /// </summary>
    public class NoPutAwayGenerator : SboProvider, IPutAwayOrderGenerator
    {
        /// <summary>
        /// The logger is declared so this class matches the other generators, although no method
        /// here writes to it.
        /// </summary>
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        ///<summary>
        ///</summary>
        public NoPutAwayGenerator()
        {}

        ///<summary>
        /// Constructor with connection
        ///</summary>
        ///<param name="conn"></param>
        public NoPutAwayGenerator(ISboConnection conn)
        {
            this.Connection = conn as TordeniaDbConnection;
        }

        /// <summary>
        /// Grouping of extended parameters.
        /// </summary>
        public static class Grouping
        {
            /// <summary>
            /// General documentation about extended parameters.
            /// </summary>
            public const string General = "General";
        }

        #region IPutAwayOrderGenerator members

        /// <see cref="IPutAwayOrderGenerator.GeneratePutAwayOrdersUsingPurchaseDeliveryNote"/>
        public void GeneratePutAwayOrdersUsingPurchaseDeliveryNote(int purchaseDeliveryNoteDocEntry, int priority, DateTime? dueDate, bool checkForExisting, string currentLocation)
        {
            
        }

        #endregion IPutAwayOrderGenerator members
    }
}
