using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Fensanix.Foundation.Data.Sbo.Providers;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Fensanix.Sbo.Logex.ApiHost
{
    /// <summary>
    /// Does the web API host's part: reads ConnectionParams from the connection settings, creates the
    /// named API provider, calls the named method with the other parameters given as JSON, and prints
    /// the result as JSON ("ok" for a void method). An exception prints its message to stderr and
    /// exits non-zero.
    /// Usage: ApiHost [--settings file] ProviderClass Method [json ...]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string settings = Environment.GetEnvironmentVariable("LOGEX_SETTINGS") ?? "connection.json";
            if (args.Length > 1 && args[0] == "--settings")
            {
                settings = args[1];
                args = args.Skip(2).ToArray();
            }
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: ApiHost [--settings file] ProviderClass Method [json ...]");
                return 2;
            }
            // The host hands the data layer its ERP stock-transfer poster, as the web host does.
            Fensanix.Sbo.Logex.Data.Providers.TordeniaMoveProviderBase.s_stockTransferProvider = new SboStockTransferProvider();
            try
            {
                Console.WriteLine(Invoke(File.ReadAllText(settings), args[0], args[1], args.Skip(2).ToArray()));
                return 0;
            }
            catch (Exception ex)
            {
                while (ex is TargetInvocationException && ex.InnerException != null)
                    ex = ex.InnerException;
                Console.Error.WriteLine(ex.GetType().Name + ": " + ex.Message);
                return 1;
            }
        }

        public static string Invoke(string settingsJson, string providerName, string methodName, params string[] jsonArgs)
        {
            Assembly implementation = Assembly.Load("Fensanix.Sbo.Logex.Shared.Implementation");
            Type providerType = implementation.GetExportedTypes().FirstOrDefault(t => t.Name == providerName || t.FullName == providerName)
                ?? throw new ArgumentException("Unknown provider " + providerName);
            MethodInfo method = providerType.GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Count(p => p.ParameterType.Name != "ConnectionParams") == jsonArgs.Length)
                ?? throw new ArgumentException("Unknown method " + providerName + "." + methodName + " with " + jsonArgs.Length + " parameter(s) besides ConnectionParams");
            var serializerSettings = new JsonSerializerSettings { Converters = { new StringEnumConverter() } };
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0, arg = 0; i < parameters.Length; i++)
            {
                // ConnectionParams come from the settings, the other parameters from the arguments in order.
                string json = parameters[i].ParameterType.Name == "ConnectionParams" ? settingsJson : jsonArgs[arg++];
                values[i] = JsonConvert.DeserializeObject(json, parameters[i].ParameterType, serializerSettings);
            }
            object result = method.Invoke(Activator.CreateInstance(providerType), values);
            return method.ReturnType == typeof(void) ? "ok" : JsonConvert.SerializeObject(result, Formatting.Indented, serializerSettings);
        }
    }
}
