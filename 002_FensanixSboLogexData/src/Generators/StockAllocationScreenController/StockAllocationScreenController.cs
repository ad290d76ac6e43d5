using System;
using System.Linq;
using System.Reflection;
using Fensanix.Foundation.Data.Sbo.ReportParameters;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Localization;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Sbo.Logex.Data.Generators.StockAllocationScreenController
{
	/// <summary>
	/// Reads stock allocation grid settings from the parameters, with built-in defaults for each
	/// grouping option.
	/// </summary>
	public class StockAllocationScreenController : SboProvider, IStockAllocationScreenController
	{
		private static readonly ILog s_log = Fensanix.Foundation.Diagnostics.LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


		#region public static class IDs

		/// <summary>
        /// Class with static information about extension code and parameters' ids.
        /// </summary>
        public static class IDs
        {
            /// <summary>
            /// String with extension code of the stock allocation screen controller.
            /// </summary>
            public const string ExtCode = "DESASCTR";

            /// <summary>
            /// String with parameter id for the Order By for Customer grouping. It is constructed from <see cref="ExtCode"/> extension code and from the SC-COB parameter.
            /// </summary>
			public static readonly string ExtParamCustomerOrderBy = string.Format("{0}.{1}", ExtCode, "SC-COB");

            /// <summary>
            /// String with parameter id for the Order By for Sales Documents. It is constructed from <see cref="ExtCode"/> extension code and from the SC-SOOB parameter.
            /// </summary>
            public static readonly string ExtParamSalesOrderOrderBy = string.Format("{0}.{1}", ExtCode, "SC-SOOB");

            /// <summary>
            /// String with parameter id for the View for Customer grouping. It is constructed from <see cref="ExtCode"/> extension code and from the SC-CV parameter.
            /// </summary>
            public static readonly string ExtParamCustomerView = string.Format("{0}.{1}", ExtCode, "SC-CV");

            /// <summary>
            /// String with parameter id for the View for Sales Document grouping. It is constructed from <see cref="ExtCode"/> extension code and from the SC-SOV parameter.
            /// </summary>
            public static readonly string ExtParamSalesOrderView = string.Format("{0}.{1}", ExtCode, "SC-SOV");

            /// <summary>
            /// String with parameter id for the Customer Localization Key. It is constructed from <see cref="ExtCode"/> extension code and from the SC-CLK parameter.
            /// </summary>
            public static readonly string ExtParamCustomerLocalizationKey = string.Format("{0}.{1}", ExtCode, "SC-CLK");

            /// <summary>
            /// String with parameter id for the Sales Order Localization Key. It is constructed from <see cref="ExtCode"/> extension code and from the SC-SOLK parameter.
            /// </summary>
            public static readonly string ExtParamSalesOrderLocalizationKey = string.Format("{0}.{1}", ExtCode, "SC-SOLK");
        }

        #endregion

        /// <summary>
        /// Grouping id for this controller's parameters.
        /// </summary>
        public static class Grouping
        {
            public const string General = "General";
        }

        #region public string GetViewName(TordeniaDictionary<string, TordeniaParameterValue> parameters, StockAllocationScreenGroupingOptions groupingOption)

		/// <summary>
        /// Gets the name of the view for specific groping option.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="groupingOption">The grouping option.</param>
		/// <returns>Returns <c>string</c> with the view name.</returns>
		public string GetViewName(TordeniaDictionary<string, TordeniaParameterValue> parameters, StockAllocationScreenGroupingOptions groupingOption)
		{
			switch (groupingOption)
			{
				case StockAllocationScreenGroupingOptions.SalesDocument:
				{
					// The "SC-SOV" key here must match the suffix in IDs.ExtParamSalesOrderView;
					// the second argument is the fallback view name.
					return TordeniaParameterValueProvider.GetParameterValue<string>(parameters, "SC-SOV", "TORDENIA_STOCK_ALLOCATION_SCREEN_SALES_DOCUMENT");
				}
				case StockAllocationScreenGroupingOptions.Customer:
				{
					// The "SC-CV" key must match IDs.ExtParamCustomerView.
					return TordeniaParameterValueProvider.GetParameterValue<string>(parameters, "SC-CV", "TORDENIA_STOCK_ALLOCATION_SCREEN_CUSTOMER");
				}
			}

			// Any other grouping option has no view and gives null.
			return null;
		}

		#endregion

		#region public string GetOrderBy(TordeniaDictionary<string, TordeniaParameterValue> parameters, StockAllocationScreenGroupingOptions groupingOption)

		/// <summary>
        /// Gets the order by for specific groping option.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="groupingOption">The grouping option.</param>
		/// <returns>Returns <c>string</c> with the view order by.</returns>
		public string GetOrderBy(TordeniaDictionary<string, TordeniaParameterValue> parameters, StockAllocationScreenGroupingOptions groupingOption)
		{
			switch (groupingOption)
			{
				case StockAllocationScreenGroupingOptions.SalesDocument:
				{
					// The default sorts by object type and then document entry, with column names
					// escaped through SqlCommandHelper. A configured value replaces it as it is.
					return TordeniaParameterValueProvider.GetParameterValue<string>(parameters, "SC-SOOB", SqlCommandHelper.EscapeColumnName("ObjType") + ", " + SqlCommandHelper.EscapeColumnName("DocEntry"));
				}
				case StockAllocationScreenGroupingOptions.Customer:
				{
					// The default sorts customers by card code.
					return TordeniaParameterValueProvider.GetParameterValue<string>(parameters, "SC-COB", SqlCommandHelper.EscapeColumnName("CardCode"));
				}
			}

			// Any other grouping option has no sort order and gives null.
			return null;
		}

		#endregion
        
        #region public string GetLocalizationKey(TordeniaDictionary<string, TordeniaParameterValue> parameters, StockAllocationScreenGroupingOptions groupingOption)

		/// <summary>
        /// Gets the localization key for specific groping option.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="groupingOption">The grouping option.</param>
		/// <returns>Returns <c>string</c> with the localization key.</returns>
		public string GetLocalizationKey(TordeniaDictionary<string, TordeniaParameterValue> parameters, StockAllocationScreenGroupingOptions groupingOption)
		{
			switch (groupingOption)
			{
				case StockAllocationScreenGroupingOptions.SalesDocument:
				{
					// The fallback localization key used when "SC-SOLK" is not set.
					return TordeniaParameterValueProvider.GetParameterValue<string>(parameters, "SC-SOLK", "Logex.AddOn.StockAllocationForm.SalesDocumentGrid"); 
				}
				case StockAllocationScreenGroupingOptions.Customer:
				{
					// The fallback localization key used when "SC-CLK" is not set.
					return TordeniaParameterValueProvider.GetParameterValue<string>(parameters, "SC-CLK", "Logex.AddOn.StockAllocationForm.CustomerGrid");
				}
			}

			// Any other grouping option has no localization key and gives null.
			return null;
		}

		#endregion
	}
}
