-- Keeps the add-on's stock (TORDENIA_INVT) in step with the ERP documents that book stock in or
-- out on its storage locations: a purchase delivery note (20) or receipt (59) puts each line's
-- quantity on the stock record of its location, logistic unit, transactional info and quality
-- status; an issue (60) takes it off. Each line is kept as the document's inventory detail
-- (TORDENIA_INVD). The transaction notification calls it for an added document.
DELIMITER //
CREATE PROCEDURE "TORDENIA_BookErpDocumentStock"(IN "object_type" VARCHAR(30), IN "doc_entry" INT, OUT "error" INT, OUT "message" VARCHAR(254))
BEGIN
  DECLARE "done" INT DEFAULT 0;
  DECLARE "v_line" INT;
  DECLARE "v_item" VARCHAR(50);
  DECLARE "v_itri" INT;
  DECLARE "v_qty" DECIMAL(19,6);
  DECLARE "v_qty2" DECIMAL(19,6);
  DECLARE "v_loc" VARCHAR(100);
  DECLARE "v_luid" INT;
  DECLARE "v_qs" VARCHAR(100);
  DECLARE "v_key" INT;
  DECLARE "v_stock" DECIMAL(19,6);
  DECLARE "lines" CURSOR FOR
    SELECT "LineNum", "ItemCode", "U_TORDENIA_ITRI", "Quantity", "U_TORDENIA_QTY2", "U_TORDENIA_LOCO", "U_TORDENIA_LUID", "U_TORDENIA_QSC"
    FROM "PDN1" WHERE "object_type" = '20' AND "DocEntry" = "doc_entry"
    UNION ALL
    SELECT "LineNum", "ItemCode", "U_TORDENIA_ITRI", "Quantity", "U_TORDENIA_QTY2", "U_TORDENIA_LOCO", "U_TORDENIA_LUID", "U_TORDENIA_QSC"
    FROM "IGN1" WHERE "object_type" = '59' AND "DocEntry" = "doc_entry"
    UNION ALL
    SELECT "LineNum", "ItemCode", "U_TORDENIA_ITRI", -"Quantity", -"U_TORDENIA_QTY2", "U_TORDENIA_LOCO", "U_TORDENIA_LUID", "U_TORDENIA_QSC"
    FROM "IGE1" WHERE "object_type" = '60' AND "DocEntry" = "doc_entry"
    ORDER BY 1;
  DECLARE CONTINUE HANDLER FOR NOT FOUND SET "done" = 1;

  SET "error" = 0, "message" = '';
  OPEN "lines";
  stock_line: LOOP
    FETCH "lines" INTO "v_line", "v_item", "v_itri", "v_qty", "v_qty2", "v_loc", "v_luid", "v_qs";
    IF "done" = 1 THEN
      LEAVE stock_line;
    END IF;
    INSERT INTO "TORDENIA_INVD" ("CreateDate", "DocEntry", "DocLineNum", "ItemCode", "ItemTransactionalInfoKey", "LogUnitIdentKey", "Quantity", "QuantityUom2", "StorLocCode", "TransType")
    VALUES (NOW(), "doc_entry", "v_line", "v_item", "v_itri", "v_luid", "v_qty", "v_qty2", "v_loc", "object_type");
    SET "v_key" = NULL, "v_stock" = NULL;
    SELECT "InternalKey", "Quantity" INTO "v_key", "v_stock" FROM "TORDENIA_INVT"
    WHERE "ItemCode" = "v_item" AND "ItemTransactionalInfoKey" <=> "v_itri" AND "StorLocCode" = "v_loc"
      AND "LogUnitIdentKey" <=> "v_luid" AND "QualityStatusCode" <=> "v_qs"
    ORDER BY "InternalKey" LIMIT 1 FOR UPDATE;
    SET "done" = 0;
    IF IFNULL("v_stock", 0) + "v_qty" < 0 THEN
      SET "error" = 1, "message" = CONCAT('Document ', "object_type", ' ', "doc_entry", ' line ', "v_line", ': not enough stock of ', "v_item", ' on ', "v_loc");
      LEAVE stock_line;
    END IF;
    IF "v_key" IS NULL THEN
      INSERT INTO "TORDENIA_INVT" ("ItemCode", "ItemTransactionalInfoKey", "LogUnitIdentKey", "QualityStatusCode", "Quantity", "QuantityUom2", "StorLocCode")
      VALUES ("v_item", "v_itri", "v_luid", "v_qs", "v_qty", "v_qty2", "v_loc");
    ELSE
      UPDATE "TORDENIA_INVT" SET "Quantity" = "Quantity" + "v_qty",
        "QuantityUom2" = CASE WHEN "v_qty2" IS NULL THEN "QuantityUom2" ELSE IFNULL("QuantityUom2", 0) + "v_qty2" END
      WHERE "InternalKey" = "v_key";
      DELETE FROM "TORDENIA_INVT" WHERE "InternalKey" = "v_key" AND "Quantity" = 0;
    END IF;
  END LOOP;
  CLOSE "lines";
END //
DELIMITER ;
