/*
 * Records per-function call counters into a feedback module keyed by company database, then
 * persists them, and decides whether feedback collection is active for a company. A static list
 * remembers which company databases have already saved once in this process, so only the first
 * save per company carries the startup duration and later saves send "-1". GetFeedbackActivation
 * first reads company name and database over an SBO connection, then over a direct connection
 * checks the configuration and fills the data cache.
 */
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Feedback.Control;
using Fensanix.Foundation.Feedback.Model;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Implementation.Helpers;
using Fensanix.Sbo.Logex.Shared.Interfaces;
using System.Collections.Generic;

namespace Fensanix.Sbo.Logex.Shared.Implementation.Providers
{
	public class FeedbackProvider : ITordeniaFeedbackProvider
	{
		/// <summary>
		/// Static, so shared by all instances for the life of the process.
		/// </summary>
		private static List<string> CompanyFeedbackDataSent = new List<string>();

		public void SaveFeedbackDataToDatabase(ConnectionParams connectionParams, Dictionary<string, int> counters, string startupDurationSecondsString)
		{
			// Empty counters save nothing and leave the company unmarked, so a later save still
			// carries the startup duration.
			if (counters.Count == 0)
			{
				return;
			}
			if (CompanyFeedbackDataSent.Contains(connectionParams.CompanyDB))
			{
				// Example: first save for DB1 keeps "12"; the next save for DB1 sends "-1".
				startupDurationSecondsString = "-1";
			}
			else
			{
				CompanyFeedbackDataSent.Add(connectionParams.CompanyDB);
			}
			FeedbackModule feedbackModule = Controller.AddFeedbackModule("WMS_WEBAPI_COUNT_FC", "WMS Web Api - Called Function Counters", connectionParams.CompanyDB);
			foreach (KeyValuePair<string, int> counter in counters)
			{
				// Each counter becomes an entry with the Count operation.
				ModuleEntry e = new ModuleEntry(counter.Key, counter.Value, Operation.Count);
				feedbackModule.AddEntry(e);
			}
			ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams, delegate(TordeniaDbConnection conn)
			{
				// General data is put into memory before the feedback data is written.
				new TordeniaStartUpProvider(conn).SaveGeneralFeedbackDataIntoMemory(connectionParams.CompanyDB);
				new TordeniaFeedbackProvider(conn).SaveFeedbackDataToDatabase(startupDurationSecondsString, connectionParams.CompanyDB);
			});
		}

		public bool GetFeedbackActivation(ConnectionParams connectionParams)
		{
			bool sboCompanyConnected = false;
			string sboCompanyName = null;
			// Falls back to the requested database name when the SBO company is not connected.
			string sboCompanyDB = connectionParams.CompanyDB;
			ConnectionHelper.InvokeMethodWithSboConnection(connectionParams, delegate(TordeniaDbConnection conn)
			{
				SAPbobsCOM.Company company = ((SboConnection)conn).Company;
				sboCompanyConnected = company.Connected;
				if (sboCompanyConnected)
				{
					sboCompanyName = company.CompanyName;
					sboCompanyDB = company.CompanyDB;
				}
			});
			return ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams, delegate(TordeniaDbConnection conn)
			{
				TordeniaFeedbackConfiguration firstBO = new TordeniaFeedbackConfigurationProvider(conn).GetFirstBO();
				// When the program is off, the cache is not filled and false is returned.
				if (!firstBO.UsabilityImprovementProgram)
				{
					return false;
				}
				new TordeniaFeedbackProvider(conn).FillDataCache(forceUpload: false, "TORDENIA_WMS_WEBAPI", "Fensanix WMS WEB Api", sboCompanyConnected, sboCompanyName, sboCompanyDB);
				return true;
			});
		}
	}
}
