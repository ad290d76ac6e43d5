/*
 * Contract for serial number handling: creating a range of serial numbers for a document, reacting
 * to those that were added, deciding whether serial numbers must be entered for a move between
 * warehouses and locations, and checking whether given serial numbers are allowed.
 */
namespace Fensanix.Sbo.Logex.Data.Generators.SerialNumberController
{
    using System;
    using System.Collections.ObjectModel;
    using Foundation;
    using Foundation.Collections;
    using Foundation.Data.Sbo;
    using Foundation.Data.Sbo.BusinessObjects;
    using Foundation.Data.Sbo.DataObjects;
    using DataObjects;

    /// <summary>
    /// Creates serial numbers and decides which are allowed and when they must be entered.
    /// </summary>
    public interface ISerialNumberController
    {
        TordeniaDbConnection Connection { get; set; }

        Collection<string> CreateSerialNumberRange(TordeniaDictionary<string, TordeniaParameterValue> parameters, string startSerialNumber, string endSerialNumber, DocumentRef docRef);

        int SerialNumbersAdded(TordeniaDictionary<string, TordeniaParameterValue> parameters, Collection<string> createdSerialNumbers, DocumentRef docRef);

        EnterSerialNumbers NeedToEnterSerialNumbers(TordeniaDictionary<string, TordeniaParameterValue> parameters, string fromTordeniaWarehouse, string toTordeniaWarehouse, string fromLocation, string toLocation, Collection<string> listOfItemCodes);

        /// <summary>
        /// Errors are returned as a collection; warnings are passed by reference, so an
        /// implementation can add to the dictionary or replace it.
        /// </summary>
        Collection<FensanixError> IsSerialNumberAllowed(TordeniaDictionary<string, TordeniaParameterValue> parameters, string objectType, int? docEntry, int? serialKey, Collection<string> serialNumbers, int? itriKey, bool? inStock, string sourceTordeniaWarehouseCode, string destinationTordeniaWarehouseCode, string sourceStorageLocationCode, string destinationStorageLocationCode, int? baseEntry, string baseType, string itemCode, Collection<FensanixError> listOfErrors, Collection<string> fullListOfSerialNumbers, ref TordeniaDictionary<string, SerialNumberWarnReply> warnings);
    }
}
