namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>
    /// The order in which base documents are taken when proposals are generated.
    /// </summary>
    public enum BaseDocumentOrderBy
    {
        DocDueDate
    }
}
