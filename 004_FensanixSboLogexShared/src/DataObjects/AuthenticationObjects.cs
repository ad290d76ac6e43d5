/*
 * Carries login, token check and logout requests and their results, where a logout names its
 * target either by a token or by a whole LoginParams.
 */
namespace Fensanix.Sbo.Logex.Shared.DataObjects
{
    public class LoginParams
    {
        public string UserName { get; set; }

        public string Password { get; set; }
    }

    public class LoginResult
    {
        public string Token { get; set; }
    }

    public class CheckTokenParams
    {
        public string Token { get; set; }
    }

    public class CheckTokenResult
    {
        public bool IsValid { get; set; }
    }

    public class LogoutUserParams
    {
        public LoginParams LoginData { get; set; }
    }

    public class LogoutTokenParams
    {
        public string Token { get; set; }
    }
}
