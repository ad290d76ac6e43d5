using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.SqlClient;

namespace Fensanix.Sbo.Logex.Data.Generators.OpenDocumentsScreenController
{
    /// <summary>
    /// Reads the view, sort order and localization key of a document type from the parameters ODS-V-, ODS-OB- and
    /// ODS-LK- followed by the type, with built-in defaults named after the type.
    /// </summary>
    public class OpenDocumentsScreenController : SboProvider, IOpenDocumentsScreenController
    {
        public string GetViewName(TordeniaDictionary<string, TordeniaParameterValue> parameters, OpenDocumentsScreenDocumentType documentType)
        {
            return TordeniaParameterValueProvider.GetParameterValue(parameters, "ODS-V-" + documentType, "TORDENIA_OPEN_DOCUMENTS_" + documentType.ToString().ToUpperInvariant());
        }

        public string GetOrderBy(TordeniaDictionary<string, TordeniaParameterValue> parameters, OpenDocumentsScreenDocumentType documentType)
        {
            return TordeniaParameterValueProvider.GetParameterValue(parameters, "ODS-OB-" + documentType, SqlCommandHelper.EscapeColumnName("DocEntry"));
        }

        public string GetLocalizationKey(TordeniaDictionary<string, TordeniaParameterValue> parameters, OpenDocumentsScreenDocumentType documentType)
        {
            return TordeniaParameterValueProvider.GetParameterValue(parameters, "ODS-LK-" + documentType, "Logex.AddOn.OpenDocumentsForm." + documentType + "Grid");
        }
    }
}
