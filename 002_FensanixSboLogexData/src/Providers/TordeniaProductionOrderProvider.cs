using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the production orders of the ERP; closing one releases the add-on's lockings and proposals for it.
    /// </summary>
    public class TordeniaProductionOrderProvider : TordeniaErpDocumentProvider<TordeniaProductionOrder, TordeniaProductionOrderLine>
    {
        public TordeniaProductionOrderProvider(TordeniaDbConnection conn)
            : base(conn)
        {
        }

        public void CloseOrder(int docEntry)
        {
            using (TordeniaProductionOrder productionOrder = GetBO(docEntry))
            {
                CloseDocument(productionOrder);
            }
        }

        public void CloseAllOrders()
        {
            CloseAllDocuments();
        }
    }
}
