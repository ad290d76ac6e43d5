/*
 * Builds SQL text for shipping queries on SSCC-labelled logistic units and hands it back as
 * strings; nothing here executes a query. AddBarcodeUsingPackagingUnit appends one select-list
 * expression to a builder the caller already owns, while each Get method takes a fresh builder
 * from the DbTool and returns a complete SELECT. GetSSCCsToShip reads ready rows from the
 * TORDENIA_SHIPPING_LUID table under caller-chosen aliases. The two fast-loading methods derive
 * the same row shape from pick-list and move tables, aliased through
 * KnownDataSets.SSCCDataSetForShipping, and both keep only units whose picked quantity is not yet
 * fully delivered.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.SlimScreen.Interfaces.Definitions;

namespace Fensanix.Sbo.Logex.Data
{
    public static partial class SboCommands
    {
        /// <summary>
        /// Writes a single barcode expression aliased as newColumnName, with no leading comma, so
        /// the caller supplies the separator. The enclosing query must expose
        /// TORDENIA_OITM_MANAGED_BY_TORDENIA in its FROM clause. In the two CASE branches
        /// newColumnName is appended exactly as given, while the default branch passes it through
        /// AsIdentifier.
        /// </summary>
        public static void AddBarcodeUsingPackagingUnit( DbQueryBuilder qryBuilder, PackagingUnit packagingUnit, string newColumnName )
        {
            switch ( packagingUnit )
            {
                // NumInBuy = 1 means the purchasing unit is a single item, so its CodeBars
                // applies; any other factor takes U_TORDENIA_PBCO.
                case PackagingUnit.Purchasing:
                    qryBuilder.Append( " CASE WHEN " );
                    qryBuilder.Append( qryBuilder.AsIdentifier( "TORDENIA_OITM_MANAGED_BY_TORDENIA", "NumInBuy" ) );
                    qryBuilder.Append( "=1" );
                    qryBuilder.Append( " THEN " );
                    qryBuilder.Append( qryBuilder.AsIdentifier( "TORDENIA_OITM_MANAGED_BY_TORDENIA", "CodeBars" ) );
                    qryBuilder.Append( " ELSE " );
                    qryBuilder.Append( qryBuilder.AsIdentifier( "TORDENIA_OITM_MANAGED_BY_TORDENIA", "U_TORDENIA_PBCO" ) );
                    // CASE ... END is one expression, so the alias names the whole conditional
                    // result rather than only the ELSE column.
                    qryBuilder.Append( " END AS " );
                    qryBuilder.Append( newColumnName );
                    break;
                // Same rule for sales: NumInSale = 1 uses CodeBars, otherwise U_TORDENIA_SBCO.
                case PackagingUnit.Sales:
                    qryBuilder.Append( " CASE WHEN " );
                    qryBuilder.Append( qryBuilder.AsIdentifier( "TORDENIA_OITM_MANAGED_BY_TORDENIA", "NumInSale" ) );
                    qryBuilder.Append( "=1" );
                    qryBuilder.Append( " THEN " );
                    qryBuilder.Append( qryBuilder.AsIdentifier( "TORDENIA_OITM_MANAGED_BY_TORDENIA", "CodeBars" ) );
                    qryBuilder.Append( " ELSE " );
                    qryBuilder.Append( qryBuilder.AsIdentifier( "TORDENIA_OITM_MANAGED_BY_TORDENIA", "U_TORDENIA_SBCO" ) );
                    qryBuilder.Append( " END AS " );
                    qryBuilder.Append( newColumnName );
                    break;
                // Any PackagingUnit other than Purchasing or Sales takes CodeBars directly,
                // without checking a unit factor.
                default:
                    qryBuilder.Append( qryBuilder.AsIdentifier( "TORDENIA_OITM_MANAGED_BY_TORDENIA", "CodeBars" ) + " AS " + qryBuilder.AsIdentifier( newColumnName ) );
                    break;
            }
        }

        /// <summary>
        /// Reads prepared shipping units from TORDENIA_SHIPPING_LUID. Every non-null filter is
        /// combined with AND. With no filter at all there is no WHERE clause, and every row is
        /// returned.
        /// </summary>
        public static string GetSSCCsToShip( int? routeEntry, Collection<int> pickListEntries, int? waveKey, string columnNameAsLUID, string columnNameAsSSCC, string columnNameAsStorageLocation,
            string columnNameAsCardCode, string columnNameAsCardName, string columnNameAsMasterSSCC, string columnNameAsMasterLUID, DbTool dbTool )
        {
            // Filter values below are formatted with the database tool's culture, so integers are
            // rendered the way that connection expects.
            CultureInfo ic = dbTool.CultureInfo;
            DbQueryBuilder queryBuilder = dbTool.GetQueryBuilder();

            // DISTINCT compares every selected column, including Sequence, so rows that differ
            // only in Sequence both stay in the result.
            queryBuilder.Append( "SELECT DISTINCT " );
            // A null or empty alias falls back to the source column name. For example,
            // columnNameAsLUID = "" yields the alias LUID.
            queryBuilder.AddTableColumnNameWithAs( "TORDENIA_SHIPPING_LUID", "LUID", String.IsNullOrEmpty( columnNameAsLUID ) ? "LUID" : columnNameAsLUID );
            queryBuilder.Append( ", " );
            queryBuilder.AddTableColumnNameWithAs( "TORDENIA_SHIPPING_LUID", "SSCC", String.IsNullOrEmpty( columnNameAsSSCC ) ? "SSCC" : columnNameAsSSCC );
            queryBuilder.Append( ", " );
            queryBuilder.AddTableColumnNameWithAs( "TORDENIA_SHIPPING_LUID", "StorLocCode", String.IsNullOrEmpty( columnNameAsStorageLocation ) ? "StorLocCode" : columnNameAsStorageLocation );
            queryBuilder.Append( ", " );
            // Sequence always keeps its own name, and the ORDER BY below sorts on it.
            queryBuilder.AddTableColumnNameWithAs( "TORDENIA_SHIPPING_LUID", "Sequence", "Sequence" );
            queryBuilder.Append( ", " );
            queryBuilder.AddTableColumnNameWithAs( "TORDENIA_SHIPPING_LUID", "CardCode", String.IsNullOrEmpty( columnNameAsCardCode ) ? "CardCode" : columnNameAsCardCode );
            queryBuilder.Append( ", " );
            queryBuilder.AddTableColumnNameWithAs( "TORDENIA_SHIPPING_LUID", "CardName", String.IsNullOrEmpty( columnNameAsCardName ) ? "CardName" : columnNameAsCardName );
            queryBuilder.Append( ", " );
            queryBuilder.AddTableColumnNameWithAs( "TORDENIA_SHIPPING_LUID", "MasterLUID",String.IsNullOrEmpty( columnNameAsMasterLUID ) ? "MasterLUID" : columnNameAsMasterLUID );
            queryBuilder.Append( ", " );
            queryBuilder.AddTableColumnNameWithAs( "TORDENIA_SHIPPING_LUID", "MasterSSCC", String.IsNullOrEmpty( columnNameAsMasterSSCC ) ? "MasterSSCC" : columnNameAsMasterSSCC);

            queryBuilder.Append( " FROM " );
            // Only this one table is read, so the WHERE columns below are escaped without a table
            // prefix.
            queryBuilder.Append( SqlCommandHelper.EscapeTableName( "TORDENIA_SHIPPING_LUID" ) );

            // The first filter that applies writes WHERE and switches the connector to AND for the
            // next one. With routeEntry = 5 and waveKey = 9 this produces WHERE RouteEntry = 5 AND
            // WaveKey = 9. With no filters, no WHERE clause is written.
            string internalWhereAnd = " WHERE ";
            if ( routeEntry != null )
            {
                queryBuilder.Append( internalWhereAnd );
                queryBuilder.Append( SqlCommandHelper.EscapeColumnName( "RouteEntry" ) );
                queryBuilder.Append( " = " );
                queryBuilder.Append( SqlCommandHelper.FormatAndEscapeColumnValue( routeEntry.Value, ic ) );

                internalWhereAnd = " AND ";
            }

            if ( waveKey != null )
            {
                queryBuilder.Append( internalWhereAnd );
                queryBuilder.Append( SqlCommandHelper.EscapeColumnName( "WaveKey" ) );
                queryBuilder.Append( " = " );
                queryBuilder.Append( SqlCommandHelper.FormatAndEscapeColumnValue( waveKey.Value, ic ) );

                internalWhereAnd = " AND ";
            }
            
            // An empty collection is treated the same as null and adds no filter. The parentheses
            // stop the OR terms from binding with a preceding AND. For example, routeEntry = 5
            // with entries {3, 7} produces WHERE RouteEntry = 5 AND ( PickListEntry = 3 OR
            // PickListEntry = 7 ).
            if ( pickListEntries != null && pickListEntries.Count > 0 )
            {
                queryBuilder.Append( internalWhereAnd );
                queryBuilder.Append( " ( " );
                // The separator starts empty, so the first entry gets no leading OR and every
                // later entry is prefixed with one.
                string or = "";
                foreach ( int pickListEntry in pickListEntries )
                {
                    queryBuilder.Append( or );
                    queryBuilder.Append( SqlCommandHelper.EscapeColumnName( "PickListEntry" ) );
                    queryBuilder.Append( " = " );
                    queryBuilder.Append( SqlCommandHelper.FormatAndEscapeColumnValue( pickListEntry, ic ) );
                    or = " OR ";
                }
                queryBuilder.Append( " ) " );
            }

            // Higher Sequence values come first, and ties are broken by ascending LUID.
            queryBuilder.Append( " ORDER BY " );
            queryBuilder.AddTableColumnName( "TORDENIA_SHIPPING_LUID", "Sequence" );
            queryBuilder.Append( " DESC, " );
            queryBuilder.AddTableColumnName( "TORDENIA_SHIPPING_LUID", "LUID" );

            return queryBuilder.ToString();
        }

        /// <summary>
        /// Lists the logistic units still to ship on one route document. Only route lines that have
        /// a pick-list proposal header are kept. Each unit is reported with its customer,
        /// destination storage location and route line sequence, and master unit columns are always
        /// NULL.
        /// </summary>
        public static string GetSSCCsToShipForFastLoading( int routeDocEntry, DbTool dbTool )
        {
            DbQueryBuilder queryBuilder = dbTool.GetQueryBuilder();

            // The aliases come from the shipping data-set definition, so this result has the same
            // column names as the pick-list/wave variant below.
            queryBuilder.AppendFormat( "SELECT DISTINCT {0}", SqlCommandHelper.EscapeTableColumnNameWithAlias( "TORDENIA_LUID", "InternalKey", KnownDataSets.SSCCDataSetForShipping.Columns.LUID.Name ) );
            queryBuilder.AppendFormat( ", {0}", SqlCommandHelper.EscapeTableColumnNameWithAlias( "TORDENIA_LUID", "SSCC", KnownDataSets.SSCCDataSetForShipping.Columns.SSCC.Name ) );
            queryBuilder.AppendFormat( ", {0}", SqlCommandHelper.EscapeTableColumnNameWithAlias( "TORDENIA_PLPH", "CardCode", KnownDataSets.SSCCDataSetForShipping.Columns.CARD_CODE.Name ) );
            queryBuilder.AppendFormat( ", {0}", SqlCommandHelper.EscapeTableColumnNameWithAlias( "TORDENIA_PLPH", "CardName", KnownDataSets.SSCCDataSetForShipping.Columns.CARD_NAME.Name ) );
            queryBuilder.AppendFormat( ", {0}", SqlCommandHelper.EscapeTableColumnNameWithAlias( "TORDENIA_MVLI", "DestStorLocCode", KnownDataSets.SSCCDataSetForShipping.Columns.STORAGE_LOCATION_CODE.Name ) );
            // The negated key is selected only so the ORDER BY can use it. With SELECT DISTINCT,
            // SQL Server requires every ORDER BY expression to appear in the select list, and the
            // same applies to the Sequence column after it.
            queryBuilder.Append( ", (- ");
            queryBuilder.AddTableColumnName( "TORDENIA_LUID", "InternalKey" );
            queryBuilder.Append( " ) " );
            queryBuilder.AppendFormat( ", {0} ", SqlCommandHelper.EscapeTableColumnName( "TORDENIA_RTLI", "Sequence" ) );
            queryBuilder.Append( ", " );
            // Fast loading never resolves master units. It returns typed NULL columns, a string
            // NULL and an INT-cast NULL, so the result still matches the data-set shape.
            queryBuilder.AddStringNullColumnWithName( KnownDataSets.SSCCDataSetForShipping.Columns.MASTER_SSCC.Name );
            queryBuilder.Append( ", " );
            queryBuilder.AddNullColumnCastedWithName( KnownDataSets.SSCCDataSetForShipping.Columns.MASTER_LUID.Name, "INT" );
            // The INNER JOIN keeps only route lines that have a pick-list proposal header, matched
            // on both DocEntry and LineNum of the route line.
            queryBuilder.AppendFormat( "\r\n FROM {0}", SqlCommandHelper.EscapeTableName( "TORDENIA_RTLI" ) );
            queryBuilder.AppendFormat( "\r\n    INNER JOIN {0}", SqlCommandHelper.EscapeTableName( "TORDENIA_PLPH" ) );
            queryBuilder.AppendFormat( " ON {0} = {1}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_PLPH", "RouteLineDocEntry" ),
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_RTLI", "DocEntry" ) );
            queryBuilder.AppendFormat( " AND {0} = {1}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_PLPH", "RouteLineLineNum" ),
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_RTLI", "LineNum" ) );
            // The parenthesised join first pairs pick-list headers with their lines, then LEFT
            // JOINs the pair to the proposal. A proposal with no pick list therefore still yields
            // a row, with the PLHE and PLLI columns NULL.
            queryBuilder.AppendFormat( "\r\n LEFT JOIN (  {0}", SqlCommandHelper.EscapeTableName( "TORDENIA_PLHE" ) );
            queryBuilder.AppendFormat( "\r\n    INNER JOIN {0}", SqlCommandHelper.EscapeTableName( "TORDENIA_PLLI" ) );
            queryBuilder.AppendFormat( " ON {0} = {1}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_PLLI", "DocEntry" ),
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_PLHE", "DocEntry" ) );
            queryBuilder.AppendFormat( "\r\n ) ON {0} = {1}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_PLHE", "PickListProposalEntry" ),
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_PLPH", "DocEntry" ) );
            // Logistic-unit moves are paired with their move lines in the same way before they are
            // attached to the pick-list line. A pick-list line with no move keeps its row, with
            // NULL move columns.
            queryBuilder.AppendFormat( "\r\n LEFT JOIN (  {0}", SqlCommandHelper.EscapeTableName( "TORDENIA_LPLM" ) );
            queryBuilder.AppendFormat( "\r\n    INNER JOIN {0}", SqlCommandHelper.EscapeTableName( "TORDENIA_MVLI" ) );
            // The builder's no-lock hint has to follow the MVLI table name directly, because a
            // table hint applies to the table it follows.
            queryBuilder.Append( queryBuilder.WITH_NOLOCK );
            queryBuilder.AppendFormat( " ON {0} = {1}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_MVLI", "DocEntry" ),
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_LPLM", "MoveDocEntry" ) );
            queryBuilder.AppendFormat( " AND {0} = {1}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_MVLI", "LineNum" ),
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_LPLM", "MoveLineNum" ) );
            queryBuilder.AppendFormat( "\r\n ) ON {0} = {1}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_LPLM", "PickListDocEntry" ),
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_PLLI", "DocEntry" ) );
            queryBuilder.AppendFormat( " AND {0} = {1}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_LPLM", "PickListLineNum" ),
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_PLLI", "LineNum" ) );
            queryBuilder.AppendFormat( "\r\n LEFT JOIN {0}", SqlCommandHelper.EscapeTableName( "TORDENIA_LUID" ) );
            queryBuilder.AppendFormat( " ON {0} = {1}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_LUID", "InternalKey" ),
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_MVLI", "DestLogUnitIdentKey" ) );
            // A delivery row counts only when it matches the same pick-list line and the same move
            // line, both by DocEntry and by line number. Deliveries made against other moves of
            // that pick line are therefore not subtracted here.
            queryBuilder.AppendFormat( "\r\n LEFT JOIN {0}", SqlCommandHelper.EscapeTableName( "TORDENIA_DLPL" ) );
            queryBuilder.AppendFormat( " ON {0} = {1}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_DLPL", "PickListLineDocEntry" ),
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_PLLI", "DocEntry" ) );
            queryBuilder.AppendFormat( " AND {0} = {1}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_DLPL", "PickListLineLineNum" ),
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_PLLI", "LineNum" ) );
            queryBuilder.AppendFormat( " AND {0} = {1}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_DLPL", "MoveLineDocEntry" ),
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_MVLI", "DocEntry" ) );
            queryBuilder.AppendFormat( " AND {0} = {1}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_DLPL", "MoveLineLineNum" ),
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_MVLI", "LineNum" ) );
            // The route key is formatted with the invariant culture, not with the tool's culture.
            queryBuilder.AppendFormat( "\r\n WHERE {0} = {1}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_RTLI", "DocEntry" ),
                SqlCommandHelper.FormatAndEscapeColumnValue( routeDocEntry, CultureInfo.InvariantCulture ) );
            // The row passes if it has no pick-list header at all, or if its header status is not
            // 'C' and its line status is 'O'.
            queryBuilder.Append( "\r\n AND (" );
            queryBuilder.AppendFormat( "\r\n    {0} IS NULL",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_PLHE", "DocEntry" ) );
            queryBuilder.Append( "\r\n    OR ( " );
            queryBuilder.AppendFormat( "{0} <> {1}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_PLHE", "DocStatus" ),
                SqlCommandHelper.FormatAndEscapeColumnValue( 'C', CultureInfo.InvariantCulture ) );
            queryBuilder.AppendFormat( " AND {0} = {1}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_PLLI", "LineStatus" ),
                SqlCommandHelper.FormatAndEscapeColumnValue( 'O', CultureInfo.InvariantCulture ) );
            queryBuilder.Append( " )" );
            queryBuilder.Append( "\r\n )" );
            // Rows are grouped per route sequence, unit, customer, storage location and
            // logistic-unit quantity, so HAVING can compare that quantity against the delivered
            // sum.
            queryBuilder.AppendFormat( "\r\n GROUP BY {0}",SqlCommandHelper.EscapeTableColumnName(  "TORDENIA_RTLI", "Sequence" ) );
            queryBuilder.AppendFormat( ", {0}",SqlCommandHelper.EscapeTableColumnName(  "TORDENIA_LUID", "InternalKey" ) );
            queryBuilder.AppendFormat( ", {0}", SqlCommandHelper.EscapeTableColumnName( "TORDENIA_LUID", "SSCC" ) );
            queryBuilder.AppendFormat( ", {0}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_PLPH", "CardCode" ) );
            queryBuilder.AppendFormat( ", {0}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_PLPH", "CardName" ) );
            queryBuilder.AppendFormat( ", {0}",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_MVLI", "DestStorLocCode" ) );
            queryBuilder.Append( ", " );
            // Grouping by the logistic-unit quantity lets HAVING use it unaggregated, while the
            // delivered quantities from TORDENIA_DLPL are summed within each group.
            queryBuilder.AddTableColumnName( "TORDENIA_LPLM", "Quantity" );
            // Keeps a group only when some quantity remains. For example, a picked 10 with
            // deliveries of 4 and 6 gives 10 - 10 = 0, so the group is dropped. With only the
            // delivery of 4 it gives 6 and the group is kept. If no delivery exists, IFNULL turns
            // the sum into 0. A NULL LPLM quantity makes the comparison unknown, so that group is
            // not kept.
            queryBuilder.AppendFormat( " HAVING ( {0} - " + queryBuilder.IFNULL + "( SUM({1}), 0)) > 0 ",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_LPLM", "Quantity" ),
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_DLPL", "Quantity" ) );
            // Sorting by the negated key in descending order is the same as sorting the key
            // ascending within each sequence. For example, keys 3 and 8 become -3 and -8, so key 3
            // is listed first.
            queryBuilder.AppendFormat( "\r\n ORDER BY {0} DESC",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_RTLI", "Sequence" ) );
            queryBuilder.AppendFormat( ", - {0} DESC",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_LUID", "InternalKey" ) );

            return queryBuilder.ToString();
        }

        /// <summary>
        /// Lists unshipped logistic units for given pick lists and/or a wave, starting from the
        /// pick-list headers instead of a route. The result has the same aliased columns as the
        /// route variant but no Sequence column. Customer data comes from the pick-list header
        /// here.
        /// </summary>
        public static string GetSSCCsToShipForFastLoadingForPicklistsOrWaveKey( Collection<int> pickListEntries, int? waveKey, DbTool dbTool )
        {
            DbQueryBuilder queryBuilder = dbTool.GetQueryBuilder();

            queryBuilder.Append( "SELECT DISTINCT " );
            queryBuilder.AddTableColumnNameWithAs( "TORDENIA_LUID", "InternalKey", KnownDataSets.SSCCDataSetForShipping.Columns.LUID.Name );
            queryBuilder.Append( ", " );
            queryBuilder.AddTableColumnNameWithAs( "TORDENIA_LUID", "SSCC", KnownDataSets.SSCCDataSetForShipping.Columns.SSCC.Name );
            queryBuilder.Append( ", " );
            queryBuilder.AddTableColumnNameWithAs( "TORDENIA_PLHE", "CardCode", KnownDataSets.SSCCDataSetForShipping.Columns.CARD_CODE.Name );
            queryBuilder.Append( ", " );
            queryBuilder.AddTableColumnNameWithAs( "TORDENIA_PLHE", "CardName", KnownDataSets.SSCCDataSetForShipping.Columns.CARD_NAME.Name );
            queryBuilder.Append( ", " );
            queryBuilder.AddTableColumnNameWithAs( "TORDENIA_MVLI", "DestStorLocCode", KnownDataSets.SSCCDataSetForShipping.Columns.STORAGE_LOCATION_CODE.Name );
            // The negated key is selected for the ORDER BY at the end, which must list only
            // select-list expressions under DISTINCT.
            queryBuilder.Append( ", (- " );
            queryBuilder.AddTableColumnName( "TORDENIA_LUID", "InternalKey" );
            queryBuilder.Append( " ) " );
            queryBuilder.Append( ", " );
            queryBuilder.AddStringNullColumnWithName( KnownDataSets.SSCCDataSetForShipping.Columns.MASTER_SSCC.Name );
            queryBuilder.Append( ", " );
            queryBuilder.AddNullColumnCastedWithName( KnownDataSets.SSCCDataSetForShipping.Columns.MASTER_LUID.Name, "INT" );

            // Every pick-list header is joined to its lines, so a header with no lines produces no
            // rows.
            queryBuilder.AppendFormat( "\r\n FROM {0}", SqlCommandHelper.EscapeTableName( "TORDENIA_PLHE" ) );
            queryBuilder.Append( "\r\n INNER JOIN " );
            queryBuilder.Append( SqlCommandHelper.EscapeTableName( "TORDENIA_PLLI" ) );
            queryBuilder.Append( " ON " );
            queryBuilder.AddTableColumnName( "TORDENIA_PLHE", "DocEntry" );
            queryBuilder.Append( " = " );
            queryBuilder.AddTableColumnName( "TORDENIA_PLLI", "DocEntry" );
            queryBuilder.Append( "\r\n LEFT JOIN ( " );
            queryBuilder.Append( SqlCommandHelper.EscapeTableName( "TORDENIA_LPLM" ) );
            queryBuilder.Append( " INNER JOIN " );
            queryBuilder.Append( SqlCommandHelper.EscapeTableName( "TORDENIA_MVLI" ) );
            queryBuilder.Append( queryBuilder.WITH_NOLOCK );
            queryBuilder.Append( " ON " );
            queryBuilder.AddTableColumnName( "TORDENIA_MVLI", "DocEntry" );
            queryBuilder.Append( " = " );
            queryBuilder.AddTableColumnName( "TORDENIA_LPLM", "MoveDocEntry" );
            queryBuilder.Append( " AND " );
            queryBuilder.AddTableColumnName( "TORDENIA_MVLI", "LineNum" );
            queryBuilder.Append( " = " );
            queryBuilder.AddTableColumnName( "TORDENIA_LPLM", "MoveLineNum" );
            queryBuilder.Append( " ) ON " );
            queryBuilder.AddTableColumnName( "TORDENIA_LPLM", "PickListDocEntry" );
            queryBuilder.Append( " = " );
            queryBuilder.AddTableColumnName( "TORDENIA_PLLI", "DocEntry" );
            queryBuilder.Append( " AND " );
            queryBuilder.AddTableColumnName( "TORDENIA_LPLM", "PickListLineNum" );
            queryBuilder.Append( " = " );
            queryBuilder.AddTableColumnName( "TORDENIA_PLLI", "LineNum" );
            // Unlike the route variant, this is an INNER JOIN. Lines whose move has no destination
            // logistic unit, or that have no move at all, are dropped here.
            queryBuilder.Append( "\r\n INNER JOIN  " );
            queryBuilder.Append( SqlCommandHelper.EscapeTableName( "TORDENIA_LUID" ) );
            queryBuilder.Append( " ON " );
            queryBuilder.AddTableColumnName( "TORDENIA_LUID", "InternalKey" );
            queryBuilder.Append( " = " );
            queryBuilder.AddTableColumnName( "TORDENIA_MVLI", "DestLogUnitIdentKey" );
            queryBuilder.Append( " \r\n LEFT JOIN  " );
            queryBuilder.Append( SqlCommandHelper.EscapeTableName( "TORDENIA_DLPL" ) );
            queryBuilder.Append( " ON " );
            queryBuilder.AddTableColumnName( "TORDENIA_DLPL", "PickListLineDocEntry" );
            queryBuilder.Append( " = " );
            queryBuilder.AddTableColumnName( "TORDENIA_PLLI", "DocEntry" );
            queryBuilder.Append( " AND " );
            queryBuilder.AddTableColumnName( "TORDENIA_DLPL", "PickListLineLineNum" );
            queryBuilder.Append( " = " );
            queryBuilder.AddTableColumnName( "TORDENIA_PLLI", "LineNum" );
            queryBuilder.Append( " AND " );
            queryBuilder.AddTableColumnName( "TORDENIA_DLPL", "MoveLineDocEntry" );
            queryBuilder.Append( " = " );
            queryBuilder.AddTableColumnName( "TORDENIA_MVLI", "DocEntry" );
            queryBuilder.Append( " AND " );
            queryBuilder.AddTableColumnName( "TORDENIA_DLPL", "MoveLineLineNum" );
            queryBuilder.Append( " = " );
            queryBuilder.AddTableColumnName( "TORDENIA_MVLI", "LineNum" );

            // Holds the connector for the next condition. It stays WHERE until a filter is
            // written, so the clause keyword appears exactly once whichever filters are given.
            string internalWhereAnd = "  \r\n WHERE ";
            // An empty or null collection adds no pick-list filter. Each entry becomes an OR term
            // on the header DocEntry, using the builder's two-argument Append for the value.
            if ( pickListEntries != null && pickListEntries.Count > 0 )
            {
                queryBuilder.Append( internalWhereAnd );
                queryBuilder.Append( " ( " );
                string or = "";
                foreach ( int pickListEntry in pickListEntries )
                {
                    queryBuilder.Append( or );
                    queryBuilder.AddTableColumnName( "TORDENIA_PLHE", "DocEntry" );
                    queryBuilder.Append( " = ", pickListEntry );
                    or = " OR ";
                }
                queryBuilder.Append( " ) " );
                internalWhereAnd = " AND ";
            }

            // The wave filter also requires RouteKey IS NULL. Both conditions are written
            // together, and the connector is set to AND between them.
            if ( waveKey != null )
            {
                queryBuilder.Append( internalWhereAnd );
                queryBuilder.AddTableColumnName( "TORDENIA_PLHE", "WaveKey" );
                queryBuilder.Append( " = ", waveKey.Value );
                internalWhereAnd = " AND ";
                queryBuilder.Append( internalWhereAnd );
                queryBuilder.AddTableColumnName( "TORDENIA_PLHE", "RouteKey" );
                queryBuilder.Append( " IS NULL " );
            }

            // The status condition is always appended. With no filters at all, the connector is
            // still WHERE and the condition opens the clause. With pick lists {3} and wave 9, the
            // clause reads WHERE ( DocEntry = 3 ) AND WaveKey = 9 AND RouteKey IS NULL AND ( ...
            // ).
            queryBuilder.Append( internalWhereAnd + "( " );
            queryBuilder.AddTableColumnName( "TORDENIA_PLHE", "DocEntry" );
            queryBuilder.Append( " IS NULL OR (" );
            queryBuilder.AppendFormat( "{0} <> {1}", SqlCommandHelper.EscapeTableColumnName( "TORDENIA_PLHE", "DocStatus" ), SqlCommandHelper.FormatAndEscapeColumnValue( 'C', dbTool.CultureInfo ) );
            queryBuilder.AppendFormat( " AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName( "TORDENIA_PLLI", "LineStatus" ), SqlCommandHelper.FormatAndEscapeColumnValue( 'O', dbTool.CultureInfo ) );
            queryBuilder.Append( "  ) ) " );

            // The group includes the logistic-unit quantity, which is not selected. DISTINCT then
            // merges groups that differ only in that quantity. For example, one unit filled by two
            // moves of 5 and 8, both partly undelivered, appears once.
            queryBuilder.Append( "  \r\n GROUP BY " );
            queryBuilder.AddTableColumnName( "TORDENIA_LUID", "InternalKey" );
            queryBuilder.Append( ", " );
            queryBuilder.AddTableColumnName( "TORDENIA_LUID", "SSCC" );
            queryBuilder.Append( ", " );
            queryBuilder.AddTableColumnName( "TORDENIA_PLHE", "CardCode" );
            queryBuilder.Append( ", " );
            queryBuilder.AddTableColumnName( "TORDENIA_PLHE", "CardName" );
            queryBuilder.Append( ", " );
            queryBuilder.AddTableColumnName( "TORDENIA_MVLI", "DestStorLocCode" );
            queryBuilder.Append( ", " );
            queryBuilder.AddTableColumnName( "TORDENIA_LPLM", "Quantity" );
            // The same remaining-quantity test as the route variant applies: picked quantity minus
            // IFNULL of the summed deliveries must be above zero.
            queryBuilder.AppendFormat( " HAVING ( {0} - " + queryBuilder.IFNULL + "( SUM({1}), 0)) > 0 ",
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_LPLM", "Quantity" ),
                SqlCommandHelper.EscapeTableColumnName( "TORDENIA_DLPL", "Quantity" ) );

            // Descending on the negated key lists units in ascending key order, with no sequence
            // level before it.
            queryBuilder.Append( "  \r\n ORDER BY - " );
            queryBuilder.AddTableColumnName( "TORDENIA_LUID", "InternalKey" );
            queryBuilder.Append( " DESC " );

            return queryBuilder.ToString();
        }
    }
}
