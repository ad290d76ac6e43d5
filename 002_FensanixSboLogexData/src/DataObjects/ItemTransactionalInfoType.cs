namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>
    /// The kind of item transactional info.
    /// </summary>
    public enum ItemTransactionalInfoType
    {
    }
}
