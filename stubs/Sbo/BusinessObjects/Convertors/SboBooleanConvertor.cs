// Stand-in for the maker's framework (Fensanix.Foundation): the ERP's Y/N form of a boolean column.
using System;
using System.Globalization;

namespace Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors
{
    public class SboBooleanConvertor
    {
        public object ConvertBOPropertyToColumn(bool value)
        {
            return value ? "Y" : "N";
        }

        /// <summary>True only for "Y"; a missing value is false.</summary>
        public object ConvertColumnToBOProperty(object column)
        {
            return column != null && !(column is DBNull) && Convert.ToString(column, CultureInfo.InvariantCulture) == "Y";
        }
    }
}
