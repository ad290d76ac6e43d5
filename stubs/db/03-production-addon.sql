-- Stands in for the production add-on's tables in the company database: its work order positions and component
-- lines, the proposal picking requests it sends, its reservations and its input queue (MariaDB, sql_mode ANSI).

CREATE TABLE "BEAS_COMMON_INPUT" (
  "COUNTID" INT NOT NULL AUTO_INCREMENT,
  "COMMONTYP" VARCHAR(20) NOT NULL,
  "PARAMETER1" VARCHAR(255) NOT NULL,
  "TEXTPARAMETER" LONGTEXT NOT NULL,
  "DATEPARAM1" DATETIME NOT NULL,
  "REQUESTID" VARCHAR(50) NOT NULL,
  PRIMARY KEY ("COUNTID")
);

CREATE TABLE "BEAS_FTPOS" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "BELNR_ID" INT,
  "BELPOS_ID" INT,
  "ProductionLine" VARCHAR(100),
  "WhsCode" VARCHAR(20),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "BEAS_FTSTL" (
  "BELNR_ID" INT,
  "BELPOS_ID" INT,
  "NUMMER" INT NOT NULL,
  "POS_ID" INT,
  "ItemCode" VARCHAR(50),
  "OpenQty" DECIMAL(19,6),
  PRIMARY KEY ("NUMMER")
);

CREATE TABLE "BEAS_RESERVATION_LINE" (
  "InternalKey" INT NOT NULL AUTO_INCREMENT,
  "BASE_LINENUM" INT,
  "BASE_LINENUM2" INT,
  "BaseEntry" INT,
  "BaseType" VARCHAR(50),
  "BatchNum" VARCHAR(100),
  "DistNumber" VARCHAR(36),
  "LINK_DOCENTRY" INT,
  "LINK_LINENUM" INT,
  "LINK_TYPE" VARCHAR(50),
  "WhsCode" VARCHAR(20),
  PRIMARY KEY ("InternalKey")
);

CREATE TABLE "BEAS_WMS_PROPOSALPICKING" (
  "DocEntry" INT,
  "LineNum" INT NOT NULL,
  "WoDocEntry" INT,
  "WoLineNumber" INT,
  "WoLineNumber2" INT,
  PRIMARY KEY ("LineNum")
);
