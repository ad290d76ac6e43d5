-- Seed rows the add-on needs to run (MariaDB, sql_mode ANSI).

-- The installation marker: the add-on counts as installed when this table exists.
CREATE TABLE "TORDENIA_ADDON" (
  "Code" VARCHAR(50) NOT NULL,
  PRIMARY KEY ("Code")
);
INSERT INTO "TORDENIA_ADDON" ("Code") VALUES ('WMS');

-- The default implementations shipped with the add-on, by extension code.
INSERT INTO "TORDENIA_EXTE" ("Code", "Name", "Type") VALUES
('DSN_CON', 'Serial number controller', 'Fensanix.Sbo.Logex.Data.Generators.SerialNumberController.SerialNumberController'),
('LOCCONTR', 'Location controller', 'Fensanix.Sbo.Logex.Data.Generators.LocationController.LocationController'),
('DEREPGEN', 'Replenishment generator', 'Fensanix.Sbo.Logex.Data.Generators.ReplenishmentGenerators.DefaultReplenishmentGenerator'),
('DPARFWG', 'Put away generator for receipts from a warehouse', 'Fensanix.Sbo.Logex.Data.Generators.PutAwayReceiveFromWhsGenerator.PutAwayReceiveFromWhsGenerator'),
('DESASCTR', 'Stock allocation screen controller', 'Fensanix.Sbo.Logex.Data.Generators.StockAllocationScreenController.StockAllocationScreenController'),
('DEINCTRL', 'Inventory controller', 'Fensanix.Sbo.Logex.Data.Generators.InventoryController.InventoryController'),
('CMCONTR', 'Container management controller', 'Fensanix.Sbo.Logex.Data.Generators.ContainerManagementController.ContainerManagementController');

-- The properties the add-on reads, each naming the extension that implements it (none where
-- the add-on ships no implementation).
INSERT INTO "TORDENIA_PROP" ("Code", "Name", "ExtensionCode") VALUES
('SNCONTR', 'Serial number controller', 'DSN_CON'),
('IPMXSN', 'Serial number interface', NULL),
('BATCHPC', 'Batch number generator for production', NULL),
('BBDPRDGE', 'Best before date generator for production', NULL),
('BBDRCPGE', 'Best before date generator for reception', NULL),
('ODOCTRL', 'Open documents screen controller', NULL),
('IPMXMV', 'Move interface', NULL),
('IPSTKQSC', 'Stock quality status change interface', NULL),
('MVCONTR', 'Move controller', NULL),
('BCCTRL', 'Barcode controller', NULL),
('PLPGEN', 'Pick list proposal generator', NULL),
('PPMCTRL', 'Pick list proposal manager controller', NULL);
