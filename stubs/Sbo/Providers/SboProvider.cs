// Stand-in for the maker's framework (Fensanix.Foundation): the base of every provider, holding its connection.
using System;
using System.Text;

namespace Fensanix.Foundation.Data.Sbo.Providers
{
    public class SboProvider
    {
        public SboProvider()
        {
        }

        public SboProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        public TordeniaDbConnection Connection { get; set; }

        /// <summary>The messages of the exception and of its inner exceptions, one per line.</summary>
        public static string GetErrorMessage(Exception ex)
        {
            var message = new StringBuilder();
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                if (message.Length > 0)
                {
                    message.AppendLine();
                }
                message.Append(e.Message);
            }
            return message.ToString();
        }

        /// <summary>The connection when it also reaches the ERP; otherwise null.</summary>
        public ISboConnection SboConnection
        {
            get { return Connection as ISboConnection; }
        }
    }
}
