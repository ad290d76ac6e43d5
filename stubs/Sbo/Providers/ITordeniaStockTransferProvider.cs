// Stand-in for the maker's framework (Fensanix.Foundation): the provider that posts a stock transfer in the ERP from its XML form.
using System;
using System.Collections.Generic;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.XmlSerializing;

namespace Fensanix.Foundation.Data.Sbo.Providers
{
    public interface ITordeniaStockTransferProvider
    {
        TordeniaDbConnection Connection { get; set; }

        /// <summary>Posts the document of the given object type and returns its new DocEntry; serialize gives its XML.</summary>
        string AddBOXml(TordeniaStockTransferBOMBOHeadRow head, List<TordeniaStockTransferBOMBOLinesRow> lines, string objectType, Func<string> serialize);
    }
}
