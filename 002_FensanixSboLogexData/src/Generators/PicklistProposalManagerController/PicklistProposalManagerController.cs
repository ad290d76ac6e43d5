using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.SqlClient;

namespace Fensanix.Sbo.Logex.Data.Generators.PicklistProposalManagerController
{
    /// <summary>
    /// Reads the view, sort order and localization key of each kind of document from the parameters (PPM-SV, PPM-SOB,
    /// PPM-SLK for sales; T and P instead of S for transfers and production), with built-in defaults.
    /// </summary>
    public class PicklistProposalManagerController : SboProvider, IPicklistProposalManagerController
    {
        public string GetViewName(TordeniaDictionary<string, TordeniaParameterValue> parameters, PicklistProposalManagerOptions options)
        {
            return TordeniaParameterValueProvider.GetParameterValue(parameters, "PPM-" + Letter(options) + "V", "TORDENIA_PICKLIST_PROPOSAL_MANAGER_" + options.ToString().ToUpperInvariant());
        }

        public string GetOrderBy(TordeniaDictionary<string, TordeniaParameterValue> parameters, PicklistProposalManagerOptions options)
        {
            return TordeniaParameterValueProvider.GetParameterValue(parameters, "PPM-" + Letter(options) + "OB", SqlCommandHelper.EscapeColumnName("DocEntry"));
        }

        public string GetLocalizationKey(TordeniaDictionary<string, TordeniaParameterValue> parameters, PicklistProposalManagerOptions options)
        {
            return TordeniaParameterValueProvider.GetParameterValue(parameters, "PPM-" + Letter(options) + "LK", "Logex.AddOn.PicklistProposalManagerForm." + options + "Grid");
        }

        private static char Letter(PicklistProposalManagerOptions options)
        {
            return options.ToString()[0];
        }
    }
}
