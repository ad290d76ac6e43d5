/*
 * Manages temporary inventory lockings and turns them into permanent locking detail records. New
 * records default to item-detail level. CheckBO checks the level-specific fields against the
 * item's cached settings, such as batch, best-before date and catch weight.
 * ResetTempLockingToLocking fetches the temporary rows held by a document and copies them into new
 * locking details. For pick lists based on a transfer it creates none. In every case it then
 * deletes the temporary rows with a direct DELETE statement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text;

using Fensanix.Foundation;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Collections;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
  public class TordeniaTempInventoryLockingProvider : TordeniaDataInternalKeyProvider<TordeniaTempInventoryLocking>
  {
    private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    public TordeniaTempInventoryLockingProvider()
    { }

    public TordeniaTempInventoryLockingProvider(TordeniaDbConnection conn)
    {
      this.Connection = conn;
    }

    /// <summary>
    /// Sets ItemDetail as the default level, which CheckBO ties to a required storage location.
    /// </summary>
    public override TordeniaTempInventoryLocking GetNewBO()
    {
      TordeniaTempInventoryLocking bo = base.GetNewBO();
      bo.InventoryLockingLevel = TordeniaInventoryLockingLevel.ItemDetail;
      return bo;
    }

    protected override void CheckBO(Collection<FensanixError> errors, TordeniaTempInventoryLocking bo, bool baseDocumentIsClosing)
    {
      base.CheckBO(errors, bo, baseDocumentIsClosing);

      // Item settings come from a cache and drive every batch, best-before and catch-weight rule
      // below.
      TordeniaItemAllConnectionsProvider itemProvider = new TordeniaItemAllConnectionsProvider(this.Connection);
      TordeniaItemInfo itemInfo = itemProvider.GetCachedItemInfo(bo.ItemCode);

      switch (bo.InventoryLockingLevel)
      {
        // Quality-level lockings need no storage location, batch or date checks.
        case TordeniaInventoryLockingLevel.ItemQuality:
          break;
        case TordeniaInventoryLockingLevel.ItemDetail:
        case TordeniaInventoryLockingLevel.ItemBatchNumberBestBeforeDate:
        case TordeniaInventoryLockingLevel.ItemLUID:
          if (bo.InventoryLockingLevel == TordeniaInventoryLockingLevel.ItemDetail && bo.StorageLocationCode == null)
          {
            errors.Add(FensanixErrors.TempInventoryLockingStorageLocationCodeNotFilledIn(s_log, bo.InventoryLockingLevel.ToString()));
          }

          // Batch and best-before date are read from the linked transactional info record. Without
          // a key, or when that record is not found, both stay null. Items that track them then
          // get errors.
          string batchnumber1 = null;
          DateTime? bestBeforeDate = null;

          int? itemTransactionalInfoKey = bo.ItemTransactionalInfoKey;
          if (itemTransactionalInfoKey.HasValue)
          {
            TordeniaItemTransactionalInfoProviderBase mmworksItemTransactionalInfoProvider = new TordeniaItemTransactionalInfoProviderBase(this.Connection);
            itemTransactionalInfoKey = bo.ItemTransactionalInfoKey;
            using (TordeniaItemTransactionalInfo itemTransactionalInfo = mmworksItemTransactionalInfoProvider.GetBO((int)itemTransactionalInfoKey))
            {
              if (itemTransactionalInfo != null)
              {
                batchnumber1 = itemTransactionalInfo.BatchNumber1;
                bestBeforeDate = itemTransactionalInfo.BestBeforeDate;
              }
            }
          }

          if (itemInfo.HasBatchnumber && string.IsNullOrEmpty(batchnumber1))
          {
            errors.Add(FensanixErrors.TempInventoryLockingBatchnumberNotFilledIn(s_log, bo.InventoryLockingLevel.ToString()));
          }

          if (itemInfo.HasBestBeforeDate && !bestBeforeDate.HasValue)
          {
            errors.Add(FensanixErrors.TempInventoryLockingBestBeforeDateNotFilledIn(s_log, bo.InventoryLockingLevel.ToString()));
          }

          break;
        default:
          // An unknown level throws instead of adding an error, so validation stops for that
          // record.
          throw new NotImplementedException("The inventory locking level is not supported");
      }

      if (bo.ItemCode == null)
      {
        errors.Add(FensanixErrors.TempInventoryLockingItemCodeNotFilledIn(s_log, bo.InventoryLockingLevel.ToString()));
      }

      if (bo.QualityStatusCode == null)
      {
        errors.Add(FensanixErrors.TempInventoryLockingQualityStatusCodeNotFilledIn(s_log, bo.InventoryLockingLevel.ToString()));
      }

      // Set when the too-small error fires so the following check does not also demand a secondary
      // quantity.
      bool quantityTooSmall = false;
      // Catch-weight example: QuantityUom2 null skips this block and the next block reports it
      // missing. QuantityUom2 5 with a maximum weight of 0 reports only the too-small error.
      if (itemInfo.IsCatchWeightItem)
      {
        if (bo.QuantityUom2.HasValue)
        {
          // If quanitty is too small to have a quantity in secondary UoM, we give an error
          if (TordeniaItemAllConnectionsProvider.GetMaximumWeightForCatchWeightItem(bo.Quantity, itemInfo) == 0)
          {
            errors.Add(FensanixErrors.QuantityTooSmallToHaveQuantityUom2ForCatchWeightItem(s_log, bo.Quantity, bo.ItemCode, "TORDENIA_TINL"));
            quantityTooSmall = true;
          }
        }
      }

      if (itemInfo.IsCatchWeightItem && !quantityTooSmall)
      {
        if (!bo.QuantityUom2.HasValue || bo.QuantityUom2.Value == 0)
        {
          errors.Add(FensanixErrors.QuantityUom2ShouldBeSetForCatchWeightItem(s_log, bo.ItemCode, "TORDENIA_TINL"));
        }
      }

      // For other items any secondary quantity, including 0, is rejected.
      if (!itemInfo.IsCatchWeightItem)
      {
        if (bo.QuantityUom2.HasValue)
        {
          errors.Add(FensanixErrors.QuantityUom2CannotBeSetForNonCatchWeightItem(s_log, bo.ItemCode, "TORDENIA_TINL"));
        }
      }
    }

    /// <summary>
    /// Assigns the listed fields onto the destination and returns the same instance; anything not
    /// assigned here keeps the destination's value.
    /// </summary>
    public TordeniaTempInventoryLocking CopyFromInventoryLockingDetail(TordeniaTempInventoryLocking destination, TordeniaInventoryLockingDetail source)
    {
      destination.BaseEntry = source.BaseEntry;
      destination.BaseLine = source.BaseLine;
      destination.BaseType = source.BaseType;
      destination.CardCode = source.CardCode;
      destination.CardName = source.CardName;
      destination.InventoryLockingLevel = source.InventoryLockingLevel;
      destination.InventoryLockStatusCode = source.InventoryLockStatusCode;
      destination.ItemCode = source.ItemCode;
      destination.ItemTransactionalInfoKey = source.ItemTransactionalInfoKey;
      destination.LogisticUnitIdentKey = source.LogisticUnitIdentKey;
      destination.TordeniaWhsCode = source.TordeniaWhsCode;
      destination.QualityStatusCode = source.QualityStatusCode;
      destination.Quantity = source.Quantity;
      destination.SerialNumber = source.SerialNumber;
      destination.StorageLocationCode = source.StorageLocationCode;
      destination.QuantityUom2 = source.QuantityUom2;
      destination.Uom2 = source.Uom2;
      destination.IsSystem = source.IsSystem;

      return destination;
    }

    /// <summary>
    /// lockedByType must not be null or empty. The caller receives a new collection filled with the
    /// records matching the locked-by where clause.
    /// </summary>
    public CollectionWithDispose<TordeniaTempInventoryLocking> GetTempInventoryLockingByLockedBy(string lockedByType, int lockedByEntry, int? lockedByLine)
    {
      Validate.IsNotNullOrEmpty(lockedByType, "LockedByType");

      CollectionWithDispose<TordeniaTempInventoryLocking> tempLockings = new CollectionWithDispose<TordeniaTempInventoryLocking>();
      TordeniaInternalBusinessObjectHelper.GetBOsByWhereClause(s_log, this.Connection, typeof(TordeniaTempInventoryLocking), SboCommands.GetWhereClauseGetTempInventoryLockingByLockedBy(lockedByType, lockedByEntry, lockedByLine, this.Connection.DbCultureInfo), null, false, tempLockings);
      return tempLockings;
    }

    public void ResetTempLockingToLocking(TordeniaPickListProposal document, bool keepLUID)
    {
      ResetTempLockingToLocking((int)document.DocEntry, document.ObjType, keepLUID);
    }

    /// <summary>
    /// For a pick list proposal whose base type is "2147483000" or "202", no permanent lockings are
    /// created, but its temporary rows are still removed at the end.
    /// </summary>
    public void ResetTempLockingToLocking(int docEntry, string objType, bool keepLUID)
    {
      bool isPickListForTransfer = false;
      if (objType == "TORDENIA_PLPH")
      {
        TordeniaPickListProposalProviderBase pickListProvider = new TordeniaPickListProposalProviderBase(this.Connection);
        string baseType;
        int? baseEntry, baseLine;
        pickListProvider.GetPickListProposalBaseType(docEntry, out baseType, out baseEntry, out baseLine);
        isPickListForTransfer = baseType == "2147483000" || baseType == "202";
      }

      if (!isPickListForTransfer)
      {
        CollectionWithDispose<TordeniaTempInventoryLocking> tordeniaTempInventoryLockings = this.GetTempInventoryLockingByLockedBy(objType, docEntry, null);

        if (tordeniaTempInventoryLockings != null)
        {
          TordeniaInventoryLockingDetailProvider inventoryLockingProvider = new TordeniaInventoryLockingDetailProvider(this.Connection);

          foreach (TordeniaTempInventoryLocking inventoryLocking in tordeniaTempInventoryLockings)
          {
            // skip those lockings which are from stock transfers
            if (inventoryLocking.BaseType == "2147483000")
            {
              // Rows based on "2147483000" are left out of the conversion, although the removal
              // below still deletes them.
              continue;
            }

            using (TordeniaInventoryLockingDetail newInventoryLocking = inventoryLockingProvider.GetNewBO())
            {
              inventoryLockingProvider.CopyFromTempInventoryLocking(newInventoryLocking, inventoryLocking);

              // Without the LUID, ItemDetail and ItemLUID lockings are turned into
              // batch/best-before lockings, so the new record locks by batch and date rather than
              // by unit.
              if (!keepLUID)
              {
                newInventoryLocking.LogisticUnitIdentKey = null;
                if (newInventoryLocking.InventoryLockingLevel == TordeniaInventoryLockingLevel.ItemDetail || newInventoryLocking.InventoryLockingLevel == TordeniaInventoryLockingLevel.ItemLUID)
                {
                  newInventoryLocking.InventoryLockingLevel = TordeniaInventoryLockingLevel.ItemBatchNumberBestBeforeDate;
                }
              }

              inventoryLockingProvider.AddBO(newInventoryLocking);
            }
          }
        }
      }

      // Runs for every document type and deletes all temporary rows held by this entry.
      this.RemoveTempInventoryLockingByBase(objType, new int[] { docEntry });
    }

    /// <summary>
    /// Builds DELETE ... WHERE LockedByType = type AND LockedByEntry IN ( 5, 7 ) for entries 5 and
    /// 7. Values are escaped with the connection culture. At least one entry is expected, because
    /// an empty list leaves the IN parentheses empty.
    /// </summary>
    public void RemoveTempInventoryLockingByBase(string lockedByType, IList<int> lockedByEntries)
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("DELETE FROM {0}", SqlCommandHelper.EscapeTableName("TORDENIA_TINL"));
      sb.AppendFormat("\r\n WHERE {0} = {1}", SqlCommandHelper.EscapeTableColumnName("TORDENIA_TINL", "LockedByType"), SqlCommandHelper.FormatAndEscapeColumnValue(lockedByType, this.Connection.DbCultureInfo));

      sb.AppendFormat(" AND {0} IN ( ", SqlCommandHelper.EscapeTableColumnName("TORDENIA_TINL", "LockedByEntry"));
      string concatString = string.Empty;
      foreach (int lockedByEntry in lockedByEntries)
      {
        sb.AppendFormat("{0}{1}", concatString, SqlCommandHelper.FormatAndEscapeColumnValue(lockedByEntry, this.Connection.DbCultureInfo));
        concatString = ", ";
      }

      sb.AppendFormat(" )");

      this.Connection.CreateCommand(sb.ToString()).ExecuteNonQuery();
    }
  }
}
