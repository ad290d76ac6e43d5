/*
 * Issues new logistic unit identifiers and prints logistic unit labels through Crystal Reports.
 * Each public call runs its work inside a connection that ConnectionHelper opens from the supplied
 * connection parameters. Generating an identifier pairs a numeric ID with its SSCC string from
 * TordeniaLogisticUnitIDProvider. Printing loads the report by key and builds a
 * CrystalReportPrinter that carries the connection string and a single LUID parameter. It then
 * sends the job to the Windows printer looked up from the printer code.
 */
using System.Collections.ObjectModel;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.Devices;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Implementation.Helpers;
using Fensanix.Sbo.Logex.Shared.Interfaces;

namespace Fensanix.Sbo.Logex.Shared.Implementation.Providers
{
    public class LogisticUnitIDProvider : ITordeniaLogisticUnitIDProvider
    {
        public GenerateNewLogisticUnitSSCCResult GenerateNewLogisticUnitSSCC(ConnectionParams connectionParams)
        {
            return new GenerateNewLogisticUnitSSCCResult()
                {
                    LogisticUnitID =
                     ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams,
                             conn =>
                                 {
                                     string SSCC;
                                     // The first argument is passed as null. The SSCC comes back
                                     // through the out variable and the return value is the
                                     // numeric ID; both are copied into the LogisticUnitID that
                                     // the result carries.
                                     int Id = new TordeniaLogisticUnitIDProvider(conn).GenerateNewLogisticUnitSSCC(null,
                                                                                                              out SSCC);
                                     return new LogisticUnitID
                                                {
                                                    ID = Id,
                                                    SSCC = SSCC
                                                };
                                 })
                };
        }

        public void PrintLUID(ConnectionParams connectionParams, PrintLUIDParams printLUIDParams)
        {
            ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams, delegate(TordeniaDbConnection conn)
                {
                    // The report lookup, the parameter setup and the printer lookup below all
                    // share the one connection handed to this delegate.
                    CrystalReportPrinter crystalReportPrinter = GetCrystalReportPrinter(conn,
                                                                                        printLUIDParams.ReportKey,
                                                                                        printLUIDParams.LUID,
                                                                                        printLUIDParams.
                                                                                            NumberOfCopies);

                    // PrinterCode is only a key here; the print target is the WindowsPrinterName
                    // of the loaded printer object.
                    TordeniaOsePrinter osePrinter = new TordeniaOsePrinterProvider(conn).GetBO(printLUIDParams.PrinterCode);
                    crystalReportPrinter.Print(osePrinter.WindowsPrinterName);
                });
        }
        //! Gets a report based on a report key from a previously
        //! initialized connection.
        private static Sbo.Logex.Data.BusinessObjects.TordeniaReport GetReportByKey(TordeniaDbConnection conn, int reportKey)
        {
            return new TordeniaReportProvider(conn).GetBO(reportKey);
        }
        //! Gets a CrystalReportPrinter object based on the report key
        //! and the logistical unit identifier
        private static CrystalReportPrinter GetCrystalReportPrinter(TordeniaDbConnection conn, int reportKey, int luid,
                                                                    int numberOfCopies)
        {
            CrystalReportPrinter crystalReportPrinter = new CrystalReportPrinter
                {
                    ConnectionString = conn.ConnectionStringObject.ToString(true, false),
                    Report = GetReportByKey(conn, reportKey)
                };
            Collection<Sbo.Logex.Data.DataObjects.ReportParameter> parameters = crystalReportPrinter.Parameters;
            // The report parameter name depends on the server type: HANA gets P_LUID and every
            // other server type gets @luid. The same LUID value is passed either way.
            if (conn.ConnectionStringObject.ServerType == Foundation.Data.Sbo.SboServerType.HANA)
            {
                parameters.Add(new Sbo.Logex.Data.DataObjects.ReportParameter("P_LUID", luid));
            }
            else
            {
                parameters.Add(new Sbo.Logex.Data.DataObjects.ReportParameter("@luid", luid));
            }
            // The copy count is passed through as given; this method does no range check on it.
            crystalReportPrinter.NumberOfCopies = numberOfCopies;
            return crystalReportPrinter;            
        }
    }
}
