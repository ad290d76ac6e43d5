namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>
    /// Kind of base document a pick list proposal picks for.
    /// </summary>
    public enum TordeniaPickObjectType
    {
        SalesOrder,
        WhsTransfer,
        WhsTransferProd
    }
}
