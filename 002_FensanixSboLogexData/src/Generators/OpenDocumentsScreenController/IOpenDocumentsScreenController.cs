/*
 * Declares the lookups the open documents screen makes per document type, each answered from the
 * parameter dictionary; OpenDocumentsScreenController implements them with defaults.
 */
namespace Fensanix.Sbo.Logex.Data.Generators.OpenDocumentsScreenController
{
    using Foundation.Collections;
    using Foundation.Data.Sbo;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// Names the view, sort order and localization key of the open documents screen.
    /// </summary>
    public interface IOpenDocumentsScreenController
    {
        /// <summary>
        /// SboProvider supplies this property for the shown implementations.
        /// </summary>
        TordeniaDbConnection Connection { get; set; }

        string GetLocalizationKey(TordeniaDictionary<string, TordeniaParameterValue> parameters, OpenDocumentsScreenDocumentType documentType);

        string GetViewName(TordeniaDictionary<string, TordeniaParameterValue> parameters, OpenDocumentsScreenDocumentType documentType);

        /// <summary>
        /// The shown implementation returns SQL sort text, by default the escaped DocEntry column.
        /// </summary>
        string GetOrderBy(TordeniaDictionary<string, TordeniaParameterValue> parameters, OpenDocumentsScreenDocumentType documentType);
    }
}
