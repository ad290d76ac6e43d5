#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;

using Fensanix.Foundation;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Convertors;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.GS1;
using Fensanix.Foundation.Utilities;

using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.DataObjects.SupplyBulk;
using Fensanix.Sbo.Logex.Data.DataObjects.SupplyReservation;
using Fensanix.Sbo.Logex.Data.DataObjects.WarehouseTransfer;
using Fensanix.Sbo.Logex.Data.Generators.BatchNumberGenerators;
using Fensanix.Sbo.Logex.Data.Generators.BestBeforeDateGenerators;
using Fensanix.Sbo.Logex.Data.Generators.OpenDocumentsScreenController;

using OpenDocumentsScreenDocumentType = Fensanix.Sbo.Logex.Data.Generators.OpenDocumentsScreenController
                                               .OpenDocumentsScreenDocumentType;
#endregion

namespace Fensanix.Sbo.Logex.Data.Providers
{
  #region Class(es)

  /// <summary>
  /// Fensanix AddOn
  /// SAP Business One .NET API5 TORDENIA_DTA_LOG 0.1 - Provider base class for the General data object
  /// </summary>
  public class TordeniaGeneralProviderBase : SboProvider
  {
    /// <summary>
    /// This is the logger for the class and his derived classes.
    /// </summary>
    private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Stores the full class name of the production batch number generator for the current tenant connection.
    /// The variable is locked on TordeniaGeneralProviderBase before initialization.
    /// Properties of type members are initialize befor the constructor call. This variable is static,
    /// as is the expectation that this is not changing during the whole runtime of the add-on,
    /// it is static between tenant connections. Every tenant connection uses the very same property
    /// to define the extension which shall do the generating and only one addon per tenant should be
    /// connectedtowards SBO.
    /// </summary>
    private static string s_generateBatchNumberForProductionTypeName = null;

    /// <summary>
    /// Stores the full class name of the production best before date generator for the current tenant connection.
    /// The variable is locked on TordeniaGeneralProviderBase before initialization.
    /// Properties of type members are initialize befor the constructor call. This variable is static,
    /// as is the expectation that this is not changing during the whole runtime of the add-on,
    /// it is static between tenant connections. Every tenant connection uses the very same property
    /// to define the extension which shall do the generating and only one addon per tenant should be
    /// connectedtowards SBO.
    /// </summary>
    private static string s_generateBestBeforeDateForProductionTypeName = null;

    /// <summary>
    /// Stores the full class name of the reception best before date generator for the current tenant connection.
    /// The variable is locked on TordeniaGeneralProviderBase before initialization.
    /// Properties of type members are initialize befor the constructor call. This variable is static,
    /// as is the expectation that this is not changing during the whole runtime of the add-on,
    /// it is static between tenant connections. Every tenant connection uses the very same property
    /// to define the extension which shall do the generating and only one addon per tenant should be
    /// connectedtowards SBO.
    /// </summary>
    private static string s_generateBestBeforeDateForReceptionTypeName = null;

    /// <summary>
    /// Full type name of the open-documents screen controller, read once from property ODOCTRL and
    /// shared by all tenant connections, like the generator type names above. It stays null while
    /// no extension is configured, so the lookup is repeated on every call until one is found.
    /// </summary>
    private static string s_openDocumentScreenController = null;

    /// <summary>
    /// Default constructor, the connection is set from this file also but later. The Connection property is
    /// overriden so instead of returning something it creates a new tenant connection.
    /// </summary>
    public TordeniaGeneralProviderBase()
    {
    }

    /// <summary>
    /// Constructor with connection. Connection is stored to SboProvider.Connection field.
    /// </summary>
    /// <param name="conn">Database connection</param>
    public TordeniaGeneralProviderBase(TordeniaDbConnection conn)
    {
      Connection = conn;
    }

    #region Exposed methods

    /// <summary>
    /// This method will generate the batch number and best before date and make it available to Fensanix.
    /// </summary>
    /// <param name="productionOrderDocEntry">The production order docentry</param>
    /// <returns>
    /// A dictionary containing the generated batch number, best before date, the userrights to change these
    /// and the flag generateBBDOnEveryReceipt
    /// </returns>
    public TordeniaDictionary<string, GeneratedBatchAndBestBeforeDateInfo>
    GetBatchAndBestBeforeDateForProductionInDictionary(int productionOrderDocEntry)
    {
      // A single info object for the produced item. Its Has* flags are widened by any component
      // that is batch managed, so the item is treated as batch managed if either it or a component
      // is.
      var generatedDates = new GeneratedBatchAndBestBeforeDateInfo();
      TordeniaDictionary<string, GeneratedBatchAndBestBeforeDateInfo> datesPerBatch =
        new TordeniaDictionary<string, GeneratedBatchAndBestBeforeDateInfo>();

      bool isUserAllowedToChange      = false;
      bool isUserAllowedToChange2     = false;
      bool isUserAllowedToChangeDate  = false;
      bool saveBatchNumberOnProOrder  = false;
      bool saveBatchNumber2OnProOrder = false;
      bool saveBBDOnProOrder          = false;
      bool generateBBDOnEveryRcp      = false;

      generatedDates.BatchNumber  = null;
      generatedDates.BatchNumber2 = null;
      generatedDates.BestBeforeDate = null;
      string queryGetProdOrderInfo =
        SboCommands.GetQueryGetProdOrderInfoForGenerators(productionOrderDocEntry, Connection.DbCultureInfo,
                                                          Connection.DbTool);
      using (ISboRecordset rstInfo = SboRecordsetHelperCommon.RunQuery(s_log, queryGetProdOrderInfo, Connection))
      {
        if (rstInfo.RecordCount > 0)
        {
          string type = rstInfo.GetTypedValue<string>("Type");
          bool isDisassembly = (type == "D");
          TordeniaItemAllConnectionsProvider itemProvider = new TordeniaItemAllConnectionsProvider(Connection);
          if (!isDisassembly)
          {
            string itemCode = rstInfo.GetTypedValue<string>("ItemCode");
            TordeniaItemInfo itemInfo = itemProvider.GetCachedItemInfo(itemCode);
            generatedDates.HasBatchNumber = itemInfo.HasBatchnumber;
            generatedDates.HasBatchNumber2 = itemInfo.HasSecondBatchNumber;
            generatedDates.HasBestBeforeDate = itemInfo.HasBestBeforeDate;

            // The produced item is entered first. Component codes that equal it are skipped by the
            // ContainsKey check below, so the key is never added twice.
            datesPerBatch.Add(itemCode, generatedDates);

            Collection<String> itemCodes = new Collection<string>();
            while (!rstInfo.EoF)
            {
              // Only rows with negative planned quantity are collected. These component lines are
              // treated as outputs of the order, and rows with positive quantity are consumed
              // inputs.
              if (rstInfo.GetTypedValue<double>("PlannedQty") < 0)
              {
                string itemCodeWor1 = rstInfo.GetTypedValue<string>("WOR1_ItemCode");
                if (!itemCodes.Contains(itemCodeWor1))
                {
                  itemCodes.Add(itemCodeWor1);
                }
              }
              rstInfo.MoveNext();
            }
            // Rewind the recordset, because the header fields (U_TORDENIA_*, RDR1_*) are read from
            // the first row further down.
            rstInfo.MoveFirst();

            TordeniaDictionary<string, TordeniaItemInfo> wor1Items = itemProvider.GetCachedItemInfoInDictionary(itemCodes);
            foreach (var itemCodeWor1 in wor1Items.Keys)
            {
              if (!datesPerBatch.ContainsKey(itemCodeWor1))
              {
                GeneratedBatchAndBestBeforeDateInfo generatedDatesWor1 = new GeneratedBatchAndBestBeforeDateInfo();
                generatedDatesWor1.BatchNumber = null;
                generatedDatesWor1.BatchNumber2 = null;
                generatedDatesWor1.BestBeforeDate = null;
                TordeniaItemInfo itemInfoWor1 = wor1Items[itemCodeWor1];
                if (itemInfoWor1.HasBatchnumber)
                {
                  generatedDates.HasBatchNumber = itemInfoWor1.HasBatchnumber;
                }
                if (itemInfoWor1.HasSecondBatchNumber)
                {
                  generatedDates.HasBatchNumber2 = itemInfoWor1.HasSecondBatchNumber;
                }
                if (itemInfoWor1.HasBestBeforeDate)
                {
                  generatedDates.HasBestBeforeDate = itemInfoWor1.HasBestBeforeDate;
                }
                if (itemInfoWor1.HasBatchnumber)
                {
                  generatedDatesWor1.HasBatchNumber = itemInfo.HasBatchnumber;
                  generatedDatesWor1.BatchNumber = GenerateBatchNumberForProduction(productionOrderDocEntry,
                                                                                    out isUserAllowedToChange);
                }
                if (itemInfoWor1.HasSecondBatchNumber)
                {
                  generatedDatesWor1.HasBatchNumber2 = itemInfo.HasSecondBatchNumber;
                  generatedDatesWor1.BatchNumber2 = GenerateBatchNumber2ForProduction(productionOrderDocEntry,
                                                                                      out isUserAllowedToChange2);
                }
                if (itemInfoWor1.HasBestBeforeDate)
                {
                  generatedDatesWor1.HasBestBeforeDate = itemInfo.HasBestBeforeDate;
                  // At this point generateBBDOnEveryRcp is still false, because the parameters are
                  // read only later in this method. The flags copied just below are likewise the
                  // initial values unless a generator call has set them.
                  DateTime? bb = GenerateBestBeforeDateForDisassembly(productionOrderDocEntry, itemCode,
                                                                      out isUserAllowedToChangeDate);
                  if (!generatedDatesWor1.BestBeforeDate.HasValue || generateBBDOnEveryRcp)
                  {
                    generatedDatesWor1.BestBeforeDate = bb;
                  }
                }
                generatedDatesWor1.IsUserAllowedToChangeBatchNumber = isUserAllowedToChange;
                generatedDatesWor1.IsUserAllowedToChangeBatchNumber2 = isUserAllowedToChange2;
                generatedDatesWor1.IsUserAllowedToChangeBestBeforeDate = isUserAllowedToChangeDate;
                generatedDatesWor1.GenerateBBDOnEveryReceipt = generateBBDOnEveryRcp;
                generatedDatesWor1.SaveBatchNumberOnProductionOrder = saveBatchNumberOnProOrder;
                generatedDatesWor1.SaveBatchNumber2OnProductionOrder = saveBatchNumber2OnProOrder;
                generatedDatesWor1.SaveBestBeforeDateOnProductionOrder = saveBBDOnProOrder;

                // Each component keeps its own info object with the values generated for it.
                datesPerBatch.Add(itemCodeWor1, generatedDatesWor1);
              }
            }
          }
          else
          {
            // Disassembly orders return the per-item result straight away and skip all of the
            // header and receipt handling below.
            return GetBatchAndBestBeforeDateForDisassembly(productionOrderDocEntry);
          }

          if (generatedDates.HasBatchNumber)
          {
            // A batch number already stored on the order comes first; the sales order line value
            // (RDR1_) is used only when that is empty.
            generatedDates.BatchNumber = rstInfo.GetTypedValue<string>("U_TORDENIA_BTCH");
            if (string.IsNullOrEmpty(generatedDates.BatchNumber))
            {
              generatedDates.BatchNumber = rstInfo.GetTypedValue<string>("RDR1_U_TORDENIA_BATC");
            }
          }
          if (generatedDates.HasBatchNumber2)
          {
            generatedDates.BatchNumber2 = rstInfo.GetTypedValue<string>("U_TORDENIA_BTC2");
            if (string.IsNullOrEmpty(generatedDates.BatchNumber2))
            {
              generatedDates.BatchNumber2 = rstInfo.GetTypedValue<string>("RDR1_U_TORDENIA_BAT2");
            }
          }
          if (generatedDates.HasBestBeforeDate)
          {
            generatedDates.BestBeforeDate = rstInfo.GetTypedValue<DateTime?>("U_TORDENIA_BBDT") ??
                                            SystemDateTimeConvertor.ObjectToDateTimeOrNull(rstInfo["RDR1_U_TORDENIA_BBDT"],
                                                                                             true);
          }

          bool isUserAllowedToChangeDuringProduction;
          bool isUserAllowedToChange2DuringProduction;
          bool isUserAllowedToChangeDateDuringProduction;
          // Parameters are read after the stored values, so the "during production" flags can take
          // the change rights back once receipts exist.
          GetParametersForGenerateBatchNumberForProduction(out isUserAllowedToChange,
                                                           out isUserAllowedToChangeDuringProduction,
                                                           out saveBatchNumberOnProOrder);
          GetParametersForGenerateBatchNumber2ForProduction(out isUserAllowedToChange2,
                                                            out isUserAllowedToChange2DuringProduction,
                                                            out saveBatchNumber2OnProOrder);
          GetParametersForGenerateBBDForProduction(out isUserAllowedToChangeDate,
                                                   out isUserAllowedToChangeDateDuringProduction,
                                                   out saveBBDOnProOrder, out generateBBDOnEveryRcp);


          string queryGetProductionReceipts =
            SboCommands.GetQueryGetProductionReceiptsForProductionOrder(productionOrderDocEntry,
                                                                        Connection.DbCultureInfo);
          using (ISboRecordset rst = SboRecordsetHelperCommon.RunQuery(s_log, queryGetProductionReceipts, Connection))
          {
            // Without receipts, the generator always runs, but its value is used only when nothing
            // was stored. The rights it returns through out replace the ones read from the
            // parameters.
            if (rst.RecordCount == 0)
            {
              // There are no receipts on this ProductionOrder.
              // In these cases we generate the batch number since we don't want the generator to be
              // run everytime you select a receipt.
              string batchNumberTemp;
              if (generatedDates.HasBatchNumber)
              {
                batchNumberTemp = GenerateBatchNumberForProduction(productionOrderDocEntry,
                                                                   out isUserAllowedToChange);
                if (string.IsNullOrEmpty(generatedDates.BatchNumber))
                {
                  generatedDates.BatchNumber = batchNumberTemp;
                }
              }
              string batchNumber2Temp;
              if (generatedDates.HasBatchNumber2)
              {
                batchNumber2Temp = GenerateBatchNumber2ForProduction(productionOrderDocEntry,
                                                                     out isUserAllowedToChange2);
                if (string.IsNullOrEmpty(generatedDates.BatchNumber2))
                {
                  generatedDates.BatchNumber2 = batchNumber2Temp;
                }
              }
              if (generatedDates.HasBestBeforeDate)
              {
                DateTime? bbd = GenerateBestBeforeDateForProduction(productionOrderDocEntry,
                                                                    out isUserAllowedToChangeDate);
                if (!generatedDates.BestBeforeDate.HasValue || generateBBDOnEveryRcp)
                {
                  generatedDates.BestBeforeDate = bbd;
                }
              }
            }
            else
            {
              // There are receipts therefore we get the latest values of the BatchNumber fields.
              if (generatedDates.HasBatchNumber)
              {
                if (string.IsNullOrEmpty(generatedDates.BatchNumber))
                {
                  // With receipts, an empty stored value is taken from the first row the receipts
                  // query returns, and the generator is not called again.
                  generatedDates.BatchNumber = rst.GetTypedValue<string>("BatchNumber");
                }
                if (!isUserAllowedToChangeDuringProduction)
                {
                  isUserAllowedToChange = false;
                }
              }
              if (generatedDates.HasBatchNumber2)
              {
                if (string.IsNullOrEmpty(generatedDates.BatchNumber2))
                {
                  generatedDates.BatchNumber2 = rst.GetTypedValue<string>("InternalBatchNumber");
                }
                if (!isUserAllowedToChange2DuringProduction)
                {
                  isUserAllowedToChange2 = false;
                }
              }
              if (generatedDates.HasBestBeforeDate)
              {
                // With the generate-on-every-receipt flag set, each call regenerates the date,
                // even when one is already stored or was received earlier.
                if (generateBBDOnEveryRcp)
                {
                  generatedDates.BestBeforeDate = GenerateBestBeforeDateForProduction(productionOrderDocEntry,
                                                                                      out isUserAllowedToChangeDate);
                }
                else
                {
                  if (!generatedDates.BestBeforeDate.HasValue)
                  {
                    generatedDates.BestBeforeDate = rst.GetTypedValue<DateTime?>("BestBeforeDate");
                  }
                }
                if (!isUserAllowedToChangeDateDuringProduction)
                {
                  isUserAllowedToChangeDate = false;
                }
              }
            }
          }
        }
      }
      generatedDates.IsUserAllowedToChangeBatchNumber = isUserAllowedToChange;
      generatedDates.IsUserAllowedToChangeBatchNumber2 = isUserAllowedToChange2;
      generatedDates.IsUserAllowedToChangeBestBeforeDate = isUserAllowedToChangeDate;
      generatedDates.GenerateBBDOnEveryReceipt = generateBBDOnEveryRcp;
      generatedDates.SaveBatchNumberOnProductionOrder = saveBatchNumberOnProOrder;
      generatedDates.SaveBatchNumber2OnProductionOrder = saveBatchNumber2OnProOrder;
      generatedDates.SaveBestBeforeDateOnProductionOrder = saveBBDOnProOrder;

      // Batch numbers are upper-cased using the current culture, and this is done after generation
      // so both stored and generated values are normalised.
      if (!string.IsNullOrEmpty(generatedDates.BatchNumber))
      {
        generatedDates.BatchNumber = generatedDates.BatchNumber.ToUpper();
      }
      if (!string.IsNullOrEmpty(generatedDates.BatchNumber2))
      {
        generatedDates.BatchNumber2 = generatedDates.BatchNumber2.ToUpper();
      }
      // When no date could be found or generated, it falls back to the current local time, so the
      // result never holds a null best before date.
      if (!generatedDates.BestBeforeDate.HasValue)
      {
        generatedDates.BestBeforeDate = DateTime.Now;
      }

      return datesPerBatch;
    }

    /// <summary>
    /// This method will generate the batch number and best before date and make it available to Fensanix.
    /// </summary>
    /// <param name="productionOrderDocEntry">The production order docentry</param>
    /// <returns>
    /// An object containing the generated batch number, best before date, the userrights to change these
    /// and the flag generateBBDOnEveryReceipt
    /// </returns>
    public GeneratedBatchAndBestBeforeDateInfo
      GetBatchAndBestBeforeDateForProduction(int productionOrderDocEntry)
    {
      var generatedDates = new GeneratedBatchAndBestBeforeDateInfo();

      bool isUserAllowedToChange      = false;
      bool isUserAllowedToChange2     = false;
      bool isUserAllowedToChangeDate  = false;
      bool saveBatchNumberOnProOrder  = false;
      bool saveBatchNumber2OnProOrder = false;
      bool saveBBDOnProOrder          = false;
      bool generateBBDOnEveryRcp      = false;

      generatedDates.BatchNumber  = null;
      generatedDates.BatchNumber2 = null;
      generatedDates.BestBeforeDate = null;
      string queryGetProdOrderInfo =
        SboCommands.GetQueryGetProdOrderInfoForGenerators(productionOrderDocEntry, Connection.DbCultureInfo,
                                                          Connection.DbTool);
      using (ISboRecordset rstInfo = SboRecordsetHelperCommon.RunQuery(s_log, queryGetProdOrderInfo, Connection))
      {
        if (rstInfo.RecordCount > 0)
        {
          string type = rstInfo.GetTypedValue<string>("Type");
          bool isDisassembly = (type == "D");
          TordeniaItemAllConnectionsProvider itemProvider = new TordeniaItemAllConnectionsProvider(Connection);
          if (!isDisassembly)
          {
            string itemCode = rstInfo.GetTypedValue<string>("ItemCode");
            TordeniaItemInfo itemInfo = itemProvider.GetCachedItemInfo(itemCode);
            generatedDates.HasBatchNumber = itemInfo.HasBatchnumber;
            generatedDates.HasBatchNumber2 = itemInfo.HasSecondBatchNumber;
            generatedDates.HasBestBeforeDate = itemInfo.HasBestBeforeDate;
            Collection<String> itemCodes = new Collection<string>();
            while (!rstInfo.EoF)
            {
              if (rstInfo.GetTypedValue<double>("PlannedQty") < 0)
              {
                string itemCodeWor1 = rstInfo.GetTypedValue<string>("WOR1_ItemCode");
                if (!itemCodes.Contains(itemCodeWor1))
                {
                  itemCodes.Add(itemCodeWor1);
                }
              }
              rstInfo.MoveNext();
            }
            rstInfo.MoveFirst();

            TordeniaDictionary<string, TordeniaItemInfo> wor1Items = itemProvider.GetCachedItemInfoInDictionary(itemCodes);
            foreach (var itemCodeWor1 in wor1Items.Keys)
            {
              TordeniaItemInfo itemInfoWor1 = wor1Items[itemCodeWor1];
              if (itemInfoWor1.HasBatchnumber)
              {
                generatedDates.HasBatchNumber = itemInfoWor1.HasBatchnumber;
              }
              if (itemInfoWor1.HasSecondBatchNumber)
              {
                generatedDates.HasBatchNumber2 = itemInfoWor1.HasSecondBatchNumber;
              }
              if (itemInfoWor1.HasBestBeforeDate)
              {
                generatedDates.HasBestBeforeDate = itemInfoWor1.HasBestBeforeDate;
              }
            }
          }
          else
          {
            // In a disassembly every component row counts, whatever the sign of its quantity,
            // because each row yields an item that needs its flags merged.
            Collection<String> itemCodes = new Collection<string>();
            while (!rstInfo.EoF)
            {
              string itemCodeWor1 = rstInfo.GetTypedValue<string>("WOR1_ItemCode");
              if (!itemCodes.Contains(itemCodeWor1))
              {
                itemCodes.Add(itemCodeWor1);
              }
              rstInfo.MoveNext();
            }
            rstInfo.MoveFirst();

            TordeniaDictionary<string, TordeniaItemInfo> wor1Items = itemProvider.GetCachedItemInfoInDictionary(itemCodes);
            foreach (var itemCodeWor1 in wor1Items.Keys)
            {
              TordeniaItemInfo itemInfoWor1 = wor1Items[itemCodeWor1];
              if (itemInfoWor1.HasBatchnumber)
              {
                generatedDates.HasBatchNumber = itemInfoWor1.HasBatchnumber;
              }
              if (itemInfoWor1.HasSecondBatchNumber)
              {
                generatedDates.HasBatchNumber2 = itemInfoWor1.HasSecondBatchNumber;
              }
              if (itemInfoWor1.HasBestBeforeDate)
              {
                generatedDates.HasBestBeforeDate = itemInfoWor1.HasBestBeforeDate;
              }
            }
          }

          if (generatedDates.HasBatchNumber)
          {
            generatedDates.BatchNumber = rstInfo.GetTypedValue<string>("U_TORDENIA_BTCH");
            if (string.IsNullOrEmpty(generatedDates.BatchNumber))
            {
              generatedDates.BatchNumber = rstInfo.GetTypedValue<string>("RDR1_U_TORDENIA_BATC");
            }
          }
          if (generatedDates.HasBatchNumber2)
          {
            generatedDates.BatchNumber2 = rstInfo.GetTypedValue<string>("U_TORDENIA_BTC2");
            if (string.IsNullOrEmpty(generatedDates.BatchNumber2))
            {
              generatedDates.BatchNumber2 = rstInfo.GetTypedValue<string>("RDR1_U_TORDENIA_BAT2");
            }
          }
          if (generatedDates.HasBestBeforeDate)
          {
            generatedDates.BestBeforeDate = rstInfo.GetTypedValue<DateTime?>("U_TORDENIA_BBDT") ??
                                            SystemDateTimeConvertor.ObjectToDateTimeOrNull(rstInfo["RDR1_U_TORDENIA_BBDT"],
                                                                                             true);
          }

          bool isUserAllowedToChangeDuringProduction;
          bool isUserAllowedToChange2DuringProduction;
          bool isUserAllowedToChangeDateDuringProduction;
          GetParametersForGenerateBatchNumberForProduction(out isUserAllowedToChange,
                                                           out isUserAllowedToChangeDuringProduction,
                                                           out saveBatchNumberOnProOrder);
          GetParametersForGenerateBatchNumber2ForProduction(out isUserAllowedToChange2,
                                                            out isUserAllowedToChange2DuringProduction,
                                                            out saveBatchNumber2OnProOrder);
          GetParametersForGenerateBBDForProduction(out isUserAllowedToChangeDate,
                                                   out isUserAllowedToChangeDateDuringProduction,
                                                   out saveBBDOnProOrder, out generateBBDOnEveryRcp);


          string queryGetProductionReceipts =
            SboCommands.GetQueryGetProductionReceiptsForProductionOrder(productionOrderDocEntry,
                                                                        Connection.DbCultureInfo);
          using (ISboRecordset rst = SboRecordsetHelperCommon.RunQuery(s_log, queryGetProductionReceipts, Connection))
          {
            if (rst.RecordCount == 0)
            {
              // There are no receipts on this ProductionOrder.
              // In these cases we generate the batch number since we don't want the generator to be
              // run everytime you select a receipt.
              string batchNumberTemp;
              if (generatedDates.HasBatchNumber)
              {
                batchNumberTemp = GenerateBatchNumberForProduction(productionOrderDocEntry,
                                                                   out isUserAllowedToChange);
                if (string.IsNullOrEmpty(generatedDates.BatchNumber))
                {
                  generatedDates.BatchNumber = batchNumberTemp;
                }
              }
              string batchNumber2Temp;
              if (generatedDates.HasBatchNumber2)
              {
                batchNumber2Temp = GenerateBatchNumber2ForProduction(productionOrderDocEntry,
                                                                     out isUserAllowedToChange2);
                if (string.IsNullOrEmpty(generatedDates.BatchNumber2))
                {
                  generatedDates.BatchNumber2 = batchNumber2Temp;
                }
              }
              if (generatedDates.HasBestBeforeDate)
              {
                DateTime? bbd = GenerateBestBeforeDateForProduction(productionOrderDocEntry,
                                                                    out isUserAllowedToChangeDate);
                if (!generatedDates.BestBeforeDate.HasValue || generateBBDOnEveryRcp)
                {
                  generatedDates.BestBeforeDate = bbd;
                }
              }
            }
            else
            {
              // There are receipts therefore we get the latest values of the BatchNumber fields.
              if (generatedDates.HasBatchNumber)
              {
                if (string.IsNullOrEmpty(generatedDates.BatchNumber))
                {
                  generatedDates.BatchNumber = rst.GetTypedValue<string>("BatchNumber");
                }
                if (!isUserAllowedToChangeDuringProduction)
                {
                  isUserAllowedToChange = false;
                }
              }
              if (generatedDates.HasBatchNumber2)
              {
                if (string.IsNullOrEmpty(generatedDates.BatchNumber2))
                {
                  generatedDates.BatchNumber2 = rst.GetTypedValue<string>("InternalBatchNumber");
                }
                if (!isUserAllowedToChange2DuringProduction)
                {
                  isUserAllowedToChange2 = false;
                }
              }
              if (generatedDates.HasBestBeforeDate)
              {
                if (generateBBDOnEveryRcp)
                {
                  generatedDates.BestBeforeDate = GenerateBestBeforeDateForProduction(productionOrderDocEntry,
                                                                                      out isUserAllowedToChangeDate);
                }
                else
                {
                  if (!generatedDates.BestBeforeDate.HasValue)
                  {
                    generatedDates.BestBeforeDate = rst.GetTypedValue<DateTime?>("BestBeforeDate");
                  }
                }
                if (!isUserAllowedToChangeDateDuringProduction)
                {
                  isUserAllowedToChangeDate = false;
                }
              }
            }
          }
        }
      }
      generatedDates.IsUserAllowedToChangeBatchNumber = isUserAllowedToChange;
      generatedDates.IsUserAllowedToChangeBatchNumber2 = isUserAllowedToChange2;
      generatedDates.IsUserAllowedToChangeBestBeforeDate = isUserAllowedToChangeDate;
      generatedDates.GenerateBBDOnEveryReceipt = generateBBDOnEveryRcp;
      generatedDates.SaveBatchNumberOnProductionOrder = saveBatchNumberOnProOrder;
      generatedDates.SaveBatchNumber2OnProductionOrder = saveBatchNumber2OnProOrder;
      generatedDates.SaveBestBeforeDateOnProductionOrder = saveBBDOnProOrder;

      if (!string.IsNullOrEmpty(generatedDates.BatchNumber))
      {
        generatedDates.BatchNumber = generatedDates.BatchNumber.ToUpper();
      }
      if (!string.IsNullOrEmpty(generatedDates.BatchNumber2))
      {
        generatedDates.BatchNumber2 = generatedDates.BatchNumber2.ToUpper();
      }
      if (!generatedDates.BestBeforeDate.HasValue)
      {
        generatedDates.BestBeforeDate = DateTime.Now;
      }

      return generatedDates;
    }

    /// <summary>
    /// This method will generate the batch number and best before date and make it available to Fensanix.
    ///</summary>
    /// <param name="productionOrderDocEntry">The production order docentry</param>
    /// <returns>
    /// A dictionary containing the generated batch number, best before date, the userrights to change these
    /// and the flag generateBBDOnEveryReceipt
    /// </returns>
    public TordeniaDictionary<string, GeneratedBatchAndBestBeforeDateInfo>
    GetBatchAndBestBeforeDateForDisassembly(int productionOrderDocEntry)
    {
      var generatedDates = new GeneratedBatchAndBestBeforeDateInfo();
      TordeniaDictionary<string, GeneratedBatchAndBestBeforeDateInfo> datesPerBatch =
        new TordeniaDictionary<string, GeneratedBatchAndBestBeforeDateInfo>();

      // Parameters are read once, before the loop. Each generator call below may overwrite the
      // shared change-right flags, so a later item can inherit rights set by an earlier one.
      bool isUserAllowedToChange;
      bool saveBatchNumberOnProOrder;
      GetParametersForGenerateBatchNumberForProduction(out isUserAllowedToChange,
                                                       out bool isUserAllowedToChangeDuringProduction,
                                                       out saveBatchNumberOnProOrder);

      bool isUserAllowedToChange2;
      bool saveBatchNumber2OnProOrder;
      GetParametersForGenerateBatchNumber2ForProduction(out isUserAllowedToChange2,
                                                        out bool isUserAllowedToChange2DuringProduction,
                                                        out saveBatchNumber2OnProOrder);

      bool isUserAllowedToChangeDate;
      bool saveBBDOnProOrder;
      bool generateBBDOnEveryRcp;
      GetParametersForGenerateBBDForProduction(out isUserAllowedToChangeDate,
                                               out bool isUserAllowedToChangeDateDuringProduction,
                                               out saveBBDOnProOrder, out generateBBDOnEveryRcp);

      string queryGetProdOrderInfo =
        SboCommands.GetQueryGetDisassemblyInfoForGenerators(productionOrderDocEntry, Connection.DbCultureInfo,
                                                            Connection.DbTool);
      using (ISboRecordset rstInfo = SboRecordsetHelperCommon.RunQuery(s_log, queryGetProdOrderInfo, Connection))
      {
        if (rstInfo.RecordCount > 0)
        {
          TordeniaItemAllConnectionsProvider itemProvider = new TordeniaItemAllConnectionsProvider(Connection);
          while (!rstInfo.EoF)
          {
            // A fresh info object for each row, so every item keeps its own values in the
            // dictionary.
            generatedDates = new GeneratedBatchAndBestBeforeDateInfo();
            generatedDates.BatchNumber  = null;
            generatedDates.BatchNumber2 = null;
            generatedDates.BestBeforeDate = null;

            string itemCode = rstInfo.GetTypedValue<string>("ItemCode");
            TordeniaItemInfo itemInfo = itemProvider.GetCachedItemInfo(itemCode);
            if (itemInfo.HasBatchnumber)
            {
              generatedDates.HasBatchNumber = itemInfo.HasBatchnumber;
              // Generation runs here for every batch managed item, and runs again in the
              // no-receipt branch below. That second value is used only when this one came back
              // empty.
              generatedDates.BatchNumber = GenerateBatchNumberForProduction(productionOrderDocEntry,
                                                                            out isUserAllowedToChange);
            }
            if (itemInfo.HasSecondBatchNumber)
            {
              generatedDates.HasBatchNumber2 = itemInfo.HasSecondBatchNumber;
              generatedDates.BatchNumber2 = GenerateBatchNumber2ForProduction(productionOrderDocEntry,
                                                                              out isUserAllowedToChange2);
            }
            if (itemInfo.HasBestBeforeDate)
            {
              generatedDates.HasBestBeforeDate = itemInfo.HasBestBeforeDate;
              DateTime? bb = GenerateBestBeforeDateForDisassembly(productionOrderDocEntry, itemCode,
                                                                  out isUserAllowedToChangeDate);
              if (!generatedDates.BestBeforeDate.HasValue || generateBBDOnEveryRcp)
              {
                generatedDates.BestBeforeDate = bb;
              }
            }
            generatedDates.IsUserAllowedToChangeBatchNumber = isUserAllowedToChange;
            generatedDates.IsUserAllowedToChangeBatchNumber2 = isUserAllowedToChange2;
            generatedDates.IsUserAllowedToChangeBestBeforeDate = isUserAllowedToChangeDate;
            generatedDates.GenerateBBDOnEveryReceipt = generateBBDOnEveryRcp;
            generatedDates.SaveBatchNumberOnProductionOrder = saveBatchNumberOnProOrder;
            generatedDates.SaveBatchNumber2OnProductionOrder = saveBatchNumber2OnProOrder;
            generatedDates.SaveBestBeforeDateOnProductionOrder = saveBBDOnProOrder;

            // Add throws when the disassembly query returns the same item code on more than one
            // row.
            datesPerBatch.Add(itemCode, generatedDates);

            rstInfo.MoveNext();
          }

          string queryGetProductionReceipts =
            SboCommands.GetQueryGetProductionReceiptsForProductionOrder(productionOrderDocEntry,
                                                                        Connection.DbCultureInfo);
          using (ISboRecordset rst = SboRecordsetHelperCommon.RunQuery(s_log, queryGetProductionReceipts, Connection))
          {
            // The receipts recordset is never advanced, so every item reads its fallback values
            // from the same first receipt row.
            foreach (var batch in datesPerBatch)
            {
              if (rst.RecordCount == 0)
              {
                // There are no receipts on this ProductionOrder.
                // In these cases we generate the batch number since we don't want the generator to be
                // run everytime you select a receipt.
                if (batch.Value.HasBatchNumber)
                {
                  string batchNumberTemp = GenerateBatchNumberForProduction(productionOrderDocEntry,
                                                                            out isUserAllowedToChange);
                  if (string.IsNullOrEmpty(batch.Value.BatchNumber))
                  {
                    batch.Value.BatchNumber = batchNumberTemp;
                  }
                }
                if (batch.Value.HasBatchNumber2)
                {
                  string batchNumber2Temp = GenerateBatchNumber2ForProduction(productionOrderDocEntry,
                                                                              out isUserAllowedToChange2);
                  if (string.IsNullOrEmpty(batch.Value.BatchNumber2))
                  {
                    batch.Value.BatchNumber2 = batchNumber2Temp;
                  }
                }
                if (batch.Value.HasBestBeforeDate)
                {
                  DateTime? bbd = GenerateBestBeforeDateForDisassembly(productionOrderDocEntry, batch.Key,
                                                                       out isUserAllowedToChangeDate);
                  if (!batch.Value.BestBeforeDate.HasValue || generateBBDOnEveryRcp)
                  {
                    batch.Value.BestBeforeDate = bbd;
                  }
                }
              }
              else
              {
                // There are receipts therefore we get the latest values of the BatchNumber fields.
                if (batch.Value.HasBatchNumber)
                {
                  if (string.IsNullOrEmpty(batch.Value.BatchNumber))
                  {
                    batch.Value.BatchNumber = rst.GetTypedValue<string>("BatchNumber");
                  }
                }
                if (batch.Value.HasBatchNumber2)
                {
                  if (string.IsNullOrEmpty(batch.Value.BatchNumber2))
                  {
                    batch.Value.BatchNumber2 = rst.GetTypedValue<string>("InternalBatchNumber");
                  }
                }
                if (batch.Value.HasBestBeforeDate)
                {
                  if (generateBBDOnEveryRcp)
                  {
                    batch.Value.BestBeforeDate = GenerateBestBeforeDateForDisassembly(productionOrderDocEntry,
                                                                                      batch.Key,
                                                                                      out isUserAllowedToChangeDate);
                  }
                  else
                  {
                    if (!batch.Value.BestBeforeDate.HasValue)
                    {
                      batch.Value.BestBeforeDate = rst.GetTypedValue<DateTime?>("BestBeforeDate");
                    }
                  }
                }
              }
              if (!string.IsNullOrEmpty(batch.Value.BatchNumber))
              {
                batch.Value.BatchNumber = batch.Value.BatchNumber.ToUpper();
              }
              if (!string.IsNullOrEmpty(batch.Value.BatchNumber2))
              {
                batch.Value.BatchNumber2 = batch.Value.BatchNumber2.ToUpper();
              }
              if (!batch.Value.BestBeforeDate.HasValue)
              {
                batch.Value.BestBeforeDate = DateTime.Now;
              }
            }
          }
        }
      }
      return datesPerBatch;
    }

    /// <summary>
    /// This method generates the BestBeforeDate for production. There is a flag that indicates if the user is allowed
    /// to change the generated batch number.
    /// </summary>
    /// <param name="productionOrderDocEntry">The docentry of the productionorder.</param>
    /// <param name="isUserAllowedToChange">A flag that indicates if the user is allowed to change the batchnumber.</param>
    /// <returns>The generated best before date</returns>
    public DateTime? GenerateBestBeforeDateForProduction(int productionOrderDocEntry, out bool isUserAllowedToChange)
    {
      isUserAllowedToChange = false;
      DateTime? bestBeforeDate = null;
      // The generator is resolved through the static type name. A null generator returns a null
      // date and false for the change right, and the callers replace a null date with the current
      // time.
      IBestBeforeDateGenerator bestBeforeDateGenerator = CreateBestBeforeDateForProductionGenerator();

      if (bestBeforeDateGenerator != null)
      {
        bestBeforeDateGenerator.Connection = Connection;
        TordeniaDictionary<string, TordeniaParameterValue> parameters =
          new TordeniaParameterValueProvider(Connection).GetParameterValuesAsDictionary("BBDPRDGE", true, true, true, true);
        bestBeforeDate =
          bestBeforeDateGenerator.GenerateBestBeforeDateForProduction(parameters, productionOrderDocEntry,
                                                                      out isUserAllowedToChange);

        s_log.DebugFormat("GenerateBestBeforeForProduction - The best before generator of type '{0}' " +
                          "returned '{1}' as best before date.", s_generateBestBeforeDateForProductionTypeName,
                          bestBeforeDate);
      }
      return bestBeforeDate;
    }

    /// <summary>
    /// This method generates the BestBeforeDate for a disassembly. There is a flag that indicates if the user is allowed
    /// to change the generated batch number.
    /// </summary>
    /// <param name="productionOrderDocEntry">The docentry of the productionorder.</param>
    /// <param name="itemCode">The itemcode</param>
    /// <param name="isUserAllowedToChange">A flag that indicates if the user is allowed to change the batchnumber.</param>
    /// <returns>The generated best before date</returns>
    public DateTime? GenerateBestBeforeDateForDisassembly(int productionOrderDocEntry, string itemCode,
                                                          out bool isUserAllowedToChange)
    {
      isUserAllowedToChange = false;
      DateTime? bestBeforeDate = null;
      // Disassembly uses the same production generator and BBDPRDGE parameters, but passes the
      // item code so each output item can get its own date.
      IBestBeforeDateGenerator bestBeforeDateGenerator = CreateBestBeforeDateForProductionGenerator();

      if (bestBeforeDateGenerator != null)
      {
        bestBeforeDateGenerator.Connection = Connection;
        TordeniaDictionary<string, TordeniaParameterValue> parameters =
          new TordeniaParameterValueProvider(Connection).GetParameterValuesAsDictionary("BBDPRDGE", true, true, true, true);
        bestBeforeDate =
          bestBeforeDateGenerator.GenerateBestBeforeDateForDisassembly(parameters, productionOrderDocEntry, itemCode,
                                                                       out isUserAllowedToChange);

        s_log.DebugFormat("GenerateBestBeforeForProduction - The best before generator of type '{0}' " +
                          "returned '{1}' as best before date.", s_generateBestBeforeDateForProductionTypeName,
                          bestBeforeDate);
      }
      return bestBeforeDate;
    }

    /// <summary>
    /// Creates an instance of a batch number generator class if there is one configured.
    /// </summary>
    /// <returns>An instance of a certain batch number generator class</returns>
    private IBatchNumberGeneratorProduction CreateBatchNumberForProductionGenerator()
    {
      if (s_generateBatchNumberForProductionTypeName == null)
      {
        // Double-checked initialisation: the outer null test avoids the lock once the name is
        // known, and the inner test stops a second thread from reading the property again after
        // the first one has set it. GetType() returns the runtime type, so a derived provider
        // locks on its own Type object and not on this class.
        lock (GetType())
        {
          // The variable is locked on the TordeniaGeneralProviderBase class, because it is defined here
          // and it has to be set across all tenant connections. This means from whichever tenant connection,
          // it reads the property BATCHPC (this is an address and it should not be confused with
          // the value of the property).
          if (s_generateBatchNumberForProductionTypeName == null)
          {
            TordeniaProperty prop = new TordeniaPropertyProvider(Connection).GetBO("BATCHPC");
            using (TordeniaExtension ext = new TordeniaExtensionProvider(Connection).GetBO(prop.ExtensionCode))
            {
              if (ext != null)
              {
                s_generateBatchNumberForProductionTypeName = ext.Type;
              }
            }
          }
        }
      }

      // Reached when property BATCHPC points to no extension. Unlike the best before date and
      // controller factories, a missing batch number generator is an error here, so every caller
      // of this factory throws before any generator runs.
      if (s_generateBatchNumberForProductionTypeName == null)
      {
        throw new FensanixException(
          FensanixErrors.ExtensionIsNotSet(s_log, "BatchNumber generator for production"));
      }

      // Try to create the generator.
      Type type = TypeResolver.GetType(s_generateBatchNumberForProductionTypeName, false);
      if (type == null)
      {
        s_log.ErrorFormat(
          "GenerateBatchNumberForProduction - The batch number generator of type '{0}' can NOT be found. " +
          "So the batch number will be NULL.", s_generateBatchNumberForProductionTypeName);
      }
      else
      {
        var generator = (IBatchNumberGeneratorProduction)Activator.CreateInstance(type);
        generator.Connection = Connection;
        return generator;
      }
      return null;
    }

    /// <summary>
    /// Creates an instance of a best before date generator class if there is one configured.
    /// </summary>
    /// <returns>An instance of a certain best before generator class</returns>
    private IBestBeforeDateGenerator CreateBestBeforeDateForProductionGenerator()
    {
      if (s_generateBestBeforeDateForProductionTypeName == null)
      {
        lock (GetType())
        {
          if (s_generateBestBeforeDateForProductionTypeName == null)
          {
            TordeniaProperty prop = new TordeniaPropertyProvider(Connection).GetBO("BBDPRDGE");
            using (TordeniaExtension ext = new TordeniaExtensionProvider(Connection).GetBO(prop.ExtensionCode))
            {
              if (ext != null)
              {
                s_generateBestBeforeDateForProductionTypeName = ext.Type;
              }
            }
          }
        }
      }

      // There is no null check on the type name here. If no extension is configured, the name
      // stays null and is passed to the resolver as it is, and the result depends on how
      // TypeResolver handles null. A name that cannot be resolved only logs an error, and the
      // callers then treat the missing generator as "no date".
      Type type = TypeResolver.GetType(s_generateBestBeforeDateForProductionTypeName, false);
      if (type == null)
      {
        s_log.ErrorFormat(
          "GenerateBestBeforeDateForProduction - The best before date generator of type '{0}' can NOT be found. " +
          "So the best before date will be NULL.", s_generateBestBeforeDateForProductionTypeName);
      }
      else
      {
        var generator = (IBestBeforeDateGenerator)Activator.CreateInstance(type);
        generator.Connection = Connection;
        return generator;
      }
      return null;
    }

    /// <summary>
    /// Creates an instance of a best before date generator class if there is one configured.
    /// </summary>
    /// <returns>An instance of a certain best before generator class</returns>
    private IBestBeforeDateReceptionGenerator CreateBestBeforeDateForReceptionGenerator()
    {
      if (s_generateBestBeforeDateForReceptionTypeName == null)
      {
        lock (GetType())
        {
          if (s_generateBestBeforeDateForReceptionTypeName == null)
          {
            TordeniaProperty prop = new TordeniaPropertyProvider(Connection).GetBO("BBDRCPGE");
            using (TordeniaExtension ext = new TordeniaExtensionProvider(Connection).GetBO(prop.ExtensionCode))
            {
              if (ext != null)
              {
                s_generateBestBeforeDateForReceptionTypeName = ext.Type;
              }
            }
          }
        }
      }

      Type type = TypeResolver.GetType(s_generateBestBeforeDateForReceptionTypeName, false);
      if (type == null)
      {
        s_log.ErrorFormat(
          "GenerateBestBeforeDateForReception - The best before date generator of type '{0}' can NOT be found. " +
          "So the best before date will be NULL.", s_generateBestBeforeDateForReceptionTypeName);
      }
      else
      {
        // The 'as' cast yields null when the configured type does not implement
        // IBestBeforeDateReceptionGenerator, and the next line then dereferences it. The other
        // factories use a direct cast, which throws InvalidCastException instead.
        var generator = Activator.CreateInstance(type) as IBestBeforeDateReceptionGenerator;

        generator.Connection = Connection;
        return generator;
      }
      return null;
    }

    /// <summary>
    /// This method generates the batchnumber for production. There is a flag that indicates if the user is allowed
    /// to change the generated batch number.
    /// </summary>
    /// <param name="productionOrderDocEntry">The docentry of the productionorder.</param>
    /// <param name="isUserAllowedToChange">A flag that indicates if the user is allowed to change the batchnumber.</param>
    /// <returns>The generated batchnumber</returns>
    public string GenerateBatchNumberForProduction(int productionOrderDocEntry, out bool isUserAllowedToChange)
    {
      isUserAllowedToChange = false;
      string batchnumber = null;
      IBatchNumberGeneratorProduction batchNumberGenerator = CreateBatchNumberForProductionGenerator();

      if (batchNumberGenerator != null)
      {
        batchNumberGenerator.Connection = Connection;
        TordeniaDictionary<string, TordeniaParameterValue> parameters =
          new TordeniaParameterValueProvider(Connection).GetParameterValuesAsDictionary("BATCHPC", true, true, false, true);

        batchnumber = batchNumberGenerator.GenerateBatchNumberForProduction(parameters,
                                                                            productionOrderDocEntry,
                                                                            out isUserAllowedToChange);

        s_log.DebugFormat("GenerateBatchNumberForProduction - The batch number generator of type '{0}' " +
                          "returned '{1}' for batch number.", s_generateBatchNumberForProductionTypeName,
                          batchnumber);
      }
      return batchnumber;
    }

    /// <summary>
    /// This method generates the batchnumber for production. There is a flag that indicates if the user is allowed
    /// to change the generated batch number.
    /// </summary>
    /// <param name="productionOrderDocEntry">The docentry of the productionorder.</param>
    /// <param name="isUserAllowedToChange">A flag that indicates if the user is allowed to change the batchnumber.</param>
    /// <returns>The generated batchnumber2</returns>
    public string GenerateBatchNumber2ForProduction(int productionOrderDocEntry, out bool isUserAllowedToChange)
    {
      isUserAllowedToChange = false;
      string batchnumber = null;
      // This uses the same generator, parameters and call as the first batch number. A second
      // batch number is therefore produced by GenerateBatchNumberForProduction of the BATCHPC
      // extension, and there is no separate generator for it.
      IBatchNumberGeneratorProduction batchNumberGenerator = CreateBatchNumberForProductionGenerator();

      if (batchNumberGenerator != null)
      {
        batchNumberGenerator.Connection = Connection;
        TordeniaDictionary<string, TordeniaParameterValue> parameters =
          new TordeniaParameterValueProvider(Connection).GetParameterValuesAsDictionary("BATCHPC", true, true, false, true);

        batchnumber = batchNumberGenerator.GenerateBatchNumberForProduction(parameters,
                                                                            productionOrderDocEntry,
                                                                            out isUserAllowedToChange);

        s_log.DebugFormat("GenerateBatchNumberForProduction - The batch number generator of type '{0}' " +
                          "returned '{1}' for batch number.", s_generateBatchNumberForProductionTypeName,
                          batchnumber);
      }
      return batchnumber;
    }

    /// <summary>
    /// This method reads the parameters which are relevant for the batch number generator for production.
    /// </summary>
    /// <param name="isUserAllowedToChange">A flag that indicates if the user is allowed to change the batchnumber.</param>
    /// <param name="isUserAllowedToChangeDuringProduction">
    /// A flag that indicates if the user is allowed
    /// to change the batchnumber while producing on the productionscreen
    /// </param>
    /// <param name="saveOnProductionOrder">A flag that indicates if the batchnumber should be saved on the productionOrder</param>
    public void GetParametersForGenerateBatchNumberForProduction(out bool isUserAllowedToChange,
                                                                 out bool isUserAllowedToChangeDuringProduction,
                                                                 out bool saveOnProductionOrder)
    {
      isUserAllowedToChange = false;
      isUserAllowedToChangeDuringProduction = false;
      saveOnProductionOrder = false;
      // This throws through the factory when no batch number extension is configured; it does not
      // fall back to the false defaults set above.
      IBatchNumberGeneratorProduction batchNumberGenerator = CreateBatchNumberForProductionGenerator();

      if (batchNumberGenerator != null)
      {
        batchNumberGenerator.Connection = Connection;
        TordeniaDictionary<string, TordeniaParameterValue> parameters =
          new TordeniaParameterValueProvider(Connection).GetParameterValuesAsDictionary("BATCHPC", true, true, true, true);

        batchNumberGenerator.GetGeneratorParameters(parameters, out isUserAllowedToChange,
                                                    out isUserAllowedToChangeDuringProduction,
                                                    out saveOnProductionOrder);
      }
    }

    /// <summary>
    /// This method reads the parameters which are relevant for the batch number generator for production.
    /// </summary>
    /// <param name="isUserAllowedToChange">A flag that indicates if the user is allowed to change the batchnumber.</param>
    /// <param name="isUserAllowedToChangeDuringProduction">
    /// A flag that indicates if the user is allowed
    /// to change the batchnumber while producing on the productionscreen
    /// </param>
    /// <param name="saveOnProductionOrder">A flag that indicates if the batchnumber should be saved on the productionOrder</param>
    public void GetParametersForGenerateBatchNumber2ForProduction(out bool isUserAllowedToChange,
                                                                  out bool isUserAllowedToChangeDuringProduction,
                                                                  out bool saveOnProductionOrder)
    {
      isUserAllowedToChange = false;
      isUserAllowedToChangeDuringProduction = false;
      saveOnProductionOrder = false;
      // The second batch number reads the same BATCHPC parameters, so its change and save rights
      // always equal those of the first.
      IBatchNumberGeneratorProduction batchNumberGenerator = CreateBatchNumberForProductionGenerator();

      if (batchNumberGenerator != null)
      {
        batchNumberGenerator.Connection = Connection;
        TordeniaDictionary<string, TordeniaParameterValue> parameters =
          new TordeniaParameterValueProvider(Connection).GetParameterValuesAsDictionary("BATCHPC", true, true, true, true);

        batchNumberGenerator.GetGeneratorParameters(parameters, out isUserAllowedToChange,
                                                    out isUserAllowedToChangeDuringProduction,
                                                    out saveOnProductionOrder);
      }
    }

    /// <summary>
    /// This method reads the parameters which are relevant for the best before date generator for production.
    /// </summary>
    /// <param name="isUserAllowedToChange">A flag that indicates if the user is allowed to change the best before date.</param>
    /// <param name="isUserAllowedToChangeDuringProduction">
    /// A flag that indicates if the user is allowed
    /// to change the best before date while producing on the productionscreen
    /// </param>
    /// <param name="saveOnProductionOrder">A flag that indicates if the best before date should be saved on the productionOrder</param>
    /// <param name="generateBBDOnEveryReceipt">
    /// A flag that indicates if a new best before date should be generated on
    /// every receipt in the productionscreen.
    /// </param>
    public void GetParametersForGenerateBBDForProduction(out bool isUserAllowedToChange,
                                                         out bool isUserAllowedToChangeDuringProduction,
                                                         out bool saveOnProductionOrder,
                                                         out bool generateBBDOnEveryReceipt)
    {
      isUserAllowedToChange = false;
      isUserAllowedToChangeDuringProduction = false;
      saveOnProductionOrder = false;
      generateBBDOnEveryReceipt = false;
      IBestBeforeDateGenerator bestBeforeDateGenerator = CreateBestBeforeDateForProductionGenerator();
      if (bestBeforeDateGenerator != null)
      {
        bestBeforeDateGenerator.Connection = Connection;
        TordeniaDictionary<string, TordeniaParameterValue> parameters =
          new TordeniaParameterValueProvider(Connection).GetParameterValuesAsDictionary("BBDPRDGE", true, true, true, true);

        bestBeforeDateGenerator.GetGeneratorParameters(parameters, out isUserAllowedToChange,
                                                       out isUserAllowedToChangeDuringProduction,
                                                       out saveOnProductionOrder, out generateBBDOnEveryReceipt);
      }
    }

    /// <summary>
    /// This method generates a best before date for the given item. It will instantiate the best before date
    /// generator and pass the properties needed to it.
    /// </summary>
    /// <param name="itemCode">The itemcode</param>
    /// <param name="baseDate">The base date</param>
    /// <returns>A class containing the generated best before date and the info if it can be changed by the user.</returns>
    public GeneratedBestBeforeDateReception GenerateBestBeforeDateForReception(string itemCode, DateTime? baseDate)
    {
      var result = new GeneratedBestBeforeDateReception();

      IBestBeforeDateReceptionGenerator bestBeforeDateGenerator = CreateBestBeforeDateForReceptionGenerator();
      if (bestBeforeDateGenerator != null)
      {
        bestBeforeDateGenerator.Connection = Connection;
        TordeniaDictionary<string, TordeniaParameterValue> parameters =
          new TordeniaParameterValueProvider(Connection).GetParameterValuesAsDictionary("BBDRCPGE", true, true, true, true);

        bool canUserChangelot;
        // A null base date is passed on unchanged, and the generator decides what date to start
        // from.
        result.GeneratedDateTime = bestBeforeDateGenerator.GenerateReceptionBestBeforeDate(parameters, itemCode,
                                                                                           baseDate,
                                                                                           out canUserChangelot);
        result.CanUserChangeGeneratedBBD = canUserChangelot;

        s_log.DebugFormat("GenerateBestBeforeForReception - The best before generator of type '{0}' " +
                          "returned '{1}' as best before date.", s_generateBestBeforeDateForReceptionTypeName,
                          result);
      }
      return result;
    }

    /// <summary>
    /// This method reads the parameters with the code ARCHCTRL
    /// </summary>
    /// <returns>The parameters with this code</returns>
    public TordeniaDictionary<string, TordeniaParameterValue> GetParametersForArchiving()
    {
      return new TordeniaParameterValueProvider(Connection).GetParameterValuesAsDictionary("ARCHCTRL", true, true, true, true);
    }

    /// <summary>
    /// This method reads the variable GTIN configurations, keyed by prefix,
    /// and sets them on the GS1Helper.
    /// </summary>
    public void SetVariableGTINConfiguration()
    {
      var nameValuePairs = new TordeniaDictionary<string, VariableGTINConfiguration>();

      string query = SboCommands.GetVariableGTINConfiguration(Connection.DbTool);
      using (ISboRecordset rst = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
      {
        while (!rst.EoF)
        {
          var item = new VariableGTINConfiguration
                       {
                         LengthVariablePart = rst.GetTypedValue<int>("U_Length"),
                         StartIndexVariablePart = rst.GetTypedValue<int>("U_StartIndex"),
                         NumberOfDecimals = rst.GetTypedValue<int>("U_Decimals"),
                         Prefix = rst.GetTypedValue<string>("U_Prefix"),
                         ValuePurpose = rst.GetTypedValue<string>("U_ValuePurpose")
                       };

          // Testing that the prefix does not exist yet and is multiple times.
          if (!nameValuePairs.ContainsKey(item.Prefix))
          {
            nameValuePairs.Add(item.Prefix, item);
          }
          else
          {
            s_log.WarnFormat("Duplicate prefix '{0}' found!", item.Prefix);
          }

          rst.MoveNext();
        }
      }

      // This replaces the static configuration in one assignment, so readers see either the old
      // list or the new one and never a partly filled one.
      GS1Helper.ListOfVariableGTINConfigurations = nameValuePairs;
    }

    /// <summary>
    /// This method reads the parameters with the code CCTRL
    /// </summary>
    /// <returns>The parameters with this code</returns>
    public TordeniaDictionary<string, TordeniaParameterValue> GetParametersChecksController()
    {
      return new TordeniaParameterValueProvider(Connection).GetParameterValuesAsDictionary("CCTRL", true, true, true, true);
    }

    /// <summary>
    /// Resolves assemblies that could not be loaded, redirecting some of them to a fixed version.
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="args">args</param>
    /// <returns>assembly</returns>
    public static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
    {
      // Satellite resource assemblies are left to the default probing; returning null lets the
      // runtime fall back to the neutral culture. The name is split at the first comma so only the
      // simple assembly name is tested, without version or culture.
      if (args.Name.Split(',')[0].EndsWith(".resources"))
      {
        return null;
      }

      // Assemblies whose name starts with "B1" are not redirected by this handler; null leaves
      // their resolution failure to the runtime.
      if (args.Name.StartsWith("B1"))
      {
        return null;
      }

      Assembly versionAssembly;
      var requestedAssembly = new AssemblyName(args.Name);

      if (args.Name.StartsWith("System.IO.FileSystem"))
      {
        versionAssembly = LoadAssembly(requestedAssembly, new Version(4, 0, 2, 0));
      }
      else if (args.Name.StartsWith("System.Collections.Immutable"))
      {
        versionAssembly = LoadAssembly(requestedAssembly, new Version(1, 2, 1, 0));
      }
      else if (args.Name.StartsWith("System.IO.Compression"))
      {
        versionAssembly = LoadAssembly(requestedAssembly, new Version(4, 1, 2, 0));
      }
      else if (args.Name.StartsWith("System.IO.FileSystem.Primitives"))
      {
        versionAssembly = LoadAssembly(requestedAssembly, new Version(4, 0, 2, 0));
      }
      else if (args.Name.StartsWith("System.Security.Cryptography.Primitives"))
      {
        versionAssembly = LoadAssembly(requestedAssembly, new Version(4, 0, 1, 0));
      }
      else if (args.Name.StartsWith("System.Xml.XPath.XDocument"))
      {
        versionAssembly = LoadAssembly(requestedAssembly, new Version(4, 0, 2, 0));
      }
      else
      {
        // Every other name is handed to LoadFrom as the full display name, which LoadFrom treats
        // as a file path.
        try
        {
          versionAssembly = Assembly.LoadFrom(args.Name);
        }
        catch (IOException)
        {
          versionAssembly = null;
        }
      }

      return versionAssembly;
    }

    private static Assembly LoadAssembly(AssemblyName requestedAssembly, Version version)
    {
      // This changes the AssemblyName created from the request, so only the version is replaced.
      // Name, culture and public key token stay as they were requested.
      requestedAssembly.Version = version;
      return Assembly.Load(requestedAssembly);
    }

    /// <summary>
    /// Cache of the pick list type info per pick list type.
    /// </summary>
    private static readonly TordeniaDictionary<String, PickListTypeInfo> s_listOfPickListTypeInfo =
      new TordeniaDictionary<String, PickListTypeInfo>();

    /// <summary>
    /// This method retrieves a piecklist type info from a pick list type
    /// </summary>
    /// <returns>The PickListType info</returns>
    public PickListTypeInfo GetPickListTypeInfo(String pickListType)
    {
      // The cache is static and is keyed only by pick list type, so it is shared across tenant
      // connections. It has no lock, and once an entry is cached it is never refreshed.
      if (!s_listOfPickListTypeInfo.ContainsKey(pickListType))
      {
        var pickListTypeInfo = new PickListTypeInfo();
        string query = SboCommands.GetPickListTypeInfo(pickListType, Connection.DbTool);
        using (ISboRecordset rst = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
        {
          while (!rst.EoF)
          {
            pickListTypeInfo.SplitPickListItemPickPickListType = rst.GetTypedValue<string>("U_TORDENIA_ItemPickPLTY");
            pickListTypeInfo.SplitPickListFullPalletPickListType = rst.GetTypedValue<string>("U_TORDENIA_FullPalletPLTY");
            // Add throws when the query returns more than one row for the same type, because the
            // key already exists after the first row. When no rows come back, nothing is added and
            // the indexer below throws KeyNotFoundException.
            s_listOfPickListTypeInfo.Add(pickListType, pickListTypeInfo);

            rst.MoveNext();
          }
        }
      }

      return s_listOfPickListTypeInfo[pickListType];
    }

    /// <summary>
    /// This method checks if a table exists.
    /// </summary>
    /// <returns><c>true</c> if the table exists. <c>false</c> otherwise</returns>
    public bool TableExits(string tableName)
    {
      string query = SboCommands.GetTableExistsQuery(tableName, Connection.DbTool);

      using (ISboRecordset rst = SboRecordsetHelperCommon.RunQuery(s_log, query, Connection))
      {
        if (!rst.EoF)
        {
          // The first column of the first row is treated as a count, and any positive value means
          // the table exists. An empty result counts as not existing.
          return rst.GetTypedValue<int>(0) > 0;
        }
      }

      return false;
    }

    /// <summary>
    /// Creates an instance of an OpenDocumentsScreen controller class if there is one configured.
    /// </summary>
    /// <returns>An instance of a certain OpenDocumentsScreen controller class</returns>
    private IOpenDocumentsScreenController CreateOpenDocumentScreenController()
    {
      if (s_openDocumentScreenController == null)
      {
        lock (GetType())
        {
          // The variable is locked on the TordeniaGeneralProviderBase class, because it is defined here
          // and it has to be set across all tenant connections. This means from whichever tenant connection,
          // it reads the property ODOCTRL (this is an address and it should not be confused with
          // the value of the property).
          if (s_openDocumentScreenController == null)
          {
            TordeniaProperty prop = new TordeniaPropertyProvider(Connection).GetBO("ODOCTRL");
            using (TordeniaExtension ext = new TordeniaExtensionProvider(Connection).GetBO(prop.ExtensionCode))
            {
              if (ext != null)
              {
                s_openDocumentScreenController = ext.Type;
              }
            }
          }
        }
      }

      // Try to create the controller.
      Type type = TypeResolver.GetType(s_openDocumentScreenController, false);
      if (type == null)
      {
        s_log.ErrorFormat(
          "OpenDocumentScreenController - The OpenDocumentScreenController of type '{0}' can NOT be found.",
          s_openDocumentScreenController);
      }
      else
      {
        var generator = (IOpenDocumentsScreenController)Activator.CreateInstance(type);
        generator.Connection = Connection;
        return generator;
      }
      return null;
    }


    /// <summary>
    /// This method returns the localizatinKey for the OpenDocumentsScreen
    /// </summary>
    /// <param name="documentType">The documenttype.</param>
    /// <returns>The LocalizationKey</returns>
    public string GetOpenDocumentScreenLocalizationKey(OpenDocumentsScreenDocumentType documentType)
    {
      IOpenDocumentsScreenController openDocumentsController = CreateOpenDocumentScreenController();
      // The parameters are loaded even when no controller could be created, and in that case null
      // is returned.
      TordeniaDictionary<string, TordeniaParameterValue> parameters =
        new TordeniaParameterValueProvider(Connection).GetParameterValuesAsDictionary("ODOCTRL", true, true, true,
                                                                                 true);
      string localizationKey = null;

      if (openDocumentsController != null)
      {
        openDocumentsController.Connection = Connection;
        localizationKey = openDocumentsController.GetLocalizationKey(parameters, documentType);
      }

      return localizationKey;
    }

    /// <summary>
    /// This method returns the view name for the OpenDocumentsScreen
    /// </summary>
    /// <param name="documentType">The documenttype.</param>
    /// <returns>The view name</returns>
    public string GetOpenDocumentScreenViewName(OpenDocumentsScreenDocumentType documentType)
    {
      IOpenDocumentsScreenController openDocumentsController = CreateOpenDocumentScreenController();
      TordeniaDictionary<string, TordeniaParameterValue> parameters =
        new TordeniaParameterValueProvider(Connection).GetParameterValuesAsDictionary("ODOCTRL", true, true, true,
                                                                                 true);

      string viewName = null;

      if (openDocumentsController != null)
      {
        openDocumentsController.Connection = Connection;
        viewName = openDocumentsController.GetViewName(parameters, documentType);
      }

      return viewName;
    }

    /// <summary>
    /// This method returns the OrderBy string for the OpenDocumentsScreen
    /// </summary>
    /// <param name="documentType">The documenttype.</param>
    /// <returns>The OrderBy string</returns>
    public string GetOpenDocumentScreenOrderBy(OpenDocumentsScreenDocumentType documentType)
    {
      IOpenDocumentsScreenController openDocumentsController = CreateOpenDocumentScreenController();
      TordeniaDictionary<string, TordeniaParameterValue> parameters =
        new TordeniaParameterValueProvider(Connection).GetParameterValuesAsDictionary("ODOCTRL", true, true, true,
                                                                                 true);

      string orderBy = null;

      if (openDocumentsController != null)
      {
        openDocumentsController.Connection = Connection;
        orderBy = openDocumentsController.GetOrderBy(parameters, documentType);
      }
      return orderBy;
    }

    /// <summary>
    /// This method checks whether the calculation should be made based on the expired or production
    /// </summary>
    /// <returns>True/False</returns>
    public bool CheckIfAllowToCalculateBasedOnManufacturingDate()
    {
      IBestBeforeDateReceptionGenerator bestBeforeDateGenerator = CreateBestBeforeDateForReceptionGenerator();
      if (bestBeforeDateGenerator != null)
      {
        bestBeforeDateGenerator.Connection = Connection;
        TordeniaDictionary<string, TordeniaParameterValue> parameters =
          new TordeniaParameterValueProvider(Connection).GetParameterValuesAsDictionary("BBDRCPGE", true, true, true, true);

        return bestBeforeDateGenerator.CheckIfAllowToCalculateBasedOnManufacturingDate(parameters);
      }

      // Without a reception generator, the answer is false.
      return false;
    }

    #endregion
  }
}
#endregion
