using System;
using System.Globalization;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Formats values the way the ERP's XML business-object import reads them.
    /// </summary>
    public static class TordeniaXmlBOHelper
    {
        /// <summary>
        /// A date as the import reads it: yyyyMMdd, without time.
        /// </summary>
        public static string DateAsString(DateTime date)
        {
            return date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }
    }
}
