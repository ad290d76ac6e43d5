namespace Fensanix.Sbo.Logex.Shared.Enums
{
    /// <summary>
    /// Folio numbering of a delivery note; cast by value to the data layer's FolioNumbering.
    /// </summary>
    public enum FolioNumbering
    {
    }
}
