namespace Fensanix.Sbo.Logex.Shared.Model.DocumentUDO
{
    /// <summary>
    /// A row of the inventory locking details (TORDENIA_INLD); the property names are the column names.
    /// </summary>
    public class InventoryLockDetailModel
    {
        /// <summary>
        /// Code of the locking level (e.g. 'Q').
        /// </summary>
        public string InvLockLevel { get; set; }
    }
}
