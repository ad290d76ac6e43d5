/*
 * Reads connection settings from a JSON file, hands them to TordeniaDbConnectionMgr.GI as an
 * SboConnectionString, and then opens the customization dialog with up to three positional ids.
 * The settings path comes from the --settings option if given, else from LOGEX_SETTINGS, else
 * connection.json. The connection source is set before the dialog opens.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Fensanix.Foundation.Data.Sbo;
using Newtonsoft.Json.Linq;

namespace Fensanix.Sbo.Logex.Gui.CustomizationManager.Start
{
    /// <summary>
    /// Reads the connection settings, points TordeniaDbConnectionMgr.GI at that company database and
    /// shows the customization manager. Usage: Start [--settings file] [workflowId [screenId [controlId]]]
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            string settings = Environment.GetEnvironmentVariable("LOGEX_SETTINGS") ?? "connection.json";
            int first = 0;
            // The option is honoured only as the first argument and only when a value follows it;
            // first then skips both, so "--settings x.json 7" reads x.json and passes "7" as the
            // workflow id.
            if (args.Length > 1 && args[0] == "--settings")
            {
                settings = args[1];
                first = 2;
            }
            // A missing file or invalid JSON throws here and stops start-up, since there is no
            // fallback.
            JObject json = JObject.Parse(File.ReadAllText(settings));
            string serverType = (string)json["ServerType"] ?? "HANADB";
            // Absent string keys stay null, while the others default to untrusted, pooled, 0 to 20
            // connections. A ServerType starting with MSSQL has those five letters replaced by
            // "Ds" and is parsed as an SboServerType name, so "MSSQL2016" becomes "Ds2016", and
            // Enum.Parse throws if no such member exists. Any other value, or none, selects Hana.
            TordeniaDbConnectionMgr.GI.SetConnectionSource(new SboConnectionString
            {
                Server = (string)json["Server"],
                CompanyDB = (string)json["CompanyDB"],
                DbUserName = (string)json["DbUserName"],
                DbPassword = (string)json["DbPassword"],
                UserName = (string)json["UserName"],
                Password = (string)json["Password"],
                UseTrusted = (bool?)json["UseTrusted"] ?? false,
                MinPoolSize = (int?)json["MinPoolSize"] ?? 0,
                MaxPoolSize = (int?)json["MaxPoolSize"] ?? 20,
                Pooling = (bool?)json["Pooling"] ?? true,
                ServerType = serverType.StartsWith("MSSQL") ? (SboServerType)Enum.Parse(typeof(SboServerType), "Ds" + serverType.Substring(5)) : SboServerType.Hana
            });
            // Windows always sets APPDATA, where the dialog keeps its settings file; Mono does not.
            if (Environment.GetEnvironmentVariable("APPDATA") == null)
            {
                Environment.SetEnvironmentVariable("APPDATA", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            }
            Application.EnableVisualStyles();
            // Ids not given on the command line arrive as null.
            StartCustomizationManager.ShowDialogForm(Arg(args, first), Arg(args, first + 1), Arg(args, first + 2));
        }

        /// <summary>
        /// Returns null instead of throwing when index is past the end, which makes every trailing
        /// id optional.
        /// </summary>
        private static string Arg(string[] args, int index)
        {
            return index < args.Length ? args[index] : null;
        }
    }
}
