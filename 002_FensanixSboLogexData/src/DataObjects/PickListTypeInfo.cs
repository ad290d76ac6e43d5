namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>
    /// The pick list types a pick list is split into.
    /// </summary>
    public class PickListTypeInfo
    {
        public string SplitPickListFullPalletPickListType { get; set; }
        public string SplitPickListItemPickPickListType { get; set; }
    }
}
