namespace Fensanix.Sbo.Logex.Data.Generators.OpenDocumentsScreenController
{
    /// <summary>
    /// The kind of documents the open documents screen shows.
    /// </summary>
    public enum OpenDocumentsScreenDocumentType
    {
    }
}
