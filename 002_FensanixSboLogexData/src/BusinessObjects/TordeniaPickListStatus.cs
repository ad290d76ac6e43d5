namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>
    /// Status of a pick list and of its lines; TordeniaPickListStatusConvertor maps it to the stored code.
    /// </summary>
    public enum TordeniaPickListStatus
    {
        NotReady,
        Ready,
        Picked,
        PartiallyPacked,
        Packed,
        Closed,
        ForcedClosed
    }
}
