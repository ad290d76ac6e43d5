using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the purchase orders of the ERP; closing one releases the add-on's lockings and proposals for it.
    /// </summary>
    public class TordeniaPurchaseOrderProvider : TordeniaErpDocumentProvider<TordeniaPurchaseOrder, TordeniaPurchaseOrderLine>
    {
        public TordeniaPurchaseOrderProvider(TordeniaDbConnection conn)
            : base(conn)
        {
        }
    }
}
