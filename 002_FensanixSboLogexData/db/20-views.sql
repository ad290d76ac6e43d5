-- The add-on's views over the ERP's tables and its own (MariaDB, sql_mode ANSI).

CREATE VIEW "TORDENIA_OITM_MANAGED_BY_TORDENIA" AS
SELECT * FROM "OITM";

-- Sales measurements of an item, per its sales unit of measure.
CREATE VIEW "TORDENIA_OITM_MEASUREMENTS" AS
SELECT "ItemCode", "SUoMEntry" AS "UomEntry", "SVolume", "SVolUnit", "SWeight1", "SWght1Unit" FROM "OITM";

-- Logistic units picked on open pick list lines and not yet fully delivered, with the route,
-- wave and pick list they ship with.
CREATE VIEW "TORDENIA_SHIPPING_LUID" AS
SELECT "TORDENIA_LUID"."InternalKey" AS "LUID", "TORDENIA_LUID"."SSCC", "TORDENIA_MVLI"."DestStorLocCode" AS "StorLocCode",
  "TORDENIA_RTLI"."Sequence", "TORDENIA_PLHE"."CardCode", "TORDENIA_PLHE"."CardName",
  "TORDENIA_MVLI"."MasterLUID", "MASTER"."SSCC" AS "MasterSSCC",
  "TORDENIA_RTLI"."DocEntry" AS "RouteEntry", "TORDENIA_PLHE"."WaveKey", "TORDENIA_PLHE"."DocEntry" AS "PickListEntry"
FROM "TORDENIA_PLHE"
INNER JOIN "TORDENIA_PLLI" ON "TORDENIA_PLLI"."DocEntry" = "TORDENIA_PLHE"."DocEntry"
INNER JOIN "TORDENIA_LPLM" ON "TORDENIA_LPLM"."PickListDocEntry" = "TORDENIA_PLLI"."DocEntry" AND "TORDENIA_LPLM"."PickListLineNum" = "TORDENIA_PLLI"."LineNum"
INNER JOIN "TORDENIA_MVLI" ON "TORDENIA_MVLI"."DocEntry" = "TORDENIA_LPLM"."MoveDocEntry" AND "TORDENIA_MVLI"."LineNum" = "TORDENIA_LPLM"."MoveLineNum"
INNER JOIN "TORDENIA_LUID" ON "TORDENIA_LUID"."InternalKey" = "TORDENIA_MVLI"."DestLogUnitIdentKey"
LEFT JOIN "TORDENIA_LUID" "MASTER" ON "MASTER"."InternalKey" = "TORDENIA_MVLI"."MasterLUID"
LEFT JOIN "TORDENIA_PLPH" ON "TORDENIA_PLPH"."DocEntry" = "TORDENIA_PLHE"."PickListProposalEntry"
LEFT JOIN "TORDENIA_RTLI" ON "TORDENIA_RTLI"."DocEntry" = "TORDENIA_PLPH"."RouteLineDocEntry" AND "TORDENIA_RTLI"."LineNum" = "TORDENIA_PLPH"."RouteLineLineNum"
LEFT JOIN "TORDENIA_DLPL" ON "TORDENIA_DLPL"."PickListLineDocEntry" = "TORDENIA_PLLI"."DocEntry" AND "TORDENIA_DLPL"."PickListLineLineNum" = "TORDENIA_PLLI"."LineNum"
  AND "TORDENIA_DLPL"."MoveLineDocEntry" = "TORDENIA_MVLI"."DocEntry" AND "TORDENIA_DLPL"."MoveLineLineNum" = "TORDENIA_MVLI"."LineNum"
WHERE "TORDENIA_PLHE"."DocStatus" <> 'C' AND "TORDENIA_PLLI"."LineStatus" = 'O'
GROUP BY "TORDENIA_LUID"."InternalKey", "TORDENIA_LUID"."SSCC", "TORDENIA_MVLI"."DestStorLocCode", "TORDENIA_RTLI"."Sequence", "TORDENIA_PLHE"."CardCode", "TORDENIA_PLHE"."CardName",
  "TORDENIA_MVLI"."MasterLUID", "MASTER"."SSCC", "TORDENIA_RTLI"."DocEntry", "TORDENIA_PLHE"."WaveKey", "TORDENIA_PLHE"."DocEntry", "TORDENIA_LPLM"."InternalKey", "TORDENIA_LPLM"."Quantity"
HAVING "TORDENIA_LPLM"."Quantity" - IFNULL(SUM("TORDENIA_DLPL"."Quantity"), 0) > 0;

-- Every fixed item location (TORDENIA_SLIT) with its warehouse, pick sequence, limits, the stock
-- on it, the open replenishment orders to it and the room left up to its maximum.
CREATE VIEW "TORDENIA_REPLENISH_ITEMS_BY_LOCATION" AS
SELECT "R".*, "R"."MaxNumberOfItems" - "R"."QtyOnStorLoc" - "R"."QtyOnRepOrder" AS "OpenQuantity"
FROM (
  SELECT "TORDENIA_SLIT"."ParentCode" AS "StorLocCode", "TORDENIA_SLIT"."ItemCode", "TORDENIA_OSEL"."TordeniaWhsCode",
    "TORDENIA_OSSL"."Sequence" AS "PickSequence",
    IFNULL("TORDENIA_SLIT"."MinNumberOfItems", 0) AS "MinNumberOfItems",
    IFNULL("TORDENIA_SLIT"."MaxNumberOfItems", 0) AS "MaxNumberOfItems",
    IFNULL("TORDENIA_SLIT"."ReplenishQty", 0) AS "ReplenishQty",
    IFNULL((SELECT SUM("TORDENIA_INVT"."Quantity") FROM "TORDENIA_INVT"
      WHERE "TORDENIA_INVT"."StorLocCode" = "TORDENIA_SLIT"."ParentCode" AND "TORDENIA_INVT"."ItemCode" = "TORDENIA_SLIT"."ItemCode"), 0) AS "QtyOnStorLoc",
    IFNULL((SELECT SUM("TORDENIA_MOLI"."OpenQty") FROM "TORDENIA_MOLI"
      INNER JOIN "TORDENIA_MOHE" ON "TORDENIA_MOHE"."DocEntry" = "TORDENIA_MOLI"."DocEntry"
      WHERE "TORDENIA_MOHE"."MoveOrderType" = 'R' AND "TORDENIA_MOHE"."DocStatus" = 'O'
        AND "TORDENIA_MOLI"."DestStorLocCode" = "TORDENIA_SLIT"."ParentCode" AND "TORDENIA_MOLI"."ItemCode" = "TORDENIA_SLIT"."ItemCode"), 0) AS "QtyOnRepOrder"
  FROM "TORDENIA_SLIT"
  LEFT JOIN "TORDENIA_OSEL" ON "TORDENIA_OSEL"."Code" = "TORDENIA_SLIT"."ParentCode"
  LEFT JOIN "TORDENIA_OSSL" ON "TORDENIA_OSSL"."Code" = "TORDENIA_SLIT"."ParentCode"
  WHERE "TORDENIA_SLIT"."ItemCode" IS NOT NULL
) "R";

-- The fixed item locations that need stock: below their minimum, or short of what the open
-- pick lines take from them.
CREATE VIEW "TORDENIA_LOCATIONS_TO_REPLENISH" AS
SELECT "R"."StorLocCode", "R"."ItemCode", "R"."MinNumberOfItems", "R"."MaxNumberOfItems", "R"."ReplenishQty",
  "R"."QtyOnStorLoc", "R"."QtyOnRepOrder", "R"."PickListQuantity",
  "R"."OpenQuantity" AS "QtyToReplenish",
  "R"."PickListQuantity" - "R"."QtyOnStorLoc" - "R"."QtyOnRepOrder" AS "QtyToReplenishPickList"
FROM (
  SELECT "TORDENIA_REPLENISH_ITEMS_BY_LOCATION".*,
    IFNULL((SELECT SUM("TORDENIA_PLLI"."OpenQty") FROM "TORDENIA_PLLI"
      INNER JOIN "TORDENIA_PLHE" ON "TORDENIA_PLHE"."DocEntry" = "TORDENIA_PLLI"."DocEntry"
      WHERE "TORDENIA_PLHE"."DocStatus" = 'O' AND "TORDENIA_PLLI"."LineStatus" = 'O'
        AND "TORDENIA_PLLI"."StorLocCode" = "TORDENIA_REPLENISH_ITEMS_BY_LOCATION"."StorLocCode"
        AND "TORDENIA_PLLI"."ItemCode" = "TORDENIA_REPLENISH_ITEMS_BY_LOCATION"."ItemCode"), 0) AS "PickListQuantity"
  FROM "TORDENIA_REPLENISH_ITEMS_BY_LOCATION"
) "R"
WHERE "R"."QtyOnStorLoc" + "R"."QtyOnRepOrder" < "R"."MinNumberOfItems"
   OR "R"."QtyOnStorLoc" + "R"."QtyOnRepOrder" < "R"."PickListQuantity";

-- The stock allocation screen's default views: the open sales orders, and the customers that have one.
CREATE VIEW "TORDENIA_STOCK_ALLOCATION_SCREEN_SALES_DOCUMENT" AS
SELECT "ORDR"."ObjType", "ORDR"."DocEntry", "ORDR"."DocNum", "ORDR"."CardCode", "ORDR"."CardName", "ORDR"."DocDueDate"
FROM "ORDR"
WHERE "ORDR"."DocStatus" = 'O';

CREATE VIEW "TORDENIA_STOCK_ALLOCATION_SCREEN_CUSTOMER" AS
SELECT "ORDR"."CardCode", MAX("ORDR"."CardName") AS "CardName", COUNT(*) AS "OpenSalesDocuments"
FROM "ORDR"
WHERE "ORDR"."DocStatus" = 'O'
GROUP BY "ORDR"."CardCode";

-- The production add-on's reservations (locks of level D that carry a reservation line), for partial moves.
CREATE VIEW "TORDENIA_BEAS_RESERVATIONS_FOR_PARTIAL_MOVE" AS
SELECT "TORDENIA_INLD"."InternalKey" AS "LockingKey", "BEAS_RESERVATION_LINE"."BaseType", "BEAS_RESERVATION_LINE"."BaseEntry",
  "BEAS_RESERVATION_LINE"."BASE_LINENUM" AS "BaseLine", "BEAS_RESERVATION_LINE"."BASE_LINENUM2" AS "BaseLine2",
  "TORDENIA_INLD"."ItemCode", "TORDENIA_INLD"."ItemTransactionalInfoKey", "TORDENIA_INLD"."StorLocCode", "TORDENIA_INLD"."LogUnitIdentKey",
  "TORDENIA_INLD"."QualityStatusCode", "TORDENIA_INLD"."Quantity"
FROM "TORDENIA_INLD"
INNER JOIN "BEAS_RESERVATION_LINE" ON "BEAS_RESERVATION_LINE"."InternalKey" = "TORDENIA_INLD"."ExternalKey"
WHERE "TORDENIA_INLD"."InvLockLevel" = 'D';

-- Per item and warehouse: the room on its fixed pick locations, the stock on them, the open replenishment
-- orders to them, the open pick list quantity of the warehouse and the sales order quantity due in the last month.
CREATE VIEW "TORDENIA_ITEMS_TO_REPLENISH" AS
SELECT "R"."ItemCode", "R"."TordeniaWhsCode",
  SUM("R"."MaxNumberOfItems") AS "MaximumQuantityOnPickLocations",
  SUM("R"."QtyOnStorLoc") AS "QuantityOnPickLocation",
  SUM("R"."QtyOnRepOrder") AS "QuantityOnOrder",
  IFNULL((SELECT SUM("TORDENIA_PLLI"."OpenQty") FROM "TORDENIA_PLLI"
    INNER JOIN "TORDENIA_PLHE" ON "TORDENIA_PLHE"."DocEntry" = "TORDENIA_PLLI"."DocEntry"
    INNER JOIN "TORDENIA_OSEL" ON "TORDENIA_OSEL"."Code" = "TORDENIA_PLLI"."StorLocCode"
    WHERE "TORDENIA_PLHE"."DocStatus" = 'O' AND "TORDENIA_PLLI"."LineStatus" = 'O'
      AND "TORDENIA_PLLI"."ItemCode" = "R"."ItemCode" AND "TORDENIA_OSEL"."TordeniaWhsCode" = "R"."TordeniaWhsCode"), 0) AS "OpenQuantityOnPickList",
  IFNULL((SELECT SUM("RDR1"."Quantity") FROM "RDR1"
    INNER JOIN "ORDR" ON "ORDR"."DocEntry" = "RDR1"."DocEntry"
    INNER JOIN "TORDENIA_OSWH" ON "TORDENIA_OSWH"."SboWhsCode" = "RDR1"."WhsCode"
    WHERE "RDR1"."ItemCode" = "R"."ItemCode" AND "TORDENIA_OSWH"."Code" = "R"."TordeniaWhsCode"
      AND "ORDR"."DocDueDate" >= CURRENT_DATE - INTERVAL 1 MONTH), 0) AS "EstimatedSalesQuantityByMonth"
FROM "TORDENIA_REPLENISH_ITEMS_BY_LOCATION" "R"
GROUP BY "R"."ItemCode", "R"."TordeniaWhsCode";

-- What the pick list lines picked, per move line that picked it (a line without moves once), with its sales
-- order line and the delivery note that took it over (through TORDENIA_DLPL), for adding sales delivery notes.
CREATE VIEW "TORDENIA_ADD_SALES_DELIVERY_NOTE" AS
SELECT "TORDENIA_MVLI"."ItemTransactionalInfoKey" AS "ItriKey", "TORDENIA_ITRI"."BatchNumber" AS "BatchNumber1",
  "TORDENIA_ITRI"."InternalBatchNumber" AS "BatchNumber2", "TORDENIA_ITRI"."BestBeforeDate",
  "TORDENIA_PLLI"."ItemCode", "TORDENIA_MVLI"."DestLogUnitIdentKey" AS "LogUnitIdentKey", "TORDENIA_MVLI"."MasterLUID",
  "TORDENIA_PLLI"."DocEntry" AS "PickListLineDocEntry", "TORDENIA_PLLI"."LineNum" AS "PickListLineLineNum",
  "TORDENIA_LPLM"."MoveDocEntry", "TORDENIA_LPLM"."MoveLineNum",
  IFNULL("TORDENIA_MVLI"."DestQualityStatusCode", "TORDENIA_PLLI"."QualityStatusCode") AS "QualityStatusCode",
  IFNULL("TORDENIA_LPLM"."Quantity", "TORDENIA_PLLI"."Quantity") AS "Quantity",
  IFNULL("TORDENIA_LPLM"."QuantityUom2", "TORDENIA_PLLI"."QuantityUom2") AS "QuantityUom2",
  "TORDENIA_DLPL"."DeliveryDocEntry" AS "SalesDeliveryNoteLineDocEntry", NULL AS "SalesDeliveryNoteLineLineNum",
  "TORDENIA_PLLI"."BaseType" AS "SalesDocType", "TORDENIA_PLLI"."BaseEntry" AS "SalesDocEntry", "TORDENIA_PLLI"."BaseLine" AS "SalesDocLineNum",
  "TORDENIA_OSWH"."SboWhsCode", IFNULL("TORDENIA_MVLI"."DestStorLocCode", "TORDENIA_PLLI"."StorLocCode") AS "StorLocCode",
  "RDR1"."ItemCode" AS "SalesItemItemCode", "RDR1"."LineNum" AS "SalesItemLineNum", "RDR1"."WhsCode" AS "SalesItemSboWhsCode",
  "RDR1"."Quantity" AS "SalesItemQuantity", "TORDENIA_PLLI"."Uom" AS "SalesItemUom", NULL AS "SalesItemTreeType", 1 AS "ComponentQuantity",
  "TORDENIA_PLLI"."ItemDescription", "TORDENIA_PLLI"."Uom", "TORDENIA_PLLI"."QuantityPerUom",
  "SALES_ITEM"."ItemName" AS "SalesItemItemDescription", "RDR1"."LineNum" AS "SalesDocLineVisOrder",
  NULL AS "TordeniaSalesShippingDocEntry", NULL AS "TordeniaSalesShippingLineNum",
  "TORDENIA_PLHE"."CardCode", "TORDENIA_DLPL"."InternalKey" AS "DLPLKey", "RDR1"."LineTotal" / NULLIF("RDR1"."Quantity", 0) AS "UnitPrice",
  NULL AS "StockTransferDocEntry", NULL AS "MoveToWarehouse", "OITM"."InvntItem" AS "IsInventoryItem"
FROM "TORDENIA_PLLI"
INNER JOIN "TORDENIA_PLHE" ON "TORDENIA_PLHE"."DocEntry" = "TORDENIA_PLLI"."DocEntry"
LEFT JOIN "TORDENIA_LPLM" ON "TORDENIA_LPLM"."PickListDocEntry" = "TORDENIA_PLLI"."DocEntry" AND "TORDENIA_LPLM"."PickListLineNum" = "TORDENIA_PLLI"."LineNum"
LEFT JOIN "TORDENIA_MVLI" ON "TORDENIA_MVLI"."DocEntry" = "TORDENIA_LPLM"."MoveDocEntry" AND "TORDENIA_MVLI"."LineNum" = "TORDENIA_LPLM"."MoveLineNum"
LEFT JOIN "TORDENIA_DLPL" ON "TORDENIA_DLPL"."PickListLineDocEntry" = "TORDENIA_PLLI"."DocEntry" AND "TORDENIA_DLPL"."PickListLineLineNum" = "TORDENIA_PLLI"."LineNum"
  AND "TORDENIA_DLPL"."MoveLineDocEntry" = "TORDENIA_LPLM"."MoveDocEntry" AND "TORDENIA_DLPL"."MoveLineLineNum" = "TORDENIA_LPLM"."MoveLineNum"
LEFT JOIN "TORDENIA_ITRI" ON "TORDENIA_ITRI"."InternalKey" = "TORDENIA_MVLI"."ItemTransactionalInfoKey"
LEFT JOIN "TORDENIA_OSEL" ON "TORDENIA_OSEL"."Code" = IFNULL("TORDENIA_MVLI"."DestStorLocCode", "TORDENIA_PLLI"."StorLocCode")
LEFT JOIN "TORDENIA_OSWH" ON "TORDENIA_OSWH"."Code" = "TORDENIA_OSEL"."TordeniaWhsCode"
LEFT JOIN "RDR1" ON "TORDENIA_PLLI"."BaseType" = '17' AND "RDR1"."DocEntry" = "TORDENIA_PLLI"."BaseEntry" AND "RDR1"."LineNum" = "TORDENIA_PLLI"."BaseLine"
LEFT JOIN "OITM" ON "OITM"."ItemCode" = "TORDENIA_PLLI"."ItemCode"
LEFT JOIN "OITM" "SALES_ITEM" ON "SALES_ITEM"."ItemCode" = "RDR1"."ItemCode";
