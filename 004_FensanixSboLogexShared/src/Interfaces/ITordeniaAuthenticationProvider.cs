using Fensanix.Sbo.Logex.Shared.DataObjects;

namespace Fensanix.Sbo.Logex.Shared.Interfaces
{
    /// <summary>
    /// Logs users in and out at the license server and checks the session tokens it issued.
    /// </summary>
    public interface ITordeniaAuthenticationProvider
    {
        CheckTokenResult CheckToken(CheckTokenParams checkTokenParams);

        LoginResult Login(ConnectionParams connectionParams, LoginParams loginData);

        void LogoutUser(ConnectionParams connectionParams, LogoutUserParams logoutUserParams);

        void LogoutToken(ConnectionParams connectionParams, LogoutTokenParams logoutTokenParams);

        void UpdateTokens();
    }
}
