using System;
using System.Reflection;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.Generators.PutAwayGenerator;

namespace Fensanix.Sbo.Logex.Data.Generators.PutAwayOrderGenerators
{
    /// <summary>
    /// Tordenia generator for put away move orders. Everytime on whole logistics unit.
    /// </summary>
    public class AlwaysMoveOfWholeLogisticUnitGenerator : SboProvider, IPutAwayOrderGenerator
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        ///<summary>
        ///</summary>
        public AlwaysMoveOfWholeLogisticUnitGenerator()
        {}

        ///<summary>
        /// Constructor with connection
        ///</summary>
        ///<param name="conn"></param>
        public AlwaysMoveOfWholeLogisticUnitGenerator(ISboConnection conn)
        {
            this.Connection = conn as TordeniaDbConnection;
        }

        ///<summary>
        /// Grouping of extended parameters.
        ///</summary>
        public static class Grouping
        {
            /// <summary>
            /// General documentation about extended parameters.
            /// Attributes must be public constants of the type string.
            /// </summary>
            public const string General = "General";
        }

        #region IPutAwayOrderGenerator members

        /// <see cref="IPutAwayOrderGenerator.GeneratePutAwayOrdersUsingPurchaseDeliveryNote"/>
        public void GeneratePutAwayOrdersUsingPurchaseDeliveryNote(int purchaseDeliveryNoteDocEntry, int priority, DateTime? dueDate, bool checkForExisting, string currentLocation)
        {
            // Passing true selects the full-pallet behaviour of the shared generator, which is the
            // same flag the GENERATE_FULL_PALLETS option uses for stock transfers.
            PutAwayGeneratorBase.GenerateMoveOrderForWholeLogisticUnit(
                Connection
                , purchaseDeliveryNoteDocEntry
                , SboLinkDocumentType.dot_Purchase
                , priority
                , dueDate
                , checkForExisting
                , currentLocation
                , true);
        }

        #endregion
    }
}
