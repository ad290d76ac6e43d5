-- The ERP calls this procedure after each change of a document (MariaDB, sql_mode ANSI). The
-- add-on hooks in here to keep its stock (TORDENIA_INVT) in step with its moves: each line of an
-- added move, or of an ERP stock transfer (67) the add-on posts with its location fields, takes
-- its quantity off the source stock record and puts it on the destination one (a stock
-- transfer's line is kept as its inventory detail, TORDENIA_INVD, on the destination); an
-- added ERP document that books stock goes to TORDENIA_BookErpDocumentStock.
-- It answers one row (error code, message); a non-zero code refuses the change.
DELIMITER //
CREATE PROCEDURE "SBO_SP_TransactionNotification"(IN "object_type" VARCHAR(30), IN "transaction_type" CHAR(1),
  IN "num_of_cols_in_key" INT, IN "list_of_key_cols_tab_del" VARCHAR(255), IN "list_of_cols_val_tab_del" VARCHAR(255))
proc: BEGIN
  DECLARE "done" INT DEFAULT 0;
  DECLARE "v_line" INT;
  DECLARE "v_item" VARCHAR(50);
  DECLARE "v_itri" INT;
  DECLARE "v_qty" DECIMAL(19,6);
  DECLARE "v_qty2" DECIMAL(19,6);
  DECLARE "v_src" VARCHAR(50);
  DECLARE "v_srcluid" INT;
  DECLARE "v_srcqs" VARCHAR(100);
  DECLARE "v_dst" VARCHAR(50);
  DECLARE "v_dstluid" INT;
  DECLARE "v_dstqs" VARCHAR(100);
  DECLARE "v_key" INT;
  DECLARE "v_stock" DECIMAL(19,6);
  DECLARE "v_error" INT;
  DECLARE "v_message" VARCHAR(254);
  DECLARE "lines" CURSOR FOR
    SELECT "LineNum", "ItemCode", "ItemTransactionalInfoKey", "Quantity" * IFNULL("QuantityPerUom", 1), "QuantityUom2",
      "SrcStorLocCode", "SrcLogUnitIdentKey", "SrcQualityStatusCode", "DestStorLocCode", "DestLogUnitIdentKey", "DestQualityStatusCode"
    FROM "TORDENIA_MVLI" WHERE "object_type" = 'TORDENIA_MVHE' AND "DocEntry" = CAST("list_of_cols_val_tab_del" AS INT)
    UNION ALL
    SELECT "LineNum", "ItemCode",
      (SELECT MIN("InternalKey") FROM "TORDENIA_ITRI" WHERE "TORDENIA_ITRI"."ItemCode" = "WTR1"."ItemCode"
         AND "BatchNumber" <=> "U_TORDENIA_BATC" AND "BatchNumber2Original" <=> "U_TORDENIA_BAT2"
         AND CAST("BestBeforeDate" AS DATE) <=> STR_TO_DATE("U_TORDENIA_BBDT", '%Y%m%d')),
      "Quantity", "U_TORDENIA_QTY2", "U_TORDENIA_SLOC", CAST("U_TORDENIA_SLUI" AS INT), "U_TORDENIA_SQSC",
      "U_TORDENIA_LOCO", CAST("U_TORDENIA_LUID" AS INT), "U_TORDENIA_QYSC"
    FROM "WTR1" WHERE "object_type" = '67' AND "DocEntry" = CAST("list_of_cols_val_tab_del" AS INT) AND "U_TORDENIA_SLOC" IS NOT NULL
    ORDER BY 1;
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET "done" = 1;

  IF "object_type" IN ('20', '59', '60') AND "transaction_type" = 'A' THEN
    CALL "TORDENIA_BookErpDocumentStock"("object_type", CAST("list_of_cols_val_tab_del" AS INT), "v_error", "v_message");
    SELECT "v_error", "v_message";
    LEAVE proc;
  END IF;
  IF "object_type" NOT IN ('TORDENIA_MVHE', '67') OR "transaction_type" <> 'A' THEN
    SELECT 0, '';
    LEAVE proc;
  END IF;
  OPEN "lines";
  move_line: LOOP
    FETCH "lines" INTO "v_line", "v_item", "v_itri", "v_qty", "v_qty2", "v_src", "v_srcluid", "v_srcqs", "v_dst", "v_dstluid", "v_dstqs";
    IF "done" = 1 THEN
      LEAVE move_line;
    END IF;
    SET "v_key" = NULL, "v_stock" = NULL;
    SELECT "InternalKey", "Quantity" INTO "v_key", "v_stock" FROM "TORDENIA_INVT"
    WHERE "ItemCode" = "v_item" AND "ItemTransactionalInfoKey" <=> "v_itri" AND "StorLocCode" = "v_src"
      AND "LogUnitIdentKey" <=> "v_srcluid" AND "QualityStatusCode" <=> "v_srcqs"
    ORDER BY "InternalKey" LIMIT 1 FOR UPDATE;
    SET "done" = 0;
    IF IFNULL("v_stock", 0) < "v_qty" THEN
      CLOSE "lines";
      SELECT 1, CONCAT("object_type", ' ', "list_of_cols_val_tab_del", ' line ', "v_line", ': not enough stock of ', "v_item", ' on ', "v_src");
      LEAVE proc;
    END IF;
    UPDATE "TORDENIA_INVT" SET "Quantity" = "Quantity" - "v_qty",
      "QuantityUom2" = CASE WHEN "QuantityUom2" IS NULL OR "v_qty2" IS NULL THEN "QuantityUom2" ELSE "QuantityUom2" - "v_qty2" END
    WHERE "InternalKey" = "v_key";
    DELETE FROM "TORDENIA_INVT" WHERE "InternalKey" = "v_key" AND "Quantity" = 0;

    SET "v_key" = NULL;
    SELECT "InternalKey" INTO "v_key" FROM "TORDENIA_INVT"
    WHERE "ItemCode" = "v_item" AND "ItemTransactionalInfoKey" <=> "v_itri" AND "StorLocCode" = "v_dst"
      AND "LogUnitIdentKey" <=> "v_dstluid" AND "QualityStatusCode" <=> "v_dstqs"
    ORDER BY "InternalKey" LIMIT 1 FOR UPDATE;
    SET "done" = 0;
    IF "v_key" IS NULL THEN
      INSERT INTO "TORDENIA_INVT" ("ItemCode", "ItemTransactionalInfoKey", "LogUnitIdentKey", "QualityStatusCode", "Quantity", "QuantityUom2", "StorLocCode")
      VALUES ("v_item", "v_itri", "v_dstluid", "v_dstqs", "v_qty", "v_qty2", "v_dst");
    ELSE
      UPDATE "TORDENIA_INVT" SET "Quantity" = "Quantity" + "v_qty",
        "QuantityUom2" = CASE WHEN "v_qty2" IS NULL THEN "QuantityUom2" ELSE IFNULL("QuantityUom2", 0) + "v_qty2" END
      WHERE "InternalKey" = "v_key";
    END IF;
    IF "object_type" = '67' THEN
      INSERT INTO "TORDENIA_INVD" ("CreateDate", "DocEntry", "DocLineNum", "ItemCode", "ItemTransactionalInfoKey", "LogUnitIdentKey", "Quantity", "QuantityUom2", "StorLocCode", "TransType")
      VALUES (NOW(), CAST("list_of_cols_val_tab_del" AS INT), "v_line", "v_item", "v_itri", "v_dstluid", "v_qty", "v_qty2", "v_dst", "object_type");
    END IF;
  END LOOP;
  CLOSE "lines";
  SELECT 0, '';
END //
DELIMITER ;
