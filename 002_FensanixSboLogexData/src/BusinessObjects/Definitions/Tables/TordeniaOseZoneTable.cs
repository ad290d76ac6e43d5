using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions.Tables;
using Fensanix.Foundation.Data.Sbo.Attributes;

namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions.Tables
{
    /// <summary>
    /// OSE - List of zones
    /// </summary>
    [SboCertificationDocGenColumnDescr(typeof(TordeniaUserTableMasterDataV1Table.Columns))]
    #region TableDefXml
    /// <TableDefXml>
    /// <TableDefXml name="TORDENIA_OSZO" objectName="TordeniaOseZone" descr="OSE - List of zones" >
    ///    <inherits>TordeniaUserTableMasterDataV1</inherits>
    ///    <columnRedef name="Code" length="50"/>
    ///    <columnDef name="UseForZonePicking" type="CHAR" length="1" default="N" propertyName="UseForZonePicking" descr="Is this zone used on the Zone picking flow?"/>
    ///    <foreignKey referencedTable="TORDENIA_OSEL">
    ///      <column from="Code" to="Code" />
    ///    </foreignKey>
    ///  </TableDefXml>
    /// </TableDefXml>
    #endregion
    public class TordeniaOseZoneTable
    {
        public const string NAME = "TORDENIA_OSZO";
        public const string DESCR = "OSE - List of zones";

        /// <summary>
        /// This string repeats the TableDefXml block in the doc comment above as one line. Change
        /// both together, and keep NAME and DESCR equal to the name and descr attributes written
        /// here.
        /// </summary>
        public const string TableDefXml = "<TableDefXml name=\"TORDENIA_OSZO\" objectName=\"TordeniaOseZone\" descr=\"OSE - List of zones\"><inherits>TordeniaUserTableMasterDataV1</inherits><columnRedef name=\"Code\" length=\"50\" /><columnDef name=\"UseForZonePicking\" type=\"CHAR\" length=\"1\" default=\"N\" propertyName=\"UseForZonePicking\" descr=\"Is this zone used on the Zone picking flow?\" /><foreignKey referencedTable=\"TORDENIA_OSEL\"><column from=\"Code\" to=\"Code\" /></foreignKey></TableDefXml>";


        /// <summary>
        /// Extends the inherited master-data columns. The only column added is UseForZonePicking,
        /// and Code is redeclared below.
        /// </summary>
        public class Columns : TordeniaUserTableMasterDataV1Table.Columns
        {
            /// <summary>
            /// Redeclared so that this table has its own Code type. The XML widens Code to length
            /// 50 and keys it to Code in TORDENIA_OSEL, so a zone code has to exist there.
            /// </summary>
            public class Code : TordeniaUserTableMasterDataV1Table.Columns.Code
            {
            }

            /// <summary>
            /// A one-character flag that defaults to "N" in the XML, so a new zone is not used for
            /// zone picking until the flag is set.
            /// </summary>
            public class UseForZonePicking
            {
                public const string NAME = "UseForZonePicking";
                public const string DESCR = "Is this zone used on the Zone picking flow?";
            }
        }

        /// <summary>
        /// Names the table whose columns this one inherits. It matches the inherits element in the
        /// XML.
        /// </summary>
        public static System.Type InheritedType = typeof(TordeniaUserTableMasterDataV1Table);
    }
}
