// Stand-in for the maker's framework (Fensanix.Foundation): data set helpers.
using System.Data;

namespace Fensanix.Foundation.Utilities
{
    public static class DataSetHelper
    {
        /// <summary>The number of rows of the first table, 0 when there is no table.</summary>
        public static int GetNumberOfRows(DataSet dataSet)
        {
            return dataSet == null || dataSet.Tables.Count == 0 ? 0 : dataSet.Tables[0].Rows.Count;
        }
    }
}
