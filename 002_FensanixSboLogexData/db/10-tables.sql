-- The add-on's own tables (MariaDB, sql_mode ANSI): columns from the table definitions, the business objects and the add-on's SQL.

CREATE TABLE "@TORDENIA_EXDE" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "U_TORDENIA_DAYS" INT,
  "U_TORDENIA_ENDM" CHAR(1),
  "U_TORDENIA_MONT" INT,
  "U_TORDENIA_YEAR" INT,
  PRIMARY KEY ("Code")
);

CREATE TABLE "@TORDENIA_PLTY" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "U_TORDENIA_FullPalletPLTY" VARCHAR(100),
  "U_TORDENIA_ItemPickPLTY" VARCHAR(100),
  PRIMARY KEY ("Code")
);

CREATE TABLE "@TORDENIA_VGTN" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "U_Decimals" INT,
  "U_Length" INT,
  "U_Prefix" VARCHAR(100),
  "U_StartIndex" INT,
  "U_ValuePurpose" VARCHAR(100),
  PRIMARY KEY ("Code")
);

CREATE TABLE "@TORDENIA_WSMV" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "U_TORDENIA_ASER" CHAR(1),
  "U_TORDENIA_FWHS" VARCHAR(20),
  "U_TORDENIA_TWHS" VARCHAR(20),
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_AINL" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "ItemCode" VARCHAR(50) NOT NULL,
  "Quantity" DECIMAL(19,6) NOT NULL,
  "Uom" VARCHAR(8),
  "Sequence" INT NOT NULL,
  "CardCode" VARCHAR(15),
  "CardName" VARCHAR(200),
  "SboWhsCode" VARCHAR(8),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_CCLG" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "JobName" VARCHAR(200),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_CONF" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "ConfigValue" VARCHAR(254),
  "ConvertorCode" VARCHAR(100),
  "IsSystemConfig" CHAR(1),
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_CONV" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "Type" VARCHAR(254),
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_CUSI" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "Active" CHAR(1),
  "CustomizationKey" INT,
  "DefaultButtonId" VARCHAR(100),
  "Timeout" INT,
  "UserGroupId" INT,
  "UserId" INT,
  "UserQueryEventType" VARCHAR(50),
  "UserQueryId" INT,
  "Visible" CHAR(1),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_CUST" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "ControlId" VARCHAR(100),
  "ScreenId" VARCHAR(100),
  "WorkflowId" VARCHAR(254),
  "WorkflowName" VARCHAR(200),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_CYCO" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "StorLocCode" VARCHAR(50),
  "CycleCountType" VARCHAR(100),
  "OtherOperationType" VARCHAR(100),
  "SkippedCount" CHAR(1),
  "Difference" DECIMAL(19,6),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_DISALLOWED_LOCATIONS_FOR_PICKING" (
  "Code" VARCHAR(50)
);

CREATE TABLE "TORDENIA_DLPL" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "DeliveryDocEntry" INT,
  "MoveLineDocEntry" INT,
  "MoveLineLineNum" INT,
  "PickListLineDocEntry" INT,
  "PickListLineLineNum" INT,
  "Quantity" DECIMAL(19,6),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_DOLL" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "ObjType" VARCHAR(50),
  "DocEntry" INT,
  "LineNum" INT,
  "ItemTransactionalInfoKey" INT,
  "LockedQuantity" DECIMAL(19,6),
  "LockedQuantityUom2" DECIMAL(19,6),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_EXTE" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "Type" VARCHAR(254),
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_FBCO" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "UsabilityImprovementProgram" CHAR(1),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_FEDB" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "CompanyDB" VARCHAR(100),
  "EntryName" VARCHAR(200),
  "ModuleCode" VARCHAR(100),
  "ModuleName" VARCHAR(200),
  "StartupDuration" VARCHAR(100),
  "UpdateDate" DATETIME,
  "Value" VARCHAR(254),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_IBQS" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "ItemCode" VARCHAR(50),
  "CardCode" VARCHAR(15),
  "QualityStatusCode" VARCHAR(8),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_INLD" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "BaseType" VARCHAR(50),
  "BaseEntry" INT,
  "BaseLine" INT,
  "CardCode" VARCHAR(15),
  "CardName" VARCHAR(200),
  "ItemCode" VARCHAR(50),
  "ItemTransactionalInfoKey" INT,
  "SerialNumber" VARCHAR(36),
  "TordeniaWhsCode" VARCHAR(20),
  "StorLocCode" VARCHAR(50),
  "LogUnitIdentKey" INT,
  "QualityStatusCode" VARCHAR(8),
  "Quantity" DECIMAL(19,6),
  "QuantityUom2" DECIMAL(19,6),
  "Uom2" VARCHAR(20),
  "InvLockLevel" VARCHAR(100),
  "InventoryLockStatusCode" VARCHAR(100),
  "IsSystem" CHAR(1),
  "CreatedBy" VARCHAR(50),
  "ExternalKey" INT,
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_INML" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "LineStatus" CHAR(1),
  "Quantity" DECIMAL(19,6),
  "OpenQty" DECIMAL(19,6),
  "BaseType" VARCHAR(50),
  "BaseEntry" INT,
  "BaseLine" INT,
  "CreateDateTime" DATETIME,
  "ProcessType" VARCHAR(100),
  "Message" VARCHAR(254),
  PRIMARY KEY ("DocEntry", "LineNum")
);

CREATE TABLE "TORDENIA_INMO" (
  "DocEntry" INT NOT NULL AUTO_INCREMENT,
  "DocStatus" CHAR(1),
  "Canceled" CHAR(1),
  "Remarks" VARCHAR(254),
  "UserSign" INT,
  "InterfaceTypeCode" VARCHAR(100),
  "Direction" VARCHAR(100),
  "InterfaceStatus" VARCHAR(100),
  "FileName" VARCHAR(200),
  "NumberOfRetries" INT,
  "LinkedDocEntry" INT,
  "LinkedDocNum" INT,
  PRIMARY KEY ("DocEntry")
);

CREATE TABLE "TORDENIA_INVD" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "BaseEntry" INT,
  "CreateDate" DATETIME,
  "DocEntry" INT,
  "DocLineNum" INT,
  "ItemCode" VARCHAR(50),
  "ItemName" VARCHAR(200),
  "ItemTransactionalInfoKey" INT,
  "LogUnitIdentKey" INT,
  "Quantity" DECIMAL(19,6),
  "QuantityUom2" DECIMAL(19,6),
  "StorLocCode" VARCHAR(50),
  "TransType" VARCHAR(50),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_INVT" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "ItemCode" VARCHAR(50),
  "ItemTransactionalInfoKey" INT,
  "LogUnitIdentKey" INT,
  "QualityStatusCode" VARCHAR(8),
  "Quantity" DECIMAL(19,6),
  "QuantityUom2" DECIMAL(19,6),
  "StorLocCode" VARCHAR(50),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_IPTY" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "Barcode" VARCHAR(100),
  "ItemCode" VARCHAR(50),
  "PackagingTypeCode" VARCHAR(100),
  "Quantity" DECIMAL(19,6),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_ITPT" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "ItriKey" INT,
  "PackagingTypeCode" VARCHAR(100),
  "Quantity" DECIMAL(19,6),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_ITRI" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "ItemCode" VARCHAR(50),
  "BatchNumber" VARCHAR(36),
  "InternalBatchNumber" VARCHAR(100),
  "BatchNumber2Original" VARCHAR(100),
  "BestBeforeDate" DATETIME,
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_ITZT" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "ItemCode" VARCHAR(50),
  "ZoneTypeCode" VARCHAR(100),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_LMLU" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "LUID" INT,
  "MasterLUID" INT,
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_LPLM" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "PickListDocEntry" INT,
  "PickListLineNum" INT,
  "MoveDocEntry" INT,
  "MoveLineNum" INT,
  "Quantity" DECIMAL(19,6),
  "QuantityUom2" DECIMAL(19,6),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_LUID" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "SSCC" VARCHAR(18),
  "SupplierPalletNumber" VARCHAR(100),
  "LogisticCarrierCode" VARCHAR(100),
  "FullPallet" VARCHAR(100),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_MOHE" (
  "DocEntry" INT NOT NULL AUTO_INCREMENT,
  "DocStatus" CHAR(1),
  "Canceled" CHAR(1),
  "Remarks" VARCHAR(254),
  "UserSign" INT,
  "MoveOrderType" VARCHAR(100),
  "MoveOrderStatus" VARCHAR(100),
  "MoveLogUnitIn1Time" CHAR(1),
  "Priority" INT,
  "DueDate" DATETIME,
  "FromTordeniaWhsCode" VARCHAR(100),
  "ToTordeniaWhsCode" VARCHAR(100),
  "LockedBy" INT,
  "Version" VARCHAR(20),
  PRIMARY KEY ("DocEntry")
);

CREATE TABLE "TORDENIA_MOLI" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "LineStatus" CHAR(1),
  "Quantity" DECIMAL(19,6),
  "OpenQty" DECIMAL(19,6),
  "BaseType" VARCHAR(50),
  "BaseEntry" INT,
  "BaseLine" INT,
  "MoveOrderLineStatus" VARCHAR(100),
  "ItemCode" VARCHAR(50),
  "ItemDescription" VARCHAR(254),
  "ItemTransactionalInfoKey" INT,
  "QualityStatusCode" VARCHAR(8),
  "SrcStorLocCode" VARCHAR(50),
  "SrcLogUnitIdentKey" INT,
  "DestStorLocCode" VARCHAR(50),
  "DestLogUnitIdentKey" INT,
  "Uom" VARCHAR(20),
  "QuantityPerUom" DECIMAL(19,6),
  "OpenQtyUom2" DECIMAL(19,6),
  "Uom2" VARCHAR(20),
  "StockLevel" VARCHAR(100),
  "QuantityUom2" DECIMAL(19,6),
  "SrcMasterLogUnitIdentKey" INT,
  "Version" VARCHAR(20),
  "WABoxCode" VARCHAR(100),
  PRIMARY KEY ("DocEntry", "LineNum")
);

CREATE TABLE "TORDENIA_MVHE" (
  "DocEntry" INT NOT NULL AUTO_INCREMENT,
  "DocStatus" CHAR(1),
  "Canceled" CHAR(1),
  "Remarks" VARCHAR(254),
  "UserSign" INT,
  PRIMARY KEY ("DocEntry")
);

CREATE TABLE "TORDENIA_MVLI" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "LineStatus" CHAR(1),
  "Quantity" DECIMAL(19,6),
  "OpenQty" DECIMAL(19,6),
  "BaseType" VARCHAR(50),
  "BaseEntry" INT,
  "BaseLine" INT,
  "ItemCode" VARCHAR(50),
  "ItemDescription" VARCHAR(254),
  "ItemTransactionalInfoKey" INT,
  "SrcStorLocCode" VARCHAR(50),
  "SrcLogUnitIdentKey" INT,
  "SrcQualityStatusCode" VARCHAR(100),
  "DestStorLocCode" VARCHAR(50),
  "DestLogUnitIdentKey" INT,
  "DestQualityStatusCode" VARCHAR(100),
  "MasterLUID" INT,
  "IsLogisticCarrier" CHAR(1),
  "Uom" VARCHAR(20),
  "QuantityPerUom" DECIMAL(19,6),
  "QuantityUom2" DECIMAL(19,6),
  "Uom2" VARCHAR(20),
  "BoxCode" VARCHAR(100),
  "Compartment" VARCHAR(100),
  "Information1" VARCHAR(100),
  "ReasonCode" VARCHAR(100),
  "ReasonFreeText" VARCHAR(254),
  "ReasonLocationCode" VARCHAR(100),
  PRIMARY KEY ("DocEntry", "LineNum")
);

CREATE TABLE "TORDENIA_NOQU" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "Action" VARCHAR(100),
  "ObjType" VARCHAR(50),
  "ObjKey" VARCHAR(100),
  "Source" VARCHAR(100),
  "Info" VARCHAR(254),
  "CreateDate" DATETIME,
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_OSCO" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "DefaultReleasedQualityStatusCodeReception" VARCHAR(100),
  "DefaultQuarantinedQualityStatusCodeReception" VARCHAR(100),
  "QualityStatusCodeForLogisticCarriers" VARCHAR(100),
  "LogisticCarriersStoredOnOneStorageLocation" CHAR(1),
  "AllowPickListProposalExceedOrderedQuantity" CHAR(1),
  "SboLicenseServerAddress" VARCHAR(254),
  "DefaultQSCodeCycleCounting" VARCHAR(100),
  "CoresuiteReportPath" VARCHAR(254),
  "CrystalReportConnectionName" VARCHAR(200),
  "ReportPath" VARCHAR(254),
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_OSEL" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "ParentCode" VARCHAR(100),
  "TordeniaWhsCode" VARCHAR(20),
  "LockedBy" INT,
  "NeedsToBeCounted" CHAR(1),
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_OSGE" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_OSPA" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_OSPL" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "InputLocationCode" VARCHAR(100),
  "OutputLocationCode" VARCHAR(100),
  "RestLocationCode" VARCHAR(100),
  "IsBeasProductionLine" CHAR(1),
  "OnlyOneStartedProductionOrderAllowed" CHAR(1),
  "ProductionManagerType" VARCHAR(100),
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_OSPR" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "WindowsPrinterName" VARCHAR(200),
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_OSSL" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "TordeniaWhsCode" VARCHAR(20),
  "IsActive" CHAR(1),
  "BlockMoveWhenNotEmpty" CHAR(1),
  "IsPickLocation" CHAR(1),
  "MaxNumberOfLogUnits" INT,
  "NeedsToBeCounted" CHAR(1),
  "QualityStatusCode" VARCHAR(8),
  "Sequence" INT,
  "StorageLocationType" VARCHAR(100),
  "UserSign" INT,
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_OSWA" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "InputCode" VARCHAR(100),
  "InputWithBoxCode" VARCHAR(100),
  "OutputCode" VARCHAR(100),
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_OSWH" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "SboWhsCode" VARCHAR(20),
  "StorageLocationCodeLostAndFound" VARCHAR(100),
  "StorageLocationCodeLogisticCarriers" VARCHAR(100),
  "StorageLocationCodeReturnableItems" VARCHAR(100),
  "UseLocationSuggestions" CHAR(1),
  "Canceled" CHAR(1),
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_OSZO" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "UseForZonePicking" CHAR(1) NOT NULL DEFAULT 'N',
  "Sequence" INT,
  "SortPickSequenceDescending" CHAR(1),
  "ZoneTypeCode" VARCHAR(100),
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_OVER" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "BaseType" VARCHAR(20) NOT NULL,
  "BaseEntry" INT NOT NULL,
  "BaseLine" INT,
  "OverruleType" VARCHAR(50) NOT NULL,
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_PAVA" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "PropertyCode" VARCHAR(100),
  "ParameterCode" VARCHAR(100),
  "Code" VARCHAR(100),
  "Value" VARCHAR(254),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_PGSZ" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_PILU" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "ObjectType" VARCHAR(32) NOT NULL,
  "DocEntry" INT NOT NULL,
  "LogisticCarrierCode" VARCHAR(50),
  "PackageWeight" DECIMAL(19,6),
  "WeightUom" VARCHAR(20),
  "DestinationLUID" INT,
  "HasBeenPrepared" VARCHAR(1) NOT NULL DEFAULT 'N',
  "GroupingNumber" VARCHAR(10),
  "MovableLocationCode" VARCHAR(20),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_PLDD" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "DocEntry" INT NOT NULL,
  "Name" VARCHAR(20) NOT NULL,
  "Value" VARCHAR(254),
  "ConvertorCode" VARCHAR(8) NOT NULL,
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_PLHE" (
  "DocEntry" INT NOT NULL AUTO_INCREMENT,
  "DocStatus" CHAR(1),
  "Canceled" CHAR(1),
  "Remarks" VARCHAR(254),
  "UserSign" INT,
  "PickListStatus" VARCHAR(100),
  "CardCode" VARCHAR(15),
  "CardName" VARCHAR(200),
  "DestStorLocCode" VARCHAR(50),
  "PickListProposalEntry" INT,
  "RouteKey" INT,
  "WaveKey" INT,
  "LockedBy" INT,
  "ReasonCodeNotFullShipping" VARCHAR(100),
  "PickPackRemarks" VARCHAR(254),
  "Version" VARCHAR(20),
  "CreateDate" DATETIME,
  "PickListType" VARCHAR(100),
  "Priority" INT,
  "ShipToCode" VARCHAR(100),
  PRIMARY KEY ("DocEntry")
);

CREATE TABLE "TORDENIA_PLLI" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "LineStatus" CHAR(1),
  "Quantity" DECIMAL(19,6),
  "OpenQty" DECIMAL(19,6),
  "BaseType" VARCHAR(50),
  "BaseEntry" INT,
  "BaseLine" INT,
  "PickListLineStatus" VARCHAR(100),
  "ItemCode" VARCHAR(50),
  "ItemDescription" VARCHAR(254),
  "ItemTransactionalInfoKey" INT,
  "QualityStatusCode" VARCHAR(8),
  "StorLocCode" VARCHAR(50),
  "LogUnitIdentKey" INT,
  "OnlyForLogisticUnitIdentKey" INT,
  "Sequence" INT,
  "Uom" VARCHAR(20),
  "QuantityPerUom" DECIMAL(19,6),
  "QuantityUom2" DECIMAL(19,6),
  "OpenQtyUom2" DECIMAL(19,6),
  "Uom2" VARCHAR(20),
  "QuantityPicked" DECIMAL(19,6),
  "QuantityPickedUom2" DECIMAL(19,6),
  "QuantityPacked" DECIMAL(19,6),
  "QuantityPackedUom2" DECIMAL(19,6),
  "ReasonCodeNotFullPicking" VARCHAR(100),
  "ReasonFreeTextNotFullPicking" VARCHAR(100),
  "OriginalQuantity" DECIMAL(19,6),
  "SentToWAS" CHAR(1),
  "Version" VARCHAR(20),
  PRIMARY KEY ("DocEntry", "LineNum")
);

CREATE TABLE "TORDENIA_PLPH" (
  "DocEntry" INT NOT NULL AUTO_INCREMENT,
  "DocStatus" CHAR(1),
  "Canceled" CHAR(1),
  "Remarks" VARCHAR(254),
  "UserSign" INT,
  "PickObjType" VARCHAR(100),
  "CardCode" VARCHAR(15),
  "CardName" VARCHAR(200),
  "ShipToCode" VARCHAR(100),
  "ShipToAddress" VARCHAR(254),
  "DueDate" DATETIME,
  "DestStorLocCode" VARCHAR(50),
  "RouteLineDocEntry" INT,
  "RouteLineLineNum" INT,
  "PickPackRemarks" VARCHAR(254),
  "FullStockStatus" VARCHAR(100),
  "NotExpiredStockStatus" VARCHAR(100),
  "MoveToWarehouse" VARCHAR(100),
  "MoveToLocationCode" VARCHAR(100),
  PRIMARY KEY ("DocEntry")
);

CREATE TABLE "TORDENIA_PLPL" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "LineStatus" CHAR(1),
  "Quantity" DECIMAL(19,6),
  "OpenQty" DECIMAL(19,6),
  "BaseType" VARCHAR(50),
  "BaseEntry" INT,
  "BaseLine" INT,
  "ItemCode" VARCHAR(50),
  "ItemDescription" VARCHAR(254),
  "ItemTransactionalInfoKey" INT,
  "QualityStatusCode" VARCHAR(8),
  "LogUnitIdentKey" INT,
  "InventoryLockingLevel" VARCHAR(100),
  "Uom" VARCHAR(20),
  "QuantityPerUom" DECIMAL(19,6),
  "QuantityUom2" DECIMAL(19,6),
  "Uom2" VARCHAR(20),
  "MinimumQuantityUom2Required" CHAR(1),
  "PickListQuantity" DECIMAL(19,6),
  "ForceBatch" CHAR(1),
  "IsSampleOrder" CHAR(1),
  "FullStockStatus" VARCHAR(100),
  "NotExpiredStockStatus" VARCHAR(100),
  "InternalKey" INT,
  "QuantityForTempLock" DECIMAL(19,6),
  PRIMARY KEY ("DocEntry", "LineNum")
);

CREATE TABLE "TORDENIA_PLUL" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "ParentKey" INT NOT NULL,
  "LineNum" INT,
  "DocumentLineNum" INT NOT NULL,
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_PRIO" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "Sequence" INT,
  "IsDefault" CHAR(1),
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_PROP" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "ExtensionCode" VARCHAR(100),
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_QSTT" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "AskForReason" CHAR(1),
  "GoToQualityStatusCode" VARCHAR(100),
  "ParentCode" VARCHAR(8),
  "UserGroup" VARCHAR(100),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_QYST" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "AllowedForReplenish" CHAR(1),
  "CanBePutOnPickLocation" CHAR(1),
  "CanBeUsedForProduction" CHAR(1),
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_REAS" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "RequiresFreeText" CHAR(1),
  "SequenceNumber" INT,
  "UseForQualityStatusChange" CHAR(1),
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_REPO" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "Name" VARCHAR(200),
  "FileName" VARCHAR(200),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_RTHE" (
  "DocEntry" INT NOT NULL AUTO_INCREMENT,
  "DocStatus" CHAR(1),
  "IsPOD" CHAR(1),
  "ReasonCodeNotFullShipping" VARCHAR(100),
  PRIMARY KEY ("DocEntry")
);

CREATE TABLE "TORDENIA_RTLI" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "Sequence" INT,
  PRIMARY KEY ("DocEntry", "LineNum")
);

CREATE TABLE "TORDENIA_RTTH" (
  "Code" VARCHAR(50) NOT NULL,
  "Name" VARCHAR(100),
  "Canceled" CHAR(1),
  "WeekDay" INT,
  PRIMARY KEY ("Code")
);

CREATE TABLE "TORDENIA_SENU" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "SerialNumber" VARCHAR(36),
  "ItemCode" VARCHAR(50),
  "ItriKey" INT,
  "LUID" INT,
  "TordeniaWhsCode" VARCHAR(20),
  "InStock" CHAR(1),
  "PoolCode" VARCHAR(100),
  "Information1" VARCHAR(100),
  "Information2" VARCHAR(100),
  "PackedOnLuid" INT,
  "ReservationBaseEntry" INT,
  "ReservationBaseType" VARCHAR(100),
  "UserSign" INT,
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_SLIB" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "ItemCode" VARCHAR(50),
  "CardCode" VARCHAR(15),
  "ShelfLifeInDays" INT,
  "CountryCode" VARCHAR(3),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_SLIT" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "ItemCode" VARCHAR(50),
  "MaxNumberOfItems" DECIMAL(19,6),
  "MinNumberOfItems" DECIMAL(19,6),
  "ParentCode" VARCHAR(50),
  "ReplenishQty" DECIMAL(19,6),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_SNLD" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "SerialKey" INT,
  "BaseType" VARCHAR(50),
  "BaseEntry" INT,
  "BaseLine" INT,
  "LinkStatus" VARCHAR(100),
  "UserSign" INT,
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_SSCC" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "StartRange" BIGINT,
  "EndRange" BIGINT,
  "CurrentSSCC" BIGINT,
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_TINL" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "LockedByType" VARCHAR(50),
  "LockedByEntry" INT,
  "LockedByLine" INT,
  "BaseType" VARCHAR(50),
  "BaseEntry" INT,
  "BaseLine" INT,
  "CardCode" VARCHAR(15),
  "CardName" VARCHAR(200),
  "ItemCode" VARCHAR(50),
  "ItemTransactionalInfoKey" INT,
  "SerialNumber" VARCHAR(36),
  "TordeniaWhsCode" VARCHAR(20),
  "StorLocCode" VARCHAR(50),
  "LogUnitIdentKey" INT,
  "QualityStatusCode" VARCHAR(8),
  "Quantity" DECIMAL(19,6),
  "QuantityUom2" DECIMAL(19,6),
  "Uom2" VARCHAR(20),
  "InvLockLevel" VARCHAR(100),
  "InventoryLockStatusCode" VARCHAR(100),
  "IsSystem" CHAR(1),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_USGR" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "Name" VARCHAR(200),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_WDET" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "ObjType" VARCHAR(50),
  "DocEntry" INT,
  "Quantity" DECIMAL(19,6),
  "Weight" DECIMAL(19,6),
  "ItemCode" VARCHAR(50),
  "ItriKey" INT,
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_WFSC" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "SourceCode" LONGTEXT,
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_WOFL" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "Name" VARCHAR(200),
  "Type" VARCHAR(100),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "TORDENIA_WOHE" (
  "DocEntry" INT NOT NULL AUTO_INCREMENT,
  "DocStatus" CHAR(1),
  "Canceled" CHAR(1),
  "Remarks" VARCHAR(254),
  "UserSign" INT,
  "BaseEntry" INT,
  PRIMARY KEY ("DocEntry")
);

CREATE TABLE "TORDENIA_WOLI" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "BatchSequence" INT,
  "QuantityWeighed" DECIMAL(19,6) NOT NULL,
  "LineStatus" CHAR(1),
  "Quantity" DECIMAL(19,6),
  "OpenQty" DECIMAL(19,6),
  "BaseType" VARCHAR(50),
  "BaseEntry" INT,
  "BaseLine" INT,
  PRIMARY KEY ("DocEntry", "LineNum")
);

CREATE TABLE "TORDENIA_AR_INVD" LIKE "TORDENIA_INVD";

CREATE TABLE "TORDENIA_AR_MVLI" LIKE "TORDENIA_MVLI";

CREATE TABLE "TORDENIA_AR_PLDD" LIKE "TORDENIA_PLDD";

