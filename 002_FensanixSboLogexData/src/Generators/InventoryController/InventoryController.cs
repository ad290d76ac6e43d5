/*
 * Provider class for inventory control that carries only parameter keys and a Grouping name; each
 * key is the extension code, a dot and a suffix.
 */
using System;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Sbo.Logex.Data.Generators.InventoryController
{
	public class InventoryController : SboProvider, IInventoryController
	{
		private static readonly ILog s_log = LogProviderCommon.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		public InventoryController()
		{
		}

		public static class IDs
		{
			public const String ExtCode = "DEINCTRL";

			/// <summary>
			/// Built with string.Format as static readonly, so these keys are set at type
			/// initialization and, unlike const keys, can't serve as switch labels or attribute
			/// arguments; this one is DEINCTRL.IC-VNDE.
			/// </summary>
			public static readonly String ExtParamViewNameDetail = string.Format("{0}.{1}", ExtCode, "IC-VNDE");

			public static readonly String ExtParamLocalizationKeyDetail = string.Format("{0}.{1}", ExtCode, "IC-LKDE");

			public static readonly String ExtParamOrderbyDetail = string.Format("{0}.{1}", ExtCode, "IC-ORDE");
		}

		public static class Grouping
		{
			public const String General = "General";
		}
	}
}
