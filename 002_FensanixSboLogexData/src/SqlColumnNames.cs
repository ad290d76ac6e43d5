namespace Fensanix.Sbo.Logex.Data
{
    /// <summary>
    /// Names of the columns the query builders name through constants.
    /// </summary>
    public static class SqlColumnNames
    {
        public const string BatchNumber = "BatchNumber";

        public const string BcdCode = "BcdCode";

        public const string BestBeforeDate = "BestBeforeDate";

        public const string Code = "Code";

        public const string CodeBars = "CodeBars";

        public const string DestLogUnitIdentKey = "DestLogUnitIdentKey";

        public const string DestQualityStatusCode = "DestQualityStatusCode";

        public const string DestStorLocCode = "DestStorLocCode";

        public const string DocEntry = "DocEntry";

        public const string EstimatedSalesQuantityByMonth = "EstimatedSalesQuantityByMonth";

        public const string InternalKey = "InternalKey";

        public const string ItemCode = "ItemCode";

        public const string ItemTransactionalInfoKey = "ItemTransactionalInfoKey";

        public const string LineNum = "LineNum";

        public const string MaxNumberOfItems = "MaxNumberOfItems";

        public const string MaximumQuantityOnPickLocations = "MaximumQuantityOnPickLocations";

        public const string MinNumberOfItems = "MinNumberOfItems";

        public const string MoveDocEntry = "MoveDocEntry";

        public const string MoveLineNum = "MoveLineNum";

        public const string NumInBuy = "NumInBuy";

        public const string NumInSale = "NumInSale";

        public const string OpenQuantity = "OpenQuantity";

        public const string OpenQuantityOnPickList = "OpenQuantityOnPickList";

        public const string ParentCode = "ParentCode";

        public const string PickListDocEntry = "PickListDocEntry";

        public const string PickListLineNum = "PickListLineNum";

        public const string PickListQuantity = "PickListQuantity";

        public const string PickSequence = "PickSequence";

        public const string QtyOnRepOrder = "QtyOnRepOrder";

        public const string QtyOnStorLoc = "QtyOnStorLoc";

        public const string QtyToReplenish = "QtyToReplenish";

        public const string QtyToReplenishPickList = "QtyToReplenishPickList";

        public const string Quantity = "Quantity";

        public const string QuantityOnOrder = "QuantityOnOrder";

        public const string QuantityOnPickLocation = "QuantityOnPickLocation";

        public const string QuantityUom2 = "QuantityUom2";

        public const string ReplenishQty = "ReplenishQty";

        public const string StorLocCode = "StorLocCode";

        public const string TordeniaWhsCode = "TordeniaWhsCode";
    }
}
