namespace Fensanix.Sbo.Logex.Data.Devices
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using BusinessObjects;
    using DataObjects;

    /// <summary>
    /// Prints a report with its parameters. No printer is attached here: a print writes what would
    /// be printed (printer, report, copies, parameters) as a text file to OutputFolder.
    /// </summary>
    public class CrystalReportPrinter
    {
        /// <summary>
        /// The folder prints are written to; the LOGEX_PRINT_OUTPUT environment variable sets it,
        /// otherwise a "logex-print" folder in the temporary folder is used.
        /// </summary>
        public static string OutputFolder { get; set; } = Environment.GetEnvironmentVariable("LOGEX_PRINT_OUTPUT") ?? Path.Combine(Path.GetTempPath(), "logex-print");

        /// <summary>
        /// The connection the report reads its data through; not written to the output.
        /// </summary>
        public string ConnectionString { get; set; }

        public TordeniaReport Report { get; set; }

        public Collection<ReportParameter> Parameters { get; } = new Collection<ReportParameter>();

        public int NumberOfCopies { get; set; } = 1;

        /// <summary>
        /// Writes the print for printerName and returns the path of the file written.
        /// </summary>
        public string Print(string printerName)
        {
            if (Report == null)
            {
                throw new InvalidOperationException("No report to print.");
            }

            var text = new StringBuilder();
            text.AppendLine("Printer=" + printerName);
            text.AppendLine("Report=" + Report.InternalKey.ToString(CultureInfo.InvariantCulture));
            text.AppendLine("ReportName=" + Report.Name);
            text.AppendLine("ReportFile=" + Report.FileName);
            text.AppendLine("Copies=" + NumberOfCopies.ToString(CultureInfo.InvariantCulture));
            foreach (ReportParameter parameter in Parameters)
            {
                text.AppendLine("Parameter " + parameter.Name + "=" + Convert.ToString(parameter.Value, CultureInfo.InvariantCulture));
            }

            Directory.CreateDirectory(OutputFolder);
            string path = Path.Combine(OutputFolder, DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture) + "-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(path, text.ToString());
            return path;
        }
    }
}
