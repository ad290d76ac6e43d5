-- Seed rows the add-on needs to run (MariaDB, sql_mode ANSI).

-- The installation marker: the add-on counts as installed when this table exists.
CREATE TABLE "TORDENIA_ADDON" (
  "Code" VARCHAR(50) NOT NULL,
  PRIMARY KEY ("Code")
);
INSERT INTO "TORDENIA_ADDON" ("Code") VALUES ('WMS');

-- The implementations shipped with the add-on. The code is the class's own extension code where
-- it has one (its parameters are stored under it), else its class name or extension type code.
INSERT INTO "TORDENIA_EXTE" ("Code", "Name", "Type") VALUES
('PickListController', 'Pick list controller', 'Fensanix.Sbo.Logex.Data.Generators.PickListController.PickListController'),
('LOCCONTR', 'Location controller', 'Fensanix.Sbo.Logex.Data.Generators.LocationController.LocationController'),
('DSN_CON', 'Serial number controller', 'Fensanix.Sbo.Logex.Data.Generators.SerialNumberController.SerialNumberController'),
('DEREPGEN', 'Replenishment generator', 'Fensanix.Sbo.Logex.Data.Generators.ReplenishmentGenerators.DefaultReplenishmentGenerator'),
('TryMoveOfWholeLogisticUnitGenerator', 'Put away: whole logistic unit when possible', 'Fensanix.Sbo.Logex.Data.Generators.PutAwayOrderGenerators.TryMoveOfWholeLogisticUnitGenerator'),
('AlwaysMoveOfWholeLogisticUnitGenerator', 'Put away: always the whole logistic unit', 'Fensanix.Sbo.Logex.Data.Generators.PutAwayOrderGenerators.AlwaysMoveOfWholeLogisticUnitGenerator'),
('NoPutAwayGenerator', 'Put away: no put away orders', 'Fensanix.Sbo.Logex.Data.Generators.PutAwayOrderGenerators.NoPutAwayGenerator'),
('PutAwayProductionGenerator', 'Put away for production', 'Fensanix.Sbo.Logex.Data.Generators.PutAwayProductionGenerators.PutAwayProductionGenerator'),
('DPARFWG', 'Put away for receipts from a warehouse', 'Fensanix.Sbo.Logex.Data.Generators.PutAwayReceiveFromWhsGenerator.PutAwayReceiveFromWhsGenerator'),
('QualityStatusReceptionController', 'Quality status at reception', 'Fensanix.Sbo.Logex.Data.Generators.QualityStatusReceptionController.QualityStatusReceptionController'),
('QualityStatusReceptionBatchController', 'Quality status at reception, by released batch', 'Fensanix.Sbo.Logex.Data.Generators.QualityStatusReceptionController.QualityStatusReceptionBatchController'),
('DESASCTR', 'Stock allocation screen controller', 'Fensanix.Sbo.Logex.Data.Generators.StockAllocationScreenController.StockAllocationScreenController'),
('DEINCTRL', 'Inventory controller', 'Fensanix.Sbo.Logex.Data.Generators.InventoryController.InventoryController'),
('CMCONTR', 'Container management controller', 'Fensanix.Sbo.Logex.Data.Generators.ContainerManagementController.ContainerManagementController'),
('PLP_GEN', 'Pick list proposal generator', 'Fensanix.Sbo.Logex.Data.Generators.PickListProposalGenerators.DefaultPickListProposalGenerator'),
('IPPMCTRL', 'Pick list proposal manager controller', 'Fensanix.Sbo.Logex.Data.Generators.PicklistProposalManagerController.PicklistProposalManagerController'),
('IMVCONTR', 'Move controller', 'Fensanix.Sbo.Logex.Data.Generators.MoveController.MoveController'),
('IBC', 'Barcode controller for GS1 barcodes', 'Fensanix.Foundation.Data.Sbo.Generators.BarcodeController.GS1BarcodeController'),
('BATCH_G', 'Batch number generator for production', 'Fensanix.Sbo.Logex.Data.Generators.BatchNumberGenerators.DefaultBatchNumberGeneratorProduction'),
('BBD_G', 'Best before date generator for production', 'Fensanix.Sbo.Logex.Data.Generators.BestBeforeDateGenerators.DefaultBestBeforeDateGenerator'),
('IBBDRPG', 'Best before date generator for reception', 'Fensanix.Sbo.Logex.Data.Generators.BestBeforeDateGenerators.DefaultBestBeforeDateGenerator'),
('IODOCTRL', 'Open documents screen controller', 'Fensanix.Sbo.Logex.Data.Generators.OpenDocumentsScreenController.OpenDocumentsScreenController'),
('IPMXMV', 'Move interface', 'Fensanix.Sbo.Logex.Data.Generators.Interfacing.DefaultMoveInterface'),
('IPSTKQSC', 'Stock quality status change interface', 'Fensanix.Sbo.Logex.Data.Generators.Interfacing.DefaultStockQSChangeInterface'),
('IPMXSN', 'Serial number interface', 'Fensanix.Sbo.Logex.Data.Generators.Interfacing.DefaultSerialNumberInterface'),
('DECCC', 'Cycle count controller', 'Fensanix.Sbo.Logex.Data.Generators.CycleCountController.CycleCountControllerCommon');

-- The properties, by extension type code, each naming the extension that implements it.
INSERT INTO "TORDENIA_PROP" ("Code", "Name", "ExtensionCode") VALUES
('PLCONTR', 'Pick list controller', 'PickListController'),
('LCONTR', 'Location controller', 'LOCCONTR'),
('SNCONTR', 'Serial number controller', 'DSN_CON'),
('REPL_G', 'Replenishment generator', 'DEREPGEN'),
('PA_ORD_G', 'Put away order generator', 'NoPutAwayGenerator'),
('PA_PRO_G', 'Put away generator for production', 'PutAwayProductionGenerator'),
('PA_RFW_G', 'Put away generator for receipts from a warehouse', 'DPARFWG'),
('QSRCTRL', 'Quality status reception controller', 'QualityStatusReceptionController'),
('ISASCTRL', 'Stock allocation screen controller', 'DESASCTR'),
('IINVCTRL', 'Inventory controller', 'DEINCTRL'),
('CMCONTR', 'Container management controller', 'CMCONTR'),
('IPMXSN', 'Serial number interface', 'IPMXSN'),
('BATCHPC', 'Batch number generator for production', 'BATCH_G'),
('BBDPRDGE', 'Best before date generator for production', 'BBD_G'),
('BBDRCPGE', 'Best before date generator for reception', 'IBBDRPG'),
('ODOCTRL', 'Open documents screen controller', 'IODOCTRL'),
('IPMXMV', 'Move interface', 'IPMXMV'),
('IPSTKQSC', 'Stock quality status change interface', 'IPSTKQSC'),
('MVCONTR', 'Move controller', 'IMVCONTR'),
('BCCTRL', 'Barcode controller', 'IBC'),
('PLPGEN', 'Pick list proposal generator', 'PLP_GEN'),
('PPMCTRL', 'Pick list proposal manager controller', 'IPPMCTRL'),
('CCCTRL', 'Cycle count controller', 'DECCC');

-- The pick list controller's stock order (PLC-CSOB): the biggest pallet first, converted when it is bigger than the line.
INSERT INTO "TORDENIA_PAVA" ("PropertyCode", "ParameterCode", "Code", "Value") VALUES ('PLCONTR', 'PLC-CSOB', 'DEFAULT', '*BIGGEST PALLET FIRST*');

-- The default priority of the move orders that the jobs generate.
INSERT INTO "TORDENIA_PRIO" ("Code", "Name", "Sequence", "IsDefault") VALUES ('5', 'Normal', 5, 'Y');

-- The company settings of the add-on (its first record), with the licence server on this machine.
INSERT INTO "TORDENIA_OSCO" ("Code", "Name", "LogisticCarriersStoredOnOneStorageLocation", "AllowPickListProposalExceedOrderedQuantity", "SboLicenseServerAddress")
VALUES ('1', 'Company', 'N', 'N', 'localhost');

-- The feedback configuration (its first record): the usability improvement program is off until switched on.
INSERT INTO "TORDENIA_FBCO" ("UsabilityImprovementProgram") VALUES ('N');
