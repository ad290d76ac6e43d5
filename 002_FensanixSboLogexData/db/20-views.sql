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
