/*
 * Turns a property code into a live instance of the class registered as that property's extension.
 * The property supplies the extension code, the extension record supplies the type name, and the
 * instance gets this provider's connection.
 */
using System;
using System.Reflection;

using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Utilities;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the extensions: the classes registered to implement a property.
    /// </summary>
    public class TordeniaExtensionProvider : TordeniaUserTableMasterDataProvider<TordeniaExtension>
    {
        /// <summary>
        /// Shared by all instances and used to log the error when no extension is set.
        /// </summary>
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public TordeniaExtensionProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// A new instance, on this connection, of the extension class that the property names.
        /// </summary>
        public T CreateExtensionOfProperty<T>(string propertyCode, string extensionName)
        {
            TordeniaProperty property = new TordeniaPropertyProvider(Connection).GetBO(propertyCode);
            // A missing property and a property whose extension record is missing lead to the same
            // exception. The extension record is disposed once the instance has been made.
            using (TordeniaExtension extension = property == null ? null : GetBO(property.ExtensionCode))
            {
                if (extension == null)
                {
                    throw new FensanixException(FensanixErrors.ExtensionIsNotSet(s_log, extensionName));
                }

                // The type must derive from SboProvider and also be assignable to T. Otherwise one
                // of the two casts throws InvalidCastException.
                var instance = (SboProvider)Activator.CreateInstance(TypeResolver.GetType(extension.Type, true));
                instance.Connection = Connection;
                return (T)(object)instance;
            }
        }
    }
}
