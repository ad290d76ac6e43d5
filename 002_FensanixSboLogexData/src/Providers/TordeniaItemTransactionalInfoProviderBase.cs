/*
 * Looks up, creates and edits item transactional info records, each identified by an integer
 * internal key and described by an item code, a batch number, an internal batch number
 * (BatchNumber2) and a best-before date. Lookups build their SQL through SboCommands, run it on
 * the provider's Connection and read only the first row returned. Creation and updates go through
 * the inherited GetNewBO, AddBO, GetBO and UpdateBO. Item codes resolved from a key are kept in a
 * static dictionary that every instance shares, and nothing in this class ever removes an entry
 * from it.
 */
using System;
using System.Reflection;
using Fensanix.Foundation;
using Fensanix.Foundation.Collections;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    public class TordeniaItemTransactionalInfoProviderBase : TordeniaDataInternalKeyProvider<TordeniaItemTransactionalInfo>
    {
        private static readonly Foundation.Diagnostics.ILog s_log = LogProviderCommon.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Maps a transactional info key to its item code. Whatever the lookup returns is stored,
        /// including null when no row matched, so a missing key is not queried a second time.
        /// </summary>
        private static readonly TordeniaDictionary<int, string> s_cachedItemCodeByItriKey = new TordeniaDictionary<int, string>();

        #region Constructors
        public TordeniaItemTransactionalInfoProviderBase()
        {

        }

        public TordeniaItemTransactionalInfoProviderBase(TordeniaDbConnection conn)
        {
            Connection = conn;
        }
        #endregion
        #region Provider Methods

        /// <summary>
        /// An empty BatchNumber2 is turned into null, so an empty internal batch number and a
        /// missing one are stored the same way. Any other value, including null, is passed on
        /// unchanged.
        /// </summary>
        public override string AddBO(TordeniaItemTransactionalInfo bo)
        {
            if (bo.BatchNumber2 == "")
                bo.BatchNumber2 = null;
            return base.AddBO(bo);
        }

        #endregion

        #region Special Methods
        /// <summary>
        /// Returns the ItemCode of the first row of the query result, or null when the query
        /// returns no rows.
        /// </summary>
        public string GetItemCodeByItemTransactionalInfoKey(int itriKey)
        {
            string itemCode = null;

            string queryString = SboCommands.GetQueryGetItemCodeByItemTransactionalInfoKey(itriKey, this.Connection.DbTool, this.Connection.DbCultureInfo);

            using (var resultSet = SboRecordsetHelperCommon.RunQuery(s_log, queryString, this.Connection))
            {
                if (!resultSet.EoF)
                {
                    itemCode = resultSet.GetTypedValue<string>("ItemCode");
                }
            }
            return itemCode;
        }

        /// <summary>
        /// Only the first call for a given key reaches the database. Every later call returns the
        /// stored value, even if the record has changed since then.
        /// </summary>
        public string GetCachedItemCodeByItemTransactionalInfoKey(int itriKey)
        {
            if (!s_cachedItemCodeByItriKey.ContainsKey(itriKey))
            {
                s_cachedItemCodeByItriKey.Add(itriKey, GetItemCodeByItemTransactionalInfoKey(itriKey));
            }

            return s_cachedItemCodeByItriKey[itriKey];
        }

        /// <summary>
        /// Returns the InternalKey of the first matching row, or null when no record matches all
        /// four values.
        /// </summary>
        private int? GetItemTransactionalInfoKeyInternal(string itemCode, string batchNumber, string batchNumber2, DateTime? bestBeforeDate)
        {
            int? result = null;
            var querystring = SboCommands.GetQueryGetItemTransactionalInfoKey(itemCode, batchNumber, batchNumber2, bestBeforeDate, this.Connection.DbCultureInfo);
            using (var resultSet = SboRecordsetHelperCommon.RunQuery(s_log, querystring, this.Connection))
            {
                if (!resultSet.EoF)
                {
                    result = (int)resultSet.GetTypedValue<int>("InternalKey");
                }
            }
            return result;
        }
        #endregion

        #region Public Methods

        public int? GetItemTransactionalInfoKey(string itemCode, string batchNumber, string batchNumber2, DateTime? bestBeforeDate)
        {
            return GetItemTransactionalInfoKeyInternal(itemCode, batchNumber, batchNumber2, bestBeforeDate);
        }

        /// <summary>
        /// Returns the key of an existing record when one matches. Otherwise a record is created
        /// only if at least one of batchNumber, batchNumber2 or bestBeforeDate is given. For
        /// example, itemCode "A" with batchNumber null, batchNumber2 "" and no date creates nothing
        /// and returns null.
        /// </summary>
        public int? GetCreateItemTransactionalInfoKey(string itemCode, string batchNumber, string batchNumber2, DateTime? bestBeforeDate, string beasVersion = null)
        {
            //getting the row for info transactional info by unique indexes
            int? result = GetItemTransactionalInfoKey(itemCode, batchNumber, batchNumber2, bestBeforeDate);

            if (!result.HasValue)
            {
                //Adding the new transactional infos if batch, internalbatch, bestbeforedate found on the line
                if (!string.IsNullOrEmpty(batchNumber) ||
                    !string.IsNullOrEmpty(batchNumber2) ||
                    bestBeforeDate.HasValue)
                {
                    using (var itri = GetNewBO())
                    {
                        itri.BatchNumber1 = batchNumber;
                        // Like AddBO, this stores an empty internal batch number as null.
                        itri.BatchNumber2 = string.IsNullOrEmpty(batchNumber2)?null:batchNumber2;
                        itri.BestBeforeDate = bestBeforeDate;
                        itri.ItemCode = itemCode;                       
                        // beasVersion is written to BatchNumber2Original only when it is
                        // non-empty.
                        if (!string.IsNullOrEmpty(beasVersion))
                        {
                            itri.BatchNumber2Original = beasVersion;
                        }
                        // AddBO returns the new key as a string, and it is converted to int here.
                        result = Convert.ToInt32(AddBO(itri));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Looks for a record with the same batch number, best-before date and item code but with
        /// the new internal batch number. If that record is this same record, the method returns
        /// and changes nothing. If it is a different record, an exception is thrown. If none is
        /// found, the record is renamed and saved.
        /// </summary>
        public void ChangeInternalBatchNumber(int itriKey, string newBatchNumber2)
        {
            var itri = GetBO(itriKey);
            //check if a itri with batchnum1, newbatchnum2, date and itemcode exists
            var querystring = SboCommands.GetItriOnBatchInternalBatchItemCode(itri.BatchNumber1, newBatchNumber2, itri.BestBeforeDate, itri.ItemCode);
            using (var rscGetItriToCorrect = SboRecordsetHelperCommon.RunQuery(s_log, querystring, this.Connection))
            {
                // Only the first row's InternalKey is compared with the record being changed.
                if (rscGetItriToCorrect.RecordCount > 0)
                {
                    //hiba ha nem ugyanaz az itri
                    if (rscGetItriToCorrect.GetTypedValue<int>("InternalKey") == itri.InternalKey)
                    {
                        return;
                    }
                    throw new FensanixException(FensanixErrors.InternalBatchNumberCannotBeChangedDuplicateBatchFound(s_log, rscGetItriToCorrect.GetTypedValue<int>("InternalKey").ToString()));
                }
            }

            // BatchNumber2Original keeps the value that was there before the first rename. Later
            // renames leave it unchanged.
            if (itri.BatchNumber2Original == null)
                itri.BatchNumber2Original = itri.BatchNumber2;

            itri.BatchNumber2 = newBatchNumber2;

            UpdateBO(itri, false, false);
        }
        #endregion
    }
}
