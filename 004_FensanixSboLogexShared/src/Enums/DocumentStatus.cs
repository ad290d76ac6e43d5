namespace Fensanix.Sbo.Logex.Shared.Enums
{
    /// <summary>
    /// Status of a document header; cast by value from and to the framework's TordeniaDocumentStatus.
    /// </summary>
    public enum DocumentStatus
    {
        Open,
        Closed
    }

    /// <summary>
    /// Status of a document line; cast by value from and to the framework's TordeniaDocumentLineStatus.
    /// </summary>
    public enum DocumentLineStatus
    {
        Open,
        Closed
    }
}
