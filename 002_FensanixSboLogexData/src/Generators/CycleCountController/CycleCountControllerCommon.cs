/*
 * Gathers the parameter keys for cycle counting in one nested class, so other code can refer to
 * them without creating an instance. Every key is the extension code, a dot and a suffix, joined
 * at compile time. Because the keys are const, their values are copied into any assembly that uses
 * them. A changed suffix therefore takes effect there only after that assembly is rebuilt.
 */
using System;

namespace Fensanix.Sbo.Logex.Data.Generators.CycleCountController
{
	public class CycleCountControllerCommon
	{
		/// <summary>
		/// Nested and public, so callers reach the keys as CycleCountControllerCommon.IDsCommon
		/// without creating either class.
		/// </summary>
		public class IDsCommon
		{
			/// <summary>
			/// Prefix shared by every key in IDsCommon; for example, the key on the next line
			/// evaluates to the text DECCC.CC-DAYS.
			/// </summary>
			public const String ExtCode = "DECCC";
			public const String ExtParamCycleCountAfterNumberOfDays = ExtCode + ".CC-DAYS";
			public const String ExtParamCycleCountAfterNumberOfOperations = ExtCode + ".CC-OPER";
			public const String ExtParamCycleCountTypeCycleCount = ExtCode + ".CC-TCC";
			public const String ExtParamCycleCountTypeOtherOperations = ExtCode + ".CC-TOPE";
			public const String ExtParamCycleCountAllowSkipCount = ExtCode + ".CC-ASK";
			public const String ExtParamCycleCountCountWhenLocationIsEmpty = ExtCode + ".CC-CWLE";
			public const String ExtParamCycleCountShowDifferencesDuringCycleCount = ExtCode + ".CC-SDDCC";
			public const String ExtParamCycleCountShowDifferencesDuringOtherOperations = ExtCode + ".CC-SDDOO";
			public const String ExtParamCycleCountPricelistIssue = ExtCode + ".CC-PL";
			public const String ExtParamCycleCountPricelistReceipt = ExtCode + ".CC-PLGR";
			public const String ExtParamEnterReasonWhenSkippingCount = ExtCode + ".CC-ERSC";
			public const String ExtParamAllowToSelectAccountCodeOnPerpetualInventory = ExtCode + ".CC-SAPI";
			public const String ExtParamAutoHandleBatch = ExtCode + ".CC-AHB";
			public const String ExtParamDefaultBatchOnAutoHandleBatch = ExtCode + ".CC-DBAHB";
			public const String ExtParamEnterReasonOnDirectCycleCount = ExtCode + ".CC-EREAS";
			public const String ExtParamProposeItemDefQtyOnLogUnit = ExtCode + ".CC-PDQLU";
			public const String ExtParamCycleCountAutoSelectBatchOnMonolotPallet = ExtCode + ".CC-ASML";
			public const String ExtParamCycleCountAutoMoveLUID = ExtCode + ".CC-AMLU";
			public const String ExtParamCycleCountDummySerialNumberFormat = ExtCode + ".CC-DMSR";
			public const String ExtParamCycleCountRegistrationStoreNoDifferences = ExtCode + ".CC-RSND";
			public const String ExtParamCycleCountShowCurrentStockItems = ExtCode + ".CC-SCSI";
			public const String ExtParamCycleCountAllowAdjustQtyOfCurrentStockItems = ExtCode + ".CC-AQCS";
			public const String ExtParamCycleCountProcessManuallySetPrice = ExtCode + ".CC-PMSP";
			public const String ExtParamCycleCountStockCountRegistration = ExtCode + ".CC-SCR";
			public const String ExtParamCycleCountMaintainQualityStatusIfDecrease = ExtCode + ".CC-MQSD";
			public const String ExtParamCycleCountHideStockQuantityInRecount = ExtCode + ".CC-HSQR";
		}
	}
}
