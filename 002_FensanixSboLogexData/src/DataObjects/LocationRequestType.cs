namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>
    /// The kind of move a location suggestion is asked for.
    /// </summary>
    public enum LocationRequestType
    {
        PutAway,
        MoveOrder,
        AdHocMove,
        AdHocPartialMove
    }
}
