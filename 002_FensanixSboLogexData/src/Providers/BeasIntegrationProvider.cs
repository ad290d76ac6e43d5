using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Handles the requests of the production add-on (pick list proposals, pick lists and making
    /// them ready for its work orders) with the steps of <see cref="BeasIntegrationProviderBase"/>.
    /// </summary>
    public class BeasIntegrationProvider : BeasIntegrationProviderBase
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public BeasIntegrationProvider(TordeniaDbConnection conn)
            : base(conn)
        {
        }

        /// <summary>
        /// Makes the pick list proposals for the positions of the work order; with the request
        /// types that ask for it, the pick lists too and makes them ready. With
        /// <paramref name="returnResult"/> the outcome per position comes back in the result;
        /// without it a notification is posted to the production add-on per position, and null is
        /// returned.
        /// </summary>
        public BeasRequestResult ProcessBeasRequest(string msgType, int beasDocEntry, bool returnResult)
        {
            RequestType requestType = ConvertRequestTypeStringToEnum(msgType);
            if (requestType == RequestType.Unknown)
            {
                throw new FensanixException(string.Format("Unknown request type '{0}'.", msgType));
            }

            BeasRequestResult result = returnResult ? new BeasRequestResult() : null;
            List<int> proposals = new List<int>();
            TordeniaPickListProposalProviderBase proposalProvider = new TordeniaPickListProposalProviderBase(Connection);
            foreach (BeasWOPositions workOrder in PrepareBeasProposalRequestLines(beasDocEntry))
            {
                string warehouse = ProviderCommands.Scalar(Connection, "SELECT MIN(\"Code\") FROM \"TORDENIA_OSWH\" WHERE \"SboWhsCode\" = @p0", workOrder.SboWhsCode) as string;
                Collection<int> created = proposalProvider.GeneratePickListProposalsForProduction(workOrder.Position_Lines, warehouse, workOrder.ProductionLineCode, null, null);
                if (created != null)
                {
                    proposals.AddRange(created);
                }

                using (ISboRecordset rs = GetProposalLinesOfPositions(workOrder, created ?? new Collection<int>()))
                {
                    FillRequestResultIfNeeded(result, null, rs, null);
                }
            }

            if (requestType != RequestType.Create_Just_Proposal)
            {
                List<int> pickLists = CreatePickLists(result, proposals);
                if (requestType == RequestType.Create_Proposal_PickList_And_MakeReady)
                {
                    MakePickListReady(result, pickLists);
                }
            }

            return result;
        }

        /// <summary>
        /// One row per position of the work order with the proposal line made for it (quantity,
        /// logistic unit, item, destination), or without one when no proposal line was made.
        /// </summary>
        private ISboRecordset GetProposalLinesOfPositions(BeasWOPositions workOrder, Collection<int> proposals)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                { "@woDocEntry", workOrder.WO_DocEntry },
                { "@baseType", ((int)SboObjectType.BeasCustomerOrder).ToString() }
            };
            List<string> positions = new List<string>();
            foreach (DocumentRef position in workOrder.Position_Lines)
            {
                string name = "@pos" + positions.Count;
                parameters.Add(name, position.DocEntry);
                positions.Add("SELECT " + name + " AS \"LineNum\"");
            }

            List<string> proposalNames = new List<string> { "NULL" };
            foreach (int proposal in proposals)
            {
                string name = "@plp" + proposalNames.Count;
                parameters.Add(name, proposal);
                proposalNames.Add(name);
            }

            string sql = "SELECT @woDocEntry AS \"DocEntry\", P.\"LineNum\" AS \"LineNum\", S.\"ItemCode\" AS \"ItemCode\", L.\"Quantity\" AS \"Quantity\","
                + " CASE WHEN L.\"Quantity\" IS NULL THEN 1 ELSE 0 END AS " + SqlCommandHelper.EscapeColumnName(SqlCommandHelper.GetSpecialColumnNameForNullCheck("Quantity")) + ","
                + " L.\"LogUnitIdentKey\" AS \"LogUnitIdentKey\","
                + " CASE WHEN L.\"LogUnitIdentKey\" IS NULL THEN 1 ELSE 0 END AS " + SqlCommandHelper.EscapeColumnName(SqlCommandHelper.GetSpecialColumnNameForNullCheck("LogUnitIdentKey")) + ","
                + " H.\"DestStorLocCode\" AS \"DestStorLocCode\""
                + " FROM (" + string.Join(" UNION ALL ", positions) + ") P"
                + " INNER JOIN \"BEAS_WMS_PROPOSALPICKING\" R ON R.\"LineNum\" = P.\"LineNum\""
                + " LEFT JOIN \"BEAS_FTSTL\" S ON S.\"BELNR_ID\" = R.\"WoDocEntry\" AND S.\"BELPOS_ID\" = R.\"WoLineNumber\" AND S.\"POS_ID\" = R.\"WoLineNumber2\""
                + " LEFT JOIN \"TORDENIA_PLPL\" L ON L.\"BaseType\" = @baseType AND L.\"BaseEntry\" = R.\"DocEntry\" AND L.\"BaseLine\" = S.\"NUMMER\" AND L.\"DocEntry\" IN (" + string.Join(", ", proposalNames) + ")"
                + " LEFT JOIN \"TORDENIA_PLPH\" H ON H.\"DocEntry\" = L.\"DocEntry\" ORDER BY P.\"LineNum\"";
            return SboRecordsetHelperCommon.RunQuery(s_log, sql, Connection, parameters);
        }
    }
}
