/*
 * Hands out serial shipping container codes from the configured range record and validates that
 * record. GetNewSSCC works inside a transaction scope. It reads the range row and advances its
 * current value. Past the end it wraps back to just above the start. It then appends a GS1-style
 * check digit to the value padded to 17 digits. On HANA, a persisted request is answered by a
 * dedicated query instead. IsValidChecksumSSCC repeats the check-digit computation to test a
 * finished 18-digit code.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Transactions;

using Fensanix.Foundation;
using Fensanix.Foundation.Convertors;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
  public class TordeniaSSCCProvider : TordeniaDataInternalKeyProvider<TordeniaSSCC>
  {
    private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    public TordeniaSSCCProvider()
    { }

    public TordeniaSSCCProvider(TordeniaDbConnection conn)
    {
      this.Connection = conn;
    }

    /// <summary>
    /// Every check runs and appends to errors rather than throwing, so one save can report several
    /// problems at once.
    /// </summary>
    protected override void CheckBO(Collection<FensanixError> errors, TordeniaSSCC bo, bool baseDocumentIsClosing)
    {
      base.CheckBO(errors, bo, baseDocumentIsClosing);

      string query = SboCommands.GetQueryGetNumberOfSSCCLines(bo.InternalKey, this.Connection.DbCultureInfo);

      // The count query for this record's key must convert to zero; any other converted value adds
      // the one-row-only error.
      if (SystemInt32Convertor.ObjectToInt(this.Connection.CreateCommand(query).ExecuteScalar(), 0, -1) != 0)
      {
        errors.Add(FensanixErrors.OnlyOneSSCCRowAllowed(s_log));
      }

      if (bo.StartRange > bo.EndRange)
      {
        errors.Add(FensanixErrors.StartSSCCRangeIsLargerThenEndSSCCRange(s_log, bo.StartRange, bo.EndRange));
      }

      // The current value must lie in the inclusive range, e.g. start 100 and end 105 accept 100
      // through 105.
      if (bo.CurrentSSCC < bo.StartRange || bo.CurrentSSCC > bo.EndRange)
      {
        errors.Add(FensanixErrors.CurrentSSCCNotInRange(s_log, bo.CurrentSSCC, bo.StartRange, bo.EndRange));
      }

      if (!CheckIfSSCCIsValid(bo.StartRange))
      {
        errors.Add(FensanixErrors.SSCCValueIsNotValid(s_log, bo.StartRange, "StartRange"));
      }

      if (!CheckIfSSCCIsValid(bo.EndRange))
      {
        errors.Add(FensanixErrors.SSCCValueIsNotValid(s_log, bo.EndRange, "EndRange"));
      }
    }

    /// <summary>
    /// Counts characters of the decimal text, so any value up to 17 digits passes, matching the
    /// 17-digit body that AddChecksumToSSCC pads.
    /// </summary>
    public static bool CheckIfSSCCIsValid(long sscc)
    {
      return sscc.ToString().Length <= 17;
    }

    /// <summary>
    /// With createNewSSCC true the advanced counter is saved through UpdateBO, so the number is
    /// consumed. With false the next number is only computed and returned, and nothing is written
    /// back.
    /// </summary>
    public string GetNewSSCC(bool createNewSSCC)
    {
      string newSSCC;
      using (TransactionScope scope = TordeniaDbConnection.GetNewTransactionScope())
      {
        // On HANA a persisted request returns early. scope.Complete is called before the return so
        // the scope commits when the using block disposes it. A non-persisted request first takes
        // a table lock and then follows the common path.
        if (this.Connection.ConnectionStringObject.ServerType == SboServerType.dst_HANADB) // lock the SSCC table in case of HANA
        {
          if (createNewSSCC)
          {
            newSSCC = GetNewSSCCForHana();
            scope.Complete();
            return newSSCC;
          }
          else
          {
            string lockSSCCQuery = SboCommands.ObtainTableLockForHana("TORDENIA_SSCC", this.Connection.DbTool);
            SboRecordsetHelperCommon.RunQueryNoReturn(s_log, lockSSCCQuery, this.Connection);
          }
        }

        using (TordeniaSSCC bo = this.GetFirstBO(createNewSSCC))
        {
          if (bo != null)
          {
            // The stored CurrentSSCC is the last number issued, so it is incremented before use.
            // With start 100, end 105 and current 105, 106 exceeds the end and the result wraps to
            // 101, not 100.
            long currentSSCC = bo.CurrentSSCC + 1;
            if (currentSSCC > bo.EndRange)
            {
              currentSSCC = bo.StartRange + 1;
            }

            // The in-memory object is changed in both modes; only the UpdateBO call below makes
            // the change permanent.
            bo.CurrentSSCC = currentSSCC;
            newSSCC = AddChecksumToSSCC(currentSSCC);
            if (createNewSSCC)
            {
              this.UpdateBO(bo);
            }
          }
          else
          {
            throw new FensanixException(FensanixErrors.NoSSCCDefined(s_log));
          }
        }

        scope.Complete();
      }

      return newSSCC;
    }

    /// <summary>
    /// Takes the first column of the first returned row as the finished code; no row or a null
    /// value means no range is defined and raises an exception.
    /// </summary>
    private string GetNewSSCCForHana()
    {
      string query = SboCommands.GetQueryGenerateNewSSCCForHana();
      using (ISboRecordset rs = SboRecordsetHelperCommon.RunQuery(s_log, query, this.Connection))
      {
        if (rs.RecordCount < 1 || rs[0] == null)
        {
          throw new FensanixException(FensanixErrors.NoSSCCDefined(s_log));
        }

        return Convert.ToString(rs[0]);
      }
    }

    public string GetNewSSCC()
    {
     return GetNewSSCC(true);
    }

    /// <summary>
    /// Pads to 17 digits and appends one check digit. For 1 the body is 00000000000000001. The
    /// rightmost digit 1 is weighted by 3, so the sum is 3, and 10 - 3 gives 7, producing
    /// 000000000000000017.
    /// </summary>
    private static string AddChecksumToSSCC(long currentSSCC)
    {
      // Add zeros in front of the current SSCC
      string sscc = currentSSCC.ToString().PadLeft(17, '0');
      if (sscc.Length > 17)
      {
        throw new FensanixException(FensanixErrors.CurrentSSCCTooBig(s_log, currentSSCC));
      }

      // Build checksum using the algorithm EAN128 / GS1-128 
      int sumOfEvenNumbers = 0;
      int sumOfOddNumbers = 0;
      int nCtr = 0;
      // Walks from the rightmost digit, so even counter positions (rightmost, third from right,
      // ...) get weight 3 and the rest weight 1. A sum ending in 0 gives check digit 0.
      for (int nLoop = sscc.Length - 1; nLoop > -1; nLoop--)
      {
        int digit = Convert.ToInt32(Convert.ToString(sscc[nLoop]));
        if (nCtr % 2 == 0)
        {
          sumOfEvenNumbers = sumOfEvenNumbers + digit;
        }
        else
        {
          sumOfOddNumbers = sumOfOddNumbers + digit;
        }

        nCtr += 1;
      }

      int checksum = (3 * sumOfEvenNumbers) + sumOfOddNumbers;
      checksum %= 10;
      if (checksum != 0)
      {
        checksum = 10 - checksum;
      }

      return sscc + checksum;
    }

    /// <summary>
    /// Accepts exactly 18 digits only, then recomputes the digit from the first 17 and compares
    /// whole strings, so 000000000000000017 passes and ...018 fails.
    /// </summary>
    public static bool IsValidChecksumSSCC(string sscc)
    {
      if (MatchesRegex(sscc, "^[0-9]{18}$"))
      {
        string sscc2 = AddChecksumToSSCC(Convert.ToInt64(sscc.Substring(0, 17)));
        if (sscc == sscc2)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Builds a new Regex on each call. IgnorePatternWhitespace means whitespace written in the
    /// pattern is ignored when matching.
    /// </summary>
    public static bool MatchesRegex(string input, string regexString)
    {
      RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.Multiline;
      Regex regex = new Regex(regexString, options);
      return regex.Match(input).Success;
    }
  }
}
