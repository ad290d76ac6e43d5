namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>
    /// The kind of base a document line has.
    /// </summary>
    public enum BaseType
    {
        InventoryOpeningBalance
    }
}
