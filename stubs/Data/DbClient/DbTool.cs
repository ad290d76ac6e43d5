// Stand-in for the maker's framework (Fensanix.Foundation): the SQL dialect of a connection and its query builders.
using System;
using System.Globalization;

namespace Fensanix.Foundation.Data.DbClient
{
    public enum DbServerType
    {
        Mssql,
        Hana,
        HANA = Hana
    }

    /// <summary>Query builder flags.</summary>
    [Flags]
    public enum QBF
    {
        /// <summary>Back to the builder's initial flags.</summary>
        Default = 0,
        /// <summary>The caller compares a right side that may be null through IFNULL on both sides.</summary>
        NullEqualsNull_Right = 1,
        /// <summary>From here on, a literal IFNULL in appended text is translated into the server's null function.</summary>
        TranslateIfNullOn = 2,
        /// <summary>Ends TranslateIfNullOn.</summary>
        TranslateIfNullOff = 4
    }

    public class DbTool
    {
        public DbTool(DbServerType dbServerType, CultureInfo cultureInfo)
        {
            DbServerType = dbServerType;
            CultureInfo = cultureInfo;
        }

        public DbServerType DbServerType { get; }

        /// <summary>The culture values are formatted in.</summary>
        public CultureInfo CultureInfo { get; }

        /// <param name="translateIfNull">Whether a literal IFNULL in appended text is translated into the server's null function.</param>
        public DbQueryBuilder GetQueryBuilder(bool translateIfNull = true)
        {
            return new DbQueryBuilder(this, translateIfNull);
        }
    }
}
