namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>
    /// Whether the logistic units of a move order can or must be moved in one go.
    /// </summary>
    public enum TordeniaMoveInOneTime
    {
        CanBeInOneTime,
        CannotBeMovedInOneTime,
        MustBeMovedInOneTime
    }
}
