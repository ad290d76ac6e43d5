using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Fensanix.Sbo.Logex.Shared.DataObjects
{
    /// <summary>
    /// Result of a move: the first document it created, or null.
    /// </summary>
    public class MoveDocumentResult
    {
        public DocumentRefObject Document { get; set; }
    }

    public class ChangeQualityPartialStockLineResult : MoveDocumentResult
    {
    }

    public class MoveFullLuidResult : MoveDocumentResult
    {
    }

    public class MovePartialItemToLocationResult : MoveDocumentResult
    {
    }

    public class MovePartialItemToLuidResult : MoveDocumentResult
    {
    }

    public class MovePartialLuidToLocationResult : MoveDocumentResult
    {
    }

    public class MovePartialItemToLocationWithBaseDocResult : MoveDocumentResult
    {
    }

    public class MovePartialLuidToLocationWithBaseDocResult : MoveDocumentResult
    {
    }

    public class MovePartialStockLineWithBaseDocResult : MoveDocumentResult
    {
    }

    /// <summary>
    /// Gives the inventory lines InventoryKeyCollection the quality status NewQualityStatusCode.
    /// </summary>
    public class ChangeQualityStatusParams
    {
        public List<int> InventoryKeyCollection { get; set; }

        public string NewQualityStatusCode { get; set; }

        public ReasonInfoObject ReasonInfo { get; set; }
    }

    /// <summary>
    /// Changes the quality status of part of the inventory line InventoryKey.
    /// </summary>
    public class ChangeQualityPartialStockLineParams
    {
        public int InventoryKey { get; set; }

        public MoveItemInfoForChangeQualityPartialStockLine MoveItemInfoForChangeQualityPartialStockLine { get; set; }
    }

    public class MoveItemInfoForChangeQualityPartialStockLine
    {
        public double Quantity { get; set; }

        public double? QuantityUom2 { get; set; }

        public string DestinationQualityStatus { get; set; }

        public ReasonInfoObject ReasonInfo { get; set; }
    }

    /// <summary>
    /// As ChangeQualityPartialStockLineParams, linked to a base document line; with
    /// BeasLockInternalKey the production reservations of the line follow the changed quantity.
    /// </summary>
    public class ChangeQualityPartialStockLineWithBaseDocParams
    {
        public int InventoryKey { get; set; }

        public int? BeasLockInternalKey { get; set; }

        public MoveItemInfoForChangeQualityPartialStockLineWithBaseDoc MoveItemInfoForChangeQualityPartialStockLineWithBaseDoc { get; set; }
    }

    public class MoveItemInfoForChangeQualityPartialStockLineWithBaseDoc : MoveItemInfoForChangeQualityPartialStockLine
    {
        public string BaseType { get; set; }

        public int BaseEntry { get; set; }

        public int BaseLine { get; set; }
    }

    /// <summary>
    /// Moves the whole logistic unit LUID to DestinationLocationCode.
    /// </summary>
    public class MoveFullLuidParams
    {
        public int LUID { get; set; }

        public string DestinationLocationCode { get; set; }

        public List<MoveItemInfoForMoveFullLuid> MoveItemInfosForMoveFullLuid { get; set; }
    }

    /// <summary>
    /// The serial numbers of one item of the moved logistic unit.
    /// </summary>
    public class MoveItemInfoForMoveFullLuid
    {
        public string ItemCode { get; set; }

        public int? ItemTransactionalInfoKey { get; set; }

        public Collection<string> ListOfSerialNumbers { get; set; }
    }

    /// <summary>
    /// Moves part of an item's stock onto the logistic unit DestinationLogisticUnitIdentKey.
    /// </summary>
    public class MovePartialItemToLuidParams
    {
        public int DestinationLogisticUnitIdentKey { get; set; }

        public MoveItemInfoForMovePartialItemToLuid MoveItemInfoForMovePartialItemToLuid { get; set; }
    }

    public class MoveItemInfoForMovePartialItemToLuid
    {
        public string ItemCode { get; set; }

        public int? ItemTransactionalInfoKey { get; set; }

        public Collection<string> ListOfSerialNumbers { get; set; }

        public double Quantity { get; set; }

        public double? QuantityUom2 { get; set; }

        public string SourceLocationCode { get; set; }

        public int? SourceLogisticUnitIdentKey { get; set; }

        public string SourceQualityStatusCode { get; set; }

        public string DestinationQualityStatusCode { get; set; }
    }

    /// <summary>
    /// Moves part of an item's stock to DestinationLocationCode.
    /// </summary>
    public class MovePartialItemToLocationParams
    {
        public string DestinationLocationCode { get; set; }

        public MoveItemInfoForMovePartialItemToLocation MoveItemInfoForMovePartialItemToLocation { get; set; }
    }

    /// <summary>
    /// NewSSCC puts the moved stock on a new logistic unit.
    /// </summary>
    public class MoveItemInfoForMovePartialItemToLocation : MoveItemInfoForMovePartialItemToLuid
    {
        public bool NewSSCC { get; set; }
    }

    public class MovePartialItemToLocationWithBaseDocParams
    {
        public string DestinationLocationCode { get; set; }

        public MoveItemInfoForMovePartialItemToLocationWithBaseDoc MoveItemInfoForMovePartialItemToLocationWithBaseDoc { get; set; }
    }

    public class MoveItemInfoForMovePartialItemToLocationWithBaseDoc : MoveItemInfoForMovePartialItemToLocation
    {
        public string BaseType { get; set; }

        public int BaseEntry { get; set; }

        public int BaseLine { get; set; }
    }

    /// <summary>
    /// Moves part of the logistic unit SourceLogisticUnitIdentKey to DestinationLocationCode.
    /// </summary>
    public class MovePartialLuidToLocationParams
    {
        public string DestinationLocationCode { get; set; }

        public MoveItemInfoForMovePartialLuidToLocation MoveItemInfoForMovePartialLuidToLocation { get; set; }
    }

    public class MoveItemInfoForMovePartialLuidToLocation
    {
        public string ItemCode { get; set; }

        public int? ItemTransactionalInfoKey { get; set; }

        public Collection<string> ListOfSerialNumbers { get; set; }

        public double Quantity { get; set; }

        public double? QuantityUom2 { get; set; }

        public int SourceLogisticUnitIdentKey { get; set; }

        public string SourceQualityStatusCode { get; set; }

        public string DestinationQualityStatusCode { get; set; }

        public bool NewSSCC { get; set; }
    }

    public class MovePartialLuidToLocationWithBaseDocParams
    {
        public string DestinationLocationCode { get; set; }

        public MoveItemInfoForMovePartialLuidToLocationWithBaseDoc MoveItemInfosForMovePartialLuidToLocationWithBaseDoc { get; set; }
    }

    public class MoveItemInfoForMovePartialLuidToLocationWithBaseDoc : MoveItemInfoForMovePartialLuidToLocation
    {
        public string BaseType { get; set; }

        public int BaseEntry { get; set; }

        public int BaseLine { get; set; }
    }

    /// <summary>
    /// Moves part of the inventory line InventoryKey to DestinationLocationCode, linked to a base
    /// document line; with BeasLockInternalKey the production reservations follow the moved part.
    /// </summary>
    public class MovePartialStockLineWithBaseDocParams
    {
        public int InventoryKey { get; set; }

        public int? BeasLockInternalKey { get; set; }

        public string DestinationLocationCode { get; set; }

        public MoveItemInfoForPartialStockLine MoveItemInfoForPartialStockLine { get; set; }
    }

    public class MoveItemInfoForPartialStockLine
    {
        public double Quantity { get; set; }

        public double? QuantityUom2 { get; set; }

        public int? DestinationLogisticUnitIdentKey { get; set; }

        public bool NewSSCC { get; set; }

        public string BaseType { get; set; }

        public int BaseEntry { get; set; }

        public int BaseLine { get; set; }
    }

    /// <summary>
    /// Moves the move order MoveOrderDocEntry to DestinationLocationCode, onto DestinationLUID when
    /// given.
    /// </summary>
    public class MakeMoveFromMoveOrderParams
    {
        public int MoveOrderDocEntry { get; set; }

        public string DestinationLocationCode { get; set; }

        public int? DestinationLUID { get; set; }

        public ReasonInfoObject ReasonInfo { get; set; }
    }

    /// <summary>
    /// Moves Quantity of the line MoveOrderLineNum of the move order.
    /// </summary>
    public class MakeMoveFromMoveOrderLineParams : MakeMoveFromMoveOrderParams
    {
        public int MoveOrderLineNum { get; set; }

        public double Quantity { get; set; }

        public double? QuantityUom2 { get; set; }
    }

    /// <summary>
    /// Moves every line of the move order through a warehouse transfer.
    /// </summary>
    public class MakeWarehouseTransferFromMoveOrderParams : MakeMoveFromMoveOrderParams
    {
    }
}
