using System;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Feedback.Control;
using Fensanix.Foundation.Feedback.Model;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Keeps the usage feedback that the feedback modules collect in memory: the totals per
    /// company, module and entry are stored in TORDENIA_FEDB, where they wait for the upload.
    /// </summary>
    public class TordeniaFeedbackProvider : SboProvider
    {
        public TordeniaFeedbackProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// Stores the current totals of every feedback module of the company, with the start-up
        /// duration (as given; "-1" when it is not known).
        /// </summary>
        public void SaveFeedbackDataToDatabase(string startupDurationSeconds, string companyDb)
        {
            foreach (FeedbackModule module in Controller.GetFeedbackModules(companyDb))
            {
                foreach (ModuleEntry entry in module.Entries)
                {
                    int updated = ProviderCommands.Execute(Connection, "UPDATE \"TORDENIA_FEDB\" SET \"ModuleName\" = @p3, \"Value\" = @p4, \"StartupDuration\" = @p5, \"UpdateDate\" = @p6"
                        + " WHERE \"CompanyDB\" = @p0 AND \"ModuleCode\" = @p1 AND \"EntryName\" = @p2",
                        companyDb, module.Code, entry.Name, module.Name, entry.Value, startupDurationSeconds, DateTime.Now);
                    if (updated == 0)
                    {
                        ProviderCommands.Execute(Connection, "INSERT INTO \"TORDENIA_FEDB\" (\"CompanyDB\", \"ModuleCode\", \"EntryName\", \"ModuleName\", \"Value\", \"StartupDuration\", \"UpdateDate\")"
                            + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                            companyDb, module.Code, entry.Name, module.Name, entry.Value, startupDurationSeconds, DateTime.Now);
                    }
                }
            }
        }

        /// <summary>
        /// Registers the application for the company in the collected feedback, with whether the
        /// ERP company was connected; with <paramref name="forceUpload"/> the company's feedback is
        /// stored at once.
        /// </summary>
        public void FillDataCache(bool forceUpload, string applicationCode, string applicationName, bool sboCompanyConnected, string sboCompanyName, string sboCompanyDb)
        {
            FeedbackModule module = Controller.AddFeedbackModule(applicationCode, applicationName, sboCompanyDb);
            module.AddEntry(new ModuleEntry(sboCompanyConnected ? "CompanyConnected" : "CompanyNotConnected", 1, Operation.Count));
            if (forceUpload)
            {
                SaveFeedbackDataToDatabase("-1", sboCompanyDb);
            }
        }
    }
}
