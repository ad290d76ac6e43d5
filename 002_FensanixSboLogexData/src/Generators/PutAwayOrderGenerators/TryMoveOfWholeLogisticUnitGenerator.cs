using System;
using System.Diagnostics.Contracts;
using System.Reflection;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Collections;
using Fensanix.Sbo.Logex.Data.Generators.PutAwayGenerator;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Sbo.Logex.Data.Generators.PutAwayOrderGenerators
{
    /// <summary>
    ///     Tordenia generator for put away move orders. If it is possible,
    ///     whole logistics unit is moved in one move order.
    /// </summary>
    public class TryMoveOfWholeLogisticUnitGenerator : SboProvider, IPutAwayOrderGenerator
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        ///<summary>
        ///</summary>
        public TryMoveOfWholeLogisticUnitGenerator()
        {}

        ///<summary>
        /// Constructor with connection
        ///</summary>
        ///<param name="conn"></param>
        public TryMoveOfWholeLogisticUnitGenerator(ISboConnection conn)
        {
            this.Connection = conn as TordeniaDbConnection;
        }

        /// <summary>
        /// Grouping of extended parameters.
        /// </summary>
        public static class Grouping
        {
            /// <summary>
            /// <b>General</b> documentation about extended parameters.
            /// </summary>
            public const string General = "General";
        }

        #region IPutAwayOrderGenerator members

        /// <see cref="IPutAwayOrderGenerator.GeneratePutAwayOrdersUsingPurchaseDeliveryNote"/>
        public void GeneratePutAwayOrdersUsingPurchaseDeliveryNote(int purchaseDeliveryNoteDocEntry, int priority, DateTime? dueDate, bool checkForExisting, string currentLocation)
        {
            // Passing false means whole logistics units are kept together only where possible, and
            // the same flag is used by the GENERATE option for stock transfers.
            PutAwayGeneratorBase.GenerateMoveOrderForWholeLogisticUnit(
                Connection
                , purchaseDeliveryNoteDocEntry
                , SboLinkDocumentType.dot_Purchase
                , priority
                , dueDate
                , checkForExisting
                , currentLocation
                , false);
        }

        #endregion IPutAwayOrderGenerator members
    }
}
