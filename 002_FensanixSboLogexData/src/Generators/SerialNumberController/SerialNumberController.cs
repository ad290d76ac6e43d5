using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Reflection;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.Sbo.Jobs;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Utilities;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions;
using Fensanix.Sbo.Logex.Data.BusinessObjects.Localization;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.DataObjects.Wizard;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Shared;
using Fensanix.Sbo.Logex.Data.Jobs;
using Fensanix.Foundation;
using System.Linq;
using System.Globalization;
using System.Numerics;

namespace Fensanix.Sbo.Logex.Data.Generators.SerialNumberController
{
    /// <summary>
    /// This Class Contains query methods for overriding
    /// </summary>	
    public class SerialNumberController : SboProvider, ISerialNumberController
    {
        private static readonly ILog s_log = Fensanix.Foundation.Diagnostics.LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        /// <summary>
        /// Extension code, parameter ids and grouping ids which can be set in the Designer Form.
        /// </summary>
        public static class IDs
        {
            /// <summary>
            /// String with extension code of the serial number controller.
            /// </summary>
            public const string ExtCode = "DSN_CON";
            /// <summary>
            /// String with parameter id for the Ask for Dest.Loc Flag before questioning serial numbers. It is constructed from <see cref="ExtCode"/> extension code and from the SC-ALBS parameter.
            /// </summary>
            public const string ExtParamAskForDestLocBeforeSerialNumbers = ExtCode + "." + "SC-ALBS";
            /// <summary>
            /// String with parameter id for the forcing the use of uppercase letters in serial numbers. It is constructed from <see cref="ExtCode"/> extension code and from the SC-AIUC parameter.
            /// </summary>
            public const string ExtParamAlwaysInUppercase = ExtCode + "." + "SC-AIUC";
            /// <summary>
            /// String with parameter id for warning user for already sent serial numbers on picking. It is constructed from <see cref="ExtCode"/> extension code and from the SC-WSSP parameter.
            /// </summary>
            public const string ExtParamWarnForSentSerialNumberOnPicking = ExtCode + "." + "SC-WSSP";
        }

        /// <summary>
        /// Grouping ids for Serial Number Controller view.
        /// </summary>
        public static class Grouping
        {
            /// <summary>
            /// General grouping.
            /// </summary>
            public const string General = "General";
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SerialNumberController"/> class.
        /// </summary>
        public SerialNumberController()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SerialNumberController"/> class.
        /// </summary>
        /// <param name="conn">The connection.</param>
        public SerialNumberController(ISboConnection conn)
        {
			// If the connection is not a TordeniaDbConnection, Connection becomes null.
			Connection = conn as TordeniaDbConnection;
        }

        #region public Collection<string> CreateSerialNumberRange(TordeniaDictionary<string, TordeniaParameterValue> parameters, string startSerialNumber, string endSerialNumber, DocumentRef docRef)

        /// <summary>
        /// Creates the serial numbers of a range when the system auto generates serial numbers.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="startSerialNumber">The first serial number of the range.</param>
        /// <param name="endSerialNumber">The last serial number of the range.</param>
        /// <param name="docRef">The document ref.</param>
        /// <returns>Returns the collection of created serial numbers.</returns>
        /// <exception cref="FensanixException">
        /// Serial number for range should be numeric
        /// or
        /// Serial number for range amount of digits should be equal
        /// or
        /// Serial number for range prefix do not match any more
        /// </exception>
        public Collection<string> CreateSerialNumberRange(TordeniaDictionary<string, TordeniaParameterValue> parameters, string startSerialNumber, string endSerialNumber, DocumentRef docRef)
        {
            Collection<string> serialNumbers = new Collection<string>();
            double numStarting, numEnding;
            string preFixStarting = string.Empty, preFixEnding = string.Empty;
            string fixedStartingNumber = startSerialNumber, fixedEndingNumber = endSerialNumber;

            var serialNumber = new TordeniaSerialNumberProvider(Connection);
            bool alwaysToUppercase = serialNumber.AllwaysEnterInUppercase();

            // The non-short-circuit & means both TryParse calls run, so numStarting and numEnding
            // are both set. The prefix split happens only when neither value parses; if only one
            // parses, the other stays 0 and no numbers are produced.
            if (!double.TryParse(startSerialNumber, out numStarting) & !double.TryParse(endSerialNumber, out numEnding))
            {
                // A string that is empty here throws ArgumentOutOfRangeException from Substring,
                // not the numeric-range error.
                if (!double.TryParse(startSerialNumber.Substring(startSerialNumber.Length - 1), out numStarting))
                {
                    throw new FensanixException(FensanixErrors.SerialNumberForRangeShouldBeNumeric(s_log, startSerialNumber));
                }
                if (!double.TryParse(endSerialNumber.Substring(endSerialNumber.Length - 1), out numEnding))
                {
                    throw new FensanixException(FensanixErrors.SerialNumberForRangeShouldBeNumeric(s_log, endSerialNumber));
                }

                // Takes the first digit position from which the rest of the string parses as a
                // number. For "AB007" that gives the prefix "AB" and the number "007" (7).
                for (int i = 0; i < startSerialNumber.Length; i++)
                {
                    if (Char.IsDigit(startSerialNumber[i]))
                    {
                        if (double.TryParse(startSerialNumber.Substring(i), out numStarting))
                        {
                            fixedStartingNumber = startSerialNumber.Substring(i);
                            preFixStarting = startSerialNumber.Substring(0, i);
                            break;
                        }
                    }
                }

                for (int i = 0; i < endSerialNumber.Length; i++)
                {
                    if (Char.IsDigit(endSerialNumber[i]))
                    {
                        if (double.TryParse(endSerialNumber.Substring(i), out numEnding))
                        {
                            fixedEndingNumber = endSerialNumber.Substring(i);
                            preFixEnding = endSerialNumber.Substring(0, i);
                            break;
                        }
                    }
                }

                // Both numeric parts must have the same width, for example "AB007" and "AB120".
                if (fixedStartingNumber.Length != fixedEndingNumber.Length)
                {
                    throw new FensanixException(FensanixErrors.SerialNumberForRangeAmountDigitsShouldBeEqual(s_log, startSerialNumber, endSerialNumber));
                }
                else if (!(preFixStarting.Equals(preFixEnding)))
                {
                    throw new FensanixException(FensanixErrors.SerialNumberForRangePrefixDoesNotMatch(s_log, startSerialNumber, endSerialNumber));
                }
            }

            // The range is inclusive at both ends; if the start is greater than the end, the
            // collection is empty.
            for (double i = numStarting; i <= numEnding; i++)
            {
                // Padding keeps the leading zeros: with prefix "AB" and width 3, the value 8
                // becomes "AB008".
                var serialNum = preFixStarting + i.ToString().PadLeft(Math.Max(fixedStartingNumber.Length, fixedEndingNumber.Length), '0');
                if (alwaysToUppercase) serialNum = serialNum.ToUpper();
                serialNumbers.Add(serialNum);					
            }

            return serialNumbers;
		}

		#endregion	

		#region public int SerialNumbersAdded(TordeniaDictionary<string, TordeniaParameterValue> parameters, Collection<string> createdSerialNumbers, DocumentRef docRef)

        /// <summary>
        /// Creates new sererial numbers.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="createdSerialNumbers">The created serial numbers.</param>
        /// <param name="docRef">The doc ref.</param>
        /// <returns>Returns a new <c>int</c> value of added numbers.</returns>
        public int SerialNumbersAdded(TordeniaDictionary<string, TordeniaParameterValue> parameters, Collection<string> createdSerialNumbers, DocumentRef docRef)
        {
            return 0;
        }

		#endregion

        #region public EnterSerialNumbers NeedToEnterSerialNumbers(TordeniaDictionary<string, TordeniaParameterValue> parameters, string fromTordeniaWarehouse, string toTordeniaWarehouse, string fromLocation, string toLocation, Collection<string> listOfItemCodes)

        /// <summary>
        /// Check whether on Pallet details dialog user should enter serial numbers or not.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <param name="fromTordeniaWarehouse">Transfer source warehouse.</param>
        /// <param name="toTordeniaWarehouse">Transfer destination warehouse.</param>
        /// <param name="fromLocation">Transfer source location.</param>
        /// <param name="toLocation">Transfer destination location.</param>
        /// <param name="listOfItemCodes">List of item codes.</param>
        /// <returns>Whether on Pallet details dialog user should enter serial numbers manually.</returns>
        public EnterSerialNumbers NeedToEnterSerialNumbers(TordeniaDictionary<string, TordeniaParameterValue> parameters, string fromTordeniaWarehouse, string toTordeniaWarehouse, string fromLocation, string toLocation, Collection<string> listOfItemCodes)
        {
            return EnterSerialNumbers.DoNotEnter;
        }

        #endregion

        #region public Collection<FensanixError> IsSerialNumberAllowed(...)

        /// <summary>
        /// Determines whether the serial numbers are allowed.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="docEntry">The doc entry.</param>
        /// <param name="serialKey">The serial key.</param>
        /// <param name="serialNumbers">The serial numbers.</param>
        /// <param name="itriKey">The itri key.</param>
        /// <param name="inStock">The in stock.</param>
        /// <param name="sourceTordeniaWarehouseCode">The source TORDENIA warehouse code.</param>
        /// <param name="destinationTordeniaWarehouseCode">The destination TORDENIA warehouse code.</param>
        /// <param name="sourceStorageLocationCode">The source storage location code.</param>
        /// <param name="destinationStorageLocationCode">The destination storage location code.</param>
        /// <param name="baseEntry">The base entry.</param>
        /// <param name="baseType">Type of the base.</param>
        /// <param name="itemCode">The item code.</param>
        /// <param name="listOfErrors">The list of errors.</param>
        /// <param name="fullListOfSerialNumbers">The full list of serial numbers.</param>
        /// <param name="warnings">The warnings.</param>
        /// <returns>The list of errors.</returns>
        public Collection<FensanixError> IsSerialNumberAllowed(
            TordeniaDictionary<string, TordeniaParameterValue> parameters,
            string objectType,
            int? docEntry,
            int? serialKey,
            Collection<string> serialNumbers,
            int? itriKey,
            bool? inStock,
            string sourceTordeniaWarehouseCode,
            string destinationTordeniaWarehouseCode,
            string sourceStorageLocationCode,
            string destinationStorageLocationCode,
            int? baseEntry,
            string baseType,
            string itemCode,
            Collection<FensanixError> listOfErrors,
            Collection<string> fullListOfSerialNumbers,
            ref TordeniaDictionary<string, SerialNumberWarnReply> warnings)
        {
            return listOfErrors;
        }

        #endregion

        /// <summary>
        /// Produces numberOfSerialNumbers values. Each value lies at a random offset in [0,
        /// randomizationNumber) within its own block of randomizationNumber steps, counted from
        /// startSerialNumber in the alphanumeric system without the disallowed characters. The
        /// second item is the last value of the final block.
        /// </summary>
        public static Tuple<List<string>, string> GetNewSerialNumbersAndLastGeneratedSerialNumber(string prefix, string suffix, int randomizationNumber, int totalLength, string disallowedCharacters, int numberOfSerialNumbers, string startSerialNumber)
        {
            string logParameters = $" prefix: '{prefix}'; suffix: '{suffix}';" +
                $" {nameof(randomizationNumber)}: '{randomizationNumber}';" +
                $" {nameof(totalLength)}: '{totalLength}';" +
                $" disallowedCharacters: '{disallowedCharacters}';" +
                $" {nameof(numberOfSerialNumbers)}: '{numberOfSerialNumbers}';" +
                $" startSerialNumber: '{startSerialNumber}'";
            s_log.Debug($"{MethodBase.GetCurrentMethod().Name}{Environment.NewLine}{logParameters}");

            // Must run before the checks: nulls become empty strings and all text is upper-cased,
            // so the comparisons below are ordinal on upper-case text.
            GenerateSerialNumbers_InitializeParametersIfNeeded(ref prefix, ref suffix, ref randomizationNumber, ref disallowedCharacters, ref startSerialNumber);
            GenerateSerialNumbers_ParameterChecks(prefix, suffix, totalLength, disallowedCharacters, startSerialNumber, numberOfSerialNumbers, logParameters);

            var numberSystem = new CustomAlphanumericNumberSystem(disallowedCharacters);

            var serialLength = totalLength - prefix.Length - suffix.Length;
            // Only the middle part is incremented. With "AB0010X", prefix "AB", suffix "X" and
            // length 7, the middle part is "0010".
            startSerialNumber = startSerialNumber.Substring(prefix.Length, serialLength);

            List<string> result = new List<string>();
            string lastSerialNumber = startSerialNumber;
            Random rnd = new Random();
            for (int i = 0; i < numberOfSerialNumbers; i++)
            {
                // With randomizationNumber set to 1, rnd.Next(1) is always 0, so the numbers
                // follow each other with no gaps.
                var newSerialNumber = numberSystem.IncrementString(lastSerialNumber, new BigInteger(rnd.Next(randomizationNumber)));
                // Growing longer than the free width means the space for this length is used up;
                // nothing partial is returned.
                if (newSerialNumber.Length > serialLength)
                {
                    s_log.Error($"{MethodBase.GetCurrentMethod().Name}{Environment.NewLine}{logParameters}");
                    throw new FensanixException(FensanixErrors.NotEnoughSerialNumberForLength(s_log, totalLength));
                }
                else result.Add(newSerialNumber);

                // The base moves a whole block forward, so later values never come back inside an
                // earlier block.
                lastSerialNumber = numberSystem.IncrementString(lastSerialNumber, new BigInteger(randomizationNumber));
                if (lastSerialNumber.Length > serialLength)
                {
                    s_log.Error($"{MethodBase.GetCurrentMethod().Name}{Environment.NewLine}{logParameters}");
                    throw new FensanixException(FensanixErrors.NotEnoughSerialNumberForLength(s_log, totalLength));
                }
            }
            
            // Steps back one so the returned last number is the end of the final block, not the
            // start of the next one.
            lastSerialNumber = numberSystem.IncrementString(lastSerialNumber, -1);

            // Incrementing can drop leading zero digits, so the result is padded back to
            // serialLength with the system's zero character.
            result = result.Select(x => prefix + x.PadLeft(serialLength, numberSystem.Characters[0]) + suffix).ToList();
            lastSerialNumber = prefix + lastSerialNumber.PadLeft(serialLength, numberSystem.Characters[0]) + suffix;

            return new Tuple<List<string>, string>(result, lastSerialNumber);
        }

        private static void GenerateSerialNumbers_InitializeParametersIfNeeded(ref string prefix, ref string suffix, ref int randomizationNumber, ref string disallowedCharacters, ref string startSerialNumber)
        {
            prefix = (prefix ?? string.Empty).ToUpper(CultureInfo.InvariantCulture);
            suffix = (suffix ?? string.Empty).ToUpper(CultureInfo.InvariantCulture);
            disallowedCharacters = (disallowedCharacters ?? string.Empty).ToUpper(CultureInfo.InvariantCulture);
            startSerialNumber = (startSerialNumber ?? string.Empty).ToUpper(CultureInfo.InvariantCulture);
            // Zero or negative randomization would break rnd.Next and the block step, so it falls
            // back to 1.
            if (randomizationNumber <= 0) randomizationNumber = 1;
        }

        private static void GenerateSerialNumbers_ParameterChecks(string prefix, string suffix, int totalLength, string disallowedCharacters, string startSerialNumber, int numberOfSerialNumbers, string logParameters)
        {
            try
            {
                if (numberOfSerialNumbers <= 0)
                {
                    throw new FensanixException(FensanixErrors.NumberOfSerialNumbersShouldBeMoreThanZero(s_log));
                }
                if (!startSerialNumber.StartsWith(prefix, StringComparison.Ordinal))
                {
                    throw new FensanixException(FensanixErrors.DoesntStartWithPrefix(s_log, startSerialNumber, prefix));
                }
                if (!startSerialNumber.EndsWith(suffix, StringComparison.Ordinal))
                {
                    throw new FensanixException(FensanixErrors.DoesntEndWithSuffix(s_log, startSerialNumber, suffix));
                }
                if (startSerialNumber.Length < totalLength)
                {
                    throw new FensanixException(FensanixErrors.IsShorterThanLength(s_log, startSerialNumber, totalLength));
                }
                if (startSerialNumber.Length > totalLength)
                {
                    throw new FensanixException(FensanixErrors.IsLongerThanLength(s_log, startSerialNumber, totalLength));
                }
                // At least one character must be left for the incremented part between the prefix
                // and the suffix.
                if (prefix.Length + suffix.Length >= totalLength)
                {
                    throw new FensanixException(FensanixErrors.SumOfPrefixSuffixLengthsIsGreaterOrEqualToTotalLength(s_log, totalLength, prefix, suffix));
                }
                
                foreach (var ch in disallowedCharacters)
                {
                    // A disallowed character in the start number could not be represented in the
                    // custom number system.
                    if (startSerialNumber.Contains(ch))
                    {
                        throw new FensanixException(FensanixErrors.ContainsDisallowedCharacters(s_log, startSerialNumber));
                    }
                }
            }
            catch (FensanixException)
            {
                // The parameters are logged only for validation failures, and the exception is
                // rethrown with its stack intact.
                s_log.Error($"{MethodBase.GetCurrentMethod().Name}{Environment.NewLine}{logParameters}");
                throw;
            }
        }
    }
}
