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
