namespace Fensanix.Sbo.Logex.Shared.Enums
{
    /// <summary>
    /// Status of a pick list and of its lines; cast by value from and to the data layer's
    /// TordeniaPickListStatus.
    /// </summary>
    public enum PickListStatus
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
