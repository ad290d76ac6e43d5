namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>
    /// How much of a proposal line the stock covers.
    /// </summary>
    public enum TordeniaPickListProposalStockStatus
    {
        None,
        Partially,
        All
    }
}
