/*
 * Resolves and builds the barcode controller set up in the database behind the connection. The
 * controller's type name is found through the BCCTRL property and its extension record, then
 * cached in a static field shared by all instances of this provider. GetBarcodeController loads
 * the BCCTRL parameter values, resolves that type name, creates the controller and gives it the
 * connection and parameters. IsGS1BarCodeController uses the same cached name to test whether the
 * GS1 controller is the one configured.
 */
using System;

using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Generators.BarcodeController;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Utilities;

// ReSharper disable once CheckNamespace
namespace Fensanix.Sbo.Logex.Data.Providers
{
	/// <summary>
	/// The TordeniaBarcodeProvider class provides the functions operating with barcode.
	/// </summary>
    public class TordeniaBarcodeProvider : SboProvider
    {
        /// <summary>
        /// The log.
        /// </summary>
        private static readonly ILog s_log = LogProviderCommon.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// The barCodeControllerTypeName.
		/// </summary>
		private static string s_barcodeControllerTypeName;

		/// <summary>
		/// Initializes a new instance of the <see cref="TordeniaBarcodeProvider" /> class.
		/// </summary>
		public TordeniaBarcodeProvider()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TordeniaBarcodeProvider" /> class.
		/// </summary>
		/// <param name="conn">The conn.</param>
		public TordeniaBarcodeProvider(TordeniaDbConnection conn)
		{
			this.Connection = conn;
		}

		public IBarcodeController GetBarcodeController()
        {
            TordeniaDictionary<string, TordeniaParameterValue> tmp;

            // Callers that don't need the parameter dictionary get it discarded here.
            return this.GetBarcodeController(out tmp);
        }

        public bool IsGS1BarCodeController()
        {
            // When the name can't be resolved, the comparison is against null and the result is
            // false.
            return TypeResolver.GetType(this.GetBarCodeControllerTypeName(), false) == typeof(GS1BarcodeController);
        }

        private string GetBarCodeControllerTypeName()
        {
            // The name is static, so once set it is reused for every later call, whatever
            // connection those providers hold; while the extension is not found it stays null and
            // the lookup runs again on the next call.
            if (s_barcodeControllerTypeName == null)
            {
                lock (this)
                {
                    // Checked again inside the lock, since another call may have set the field
                    // while this one waited.
                    if (s_barcodeControllerTypeName == null)
                    {
                        var propProvider = new TordeniaPropertyProvider(this.Connection);
                        var propBarcodeController = propProvider.GetBO("BCCTRL");

                        var extProvider = new TordeniaExtensionProvider(this.Connection);
                        // The property's extension code points to the extension record whose Type
                        // holds the controller's type name.
                        using (var extBarcodeController = extProvider.GetBO(propBarcodeController.ExtensionCode))
                        {
                            if (extBarcodeController != null)
                            {
                                s_barcodeControllerTypeName = extBarcodeController.Type;
                            }
                        }
                    }
                }
            }

            return s_barcodeControllerTypeName;
        }

        public IBarcodeController GetBarcodeController(out TordeniaDictionary<string, TordeniaParameterValue> parameters)
        {
            // Parameters are loaded first, so the out value is filled even when null is returned
            // below.
            parameters = this.GetParametersBarcodeController();

            // Called only to fill the static field; the name is read from that field on the next
            // line.
            this.GetBarCodeControllerTypeName();
            Type type = TypeResolver.GetType(s_barcodeControllerTypeName, false);
            if (type == null)
            {
                s_log.ErrorFormat("BarcodeController - The BarcodeController of type '{0}' can NOT be found.", s_barcodeControllerTypeName);

                return null;
            }

            // The type needs a public parameterless constructor for this call.
            var barCode = Activator.CreateInstance(type) as IBarcodeController;
            barCode.Connection = this.Connection;
            barCode.Parameters = parameters;

            return barCode;
        }

        public TordeniaDictionary<string, TordeniaParameterValue> GetParametersBarcodeController()
        {
            var paramProvider = new TordeniaParameterValueProvider(this.Connection);

            // Uses the same BCCTRL key as the property that names the controller type.
            return paramProvider.GetParameterValuesAsDictionary("BCCTRL", true, true, true, true);
        }
	}
}
