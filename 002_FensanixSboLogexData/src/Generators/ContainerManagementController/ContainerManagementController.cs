/*
 * Holds the parameter keys for the container management controller and, through its SboProvider
 * base, a database connection that the second constructor sets. Each key in IDs is the extension
 * code, a dot and a suffix, so every parameter sits under one prefix. Grouping names the single
 * group, General. The shown class has no behavior beyond construction.
 */
using System;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Sbo.Logex.Data.Generators.ContainerManagementController
{
	public class ContainerManagementController : SboProvider, IContainerManagementController
	{
		private static readonly ILog s_log = LogProviderCommon.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		public ContainerManagementController()
		{ }

		public ContainerManagementController(TordeniaDbConnection conn)
		{
			Connection = conn;
		}

		public static class Grouping
		{
			public const String General = "General";
		}

		public static class IDs
		{
			/// <summary>
			/// Changing this code changes every key below, since each one is built from it at
			/// compile time as a const concatenation.
			/// </summary>
			public const String ExtCode = "CMCONTR";

			public const String ExtParamLowerTresholdVolume = ExtCode + ".CC-TLV";

			public const String ExtParamUpperTresholdVolume = ExtCode + ".CC-TUV";

			public const String ExtParamLowerTresholdWeight = ExtCode + ".CC-TLW";

			public const String ExtParamUpperTresholdWeight = ExtCode + ".CC-TUW";

			public const String ExtParamLowerTresholdPrice = ExtCode + ".CC-TLP";

			public const String ExtParamUpperTresholdPrice = ExtCode + ".CC-TUP";

			public const String ExtParamInRangeColor = ExtCode + ".CC-CIR";

			public const String ExtParamLowerColor = ExtCode + ".CC-CL";

			public const String ExtParamUpperColor = ExtCode + ".CC-CU";

			public const String ExtParamPurchaseReserveInvoicesAllowed = ExtCode + ".CC-PRIA";

			public const String ExtParamLeadTimeInDaysBetweenPortAndWarehouse = ExtCode + ".CC-LTPW";

			public const String ExtParamCsvCustomHeaderPurchase = ExtCode + ".COCSVCHP";

			public const String ExtParamCsvCustomHeaderSales = ExtCode + ".COCSVCHS";
		}
	}
}
