-- Stands in for the ERP's own database: the company's administration row (one per company).
-- Quantities are kept with the 6 decimals of the quantity columns.
INSERT INTO "OADM" ("CompnyName", "QtyDec") VALUES (DATABASE(), 6);
