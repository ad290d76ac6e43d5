/*
 * Carries the filter, grouping and ordering settings of a free stock query as plain settable
 * properties with no checks of their own, each starting at its type's default (null, false, or the
 * enum's zero value) until a caller sets it.
 */
namespace Fensanix.Sbo.Logex.Data.SearchObjects
{
    using System;
    using System.Collections.ObjectModel;
    using SearchParams;

    /// <summary>
    /// What free stock is looked for and how it is grouped and ordered.
    /// </summary>
    public class GetFreeStockParams
    {
        public string ItemCode { get; set; }
        public int? ItemTransactionalInfoKey { get; set; }
        public int? LogisticUnitIdentificationKey { get; set; }
        /// <summary>
        /// The class never creates this collection, so it stays null unless the caller assigns one.
        /// </summary>
        public Collection<string> QualityStatusCodes { get; set; }
        public string TordeniaWarehouseCode { get; set; }
        public string CardCode { get; set; }
        public DateTime? DateToGetExpiredStock { get; set; }
        public bool AddShelfLifeToDateToGetExpiredStock { get; set; }
        /// <summary>
        /// IgnoreDocType, IgnoreDocEntry and IgnoreDocLine are separate properties, and nothing
        /// here checks that they are set together.
        /// </summary>
        public string IgnoreDocType { get; set; }
        public int? IgnoreDocEntry { get; set; }
        public int? IgnoreDocLine { get; set; }
        public bool ExcludeDisallowedLocations { get; set; }
        public InventoryGroupingLevel GroupingLevel { get; set; }
        public FreeStockOrderBy OrderBy { get; set; }
    }
}
