namespace Fensanix.Sbo.Logex.Shared.Enums
{
    /// <summary>
    /// Transaction types stored with the add-on's inventory details (TransType); the values are the
    /// ERP's object type codes.
    /// </summary>
    public enum InventoryTransactionType
    {
        ProductionReceipt = 59
    }

    /// <summary>
    /// ERP object type codes of base documents (BaseType on document lines).
    /// </summary>
    public enum BaseObjectType
    {
        ProductionOrder = 202
    }
}
