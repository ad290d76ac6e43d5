-- Stands in for the ERP's own database: the ERP tables and the columns that the add-on reads or writes (MariaDB, sql_mode ANSI).

CREATE TABLE "DLN1" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "TrnsCode" INT,
  PRIMARY KEY ("DocEntry", "LineNum")
);

CREATE TABLE "IGE1" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "LineStatus" CHAR(1),
  "Quantity" DECIMAL(19,6),
  "OpenQty" DECIMAL(19,6),
  "BaseType" VARCHAR(50),
  "BaseEntry" INT,
  "BaseLine" INT,
  "ItemCode" VARCHAR(50),
  "U_TORDENIA_QTY2" DECIMAL(19,6),
  "WhsCode" VARCHAR(20),
  "U_TORDENIA_LOCO" VARCHAR(100),
  "U_TORDENIA_LUID" INT,
  "U_TORDENIA_ITRI" INT,
  "U_TORDENIA_QSC" VARCHAR(100),
  "U_TORDENIA_RSNC" VARCHAR(100),
  "U_TORDENIA_UFTX" VARCHAR(100),
  PRIMARY KEY ("DocEntry", "LineNum")
);

CREATE TABLE "IGN1" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "LineStatus" CHAR(1),
  "Quantity" DECIMAL(19,6),
  "OpenQty" DECIMAL(19,6),
  "BaseType" VARCHAR(50),
  "BaseEntry" INT,
  "BaseLine" INT,
  "ItemCode" VARCHAR(50),
  "U_TORDENIA_QTY2" DECIMAL(19,6),
  "WhsCode" VARCHAR(20),
  "U_TORDENIA_LOCO" VARCHAR(100),
  "U_TORDENIA_LUID" INT,
  "U_TORDENIA_ITRI" INT,
  "U_TORDENIA_QSC" VARCHAR(100),
  "U_TORDENIA_RSNC" VARCHAR(100),
  "U_TORDENIA_UFTX" VARCHAR(100),
  PRIMARY KEY ("DocEntry", "LineNum")
);

CREATE TABLE "INV1" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "BaseType" VARCHAR(50),
  "ItemCode" VARCHAR(50),
  "LineStatus" CHAR(1),
  "LineTotal" DECIMAL(19,6),
  "ObjType" VARCHAR(50),
  "OpenQty" DECIMAL(19,6),
  "Quantity" DECIMAL(19,6),
  "TrnsCode" INT,
  "U_TORDENIA_SHLF" INT,
  "UomEntry" INT,
  "WhsCode" VARCHAR(20),
  PRIMARY KEY ("DocEntry", "LineNum")
);

CREATE TABLE "OADM" (
  "CompnyName" VARCHAR(200),
  "QtyDec" INT
);

CREATE TABLE "OBCD" (
  "BcdEntry" INT NOT NULL,
  "BcdCode" VARCHAR(100),
  "ItemCode" VARCHAR(50),
  PRIMARY KEY ("BcdEntry")
);

CREATE TABLE "OCRD" (
  "CardCode" VARCHAR(15) NOT NULL,
  "U_ShelfLf" INT,
  "U_TORDENIA_GSDL" VARCHAR(100),
  "frozenFor" CHAR(1),
  "frozenFrom" DATETIME,
  "frozenTo" DATETIME,
  "validFor" CHAR(1),
  "validFrom" DATETIME,
  "validTo" DATETIME,
  PRIMARY KEY ("CardCode")
);

CREATE TABLE "OCRY" (
  "Code" VARCHAR(3) NOT NULL,
  "U_ShelfLf" INT,
  PRIMARY KEY ("Code")
);

CREATE TABLE "ODLN" (
  "DocEntry" INT NOT NULL,
  "TrnspCode" INT,
  PRIMARY KEY ("DocEntry")
);

CREATE TABLE "OIGE" (
  "DocEntry" INT NOT NULL,
  "DocStatus" CHAR(1),
  "Canceled" CHAR(1),
  "Remarks" VARCHAR(254),
  "UserSign" INT,
  PRIMARY KEY ("DocEntry")
);

CREATE TABLE "OIGN" (
  "DocEntry" INT NOT NULL,
  "DocStatus" CHAR(1),
  "Canceled" CHAR(1),
  "Remarks" VARCHAR(254),
  "UserSign" INT,
  PRIMARY KEY ("DocEntry")
);

CREATE TABLE "OINV" (
  "DocEntry" INT NOT NULL,
  "Address2" VARCHAR(100),
  "CardCode" VARCHAR(15),
  "CardName" VARCHAR(200),
  "Confirmed" CHAR(1),
  "DocDueDate" DATETIME,
  "DocNum" INT,
  "InvntSttus" CHAR(1),
  "NumAtCard" VARCHAR(100),
  "ObjType" VARCHAR(50),
  "ShipToCode" VARCHAR(100),
  "TrnspCode" INT,
  "isIns" CHAR(1),
  PRIMARY KEY ("DocEntry")
);

CREATE TABLE "OITM" (
  "ItemCode" VARCHAR(50) NOT NULL,
  "CodeBars" VARCHAR(254),
  "IUoMEntry" INT,
  "InvntItem" CHAR(1),
  "InvntryUom" VARCHAR(100),
  "ItemName" VARCHAR(200),
  "ItmsGrpCod" INT,
  "ManBtchNum" CHAR(1),
  "ManSerNum" CHAR(1),
  "NumInBuy" DECIMAL(19,6),
  "NumInSale" DECIMAL(19,6),
  "SUoMEntry" INT,
  "SVolUnit" INT,
  "SVolume" DECIMAL(19,6),
  "SWeight1" DECIMAL(19,6),
  "SWght1Unit" INT,
  "U_TORDENIA_BAT2" VARCHAR(100),
  "U_TORDENIA_BBD" VARCHAR(100),
  "U_TORDENIA_CWAW" VARCHAR(100),
  "U_TORDENIA_CWIT" VARCHAR(100),
  "U_TORDENIA_CWTP" VARCHAR(100),
  "U_TORDENIA_DLOC" VARCHAR(50),
  "U_TORDENIA_EXDP" VARCHAR(100),
  "U_TORDENIA_ISLC" VARCHAR(100),
  "U_TORDENIA_LOCA" VARCHAR(50),
  "U_TORDENIA_PBCO" VARCHAR(254),
  "U_TORDENIA_QQSR" VARCHAR(100),
  "U_TORDENIA_RQSR" VARCHAR(100),
  "U_TORDENIA_SBCO" VARCHAR(254),
  "U_TORDENIA_SENU" VARCHAR(100),
  "U_TORDENIA_SLTY" VARCHAR(100),
  "U_TORDENIA_UOM2" VARCHAR(20),
  PRIMARY KEY ("ItemCode")
);

CREATE TABLE "OLGT" (
  "UnitCode" INT NOT NULL,
  "SizeInMM" DECIMAL(19,6),
  PRIMARY KEY ("UnitCode")
);

CREATE TABLE "OPDN" (
  "DocEntry" INT NOT NULL,
  "DocStatus" CHAR(1),
  "Canceled" CHAR(1),
  "Remarks" VARCHAR(254),
  "UserSign" INT,
  "CardCode" VARCHAR(15),
  "NumAtCard" VARCHAR(100),
  PRIMARY KEY ("DocEntry")
);

CREATE TABLE "OPOR" (
  "DocEntry" INT NOT NULL,
  "DocStatus" CHAR(1),
  "Canceled" CHAR(1),
  "Remarks" VARCHAR(254),
  "UserSign" INT,
  "DocNum" INT,
  PRIMARY KEY ("DocEntry")
);

CREATE TABLE "ORDR" (
  "DocEntry" INT NOT NULL,
  "DocStatus" CHAR(1),
  "Canceled" CHAR(1),
  "Remarks" VARCHAR(254),
  "UserSign" INT,
  "CardCode" VARCHAR(15),
  "DocDueDate" DATETIME,
  "Address2" VARCHAR(100),
  "CardName" VARCHAR(200),
  "Confirmed" CHAR(1),
  "DocNum" INT,
  "InvntSttus" CHAR(1),
  "NumAtCard" VARCHAR(100),
  "ObjType" VARCHAR(50),
  "ShipToCode" VARCHAR(100),
  "TrnspCode" INT,
  "isIns" CHAR(1),
  PRIMARY KEY ("DocEntry")
);

CREATE TABLE "OSHP" (
  "TrnspCode" INT NOT NULL,
  "TrnspName" VARCHAR(200),
  "U_TORDENIA_AUIN" CHAR(1),
  "U_TORDENIA_AUSH" CHAR(1),
  PRIMARY KEY ("TrnspCode")
);

CREATE TABLE "OSRN" (
  "ItemCode" VARCHAR(50) NOT NULL,
  "SysNumber" INT NOT NULL,
  "DistNumber" VARCHAR(36),
  PRIMARY KEY ("ItemCode", "SysNumber")
);

CREATE TABLE "OSRQ" (
  "ItemCode" VARCHAR(50) NOT NULL,
  "SysNumber" INT NOT NULL,
  "WhsCode" VARCHAR(20) NOT NULL,
  "Quantity" DECIMAL(19,6),
  PRIMARY KEY ("ItemCode", "SysNumber", "WhsCode")
);

CREATE TABLE "OUOM" (
  "UomEntry" INT NOT NULL,
  "UomCode" VARCHAR(20),
  PRIMARY KEY ("UomEntry")
);

CREATE TABLE "OUQR" (
  "IntrnalKey" INT NOT NULL,
  "QName" VARCHAR(100),
  "QString" LONGTEXT,
  PRIMARY KEY ("IntrnalKey")
);

CREATE TABLE "OUSR" (
  "INTERNAL_K" INT NOT NULL,
  "USER_CODE" VARCHAR(100),
  "U_TORDENIA_USGR" VARCHAR(100),
  PRIMARY KEY ("INTERNAL_K")
);

CREATE TABLE "OWGT" (
  "UnitCode" INT NOT NULL,
  "WightInMG" DECIMAL(19,6),
  PRIMARY KEY ("UnitCode")
);

CREATE TABLE "OWHS" (
  "WhsCode" VARCHAR(20) NOT NULL,
  "U_TORDENIA_IMBP" VARCHAR(100),
  "WhsName" VARCHAR(100),
  PRIMARY KEY ("WhsCode")
);

CREATE TABLE "OWOR" (
  "DocEntry" INT NOT NULL,
  "DocStatus" CHAR(1),
  "Canceled" CHAR(1),
  "Remarks" VARCHAR(254),
  "UserSign" INT,
  "ItemCode" VARCHAR(50),
  "OriginAbs" INT,
  "Type" CHAR(1),
  "U_TORDENIA_BBDT" DATETIME,
  "U_TORDENIA_BTC2" VARCHAR(100),
  "U_TORDENIA_BTCH" VARCHAR(100),
  PRIMARY KEY ("DocEntry")
);

CREATE TABLE "OWTQ" (
  "DocEntry" INT NOT NULL,
  "DocStatus" CHAR(1),
  "Canceled" CHAR(1),
  "Remarks" VARCHAR(254),
  "UserSign" INT,
  "DocDate" DATETIME,
  "DocNum" INT,
  "Filler" VARCHAR(20),
  "ObjType" VARCHAR(50),
  "ToWhsCode" VARCHAR(20),
  PRIMARY KEY ("DocEntry")
);

CREATE TABLE "OWTR" (
  "DocEntry" INT NOT NULL,
  "DocDate" DATETIME,
  "DocNum" INT,
  "DocStatus" CHAR(1),
  "Filler" VARCHAR(20),
  "ObjType" VARCHAR(50),
  "ToWhsCode" VARCHAR(20),
  "UserSign" INT,
  PRIMARY KEY ("DocEntry")
);

CREATE TABLE "PDN1" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "LineStatus" CHAR(1),
  "Quantity" DECIMAL(19,6),
  "OpenQty" DECIMAL(19,6),
  "BaseType" VARCHAR(50),
  "BaseEntry" INT,
  "BaseLine" INT,
  "ItemCode" VARCHAR(50),
  "U_TORDENIA_QTY2" DECIMAL(19,6),
  "WhsCode" VARCHAR(20),
  "U_TORDENIA_LOCO" VARCHAR(100),
  "U_TORDENIA_LUID" INT,
  "U_TORDENIA_ITRI" INT,
  "U_TORDENIA_QSC" VARCHAR(100),
  "U_TORDENIA_RSNC" VARCHAR(100),
  "U_TORDENIA_UFTX" VARCHAR(100),
  PRIMARY KEY ("DocEntry", "LineNum")
);

CREATE TABLE "POR1" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "LineStatus" CHAR(1),
  "Quantity" DECIMAL(19,6),
  "OpenQty" DECIMAL(19,6),
  "BaseType" VARCHAR(50),
  "BaseEntry" INT,
  "BaseLine" INT,
  PRIMARY KEY ("DocEntry", "LineNum")
);

CREATE TABLE "RDN1" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "U_TORDENIA_RSNC" VARCHAR(100),
  PRIMARY KEY ("DocEntry", "LineNum")
);

CREATE TABLE "RDOC" (
  "DocCode" VARCHAR(20) NOT NULL,
  "Template" VARCHAR(100),
  PRIMARY KEY ("DocCode")
);

CREATE TABLE "RDR1" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "LineStatus" CHAR(1),
  "Quantity" DECIMAL(19,6),
  "OpenQty" DECIMAL(19,6),
  "BaseType" VARCHAR(50),
  "BaseEntry" INT,
  "BaseLine" INT,
  "ItemCode" VARCHAR(50),
  "WhsCode" VARCHAR(20),
  "LineTotal" DECIMAL(19,6),
  "ObjType" VARCHAR(50),
  "TrnsCode" INT,
  "U_TORDENIA_BAT2" VARCHAR(100),
  "U_TORDENIA_BATC" VARCHAR(100),
  "U_TORDENIA_SHLF" INT,
  "UomEntry" INT,
  PRIMARY KEY ("DocEntry", "LineNum")
);

CREATE TABLE "RPD1" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "U_TORDENIA_RSNC" VARCHAR(100),
  PRIMARY KEY ("DocEntry", "LineNum")
);

CREATE TABLE "WOR1" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "LineStatus" CHAR(1),
  "Quantity" DECIMAL(19,6),
  "OpenQty" DECIMAL(19,6),
  "BaseType" VARCHAR(50),
  "BaseEntry" INT,
  "BaseLine" INT,
  "ItemCode" VARCHAR(50),
  "PlannedQty" DECIMAL(19,6),
  PRIMARY KEY ("DocEntry", "LineNum")
);

CREATE TABLE "WTQ1" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "LineStatus" CHAR(1),
  "Quantity" DECIMAL(19,6),
  "OpenQty" DECIMAL(19,6),
  "BaseType" VARCHAR(50),
  "BaseEntry" INT,
  "BaseLine" INT,
  "Dscription" VARCHAR(200),
  "FromWhsCod" VARCHAR(20),
  "ItemCode" VARCHAR(50),
  "ObjType" VARCHAR(50),
  "U_TORDENIA_BAEN" INT,
  "U_TORDENIA_BALI" INT,
  "U_TORDENIA_BAT2" VARCHAR(100),
  "U_TORDENIA_BATC" VARCHAR(100),
  "U_TORDENIA_BATY" VARCHAR(50),
  "U_TORDENIA_BBDT" VARCHAR(8),
  "U_TORDENIA_LOCO" VARCHAR(50),
  "U_TORDENIA_LUID" VARCHAR(20),
  "U_TORDENIA_PRDB" INT,
  "U_TORDENIA_PRDR" INT,
  "U_TORDENIA_QTY2" DECIMAL(19,6),
  "U_TORDENIA_QYSC" VARCHAR(100),
  "U_TORDENIA_SLOC" VARCHAR(50),
  "U_TORDENIA_SLUI" VARCHAR(20),
  "U_TORDENIA_SQSC" VARCHAR(100),
  "U_TORDENIA_UOM2" VARCHAR(20),
  "WhsCode" VARCHAR(20),
  PRIMARY KEY ("DocEntry", "LineNum")
);

CREATE TABLE "WTR1" (
  "DocEntry" INT NOT NULL,
  "LineNum" INT NOT NULL,
  "BaseEntry" INT,
  "BaseLine" INT,
  "BaseType" VARCHAR(50),
  "Dscription" VARCHAR(200),
  "FromWhsCod" VARCHAR(20),
  "ItemCode" VARCHAR(50),
  "ObjType" VARCHAR(50),
  "Quantity" DECIMAL(19,6),
  "U_TORDENIA_BAEN" INT,
  "U_TORDENIA_BALI" INT,
  "U_TORDENIA_BAT2" VARCHAR(100),
  "U_TORDENIA_BATC" VARCHAR(100),
  "U_TORDENIA_BATY" VARCHAR(50),
  "U_TORDENIA_BBDT" VARCHAR(8),
  "U_TORDENIA_LOCO" VARCHAR(50),
  "U_TORDENIA_LUID" VARCHAR(20),
  "U_TORDENIA_PRDB" INT,
  "U_TORDENIA_PRDR" INT,
  "U_TORDENIA_QTY2" DECIMAL(19,6),
  "U_TORDENIA_QYSC" VARCHAR(100),
  "U_TORDENIA_SLOC" VARCHAR(50),
  "U_TORDENIA_SLUI" VARCHAR(20),
  "U_TORDENIA_SQSC" VARCHAR(100),
  "U_TORDENIA_UOM2" VARCHAR(20),
  "WhsCode" VARCHAR(20),
  PRIMARY KEY ("DocEntry", "LineNum")
);

