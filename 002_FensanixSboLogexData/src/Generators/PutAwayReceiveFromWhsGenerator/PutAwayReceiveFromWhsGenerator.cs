using System;
using System.Reflection;

using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.Generators.PutAwayGenerator;

namespace Fensanix.Sbo.Logex.Data.Generators.PutAwayReceiveFromWhsGenerator
{
    /// <summary>
    ///     Class for generation of put away orders after a stock transfer.
    /// </summary>
    public class PutAwayReceiveFromWhsGenerator : SboProvider, IPutAwayReceiveFromWhsGenerator
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        ///     Extended parameters IDs.
        /// </summary>
        public static class IDs
        {
            /// <summary>
            ///     Generator Extended Code ID
            /// </summary>
            public const string ExtCode = "DPARFWG";

            /// <summary>
            ///     Generation Type ID
            /// </summary>
            public const string ExtParamGerenrationType = ExtCode + ".PA-MOT";
        }

        ///<summary>
        ///</summary>
        public PutAwayReceiveFromWhsGenerator()
        {}

        ///<summary>
        /// Constructor with connection
        ///</summary>
        ///<param name="conn"></param>
        public PutAwayReceiveFromWhsGenerator(ISboConnection conn)
        {
            this.Connection = conn as TordeniaDbConnection;
        }

        /// <summary>
        /// Grouping of extended parameters.
        /// </summary>
        public static class Grouping
        {
            /// <summary>
            ///     General documentation about extended parameters.
            /// </summary>
            public const string General = "General";
        }

        /// <see cref="IPutAwayReceiveFromWhsGenerator.GeneratePutAwayForReceiveFromWhs"/>
        public void GeneratePutAwayForReceiveFromWhs(TordeniaDictionary<string, TordeniaParameterValue> parameters, int stockTransferDocEntry, int priority, DateTime? dueDate, bool checkForExisting, string currentLocation)
        {
            // The switch below reads the parameter key without the ExtCode prefix held in IDs.
            var generationType = parameters.GetParameterValue<string>("PA-MOT");

            // For any value other than the two cases, including null, no move order is created.
            switch (generationType)
            {
                // The two cases differ only in the final flag passed to
                // GenerateMoveOrderForWholeLogisticUnit: false here and true for full pallets.
                case ("GENERATE"):
                    {
                        // Generate and leave different articles on same pallet together
                        PutAwayGeneratorBase.GenerateMoveOrderForWholeLogisticUnit(
                            this.Connection
                            , stockTransferDocEntry
                            , SboLinkDocumentType.dot_StockTransfer
                            , priority
                            , dueDate
                            , checkForExisting
                            , currentLocation
                            , false);
                    }
                    break;
                case ("GENERATE_FULL_PALLETS"):
                    {
                        // Generate and leave different articles on same pallet together
                        PutAwayGeneratorBase.GenerateMoveOrderForWholeLogisticUnit(
                            this.Connection
                            , stockTransferDocEntry
                            , SboLinkDocumentType.dot_StockTransfer
                            , priority
                            , dueDate
                            , checkForExisting
                            , currentLocation
                            , true);
                    }
                    break;
            }
        }
    }
}
