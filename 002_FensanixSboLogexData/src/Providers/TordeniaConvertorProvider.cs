using System;

using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Utilities;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the convertors (TORDENIA_CONV): each code names the class that converts
    /// values stored as text.
    /// </summary>
    public class TordeniaConvertorProvider : TordeniaUserTableMasterDataProvider<TordeniaConvertor>
    {
        public TordeniaConvertorProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// A new instance of the convertor class of the code.
        /// </summary>
        public ITordeniaConvertor GetConvertor(string convertorCode)
        {
            using (TordeniaConvertor convertor = GetBO(convertorCode))
            {
                if (convertor == null)
                {
                    throw new FensanixException(string.Format("The convertor '{0}' does not exist.", convertorCode));
                }

                return (ITordeniaConvertor)Activator.CreateInstance(TypeResolver.GetType(convertor.Type, true));
            }
        }
    }
}
