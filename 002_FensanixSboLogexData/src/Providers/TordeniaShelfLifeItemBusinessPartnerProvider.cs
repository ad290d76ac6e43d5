/*
 * Looks up shelf-life settings per item, business partner and country code, and validates
 * shelf-life records. The full BO lookup needs exactly one match and throws when there are more.
 * The plain value lookup takes the first row and only logs extra matches. The lookup without an
 * item keeps its results in a static dictionary shared by every instance. That dictionary stores
 * null results too, so each partner/country pair is queried at most once per process. CheckBO
 * checks the item, the optional partner and the sign of the day count against the database.
 */
using System.Collections.ObjectModel;
using System.Reflection;

using Fensanix.Foundation;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
  public class TordeniaShelfLifeItemBusinessPartnerProvider : TordeniaDataInternalKeyProvider<TordeniaShelfLifeItemBusinessPartner>
  {
    private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Cache keyed by "cardCode|countryCode", e.g. "C001|BE"; null values mean nothing or an empty
    /// value was found, and nothing in this class clears entries.
    /// </summary>
    private static TordeniaDictionary<string, int?> s_listOfShelfLifeByCustomerCountry;

    public TordeniaShelfLifeItemBusinessPartnerProvider()
    { }

    public TordeniaShelfLifeItemBusinessPartnerProvider(TordeniaDbConnection conn)
    {
      this.Connection = conn;
    }

    /// <summary>
    /// Returns null for no match and the loaded business object for one match, reloaded by its
    /// InternalKey through GetBO. Two or more matches raise MoreThanOneBusinessObjectFound.
    /// </summary>
    public TordeniaShelfLifeItemBusinessPartner GetBOShelfLifeOfItemBusinessPartnerAndCountryCode(string itemCode, string cardCode, string countryCode)
    {
      s_log.DebugFormat("Getting shelf life of item with code '{0}' and business partner with code '{1}' and country code '{2}'", itemCode, cardCode, countryCode);

      string query = SboCommands.GetQueryGetShelfLifeItemBusinessPartnerCountryCode(itemCode, cardCode, countryCode, this.Connection.DbCultureInfo, this.Connection.DbTool);

      using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, this.Connection))
      {
        int recordCount = rs.RecordCount;
        switch (recordCount)
        {
          case 0:
            s_log.DebugFormat("No shelf life found for item with code '{0}' and business partner with code '{1}' and country code '{2}'", itemCode, cardCode, countryCode);
            return null;
          case 1:
            s_log.DebugFormat("Shelf life found for item with code '{0}' and business partner with code '{1}' and country code '{2}'", itemCode, cardCode, countryCode);
            // The row only supplies the key; the full object is fetched separately so it comes
            // back in the provider's normal form.
            int key = (int)rs["InternalKey"];
            return this.GetBO(key);
          default:
            s_log.DebugFormat("'{0}' shelf lifes found for item with code '{1}' and business partner with code '{2}' and country code '{3}'", recordCount, itemCode, cardCode, countryCode);
            throw new FensanixException(Fensanix.Foundation.Data.Sbo.FensanixErrors.MoreThanOneBusinessObjectFound(s_log, typeof(TordeniaShelfLifeItemBusinessPartner).ToString(), recordCount));
        }
      }
    }

    /// <summary>
    /// Unlike the BO lookup above, duplicates are tolerated: the value comes from whichever row the
    /// query returns first.
    /// </summary>
    public int? GetShelfLifeOfItemBusinessPartnerAndCountryCode(string itemCode, string cardCode, string countryCode)
    {
      s_log.DebugFormat("Getting shelf life of item with code '{0}' and business partner with code '{1}' and country code '{2}'", itemCode, cardCode, countryCode);

      DbQueryBuilder query = SboCommands.GetQueryGetShelfLivesItemBusinessPartnerAndCountryCode(itemCode, cardCode, countryCode, this.Connection.DbTool);

      using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, this.Connection))
      {
        // EoF false means at least one row is positioned, so the ShelfLife column of that first
        // row is read.
        if (!rs.EoF)
        {
          int recordCount = rs.RecordCount;
          if (recordCount > 1)
          {
            s_log.DebugFormat("'{0}' shelf lives found for item with code '{1}' and business partner with code '{2}' and country code '{3}'", recordCount, itemCode, cardCode, countryCode);
          }

          s_log.DebugFormat("Shelf life found for item with code '{0}' and business partner with code '{1}' and country code '{2}'", itemCode, cardCode, countryCode);
          return (int)rs["ShelfLife"];
        }
        else
        {
          s_log.DebugFormat("No shelf life found for item with code '{0}' and business partner with code '{1}' and country code '{2}'", itemCode, cardCode, countryCode);
          return null;
        }
      }
    }

    /// <summary>
    /// The connection is used only on a cache miss; later calls for the same pair return the stored
    /// value, even if the data has since changed.
    /// </summary>
    public int? GetShelfLifeOfBusinessPartnerAndCountryCode(string cardCode, string countryCode)
    {
      string key = string.Format("{0}|{1}", cardCode, countryCode);
      if (s_listOfShelfLifeByCustomerCountry == null)
      {
        // Created lazily on the first call and kept for the lifetime of the process.
        s_listOfShelfLifeByCustomerCountry = new TordeniaDictionary<string, int?>();
      }

      if (!s_listOfShelfLifeByCustomerCountry.ContainsKey(key))
      {
        s_log.DebugFormat("Getting shelf life without item with business partner with code '{0}' and country code '{1}'", cardCode, countryCode);

        string query = SboCommands.GetQueryGetShelfLivesBusinessPartnerAndCountryCode(cardCode, countryCode, this.Connection.DbTool);

        using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, this.Connection))
        {
          if (!rs.EoF)
          {
            int recordCount = rs.RecordCount;
            if (recordCount > 1)
            {
              s_log.DebugFormat("'{0}' shelf lives found without item with business partner with code '{1}' and country code '{2}'", recordCount, cardCode, countryCode);
            }

            s_log.DebugFormat("Shelf life found without item with business partner with code '{0}' and country code '{1}'", cardCode, countryCode);
            // A row whose U_ShelfLf is null is cached as null, the same as no row, so both cases
            // return null to the caller.
            object currentItemValue = rs["U_ShelfLf"];
            if (currentItemValue == null)
            {
              s_log.DebugFormat("Empty Shelf life found without item with business partner with code '{0}' and country code '{1}'", cardCode, countryCode);
              s_listOfShelfLifeByCustomerCountry.Add(key, null);
            }
            else
            {
              s_listOfShelfLifeByCustomerCountry.Add(key, (int)currentItemValue);
            }
          }
          else
          {
            s_log.DebugFormat("No shelf life found without item with business partner with code '{0}' and country code '{1}'", cardCode, countryCode);
            s_listOfShelfLifeByCustomerCountry.Add(key, null);
          }
        }
      }

      // The key is always present here because every branch above adds it on a miss.
      return s_listOfShelfLifeByCustomerCountry[key];
    }

    /// <summary>
    /// Adds errors instead of throwing so all problems are reported together.
    /// </summary>
    protected override void CheckBO(Collection<FensanixError> errors, TordeniaShelfLifeItemBusinessPartner bo, bool baseDocumentIsClosing)
    {
      base.CheckBO(errors, bo, baseDocumentIsClosing);

      if (bo.ItemCode == null)
        errors.Add(FensanixErrors.ItemCodeOfShelfLifeNotFilledIn(s_log, bo.InternalKey));

      // The partner code is optional: the OCRD existence check only runs when CardCode is filled
      // in.
      if (!string.IsNullOrEmpty(bo.CardCode) && !TordeniaInternalBusinessObjectHelper.DoesBOExists(s_log, this.Connection, "OCRD", "CardCode", bo.CardCode))
        errors.Add(FensanixErrors.BusinessPartnerNotFoundWithCode(s_log, bo.CardCode));

      if (!TordeniaInternalBusinessObjectHelper.DoesBOExists(s_log, this.Connection, "OITM", "ItemCode", bo.ItemCode))
        errors.Add(FensanixErrors.ItemNotFoundWithCode(s_log, bo.ItemCode));

      // Zero days is accepted; only negative values are rejected.
      if (bo.ShelfLifeInDays < 0)
        errors.Add(FensanixErrors.ShelfLifeOfItemBusinessPartnerCanNotBeNegative(s_log, bo.InternalKey, bo.ShelfLifeInDays));
    }
  }
}
