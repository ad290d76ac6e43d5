/*
 * Binds the ORDR table and object type 17 to a document whose lines are TordeniaSalesOrderLine,
 * the type argument given to TordeniaDocument.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;
    using System;

    /// <summary>
    /// A sales order of the ERP.
    /// </summary>
    [SboObjectType("17")]
    [SboTableDefinition("ORDR")]
    public class TordeniaSalesOrder : TordeniaDocument<TordeniaSalesOrderLine>
    {
        [SboColumnDefinition(nameof(CardCode))]
        public string CardCode { get; set; }

        /// <summary>
        /// Nullable, so a record with no due date holds null rather than a default DateTime.
        /// </summary>
        [SboColumnDefinition(nameof(DocDueDate))]
        public DateTime? DocDueDate { get; set; }
    }
}
