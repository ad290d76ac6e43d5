// Stand-in for the licence server client: there is no licence server here, so every call refuses; no token is ever issued.
using System;

namespace Fensanix.Foundation.Licensing
{
    public class TordeniaLicenseServerClient : IDisposable
    {
        public string LicenseServerAddress { get; set; }

        public void StartForGetAllLicenses()
        {
            throw Refuse(nameof(StartForGetAllLicenses));
        }

        public string Login(string userName, string password)
        {
            throw Refuse(nameof(Login));
        }

        public string Logout(string userName, string password, string token)
        {
            throw Refuse(nameof(Logout));
        }

        public string[] GetWebApiTokens()
        {
            throw Refuse(nameof(GetWebApiTokens));
        }

        public void Dispose()
        {
        }

        private FensanixException Refuse(string operation)
        {
            return new FensanixException(Fensanix.Foundation.Data.Sbo.FensanixErrors.LicenseServerRefused(null, operation + " at '" + LicenseServerAddress + "'"));
        }
    }
}
