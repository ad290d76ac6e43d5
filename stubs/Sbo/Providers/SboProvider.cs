// Stand-in for the maker's framework (Fensanix.Foundation): the base of every provider, holding its connection.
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

        /// <summary>The connection when it also reaches the ERP; otherwise null.</summary>
        public ISboConnection SboConnection
        {
            get { return Connection as ISboConnection; }
        }
    }
}
