/*
 * Reads and checks the links between items and zone types. Two methods return plain lists of
 * codes, one for each direction, by walking a recordset row by row. One method loads full link
 * objects through the shared helper using a where clause. GetItemZoneType returns the single link
 * for an item and zone type pair, returns null when there is none, and throws when the pair occurs
 * more than once. CheckBO adds validation errors when the item code or zone type code is missing,
 * or when the item cannot be found.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using Fensanix.Foundation;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    public class TordeniaItemZoneTypeProvider : TordeniaDataInternalKeyProvider<TordeniaItemZoneType>
    {
        private static readonly Foundation.Diagnostics.ILog s_log = LogProviderCommon.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Constructors
        public TordeniaItemZoneTypeProvider()
            : base()
        {

        }

        public TordeniaItemZoneTypeProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }
        #endregion

        /// <summary>
        /// Reads ZoneTypeCode from each row. MoveNext must be called on every pass, or the EoF loop
        /// would never end.
        /// </summary>
        public Collection<string> GetZoneTypesForItem(string itemCode)
        {
            s_log.DebugFormat("Getting zone types for item with code '{0}'", itemCode);

            Collection<string> resultList = new Collection<string>();

            string queryString = SboCommands.GetQueryGetZoneTypesForItem(itemCode, this.Connection.DbCultureInfo);

            using (var resultSet = SboRecordsetHelperCommon.RunQuery(s_log, queryString, this.Connection))
            {
                while (!resultSet.EoF)
                {
                    resultList.Add(resultSet.GetTypedValue<string>("ZoneTypeCode"));
                    resultSet.MoveNext();
                }
            }

            return resultList;
        }

        /// <summary>
        /// The reverse of GetZoneTypesForItem: collects the ItemCode of each row linked to the
        /// given zone type.
        /// </summary>
        public Collection<string> GetItemsForZoneType(string zoneTypeCode)
        {
            s_log.DebugFormat("Getting items for zone type with code '{0}'", zoneTypeCode);

            Collection<string> resultList = new Collection<string>();

            string queryString = SboCommands.GetQueryGetItemsForZoneType(zoneTypeCode, this.Connection.DbCultureInfo);

            using (var resultSet = SboRecordsetHelperCommon.RunQuery(s_log, queryString, this.Connection))
            {
                while (!resultSet.EoF)
                {
                    resultList.Add(resultSet.GetTypedValue<string>("ItemCode"));
                    resultSet.MoveNext();
                }
            }

            return resultList;
        }

        /// <summary>
        /// Unlike GetZoneTypesForItem, this returns the full link objects, loaded with no ordering
        /// clause.
        /// </summary>
        public Collection<TordeniaItemZoneType> GetZoneTypesOfItem(string itemCode)
        {
            s_log.DebugFormat("Getting zone types for item with code '{0}'", itemCode);

            Collection<TordeniaItemZoneType> itemZoneTypeList = new Collection<TordeniaItemZoneType>();

            string whereClause = SboCommands.GetWhereClauseGetZoneTypesOfItem(itemCode, this.Connection.DbCultureInfo);

            TordeniaInternalBusinessObjectHelper.GetBOsByWhereClause(s_log, Connection, typeof(TordeniaItemZoneType), whereClause, null, false, itemZoneTypeList);

            return itemZoneTypeList;
        }

        public TordeniaItemZoneType GetItemZoneType(string itemCode, string zoneTypeCode)
        {
            s_log.DebugFormat("Getting item zone type for item with code '{0}' and zone type with code '{1}'", itemCode, zoneTypeCode);

            string queryString = SboCommands.GetQueryGetItemZoneType(itemCode, zoneTypeCode, this.Connection.DbCultureInfo);

            // The row count decides the result: 0 gives null, 1 loads the link with GetBO using
            // the row's InternalKey, and any higher count is logged and then thrown as an error.
            using (var resultSet = SboRecordsetHelperCommon.RunQuery(s_log, queryString, this.Connection))
            {
                int numberOfLimits = resultSet.RecordCount;

                switch (numberOfLimits)
                {
                    case 0:
                        #region no item zone type found

                        s_log.DebugFormat("No item zone type found for item with code '{0}' and zone type with code '{1}'", itemCode, zoneTypeCode);
                        return null;

                        #endregion

                    case 1:
                        #region one item zone type found

                        s_log.DebugFormat("Item zone type found for item with code '{0}' and zone type with code '{1}'", itemCode, zoneTypeCode);

                        return GetBO(resultSet.GetTypedValue<int>("InternalKey"));

                    #endregion

                    default:
                        #region more than one item zone type found

                        s_log.DebugFormat("'{0}' item zone types found for item with code '{1}' and zone type with code '{2}'", numberOfLimits, itemCode, zoneTypeCode);
                        throw new FensanixException(Foundation.Data.Sbo.FensanixErrors.MoreThanOneBusinessObjectFound(s_log, typeof(TordeniaItemZoneType).ToString(), numberOfLimits));
                    #endregion
                }
            }
        }
        #region Error Handling, Check methods

        /// <summary>
        /// The base checks run first. Each of the following checks adds its own error
        /// independently, so a single call can report several problems.
        /// </summary>
        protected override void CheckBO(Collection<FensanixError> errors, TordeniaItemZoneType bo, bool baseDocumentIsClosing)
        {
            base.CheckBO(errors, bo, baseDocumentIsClosing);

            // if no item code
            if (bo.ItemCode == null)
            {
                errors.Add(FensanixErrors.ItemCodeOfItemZoneTypeNotFilledIn(s_log, bo.InternalKey));
            }
            // if no zone type code
            if (bo.ZoneTypeCode == null)
            {
                errors.Add(FensanixErrors.ZoneTypeCodeOfItemZoneTypeNotFilledIn(s_log, bo.InternalKey));
            }
            // if the given item is not found
            if (!TordeniaInternalBusinessObjectHelper.DoesBOExists(s_log, Connection, "OITM", "ItemCode", bo.ItemCode))
            {
                errors.Add(FensanixErrors.ItemNotFoundWithCode(s_log, bo.ItemCode));
            }
        }
        #endregion
    }
}
