namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Convertors
{
    using System;

    /// <summary>
    /// Reads the base document order from a parameter value, which holds the name of a
    /// BaseDocumentOrderBy value (e.g. "DocDueDate").
    /// </summary>
    public static class TordeniaBaseDocumentOrderByConvertor
    {
        /// <summary>
        /// The order the value names (case ignored), or defaultValue when it names none.
        /// </summary>
        public static BaseDocumentOrderBy GetBaseDocumentOrderByParam(string value, BaseDocumentOrderBy defaultValue)
        {
            BaseDocumentOrderBy result;
            return Enum.TryParse(value, true, out result) && Enum.IsDefined(typeof(BaseDocumentOrderBy), result) ? result : defaultValue;
        }
    }
}
